/*
 * Plays sound effects at the effects volume from Settings, either on a given AudioSource or on a
 * temporary object placed at a position. The overloads that take several clips pick one at random
 * and pass it to the single-clip versions. Each temporary object is destroyed once its clip has
 * finished at its pitch.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource musicSource;

    /// <summary>
    /// Float Random.Range includes both bounds, so a random pitch falls anywhere from 0.95 to 1.05.
    /// </summary>
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    private void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void PlayClipOn(AudioSource audioSource, AudioClip audioClip, bool randomPitch = true)
    {
        // Stopping first means a new clip cuts off whatever the source was already playing.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        audioSource.clip = audioClip;
        if (randomPitch)
        {
            audioSource.pitch = Random.Range(lowPitchRange, highPitchRange);
        }
        audioSource.volume = Settings.instance.fxVolume;
        audioSource.Play();
    }

    public void PlayClipAt(Vector3 pos, bool randomPitch, params AudioClip[] clips)
    {
        // Integer Random.Range excludes the upper bound, so three clips give index 0, 1 or 2; at
        // least one clip must be passed.
        var randomIndex = Random.Range(0, clips.Length);
        PlayClipAt(clips[randomIndex], pos, randomPitch);
    }

    public void PlayClipAt(Vector3 pos, float spatialMix, bool randomPitch, params AudioClip[] clips)
    {
        var randomIndex = Random.Range(0, clips.Length);
        PlayClipAt(clips[randomIndex], pos, spatialMix, randomPitch);
    }

    public void PlayClipAt(AudioClip clip, Vector3 pos, bool randomPitch = true)
    {
        // A null clip plays nothing and creates no object.
        if (clip == null)
        {
            return;
        }
        var tempGo = new GameObject("TempAudio") { transform = { position = pos } };
        var aSource = tempGo.AddComponent<AudioSource>();

        aSource.clip = clip;
        if (randomPitch)
        {
            aSource.pitch = Random.Range(lowPitchRange, highPitchRange);
        }
        aSource.volume = Settings.instance.fxVolume;
        // A blend of 1 makes the sound fully 3D, so it is heard relative to its position.
        aSource.spatialBlend = 1;
        aSource.Play();
        // Destroyed once the clip has played at its pitch, e.g. 0.95 pitch on a 1 s clip takes
        // about 1.05 s.
        Destroy(tempGo, clip.length / aSource.pitch);
    }

    public void PlayClipAt(AudioClip clip, Vector3 pos, float spatialMix, bool randomPitch = true)
    {
        if (clip == null)
        {
            return;
        }
        var tempGo = new GameObject("TempAudio") { transform = { position = pos } };
        var aSource = tempGo.AddComponent<AudioSource>();

        aSource.clip = clip;
        if (randomPitch)
        {
            aSource.pitch = Random.Range(lowPitchRange, highPitchRange);
        }
        aSource.volume = Settings.instance.fxVolume;
        // The caller picks the mix, from 0 for fully 2D to 1 for fully 3D.
        aSource.spatialBlend = spatialMix;
        aSource.Play();
        Destroy(tempGo, clip.length / aSource.pitch);
    }
}
