/*
 * A seated checkpoint character. When the player enters its trigger, it stands, refills the
 * player's life, plays a clip and shows a bouncing speech bubble, and it does this once per visit.
 * While the player is inside, Fire1 (when not paused) stores the spawn point, a position one unit
 * above, the level and the main camera's zoom in progressStorage. Leaving sits it down and hides
 * the bubble. Fire is held on the player's BananaControl while the player is inside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class milkyAI : textOverhead {

    public GameObject spawnLevel;
    public int currentConv;
    public  GameObject talkRange;
	public GameObject speechBubble;
	public AudioClip refillClip;
	public AudioClip saveClip;

	private bool entered;
	private bool firstEnter;
	private Animator anim;
    private GameObject player;
    private Animator speechBubbleBounce;
	private AnimatorStateInfo aSI;


    void Awake()
    {
        anim = gameObject.GetComponent<Animator>();
        charNum = 7;
        speechBubbleBounce = talkRange.GetComponent<Animator>();
		speechBubble.SetActive (false);
		if(heroControl == null) {
			// Falls back to a scene search by name only when heroControl was not assigned.
			heroControl = GameObject.Find("Character").GetComponent<BananaControl>();
		}
    }

	void OnEnable()
	{
		entered = false;
		// Clearing both flags makes the stand and refill happen again on the next entry after a
		// re-enable.
		firstEnter = false;
	}

	void Update()
	{
		// firstEnter limits the stand, the refill and the bubble to the first frame of each visit,
		// and the exit handler clears it.
		if (entered && (!firstEnter))
		{
			anim.SetTrigger ("stand");
			firstEnter = true;
			player.GetComponent<heroHealth> ().refillLife ();
			if (refillClip)
			{
				AudioSource.PlayClipAtPoint (refillClip, transform.position, 0.5f);
			}
			turnOnIndicator ();
		}
			
		//This is the controller's fire button for X
        if (Input.GetButtonDown("Fire1") && entered && !guiManager.gManager.paused)
		{
			progressStorage.progress.spawnPoint = transform;
			// The stored spawn position is one unit above the character, not at its feet.
			progressStorage.progress.spawnVect = transform.position + Vector3.up;
			progressStorage.progress.spawnLevel = spawnLevel;
			progressStorage.progress.spawnZoom = GameObject.Find ("CameraMain").GetComponent<Camera> ().orthographicSize;
			if (saveClip)
			{
				AudioSource.PlayClipAtPoint (saveClip, transform.position, 0.5f);
			}
		}
		// Sometimes the player gets to the trigger before the animation gets back to start
		if (!entered)
		{
			aSI = anim.GetCurrentAnimatorStateInfo (0);
			// Is it standing at the start??
			if (aSI.IsName ("Base Layer.Idle_standing"))
			{
				anim.SetTrigger ("sit");
			}
		}
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            entered = true;
			player = col.gameObject;
            canTalk = true;
			// Setting holdFire while inside keeps the Fire1 press for saving from also reaching
			// the player's own fire handling, and exit clears it.
			col.gameObject.GetComponent<BananaControl> ().holdFire = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
			anim.SetTrigger ("sit");
			entered = false;
			firstEnter = false;
            turnOffIndicator();
			col.gameObject.GetComponent<BananaControl> ().holdFire = false;
        }
    }

    void turnOffIndicator( ) {
        speechBubble.SetActive( false );
        speechBubbleBounce.enabled = false;
    }

    private void turnOnIndicator( ) {
        speechBubble.SetActive( true );
        speechBubbleBounce.enabled = true;
    }
}
