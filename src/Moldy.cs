using System.Collections;
using UnityEngine;

public class Moldy : MonoBehaviour
{
	public float speed			= 2.0f;
	public float shockLength	= 3.0f;
	public int maxHP			= 3;          // maximum hit points
	public int hp				= 3;           // hit points currently

	public GameObject			moldyGO;
	public Transform			startSpot;
	public Transform			walkToSpot;
	public bool					stopMoving;
	public bool					isShocked;
	public bool					inStompRange;
	public AudioClip			moldyHurt;
	public AudioClip			moldyThrow;
	public AudioClip			moldyDie;
	public AudioClip			moldyStomp;
	public AudioClip			moldyTurn;

	private bool						dirRight=true;
	private Animator				moldyAnim;
	private bool					started;
	private float					lastThrowTime;
	private AudioSource				bossAudio;
	private float					lastStompTime;
	private bool					dead;

	void Start()
	{
		bossAudio = moldyGO.GetComponent<AudioSource>();

		moldyAnim = moldyGO.GetComponent<Animator>();

		//dont move until indicated to do so
		stopMoving = true;
	}

	void OnEnable()
	{
		stopMoving = true;
		started = false;

		// Re-enabling clears running stomp, throw and shock coroutines, which could otherwise
		// leave flags stuck.
		StopAllCoroutines();
		isShocked = false;

		//reset health
		hp = maxHP;
	}

	void Update()
    {
		//dont do anything if stop flag is up
		if(stopMoving || isShocked || dead)
		{
			moldyAnim.SetFloat("Speed", 0.0f);
			return;
		}

		//calculate our movement
		if (dirRight)
		{
			moldyGO.transform.Translate(   Vector2.right  * speed * Time.deltaTime   );
			//set him to move right
			moldyAnim.SetFloat("Speed", 0.5f);
		}
		else
		{
			moldyGO.transform.Translate(  -Vector2.right  * speed * Time.deltaTime   );
			moldyAnim.SetFloat("Speed", -0.5f);
		}

		//stomp
		if(Time.time > lastStompTime + 1.5f && inStompRange)
		{
			StartCoroutine(Stomp());
		}

		//throw
		if (moldyGO.transform.position.x >= walkToSpot.position.x || moldyGO.transform.position.x <= startSpot.position.x)
		{
			if(Time.time - lastThrowTime > 1.5f)  //make sure we havent just thrown recently
			{
				stopMoving = true;
				StartCoroutine(PauseToThrow());
				lastThrowTime = Time.time;
			}
		}
	}

	IEnumerator Stomp()
	{
		stopMoving = true;
		SoundManager.instance.PlayClipOn(bossAudio, moldyStomp, true);
		moldyAnim.SetTrigger("Stomp");
		yield return new WaitForSeconds(1.1f);
		// The cooldown is counted from the end of the stomp, not the start. A player who left
		// meanwhile keeps him stopped.
		lastStompTime = Time.time;
		stopMoving = !started;
	}

	void Toss()
	{
		SoundManager.instance.PlayClipOn(bossAudio, moldyThrow, true);
		moldyAnim.SetTrigger("Toss");
	}

	public void Shock()
	{
		//dont do this on top of current shock
		if (!isShocked)
			StartCoroutine(GetShocked());
	}

	/// <summary>
	/// hp drops at the start of a shock, but death only comes after the shock finishes, so the last
	/// hit still plays the full shock.
	/// </summary>
	IEnumerator GetShocked()
	{
		//decrement hp
		hp--;

		//show hurt animation
		moldyAnim.SetTrigger("Shock");
		isShocked = true;
		SoundManager.instance.PlayClipOn(bossAudio, moldyHurt, true);

		yield return new WaitForSeconds(shockLength);

		//stop shock animation
		moldyAnim.SetTrigger("stopShock");
		isShocked = false;

		//die if no more hp
		if (hp <= 0)
			Die();
	}

	private void Die()
	{
		dead = true;
		SoundManager.instance.PlayClipOn(bossAudio, moldyDie, true);
		stopMoving = true;
		moldyAnim.SetTrigger("die");
		// Marks the second checkpoint complete; checkpoints must have at least two entries.
		Progress._Progress.checkpoints[1].completed = true;
	}

	IEnumerator PauseToThrow()
	{
		moldyAnim.SetFloat("Speed", 0.0f);
		Toss();

		//change move dir
		dirRight = !dirRight;

		//wait a second before resuming walk
		yield return new WaitForSeconds(1.0f);
		stopMoving = !started;

		SoundManager.instance.PlayClipOn(bossAudio, moldyTurn, true);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player" && !started)
		{
			//start walking forward
			stopMoving = false;
			started = true;
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		// Leaving the trigger stops him, and entering again restarts him, without resetting hp.
		if (col.gameObject.tag == "Player" && started)
		{
			//stop walking
			stopMoving = true;
			started = false;
		}
	}
}
