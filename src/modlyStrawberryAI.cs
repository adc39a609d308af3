/*
 * A boss that walks back and forth between startSpot and walkToSpot by lerping on elapsed time. It
 * tosses at each end, stomps when the player enters its trigger, and freezes while Stop or Shocked
 * is set. Each getShocked costs one hp, and at zero, stopShock plays death and leaves Shocked set,
 * so it never walks again. moldyStartRange toggles Stop from outside. Pauses move startTime
 * forward so that a leg resumes where it stopped.
 */
using UnityEngine;
using System.Collections;

public class modlyStrawberryAI : MonoBehaviour {

	public Transform startSpot;
	public Transform walkToSpot;
	public float throwPause = 2f;
	public float throwSpeed = 1.5f;
	public float speed = 1f;
	public float throwForce = 40f;
	public int shockTime = 3;
	public int hp = 3;
	public Rigidbody2D strawberryThrow;
	private float lastThrowTime;
	public Transform throwSpot;
	public Transform throwAt;
	private float journeyLength;
	private float startTime;
	private bool backwards;
	public bool inStompRange;
	private float lastStompTime;
	private bool isStomping;
	public bool Stop;
	public bool firstStop;
	public bool Shocked;
	private float waitTime;
	private float lastWaitTime;
	public GameObject moldyActiveRange;
	public GameObject lightningTurrets;
	public GameObject labScene;
	private Animator anim;
	private Animator labAnim;
	public AudioClip[] moldClips;
	private AudioSource aud;

	void Start()
	{
		startTime = Time.time;
		journeyLength = Vector2.Distance(startSpot.position, walkToSpot.position);
		anim = GetComponent<Animator> ();
		// Backdating the last throw and stomp by throwPause lets it walk and stomp from the first
		// frame.
		lastThrowTime = Time.time - throwPause;
		lastStompTime = Time.time - throwPause;
		if (Stop)
		{
			firstStop = true;
		}
		transform.position = startSpot.position;
		labAnim = labScene.GetComponent<Animator> ();

		if (progressStorage.progress.moldyCleared)
		{
			// A boss already cleared starts dead, and Shocked keeps Update in the stopped branch.
			hp = 0;
            anim.Play("deadIdle");
			labAnim.Play ("labGone");
			Shocked = true;
		}
		aud = GetComponent<AudioSource> ();
		aud.clip = moldClips [2];
		aud.playOnAwake = false;
		aud.loop = false;
	}

	void OnEnable()
	{
		if (hp <= 0)
		{
			anim.Play ("deadIdle");
			labAnim.Play ("labGone");
			return;
		}
		if (!progressStorage.progress.moldyCleared)
		{
			isStomping = false;
			Stop = true;
			// A shock cut short by a disable would otherwise keep him frozen.
			Shocked = false;
			// Each enable of a boss that is not cleared restores full hp and waits for the player.
			hp = 3;
		}
	}

	void Update()
	{
		if (!Stop && !Shocked) 
		{
			if (firstStop) 
			{
				firstStop = false;
				waitTime = 0f;
			} 
			// A startTime pushed ahead of the clock by the first stopped frame is brought back to
			// now; a leg of any length runs until distanceFractionalMove reaches 1.
			if (startTime > Time.time) 
			{
				startTime = Time.time;
			}
			// With speed 1 and journeyLength 4, two seconds since startTime give a fraction of
			// 0.5, which is halfway along the leg.
			float distCovered = (Time.time - (startTime)) * speed;
			float distanceFractionalMove = distCovered / journeyLength;
			if (Time.time > lastThrowTime + throwPause) {
				if (!backwards) 
				{
					// The sign of the fraction tells the animator the direction: positive toward
					// walkToSpot, negative going back.
					anim.SetFloat ("Speed", distanceFractionalMove);
				} 
				else 
				{
					anim.SetFloat ("Speed", distanceFractionalMove * -1);
				}
				// At the end of a leg it reverses, tosses unless a stomp is active, and sets the
				// fraction to 0. With the new direction, this frame's lerp keeps it at the end it
				// reached.
				if (distanceFractionalMove >= 1)
				{
					if (!backwards) 
					{
						backwards = true;
						if (!isStomping)
						{
							anim.SetTrigger ("Toss");
						}
						Flip ();
					} 
					else 
					{
						backwards = false;
						if (!isStomping)
						{
							anim.SetTrigger ("Toss");
						}
						Flip ();
					}
					lastThrowTime = Time.time;
					distanceFractionalMove = 0;
				}
				// The stomp shares throwPause as its cooldown. Clearing inStompRange allows at
				// most one stomp per entry into the trigger.
				if (Time.time > lastStompTime + throwPause && inStompRange)
				{
					aud.Stop ();
					AudioSource.PlayClipAtPoint (moldClips [4], transform.position, 0.6f);
					anim.SetTrigger ("Stomp");
					inStompRange = false;
					lastStompTime = Time.time;
				}
				if (!backwards)
				{
					if (!aud.isPlaying)
					{
						aud.Play ();
					}
					transform.position = Vector2.Lerp (startSpot.position, walkToSpot.position, distanceFractionalMove); 
				} 
				else 
				{
					if (!aud.isPlaying)
					{
						aud.Play ();
					}
					transform.position = Vector2.Lerp (walkToSpot.position, startSpot.position, distanceFractionalMove);
				}
			} 
			else 
			{
				// This equals Time.time, so during the pause after a toss the next leg keeps
				// starting from fraction 0.
				startTime = startTime + (Time.time - startTime);
			}
		} 
		else 
		{
			anim.SetFloat ("Speed", 0);
			if (firstStop == false)
			{
				waitTime = 0f;
				// The first stopped frame only records the time. Each later stopped frame adds the
				// time since the previous frame to startTime, so after a 3 second stop the
				// fraction resumes unchanged.
				startTime = startTime + waitTime;
			}
			else 
			{
				waitTime = Time.time - lastWaitTime;
				startTime = startTime + waitTime;
			}
			lastWaitTime = Time.time;
			firstStop = true;
		}
	}

	void Flip()
	{
		// Restarts the leg clock. The distance is the same in both directions.
		startTime = Time.time;
		journeyLength = Vector2.Distance(walkToSpot.position, startSpot.position);
	}

	void ThrowBaddie()
	{
		aud.Stop ();
		AudioSource.PlayClipAtPoint (moldClips [3], transform.position);
		Vector3 aim = (throwSpot.position - throwAt.position);
		// The aim is the offset from throwSpot to throwAt divided by throwSpeed. An offset of (3,
		// 1.5) with throwSpeed 1.5 and throwForce 40 gives a force of (80, 40).
		aim = (aim * -1)/(throwSpeed);
		Rigidbody2D instantiatedProjectile = Instantiate(strawberryThrow, throwSpot.position, Quaternion.identity);
		instantiatedProjectile.AddForce(new Vector2(aim.x,aim.y) * throwForce);
        instantiatedProjectile.transform.parent = transform.parent;
    }		

	void stompDamageOn()
	{
		// Update skips the Toss trigger at a leg end while this is set.
		isStomping = true;
	}

	void stompDamageOff()
	{
		isStomping = false;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player")
		{
			Stop = false;
			inStompRange = true;
		}
	}

	public void getShocked()
	{
		Shocked = true;
		aud.Stop ();
		AudioSource.PlayClipAtPoint (moldClips [0], transform.position, 0.4f);
		anim.SetTrigger ("Shock");
		labAnim.SetTrigger ("Shock");
		StartCoroutine ("resumeShock");
		// The hp check is left to stopShock, so starting from 3 the third shock kills it.
		hp = hp - 1;
	}

	IEnumerator resumeShock()
	{
		yield return new WaitForSeconds (shockTime);
		stopShock ();
	}

	public void stopShock()
	{
		anim.SetTrigger ("stopShock");
		labAnim.SetTrigger ("stopShock");
		lightningTurrets.GetComponent<Animator> ().SetTrigger ("stop");
		if (hp > 0) 
		{
			// With hp left it walks again. Otherwise Shocked stays true.
			Shocked = false;
		}
		if(hp <= 0)
		{
			aud.Stop ();
			AudioSource.PlayClipAtPoint (moldClips [1], transform.position, 0.3f);
			anim.SetTrigger ("die");
			labAnim.SetTrigger ("run");
		}
	}
}
