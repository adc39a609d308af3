/*
 * Plays a clip at full volume from a fixed point whenever the required Toggle changes, whether it
 * is switched on or off.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class playClickSoundToggle : MonoBehaviour
{
    public AudioClip sound;
    Vector3 soundPos;

    Toggle toggle
    {
        // Looked up on each access; RequireComponent ensures the Toggle exists.
        get { return GetComponent<Toggle>(); }
    }

    void Start()
    {
        gameObject.AddComponent<AudioSource>();
        soundPos = new Vector3(0f, 0f, -10f);

        toggle.onValueChanged.AddListener( (value) => {
            PlaySound(value);
        });
    }

    void PlaySound(bool value)
    {
        AudioSource.PlayClipAtPoint(sound, soundPos, 1f);

    }
}
