/*
 * Builds its behaviour at Start by adding two DetectPlayer casts (forward, and backward through a
 * negative range), an animation controller, a gun and projectile detection. Detection messages
 * drive two coroutines: one shoots at a player ahead, the other turns around after a delay for a
 * player behind. FireGun forwards to the added EnemyGun.
 */
using System.Collections;
using UnityEngine;

public class StrawberryHitman : Enemy
{
    public bool turning = false;
    public bool shooting = false;

    public float frontDetectRange = 16.0f;
    public float rearDetectRange = -24.0f;

    public LayerMask whatIsPlayer;          // specifies the player
    public GameObject projectile;           // object that this enemy will shoot
    public Transform gunLoction;            // gun's possition
    public AudioClip shootSound;            // sound the gun will make

    private DetectPlayer detectPlayer;
    private DetectPlayer playerBehind;
    private EnemyAnimationControl enemyAnim;
    private EnemyGun gun;

    protected override void Start()
    {
        base.Start();

        // Both detectors send their messages to this object, so PlayerDetected runs on either
        // one's change and checks both flags.
        detectPlayer = gameObject.AddComponent<DetectPlayer>();
        detectPlayer.whatIsPlayer = whatIsPlayer;
        detectPlayer.lookDistance = frontDetectRange;

        playerBehind = gameObject.AddComponent<DetectPlayer>();
        playerBehind.whatIsPlayer = whatIsPlayer;
        // rearDetectRange is negative, so this cast points opposite the facing.
        playerBehind.lookDistance = rearDetectRange;

        enemyAnim = gameObject.AddComponent<EnemyAnimationControl>();
        enemyAnim.normalDetect = false;

        gun = gameObject.AddComponent<EnemyGun>();
        gun.firePosition = gunLoction;
        gun.projectile = projectile;
        gun.shootSound = shootSound;

        gameObject.AddComponent<DetectProjectile>();
    }

    void OnEnable()
    {
        turning = false;
    }

    protected override void Arrest()
    {
        base.Arrest();
        // Cancels any pending shot or turn and removes the enemy 1.5 s later.
        StopAllCoroutines();
        Destroy(gameObject, 1.5f);
    }

    public void PlayerDetected()
    {
        if (detectPlayer.PlayerDetected)
        {
            // These guards allow only one shot sequence at a time, and none while turning, stunned
            // or arrested.
            if (!turning && !shooting && !IsStunned && !arrested)
                StartCoroutine("FireWeapon");
        }
        else if (playerBehind.PlayerDetected && !turning)
        {
            StartCoroutine("TurnWait");
        }
    }

    protected override void HitByProjectile()
    {
        base.HitByProjectile();
        // A hit cancels any shot or turn in progress and clears both flags, so detection can start
        // them again later.
        StopAllCoroutines();
        turning = false;
        shooting = false;
    }

    IEnumerator TurnWait()
    {
        turning = true;
        enemyAnim.anim.SetTrigger("turn");
        yield return new WaitForSeconds(2);
        // Facing only changes when arrestable and not stunned. Otherwise the turn animation plays
        // but the facing stays.
        if (arrestable && !IsStunned)
            Flip();
        turning = false;
    }

    public void Unstun()
    {
        // Enemy sends Unstun before clearing IsStunned, so this check still sees the enemy as
        // stunned. That blocks firing here, leaving only the turn branch.
        PlayerDetected();
    }

    IEnumerator FireWeapon()
    {
        shooting = true;
        enemyAnim.anim.SetTrigger("shoot");
        yield return new WaitForSeconds(2);
        shooting = false;
        // Loops: after each two-second shot cycle, it fires again if the player is still ahead.
        PlayerDetected();
    }

    public void FireGun()
    {
        // DontRequireReceiver keeps this quiet if nothing handles Fire. The added EnemyGun is the
        // receiver.
        SendMessage("Fire", SendMessageOptions.DontRequireReceiver);
    }
}
