/*
 * Mirrors this object horizontally by negating its x scale, which flips its children too, and
 * records the facing in facingRight.
 */
using UnityEngine;

public class toon : MonoBehaviour
{
    public bool dead;
    public bool facingRight = true;

    public void Flip()
    {
        facingRight = !facingRight;
        Vector3 toonScale = transform.localScale;
        toonScale.x *= -1;
        transform.localScale = toonScale;
    }
}
