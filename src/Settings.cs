/*
 * Holds the effects and music volumes, each 0.5 by default, in one instance that survives scene
 * loads; SoundManager and VolumeChangeListener read them.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public static Settings instance;

    public float fxVolume = .5f;
    public float musicVolume = .5f;
    public float MusicVolume
    {
        get { return musicVolume; }
        set { musicVolume = value; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
