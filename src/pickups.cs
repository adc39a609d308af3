/*
 * Plays the pickup clip at the player at half volume, if a clip is set.
 */
using UnityEngine;

public class pickups : MonoBehaviour
{
    public AudioClip sound;

    public void playSound(Vector3 player)
    {
        if (sound) { AudioSource.PlayClipAtPoint(sound, player, 0.5f); }
    }
}
