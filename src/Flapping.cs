/*
 * Plays one of several flap clips at this position, chosen by index. An index outside flap throws.
 */
using UnityEngine;

public class Flapping : MonoBehaviour
{
    public AudioClip[] flap;

    public void Flap(int flapID)
    {
        SoundManager.instance.PlayClipAt(transform.position, 0f, true, flap[flapID]);
    }
}
