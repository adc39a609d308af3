using UnityEngine;
using System.Collections;

/// <summary>
/// Patrolling enemy that walks until it meets a ledge, speeds up when the hero is in its sight
/// line, and can be stunned or arrested; arrest removes it after a delay.
/// </summary>
public class AI_Strawberry : toon
{
    public float initSpeed = 2f;                   // The fast the enemy moves normally.
    public float scaredSpeed = 5f;                 // How fast the enemy moves after the player is detected.
    public float stunLength = 3f;                  // How long the enemy stays stunned.

    public LayerMask turnLayers;                   // A mask determining what the enemy turns around at.
    public LayerMask groundLayers;                 // A mask determining what is ground to the enemy.
    public LayerMask heroLayer;                    // A mask detrmining what is the hero.

    Transform edgeCheck;                           // Reference to position of the ledge checker.
    Transform heroCheck;                           // Reference to position of hero checker.
    Transform groundCheck;                         // Reference to the position of the ground checker.

    float moveSpeed;                               // Enemy's current speed.
    bool heroDetected;                             // Whether enmey detects the hero or not.
    bool grounded = false;                         // Whether in the air or not.

    public bool arrested;                          // If the player has incarcerated this enemy.
    bool attacking = false;                        // Whether the enemy is attacking.
    bool stunned = false;                          // Setting to true if stunned.

    public levelController lControl;               // The level manager object.

    public AudioClip[] attackClips;                // Attack sound effects.
    public AudioClip scream;                       // Stun sound effect.
    private Animator anim;     			           // Reference to the animator component.

    void Awake()
    {
        // Setting up the references.
        edgeCheck = transform.Find("edgeCheck").transform;
        heroCheck = transform.Find("heroCheck").transform;
        groundCheck = transform.Find("groundCheck").transform;
    }

    void Start()
    {
        // Set initial speed.
        moveSpeed = initSpeed;
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // An enemy arrested before being disabled is destroyed on re-enable, so it never reappears
        // when the level is reloaded; the disable stopped destroyBerry, so it is counted here.
        if (arrested)
        {
            if (lControl != null)
            {
                lControl.enemyDead();
            }
            Destroy(gameObject);
        }
        attacking = false;
        stunned = false;
    }

    void FixedUpdate()
    {
        // Grounded comes from a line cast down to the ground checker; the edge test below only
        // flips while grounded, so a falling enemy does not turn in mid-air.
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, groundLayers);

        // detectHero resets moveSpeed every physics step, so the zeroing below must come after it
        // or arrested, attacking and stunned enemies would keep walking.
        detectHero();
        detectEdge();

        // if not in attack range and not attacking and not stunned, move...
        if (arrested || attacking || stunned) {
            moveSpeed = 0;
        }
        // Negated scale: facing with localScale.x = 1 moves the enemy toward -x.
        GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x * -moveSpeed, GetComponent<Rigidbody2D>().velocity.y);

        anim.SetFloat("Speed", Mathf.Abs(moveSpeed));
    }

    void detectHero()
    {
        heroDetected = Physics2D.Linecast(transform.position, heroCheck.position, heroLayer);

        if (heroDetected)
        {
            moveSpeed = scaredSpeed;
        }
        else
        {
            moveSpeed = initSpeed;
        }
    }

    public void Attack()
    {
        if (!arrested && !stunned)
        {
            attacking = true;
            if (attackClips.Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so every clip index is
                // valid.
                int i = Random.Range(0, attackClips.Length);
                AudioSource.PlayClipAtPoint(attackClips[i], transform.position, 1.0f);
            }
            gameObject.GetComponent<Animator>().SetTrigger("Attack");
            ParticleSystem[] pSystems = GetComponentsInChildren<ParticleSystem>();
            if (pSystems.Length > 0)
            {
                pSystems[0].Play();
            }
            // Started by name so it can be stopped by name; attacking stays true for 0.8 seconds
            // from the latest attack, and the enemy then turns away from the hero once.
            StopCoroutine("attackWait");
            StartCoroutine("attackWait");
        }
    }

    IEnumerator attackWait()
    {
        yield return new WaitForSeconds(0.8f);
        Flip();
        attacking = false;
    }

    void detectEdge()
    {
        // No ground collider under the edge checker means a drop ahead, so the enemy turns before
        // walking off.
        if (grounded && Physics2D.OverlapPointAll(edgeCheck.transform.position, groundLayers).Length == 0)
        {
            Flip();
        }
    }

    public void Arrested()
    {
        StartCoroutine("destroyBerry");
        // Set before the delay so FixedUpdate stops movement and Attack ignores calls during the 2
        // second wait.
        arrested = true;
        transform.Find("backCatch").gameObject.SetActive(false);
        if (transform.Find("frontAttack"))
        {
            transform.Find("frontAttack").gameObject.SetActive(false);
        }
    }

    IEnumerator destroyBerry()
    {
        yield return new WaitForSeconds(2f);
        if (lControl != null)
        {
            lControl.enemyDead();       // Tell level controller to update its count of live enemies
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
    }

    public void stun()
    {
        if (arrested)
        {
            return;
        }
        // A repeated stun does not replay the scream; it restarts the timer, so the stun lasts
        // stunLength from the latest hit.
        if (!stunned)
        {
            AudioSource.PlayClipAtPoint(scream, transform.position);
        }
        else
        {
            StopCoroutine("stunActive");
        }
        StartCoroutine("stunActive");
    }

    public IEnumerator stunActive()
    {
        if (transform.Find("frontAttack"))
            transform.Find("frontAttack").gameObject.SetActive(false);
        anim.SetTrigger("stun");
        stunned = true;
        yield return new WaitForSeconds(stunLength);
        if (transform.Find("frontAttack"))
            transform.Find("frontAttack").gameObject.SetActive(true);
        anim.SetTrigger("free");
        stunned = false;
    }
}
