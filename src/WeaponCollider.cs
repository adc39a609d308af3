/*
 * Damages a player touched by trigger or collision, unless their PlayerHealth reports hurt, then
 * optionally knocks them back. Either way, an assigned MobileCharacter turns around on contact.
 */
using UnityEngine;

public class WeaponCollider : MonoBehaviour
{
    public int damage = 1;
    public bool knockback = true;
    public Vector2 knockbackForce = new Vector2(60, 10);

    public MobileCharacter mobileChar;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // The flip comes before the hurt check, so the owner turns even when no damage is
            // dealt.
            if (mobileChar != null)
                mobileChar.Flip();

            if (col.GetComponent<PlayerHealth>().hurt)
                return;
            col.SendMessage("TakeDamage", damage);

            if (knockback)
            {
                Knockback(col.transform);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.tag == "Player")
        {
            if (mobileChar != null)
                mobileChar.Flip();

            if (col.transform.GetComponent<PlayerHealth>().hurt)
                return;
            col.transform.SendMessage("TakeDamage", damage);

            if (knockback)
            {
                Knockback(col.transform);
            }
        }
    }

    void Knockback(Transform col)
    {
        // Direction comes from this body's horizontal velocity, not its facing. Moving right gives
        // +1, while standing still or moving left gives -1.
        float xScale = GetComponent<Rigidbody2D>().velocity.x;

        if (xScale > float.Epsilon)
            xScale = 1;
        else
            xScale = -1;

        Rigidbody2D colRigidbody2D = col.GetComponent<Rigidbody2D>();

        // reset velocity
        colRigidbody2D.velocity = Vector2.zero;

        // For example, knockbackForce (60, 10) gives thrust (60, 10) when moving right and (-60,
        // 10) when moving left. Velocity was zeroed just before, so the push always starts from
        // rest.
        Vector2 thrust = new Vector2(xScale * knockbackForce.x, knockbackForce.y);

        colRigidbody2D.AddForceAtPosition(thrust, col.position);
    }
}
