/*
 * On a collision, plays one of its clips through the SoundManager if any are set, spawns the
 * optional explosion prefab, and destroys the object after a short delay.
 */
using UnityEngine;

public class DisappearOnCollide : MonoBehaviour
{
    public AudioClip[] aClip;
    public GameObject explode;
    public float disappearInSeconds = 0.1f;
    public float spatialBlend = 1f;

    void OnCollisionEnter2D(Collision2D col1)
    {
        if (!(aClip.Length == 0)) {
            SoundManager.instance.PlayClipAt(transform.position, spatialBlend, true, aClip);
        }
        if (explode != null)
        {
         // The Quaternion values are the default component values of a rotation
         Instantiate(explode, transform.position, Quaternion.identity);
        }
        Destroy(gameObject, disappearInSeconds);
        // While it waits out that delay, the collider is a trigger, so it no longer physically
        // blocks other bodies.
        gameObject.GetComponent<Collider2D>().isTrigger = true;
    }
}
