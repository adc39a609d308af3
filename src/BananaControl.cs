/*
 * Drives the player character: it reads horizontal input and the Jump button, moves the
 * Rigidbody2D, flips facing, plays step, jump and jetpack sounds, and shows the gun or the hand
 * and the cuffs. Update tests for ground with two linecasts and decides whether a normal jump or a
 * one-time airborne jetpack jump is allowed, then sets the jump flag. FixedUpdate consumes that
 * flag, applies the force and clears it. FixedUpdate first calls platCheck, which finds the
 * platform under groundCheck and adds its movement to the player. Gun, cuffs and jetpack state are
 * loaded from progressStorage.progress in Awake, and the static banControl keeps the first
 * instance that wakes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BananaControl : toon {
	/// <summary>
	/// Assigned only while null, so a later instance never replaces the first one.
	/// </summary>
	public static BananaControl banControl;
	[HideInInspector]
	public float maxSpeed = 8.5f;
	public float speed;
	public float acc = 0.5f;
	[HideInInspector]
	public float jumpForce = 850f;
	[HideInInspector]
	public	float shiftJumpForce = 1000f;
	public bool canJump = true;
	private Animator anim;
	public bool grounded;
	public Transform groundCheck;
	public Transform groundCheck2;
	public LayerMask whatIsGround;
	public LayerMask killLayers;
	public bool canTransfer;
	/// <summary>
	/// Time of the last transferPause call; Update sets canTransfer back to true once
	/// graceTransferTime seconds have passed since then.
	/// </summary>
	private float lastTransfer;
	public float graceTransferTime;
	public bool gunOut;
	public Vector3 currentPlatformDelta = Vector3.zero;
	public Vector3 lastPlatformPosition = Vector3.zero;
	public Transform currentPlatform;
	GameObject gun,hand, jetpack;

	public AudioClip[] jumpClips;
	public AudioClip jetpackClip;
	[HideInInspector]
	public bool jump;
	private Vector2 jumpStart;
	[HideInInspector]
	public bool holdFire;

	public AudioSource stepLeft, stepRight;
	public float doorWaitTime = 2f;

	GameObject cuffs;
	[HideInInspector]
	public bool cuffsOut;

	public bool doorWait;


	Rigidbody2D rigid;
	Transform trans;

	[HideInInspector]
	public bool doubleJump;
	[HideInInspector]
	public bool hasJetpack;

	public GameObject JetpackInc;
	public SpriteRenderer jetpackInicatorLight;

	// Use this for initialization
	void Awake(){
		if (banControl == null) {
			banControl = this;
		} 


		graceTransferTime = 1f;
		gunOut = progressStorage.progress.gun;
		cuffsOut = progressStorage.progress.cuffs;
		hasJetpack = progressStorage.progress.jetpack;
		gun = transform.Find("bananaGun").gameObject;
		hand = transform.Find ("accessories_1").gameObject;
		cuffs = transform.Find ("cuffs").gameObject;
		jetpack = transform.Find ("jetpackObj").gameObject;
		rigid = GetComponent<Rigidbody2D> ();
		trans = GetComponent<Transform>();
		JetpackInc.SetActive (false);
	}

	void Start () {
		anim = GetComponent<Animator>();
		if (cuffsOut) {
			turnOnCuffs ();

		} else {
			hideCuffs ();
		} 
		if (hasJetpack) {
			getJetpack ();
		} else {
			jetpack.SetActive (false);
		}
		JetpackInc.SetActive (hasJetpack);

	}

	void OnEnable(){
		enterDoor ();
	}

	public void turnOnCuffs(){
		cuffsOut = true;
		cuffs.SetActive (true);
	}

	public void hideCuffs(){
		cuffs.SetActive (false);
		cuffsOut = false;
	}

	public void getJetpack(){
		hasJetpack = true;
		jetpack.SetActive (true);
	}

	void FixedUpdate () {	
		platCheck ();
		anim.SetFloat ("vSpeed", rigid.velocity.y);
		float move = Input.GetAxis ("Horizontal");
		// Speed ramps by acc each physics step while it is at or below maxSpeed, so it can
		// overshoot by one step: with acc 0.5 from zero it reaches 8.5 after 17 steps and then
		// 9.0. Releasing the stick resets it to zero.
		if (speed <= maxSpeed) {
			speed += acc;
		}
		stepLeft.volume = 0.4f * Mathf.Abs (move);
		stepRight.volume = 0.4f * Mathf.Abs (move);

		if (Mathf.Abs (move) > 0) {
			anim.SetFloat ("Speed", Mathf.Abs (move));
			// Horizontal velocity is set outright each step while vertical velocity is kept, so
			// gravity and jump forces stay in effect.
			rigid.velocity = new Vector2 (move * speed, rigid.velocity.y);
		} else {
			speed = 0;
			rigid.velocity = new Vector2 (0, rigid.velocity.y);
			anim.SetFloat ("Speed", Mathf.Abs (0));
		}

		if (move > 0 && !facingRight) {
			Flip ();
		} else if (move < 0 && facingRight) {
			Flip ();
		}
			

		if (jump) {
			anim.SetBool ("Ground", false);
			// Zeroing vertical velocity first makes every jump start from rest, so a jump taken
			// while falling still reaches full height.
			if (rigid.velocity.y != 0) {
				jumpStart = new Vector2 (rigid.velocity.x, 0);
				rigid.velocity = jumpStart;
			}
			// Needs at least one clip in jumpClips, because the index is used without a length
			// check.
			int n = Random.Range (0, jumpClips.Length);
			AudioSource.PlayClipAtPoint(jumpClips[n], trans.position, 0.5f);
			if (!doubleJump) {
				rigid.AddForce (new Vector2 (0, jumpForce));
			}
			else {
				anim.SetTrigger ("Jetpack");
				AudioSource.PlayClipAtPoint (jetpackClip, trans.position, 0.5f);
				rigid.AddForce (new Vector2 (0, shiftJumpForce));
				// Hides the jetpack indicator once the jetpack is spent; Update shows it again on
				// landing.
				JetpackInc.SetActive (false);
			}
			jump = false;
		}

		//Show gun or hand		
		if (gunOut) {
			gun.SetActive (true);
			hand.SetActive (false);
		} else {
			gun.SetActive (false);
			hand.SetActive (true);
		}
	}

	/// <summary>
	/// Grounded is true if either linecast hits whatIsGround: from the body to groundCheck, or from
	/// groundCheck to groundCheck2. Both branches test the same thing. The airborne branch also
	/// plays both step clips once when the player lands.
	/// </summary>
	void onGroundCheck(){
		//Not Grounded Check grounded and grounded2
		if (!grounded) {
			grounded = Physics2D.Linecast (trans.position, groundCheck.position, whatIsGround);
			if (!grounded) {
				grounded = Physics2D.Linecast (groundCheck.position, groundCheck2.position, whatIsGround);
			}
			//if switched from not grounded to grounded on frame make step sound
			if (grounded) {
				if (stepLeft != null) {
					AudioSource.PlayClipAtPoint (stepLeft.clip, trans.position, 0.5f);
					AudioSource.PlayClipAtPoint (stepRight.clip, trans.position, 0.5f);
				}
			}
		} else {
			//If Grounded do a quick check only grounded
			grounded = Physics2D.Linecast (trans.position, groundCheck.position, whatIsGround);
			if (!grounded) {
				grounded = Physics2D.Linecast (groundCheck.position, groundCheck2.position, whatIsGround);
			}
		}
	}

	void Update(){
		onGroundCheck ();
		//reset doubleJump if grounded
		if (grounded) {
			doubleJump = false;
			jetpackInicatorLight.enabled = false;
			if (hasJetpack) {
				JetpackInc.SetActive (true);
			}
		}
		anim.SetBool ("Ground", grounded);
		// Releasing Jump while still rising cuts vertical speed to zero, so a short tap gives a
		// lower jump; this does not apply once the jetpack jump has been used.
		if (!grounded && Input.GetButtonUp("Jump") && (!doubleJump && rigid.velocity.y > 0)) {
			rigid.velocity = new Vector2 (rigid.velocity.x, 0);
		}
		// A jump is allowed on the ground, or once in the air if the jetpack is owned and not yet
		// spent; the airborne case marks doubleJump and turns on the indicator light.
		if (grounded || (!doubleJump && hasJetpack)) {
			if (Input.GetButtonDown ("Jump")) {
				rigid.velocity = new Vector2 (rigid.velocity.x, 0);
				if (!grounded){
					doubleJump = true;
					jetpackInicatorLight.enabled = true;
				}
				jump = true;
			}
		}

		//Transfer platform grace timer
		if (Time.time > lastTransfer + graceTransferTime) {
				// canTransfer stays false for graceTransferTime seconds (set to 1 in Awake) after
				// transferPause.
				canTransfer = true;
		}
	}

	/// <summary>
	/// Only one linecast runs, so at most one platform is found. A hit that differs from
	/// currentPlatform becomes the new platform and resets lastPlatformPosition, so its first delta
	/// is zero. If nothing is hit, the old platform is kept. For example, if a platform moves from
	/// x 2.0 to 2.1, a grounded player is moved by 0.1.
	/// </summary>
	public void platCheck(){
		List<Transform> stillPlatforms = new List<Transform> ();
		//Find platform
		bool stillPlat = false;
		RaycastHit2D hitPlat = Physics2D.Linecast (transform.position, groundCheck.position, whatIsGround);
		if (hitPlat.transform != null) {
			stillPlatforms.Add (hitPlat.transform);
			if (currentPlatform == hitPlat.transform) {
				stillPlat = true;
			}
		}
		if (!stillPlat) {
			foreach (Transform t in stillPlatforms) {
				currentPlatform = t;
				lastPlatformPosition = currentPlatform.position;
			}	
		}



		//Move with Platform
		if (currentPlatform != null) {
			currentPlatformDelta = currentPlatform.position-lastPlatformPosition;
			lastPlatformPosition = currentPlatform.position;
			if (grounded) {
				trans.position = trans.position+=(currentPlatformDelta);

				// Copying a rigidbody platform's vertical velocity keeps the player from bouncing
				// off or sinking into a platform that moves up or down.
				if (currentPlatform.GetComponent<Rigidbody2D> () != null) {
					rigid.velocity = new Vector2 (rigid.velocity.x, currentPlatform.GetComponent<Rigidbody2D> ().velocity.y);
				}
			}

		}


	}

	public void transferPause(){
		lastTransfer = Time.time;
		canTransfer = false;
	}

	/// <summary>
	/// OnEnable calls this, so doorWait is true for doorWaitTime seconds after every enable.
	/// </summary>
	public void enterDoor(){
		doorWait = true;
		StartCoroutine ("doorPause");
	}

	IEnumerator doorPause(){
		yield return new WaitForSeconds (doorWaitTime);
		doorWait = false;
	}
}
