/*
 * An enemy that turns around while its GroundCheck reports no ground and reports its own removal
 * up the hierarchy when disabled. On arrest it stops and is destroyed 1.5 s later.
 */
using UnityEngine;

public class StrawberryPunk : Enemy
{
    private GroundCheck groundCheck;

    protected override void Start()
    {
        base.Start();
        groundCheck = GetComponent<GroundCheck>();
    }

    void OnDisable()
    {
        SendMessageUpwards("RemoveEnemy", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    protected override void Arrest()
    {
        base.Arrest();
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Destroy(gameObject, 1.5f);
    }

    public void Update()
    {
        // Flips every frame while ungrounded. Without a GroundCheck it never turns here.
        if (groundCheck != null && !groundCheck.grounded)
            Flip();
    }
}
