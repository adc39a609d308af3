/*
 * An enemy that, each physics step unless it is arrested or stunned, casts a line behind itself to
 * turn around after 2 seconds and a line in front to start its shoot animation. The turning,
 * shooting and stunned flags ensure that only one turn or shot cycle runs at a time. playFire
 * passes firing to strawGun.Fire. stun restarts a stunLength timer, and Arrested stops turning,
 * disables backCatch and destroys the enemy after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class strawberryHitman : toon {

	private bool heroDetected;
	private bool heroAhead;
	public bool turning;
	public bool shooting;
	public LayerMask heroLayer;
	private Transform behind;
	private Transform front;
	strawGun Gun;

	public bool arrested;
	public bool stunned;

	Animator anim;
	public AudioClip scream;
	public float stunLength = 3.0f;

	AnimatorStateInfo aSI;


	// Use this for initialization
	void OnEnable () {
		// An arrested hitman that is enabled again is destroyed. The flags are cleared because
		// deactivating the object stops its coroutines before they can reset them.
		if (arrested) {
			Destroy (this.gameObject);
		}
		stunned = false;
		shooting = false;
		turning = false;
	}

	IEnumerator resetStates(){
		yield return new WaitForSeconds (1.0f);
		stunned = false;
		shooting = false;
		turning = false;
	}

	void Awake () {
		behind = transform.Find ("behindYou").transform;
		front = transform.Find ("shootHero").transform;
		Gun = transform.Find ("Gun").GetComponent<strawGun>();
		anim = GetComponent<Animator> ();
	}
	void Start(){
		
	}
	
	void FixedUpdate () {

		if (!arrested && !stunned) {
			detectHero ();
			shootHero ();
		}
		if (stunned && !arrested) {
			
			aSI = anim.GetCurrentAnimatorStateInfo(0);
			// The stun trigger is sent again only when the stunned state is not already playing,
			// so the animation holds while the enemy stays stunned.
			if(!aSI.IsName("Base Layer.stunned"))
				anim.SetTrigger("stun");
		}
	}

	void detectHero(){
		heroDetected = Physics2D.Linecast (transform.position, behind.position, heroLayer);
		if (heroDetected && !turning) {
			StartCoroutine ("turnWait");
		}
	}

	void playFire(){
		Gun.Fire ();
	}

	void shootHero(){
		heroAhead = Physics2D.Linecast (transform.position, front.position, heroLayer);
		if (heroAhead && !turning && !shooting && !stunned && !arrested) {
			StartCoroutine ("shootWait");
		}
	}

	IEnumerator turnWait(){
		turning = true;
		anim.SetTrigger("turn");
		yield return new WaitForSeconds (2.0f);
		if (!arrested) {
			Flip ();
		}
		turning = false;
	}

	/// <summary>
	/// shooting stays true for 2.5 seconds, which blocks shootHero from starting another shot.
	/// </summary>
	IEnumerator shootWait(){
		if (!arrested) {
			shooting = true;
			anim.SetTrigger("shoot");
			yield return new WaitForSeconds (2.5f);
			shooting = false;
		}
	}

	public void Arrested(){
		StopCoroutine ("turnWait");
		StartCoroutine ("destroyBerry");
		arrested = true;
		transform.Find ("backCatch").gameObject.SetActive (false);
	}


	IEnumerator destroyBerry(){
		yield return new WaitForSeconds (2.0f);
		Destroy (this.gameObject);
	}

	public void stun(){
		if (arrested) {
			return;
		}
		// A repeat stun restarts the timer so it runs stunLength from the latest hit; the scream
		// plays only on the first stun.
		if (stunned) {
			StopCoroutine ("stunActive");
		} else {
			AudioSource.PlayClipAtPoint (scream, transform.position, 2f);
		}
		StopCoroutine ("turnWait");
		StartCoroutine ("stunActive");

	}

	public IEnumerator stunActive(){
		anim.SetTrigger ("stun");
		stunned = true;
		yield return new WaitForSeconds (stunLength);
		anim.SetTrigger ("free");
		stunned = false;
		anim.SetTrigger ("free");
		turning = false;
	}
}
