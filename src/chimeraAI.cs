/*
 * A flying boss that moves between the flySpots while the player is in range, fires shots from its
 * mouth cannon and launches grapes on two looping coroutines, and is hurt only by large banana
 * bullets. FixedUpdate moves it with Rigidbody2D.MovePosition along a direction that
 * SetDestination fixes once per leg. When the player leaves or dies, it finishes its current leg
 * at triple speed and then stops. Four accepted hits call Die, which ends both fire loops,
 * completes checkpoint 2 and sends it toward endSpot, where it is destroyed. ResetBoss restores
 * hp, the fire interval and the monitors, and destroys every grape it spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityStandardAssets._2D;
    
public class chimeraAI : MonoBehaviour {

	public GameObject[] shotArray;
    public GameObject grapeSpawn;
	public Transform[] flySpots;
    public GameObject mouthCannon;
    public GameObject grapeSpawner;
    public bool stop;
    public float spawnWait;
    public float startWait;
    public float shotSpeed;
    public float flySpeed;
    public float hurtCooldown = 3f;
    public bool defeated;
    public PlayerInTrigger inRange;
    public Animator anim;
    public bool hurt;
    public List<GameObject> grapeList = new List<GameObject>();
    public AudioClip[] grapeBurp;
    public AudioClip[] squawk;
    public ChimeraFight cFight;

    /// <summary>
    /// Each accepted hit lowers hp by one and passes the new value to cFight.SetMonitorOff, so the
    /// hits leave 3, 2, 1 and then 0, which calls Die.
    /// </summary>
    private int hp = 4;
    private Transform trans;
    public Transform endSpot;
    private Rigidbody2D rigid;
    private Vector2 direction;
    private int destinationID;
    /// <summary>
    /// Start sets this last. On the first enable, OnEnable runs before Start while trans is still
    /// unset, so only later enables move the boss back to the first spot.
    /// </summary>
    private bool started;
    /// <summary>
    /// Keeps the Inspector value of spawnWait so that HurtCoolDown and ResetBoss can put it back
    /// after the faster hurt interval.
    /// </summary>
    private float startSpawnWait;
    /// <summary>
    /// Kept so that ResetBoss can cancel a cooldown that is still running.
    /// </summary>
    private Coroutine hurtRoutine;

    void Start () {
		trans = gameObject.transform;
		rigid = gameObject.GetComponent<Rigidbody2D> ();
		defeated = false;
		SetDestination (1);
        stop = true;
        started = true;
        startSpawnWait = spawnWait;
	}

	void OnEnable()
	{ 
		// Have the enemy start at the first spot               
		if (started)
        {
            trans.position = flySpots[0].position;
            transform.localScale = new Vector3(-1, 1, 1);
            SetDestination(1);
        }
        StartCoroutine(FireMouthCannon());
        StartCoroutine(FireGrapeSpawner());
    }

    public void ResetBoss()
    {
        if(hurtRoutine != null)
        {
            StopCoroutine(hurtRoutine);
        }
        destinationID = 0;
        SetDestination(destinationID);
        spawnWait = startSpawnWait;
        hurt = false;

        // FireGrapeSpawner adds each grape here, so a reset removes all grapes still in the level.
        foreach(GameObject toon in grapeList)
        {
            Destroy(toon);
        }
        grapeList.Clear();
        hp = 4;
        cFight.ResetMonitors();
    }

	void SetDestination (int destID)
	{
        destinationID = destID;
		// A unit vector taken from the current position, so the boss flies in a straight line and
		// is not re-aimed until the next SetDestination.
		direction = (flySpots[destID].position - trans.position).normalized;
        Vector3 theScale = trans.localScale;
        // The sprite is turned toward the player, not toward the travel direction.
        theScale.x = FacePlayer();
        trans.localScale = theScale;
        destinationID = destID;
        direction = (flySpots[destID].position - trans.position).normalized;
    }

    int FacePlayer()
    {
        //intentionally swapped +1 and -1 because the chimera always faces an -x direction when at the start
        if (((PlayerStatic.pStat.transform.position - trans.position).normalized).x > 0)
            return (1);
        else
            return (-1);
    }

    void SetDestination(Vector3 dest)
    {
        // Only Die uses this overload. It aims at endSpot and always sets the scale x to -1.
        direction = (dest - trans.position).normalized;
        Vector3 theScale = trans.localScale;
        theScale.x = -1;
        trans.localScale = theScale;
        direction = (dest - trans.position).normalized;
    }

    void GoToEndDestination()
    {
        // Flies at twice flySpeed until it is within 0.5 units, then schedules its own
        // destruction.
        if (Vector3.Distance(trans.position, endSpot.position) > 0.5f)
        {
            Vector2 pos = trans.position;
            float speed = flySpeed * 2f;
            rigid.MovePosition(pos + direction * speed * Time.fixedDeltaTime);
        }
        else
        {
            Destroy(gameObject, 1f);
        }
    }

	void FixedUpdate () {
        if (defeated)
        {
            GoToEndDestination();
            return;
        }
		if (inRange.playerEntered && !PlayerStatic.pStat.pHealth.dead) {

			if (stop) {
				anim.SetTrigger ("fly");
				stop = false;
			}
			Vector2 pos = trans.position;
			float speed = flySpeed;
			// Each physics step moves flySpeed times fixedDeltaTime, for example 5 times 0.02
			// gives 0.1 units.
			rigid.MovePosition (pos + direction * speed * Time.fixedDeltaTime);

			// If the Chimera reaches their destination, set the opposite side
			if (Vector3.Distance (trans.position, flySpots [destinationID].position) < 0.5f) {
				// Decide whether to zip to random spot or next spot in line
				int randSpot = Random.Range (0, flySpots.Length);
				// If the random pick is the current spot, it moves to the next spot instead. With
				// 3 spots, a pick of 2 while at spot 2 gives 3, which wraps to 0.
				if (randSpot == destinationID) {
					destinationID += 1;
				} else {
					destinationID = randSpot;
				}
				if (destinationID > flySpots.Length - 1) {
					destinationID = 0;
				}
				SetDestination (destinationID);
			}  
		} else if (!stop)
        {
            // With the player gone or dead, it completes the current leg at triple speed. Setting
            // stop makes the next entry trigger "fly" again.
            if (Vector3.Distance(trans.position, flySpots[destinationID].position) > 0.5f)
            {
                Vector2 pos = trans.position;
                float speed = flySpeed * 3f;
                rigid.MovePosition(pos + direction * speed * Time.fixedDeltaTime);
            }
            else
            {
                anim.SetTrigger("stop");
                stop = true;
            }
        }
	}

	IEnumerator FireMouthCannon()
	{
		// The first shot waits startWait. After that, each loop lasts spawnWait, plus the 0.1
		// second windup when it fires.
		yield return new WaitForSeconds (startWait);
		while (true)
        {
            if (inRange.playerEntered)
            {
                anim.SetTrigger("fire");
                yield return new WaitForSeconds(0.1f);
                var thisObject = Instantiate(shotArray[0], mouthCannon.transform.position, Quaternion.identity);
                // Uses the sign of the cannon parent's scale, so the shot's facing and push follow
                // the boss's scale x times that sign.
                var scaleRef = mouthCannon.transform.parent.localScale.x > 0 ? 1 : -1;
                thisObject.transform.localScale = new Vector3(thisObject.transform.localScale.x * trans.localScale.x * scaleRef, thisObject.transform.localScale.y, thisObject.transform.localScale.z);
                thisObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(shotSpeed * trans.localScale.x * scaleRef, 2f));
                // The shot is parented to the current level and not to the boss.
                thisObject.transform.parent = GameManagement.GM.currentLevel.transform;
                SoundManager.instance.PlayClipAt(gameObject.transform.position, 0, true, squawk);
            }
            yield return new WaitForSeconds(spawnWait);
        }
	}

    IEnumerator FireGrapeSpawner()
    {
        // Grapes run on a four-times-slower clock. With startWait 1 and spawnWait 1, the first
        // grape comes after 4 seconds, and later grapes come every 4 seconds plus the 0.4 second
        // windup.
        yield return new WaitForSeconds(startWait * 4);
        while (true)
        {
            if (inRange.playerEntered && !PlayerStatic.pStat.pHealth.dead)
            {
                anim.SetTrigger("fireGrape");
                yield return new WaitForSeconds(0.4f);
                var thisObject = Instantiate(grapeSpawn, grapeSpawner.transform.position, Quaternion.identity);
                thisObject.transform.localScale = new Vector3(thisObject.transform.localScale.x * trans.localScale.x, thisObject.transform.localScale.y, thisObject.transform.localScale.z);
                // Grapes get a quarter of the shot's horizontal force and the same upward force of
                // 2.
                thisObject.GetComponent<Rigidbody2D>().AddForce(new Vector2((shotSpeed / 4) * trans.localScale.x, 2f));
                thisObject.transform.parent = GameManagement.GM.currentLevel.transform;
                grapeList.Add(thisObject);
                SoundManager.instance.PlayClipAt(gameObject.transform.position, 0, true, grapeBurp);
            }
            yield return new WaitForSeconds(spawnWait * 4);
        }
    }

	public void HitByProjectile(string projectileName)
	{
        if (defeated)
        {
            return;
        }
		// The projectile is matched by name, so any name that contains this text counts.
		if (projectileName.Contains ("BananaBulletLarge")) 
		{
			// While hurt is true, further hits are ignored until HurtCoolDown ends.
			if (!hurt && inRange.playerEntered && hp >= 1) 
			{
				hp = (hp > 0) ? hp - 1 : 0;
                cFight.SetMonitorOff(hp);
                if (hp == 0)
                {
                    Die();
                    return;
                }
                anim.SetTrigger ("hurt");
				hurtRoutine = StartCoroutine (HurtCoolDown ());
			}
		}
	}

	IEnumerator HurtCoolDown()
	{
		hurt = true;
		// For hurtCooldown seconds both fire loops speed up: shots every 0.5 seconds including the
		// windup, and grapes every 1.6 seconds plus the windup.
		spawnWait = 0.4f;
        yield return new WaitForSeconds(hurtCooldown);
		spawnWait = startSpawnWait;
		hurt = false;
		anim.SetTrigger ("unhurt");
		Debug.Log ("HurtCoolDown");
	}

	void Die()
	{
        defeated = true;
        // This ends both fire loops and any running hurt cooldown before the dive toward endSpot.
        StopAllCoroutines();
        Progress._Progress.checkpoints [2].completed = true;
        SetDestination(endSpot.position);
        anim.SetTrigger("dive");
	}
}
