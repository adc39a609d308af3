/*
 * Turns enemy messages into Animator parameters. It writes horizontal speed every physics step and
 * sets a trigger for arrest, detection, stun and release.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EnemyAnimationControl : MonoBehaviour
{
    public bool normalDetect = true;

    public Animator anim;
    private Rigidbody2D rigid;

    void Start()
    {
        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Objects without a Rigidbody2D skip the Speed update. The absolute value keeps facing
        // from affecting the walk blend.
        if (rigid != null)
        {
            anim.SetFloat("Speed", Mathf.Abs(rigid.velocity.x));
        }
    }

    public void Arrest()
    {
        anim.SetTrigger("Arrest");
    }

    public void PlayerDetected()
    {
        // With normalDetect off, as StrawberryHitman sets it, detection triggers are left to that
        // component's own animation calls.
        if (normalDetect)
            anim.SetTrigger("Detected");
    }

    public void PlayerUndetected()
    {
        if (normalDetect)
            anim.SetTrigger("Undetected");
    }

    public void Stun()
    {
        anim.SetTrigger("Stun");
    }

    public void Unstun()
    {
        anim.SetTrigger("Free");
    }
}
