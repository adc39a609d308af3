/*
 * Effect that plays a random impact clip when it spawns and fades its sprite out. It destroys
 * itself when alpha reaches zero or after four seconds, whichever comes first.
 */
using UnityEngine;

public class Impact : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    public AudioClip[] impactClips;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        Destroy(gameObject, 4f);

        if (impactClips.Length > 0) {
            int clipIndex = Random.Range(0, impactClips.Length);
            SoundManager.instance.PlayClipAt(impactClips[clipIndex], transform.position, true);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // At 0.005 per physics step, a fully opaque sprite fades out in 200 steps, which is 4
        // seconds at a 0.02 s fixed timestep.
        float newAlpha = spriteRenderer.color.a - 0.005f;

        if (newAlpha <= 0) {
            Destroy(gameObject, 0);
        }

        Color newColor = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, newAlpha);
        spriteRenderer.color = newColor;
    }
}
