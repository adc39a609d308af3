/*
 * An enemy that hops instead of walking. Each time it is grounded and not already jumping, it
 * waits jumpPauseTime and then jumps in the direction of its scale x. It turns at walls and after
 * biting the player. It dies on touching layer 13 or any projectile. A large banana bullet also
 * throws the body and turns it into a projectile for two seconds. Update applies death effects
 * once, using the WeaponCollider as a one-shot guard.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets._2D;
    
public class mutantJumper : toon {

	public Transform groundCheck;
	public Transform startWallCheck;
	public Transform wallCheck;
	public LayerMask whatIsGround;
	public LayerMask whatIsWall;
	public float jumpPauseTime = 2f;
	public bool grounded;
	public bool jumping;
	public float jumpForce = 850f;
	public float forwardForce = 20f;
	public float diePauseTime = 1.5f;
	public AudioClip jumpClip;
	public AudioClip landClip;
	public AudioClip biteClip;
	public AudioClip dieClip;

	private bool wall;
	private Transform trans;
	private Rigidbody2D rigid;
	private WeaponCollider weaponCollider;
	private Animator anim;
	private float radius;
	private bool blasted;
    /// <summary>
    /// Added to the collider radius, so the ground line starts just below the circle. A radius of
    /// 0.5 puts it 0.55 below the center.
    /// </summary>
    public float radiusOffset = .05f; //accounts for slightly uneven colliders
    private Vector3 bottom;
	float force = 5000f;

	void Start () {
        trans = GetComponent<Transform>();
		rigid = GetComponent<Rigidbody2D> ();
		weaponCollider = GetComponent<WeaponCollider> ();
		anim = GetComponent<Animator> ();
		radius = GetComponent<CircleCollider2D> ().radius;
	}

	void OnEnable()
	{
		grounded = false;
	}

	void Update () {
		onGroundCheck ();
		if (!dead)
			onWallCheck ();
		else 
		{
			if (weaponCollider) 
			{
				weaponCollider.enabled = false;
				// Once the component is destroyed, Unity's null check fails, so this block runs
				// only once per death.
				Destroy (weaponCollider, 0.0f);
				anim.SetTrigger ("die");
				// A blasted body keeps its two seconds.
				if (!blasted)
					Destroy (gameObject, 1.0f);
				// The die clip plays only once, in the same block.
				SoundManager.instance.PlayClipAt (dieClip, transform.position, true);
			}
			if (!blasted)
			{
				// A blasted body keeps the velocity from the blast, while any other dead body
				// loses its horizontal speed.
				rigid.velocity = new Vector2 (0.0f, rigid.velocity.y);
			}
			anim.SetBool ("Ground", true);
			anim.SetFloat ("vSpeed", 0.0f);
		}
        if (!dead)
        {
            if (grounded)
            {
                anim.SetFloat("vSpeed", 0.0f);
            }
            else
            {
                anim.SetFloat("vSpeed", rigid.velocity.y);
            }
        }
	}

    //isn't rigid with forcefield and needs to be adjusted for level objects which can be uneven.
	void onGroundCheck()
	{
        bottom = new Vector3(trans.position.x, trans.position.y - (radius + radiusOffset), trans.position.z);
        if (!grounded)
        {
            Debug.DrawLine(bottom, groundCheck.position, Color.magenta);
            // In the air it plays the land clip when it touches down. Zeroing velocity after a
            // jump stops any sliding.
            grounded = Physics2D.Linecast(bottom, groundCheck.position, whatIsGround);

            if (grounded)
            {
                SoundManager.instance.PlayClipAt(landClip, transform.position, true);
                if (jumping)
                {
                    jumping = false;
                    rigid.velocity = Vector2.zero;
                }
            }
        }
        else
        {
            Debug.DrawLine(bottom, groundCheck.position, Color.magenta);
            grounded = Physics2D.Linecast(bottom, groundCheck.position, whatIsGround);

            if (!dead && !jumping)
            {
                // jumping stays true from here until the next landing, so only one startJump
                // coroutine waits at a time.
                jump();
            }
        }
        anim.SetBool("Ground", grounded);
	}

	void onWallCheck()
	{
		wall = Physics2D.Linecast (startWallCheck.position, wallCheck.position, whatIsWall);
		if (wall) 
		{
			Flip ();
			wall = false;
		}
	}

	void jump()
	{
		jumping = true;
		StartCoroutine ("startJump");
	}

	IEnumerator startJump()
	{
		yield return new WaitForSeconds (jumpPauseTime);
		if (!dead)
		{
			// The horizontal push follows the facing sign, for example scale x -1 gives
			// -forwardForce.
			rigid.AddForce (new Vector2 (transform.localScale.x * forwardForce, jumpForce));
			SoundManager.instance.PlayClipAt (jumpClip, transform.position, true);
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (!dead)
        {
			if (col.transform.tag == "Player" )
			{
				SoundManager.instance.PlayClipAt (biteClip, transform.position, true);
				Flip ();
			} else if (col.gameObject.layer == 13) { //Force Field
				dead = true;
			}
			if (col.transform.tag == "projectile") 
			{
				if (col.transform.name.Contains ("BananaBulletLarge")) 
				{
					blasted = true;
					// The horizontal blast takes its sign from the bullet's scale x, and the force
					// is applied at the bullet's position.
					rigid.AddForceAtPosition (new Vector2 ((force * col.transform.localScale.x), 100f), col.transform.position); 
					// Renaming and retagging let the thrown body hit other code that checks for
					// this projectile name and tag.
					trans.name = trans.name + "BananaBulletLarge";
					trans.tag = "projectile";
					Destroy (gameObject, 2);
				}	
				dead = true;
			} 
		}
	}
}
