using UnityEngine;

/// <summary>
/// Both components are guaranteed on this object, although FixedUpdate reads them through the
/// static PlayerStatic.pStat.
/// </summary>
[RequireComponent(typeof(PlayerHealth), typeof(PlayerStatic))]
public class PlayerMovement : MonoBehaviour
{
    #region basicMovements
    public float maxSpeed = 8.5f;
    public float acc = 0.5f;

    public float speed = 0;
    [HideInInspector] public bool jump = false;
    [HideInInspector] public float jumpForce = 850f;
    [HideInInspector] public float shiftJumpForce = 1000f;

    public AudioClip jumpSound1;          // 1 of 2 audio clips that play when Player jumps
    public AudioClip jumpSound2;          // 2 of 2 audio clips that play when Player jumps

    private Rigidbody2D rigid;
    public PlatformCheck platformCheck;
    private Vector2 jumpStart;
    #endregion

    /// <summary>
    /// Adds a Rigidbody2D and a PlatformCheck if either is missing, so both fields are set once
    /// Start has run.
    /// </summary>
    private void Start()
    {
        rigid = gameObject.GetComponent<Rigidbody2D>();
        if (rigid == null)
        {
            rigid = gameObject.AddComponent<Rigidbody2D>();
        }
        platformCheck = gameObject.GetComponent<PlatformCheck>();
        if (platformCheck == null)
        {
            platformCheck = gameObject.AddComponent<PlatformCheck>();
        }
    }

    private void FixedUpdate()
    {
        // While dead, nothing below runs. A jump already flagged stays pending until the player is
        // alive again.
        if (PlayerStatic.pStat.pHealth.dead)
        {
            return;
        }

        platformCheck.PlatCheck();

        // Set the player's horizontal movement
        // Gets Input from the player and moves the player
        float hMove = InputReader.iReader.hMove;
        PlayerStatic.pStat.vSpeed = rigid.velocity.y;
        PlayerStatic.pStat.move = hMove;
        // Speed ramps by acc each physics step, up to maxSpeed. With 0.5 and 8.5, it takes 17
        // steps, or 0.34 s at Unity's default 0.02 s step. A speed above maxSpeed is left
        // unchanged.
        if (speed <= maxSpeed && speed + acc < maxSpeed)
        {
            speed += acc;
        }
        else if (speed <= maxSpeed && speed + acc >= maxSpeed)
        {
            speed = maxSpeed;
        }

        if (Mathf.Abs(hMove) > 0)
        {
            rigid.velocity = new Vector2(hMove * speed, rigid.velocity.y);
        }
        else
        {
            // With no input, the player stops at once and the next press ramps up from zero again.
            speed = 0;
            rigid.velocity = new Vector2(0, rigid.velocity.y);
        }

        PlayerStatic.pStat.move = hMove;

        // Update sets this flag and FixedUpdate clears it, so one press gives one jump even if
        // several frames pass between physics steps.
        if (jump)
        {
            // Cancels out the down velocity (removes the "fastfall" effect) 
            if (rigid.velocity.y != 0)
            {
                CancelVerticalVelocity();
            }
            // Adds the force that makes the Player jump
            rigid.AddForce(new Vector2(0f, jumpForce));
            // Plays Player jump sound effect
            SoundManager.instance.PlayClipAt(transform.position, true, new AudioClip[] { jumpSound1, jumpSound2 });

            jump = false;
        }
    }

    public void AddVertForce(float vertForce)
    {
        rigid.AddForce(new Vector2(0, vertForce));
    }
    public void CancelVerticalVelocity()
    {
        rigid.velocity = new Vector2(rigid.velocity.x, 0);
    }

    /// <summary>
    /// The damage amount is not used here. Taking a hit only stops vertical motion.
    /// </summary>
    public void TakeDamage(int damage)
    {
        CancelVerticalVelocity();
    }

    private void Update()
    {
        // Detect if button has been jumped off of and player is still moving upwards
        // Adjusts the jump height depending on how long the button was been help down
        if (!PlayerStatic.pStat.gCheck.grounded && Input.GetButtonUp("Jump")
            && rigid.velocity.y > 0)
        {
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
        }

        // Detects when the player has pressed the jump button while grounded
        // Jump variable set to true and tells the player object to jump
        if (PlayerStatic.pStat.gCheck.grounded && Input.GetButtonDown("Jump"))
        {
            // Zeroing vertical speed first makes every jump start from the same state, so its
            // height does not depend on earlier motion.
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            jump = true;
        }
    }
}
