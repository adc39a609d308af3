using UnityEngine;
using UnityEngine.UI;


public class screenFader : MonoBehaviour
{
    public float fadeSpeed = 1.5f;          // Speed that the screen fades to and from black.
    public bool sceneStarting = true;      // Whether or not the scene is still fading in.
    public bool transition;

    void Awake()
    {
        setPixelInset();
    }


    void Update()
    {
        // If the scene is starting...
        if (sceneStarting)
            // ... call the StartScene function.
            StartScene();
        if(transition == true)
        {
            transitionScreen();
        }
    }

    public void setPixelInset()
    {
    }

    public void transitionScreen()
    {
        // A transition reuses the scene-start path: the inset is reapplied and the fade-in starts
        // again on the next frames.
        setPixelInset();
        transition = false;
        sceneStarting = true;
    }

    void FadeToClear()
    {
    }


    void FadeToBlack()
    {
    }


    void StartScene()
    {
    }

}
