/*
 * Sets this object's AudioSource volume to the effects or music volume from Settings, chosen by
 * fxSound.
 */
using UnityEngine;

public class VolumeChangeListener : MonoBehaviour
{
    public bool fxSound = true;

    void Start()
    {
        UpdateVolume();
    }

    // Update is called once per frame
    void Update()
    {
        // Running every frame lets changes made to Settings take effect at once.
        UpdateVolume();
    }

    void UpdateVolume()
    {
        if (fxSound)
        {
            GetComponent<AudioSource>().volume = Settings.instance.fxVolume;
        }
        else
        {
            GetComponent<AudioSource>().volume = Settings.instance.musicVolume;
        }
    }
}
