/*
 * Times a stun. Stun marks the Enemy as stunned, pauses an active DetectPlayer, and schedules
 * CanUnstun just after stunLength.
 */
using UnityEngine;

public class StunControl : MonoBehaviour
{
    public float stunLength;
    private float unstunTime;
    private Enemy enemy;
    private DetectPlayer detectPlayer;

    void Start()
    {
        enemy = GetComponent<Enemy>();
        detectPlayer = GetComponent<DetectPlayer>();
        // A detector that is missing or disabled at Start is never touched.
        if (!(detectPlayer && detectPlayer.isActiveAndEnabled))
            detectPlayer = null;
    }

    public void Stun()
    {
        enemy.IsStunned = true;
        unstunTime = Time.time + stunLength;
        // Each stun schedules its own check, and unstunTime moves forward with each one. So with
        // length 1 and stuns at t=0 and t=0.5, the check at 1.01 fails and the one at 1.51
        // releases.
        Invoke("CanUnstun", stunLength + 0.01f);

        if (detectPlayer != null)
        {
            detectPlayer.PlayerDetected = false;
            detectPlayer.enabled = false;
        }
    }

    public void CanUnstun()
    {
        if (Time.time >= unstunTime)
        {
            enemy.IsStunned = false;

            if (detectPlayer != null)
                detectPlayer.enabled = true;
        }
    }
}
