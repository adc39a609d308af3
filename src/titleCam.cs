/*
 * Fits the camera viewport to 16:9 with letterbox or pillarbox bars, recomputed on start and
 * whenever the screen size changes.
 */
using UnityEngine;

public class titleCam : MonoBehaviour
{
    public float scalewidth = 1f;
    public float scaleheight = 1f;
    public int currentHeight;
    public int currentWidth;
    // Use this for initialization
   void Start()
    {
        scaleGUI();
    }
    void Update()
    {
        // Start does not store the size, so the first Update rescales once more and then records
        // it.
        if (currentHeight != Screen.height || currentWidth != Screen.width)
        {
            scaleGUI();
            currentHeight = Screen.height;
            currentWidth = Screen.width;
        }
    }
    public void scaleGUI()
    {
        float targetaspect = 16f / 9f;

        float windowaspect = (float)Screen.width / (float)Screen.height;

        scaleheight = windowaspect / targetaspect;

        // A 4:3 screen gives scaleheight 1.333/1.778 = 0.75, a bar height of 0.125 above and
        // below.
        if (scaleheight < 1.0f)
        {
            Rect rect = GetComponent<Camera>().rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            GetComponent<Camera>().rect = rect;
        }
        else // add pillarbox
        {
            // A 32:9 screen gives scaleheight 2, scalewidth 0.5 and x 0.25; exactly 16:9 lands
            // here with the full viewport.
            scalewidth = 1.0f / scaleheight;

            Rect rect = GetComponent<Camera>().rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            GetComponent<Camera>().rect = rect;
        }
    }
}
