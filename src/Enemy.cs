/*
 * Adds stun and arrest state to MobileCharacter. Stunning runs through messages, with a
 * StunControl component added at Start when stunnable is set.
 */
using UnityEngine;

public class Enemy : MobileCharacter
{
    public float stunLength = 1.0f;
    public bool arrestable;
    public bool arrested;
    public bool stunnable;

    private bool _isStunned;
    public bool IsStunned
    {
        get { return _isStunned; }
        set
        {
            // Only changes are acted on. Unstun is broadcast before the flag clears, so its
            // receivers still see IsStunned as true. Setting true sends nothing.
            if (value != _isStunned)
            {
                if (!value)
                    SendMessage("Unstun");
                _isStunned = value;
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        if (stunnable)
        {
            StunControl stunController = gameObject.AddComponent<StunControl>();
            stunController.stunLength = stunLength;
        }
    }

    protected virtual void Arrest()
    {
        arrested = true;
    }

    protected virtual void HitByProjectile()
    {
        // Arrested enemies ignore projectiles. The Stun message reaches StunControl, AIMover and
        // EnemyAnimationControl when they are present.
        if (stunnable && !arrested)
            SendMessage("Stun");
    }
}
