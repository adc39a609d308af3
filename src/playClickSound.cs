/*
 * Plays a clip at soundPos, at the settings' effects volume, whenever the required Button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class playClickSound : MonoBehaviour
{
    public AudioClip sound;
    public Transform soundPos;

    Button button
    {
        // Looked up on each access; RequireComponent ensures the Button exists.
        get { return GetComponent<Button>(); }
    }

    void Start()
    {
        gameObject.AddComponent<AudioSource>();
        button.onClick.AddListener(() => {
            PlaySound();
        });
    }

    void PlaySound()
    {
        AudioSource.PlayClipAtPoint(sound, soundPos.position, Settings.instance.fxVolume);

    }
}
