/*
 * Fires banana projectiles on Fire1 with a cooldown of shotPause seconds. A press made during the
 * cooldown is buffered and fires as soon as the cooldown ends. It reads gunOut, holdFire and
 * facingRight from the BananaControl on the root object and does nothing while the GUI is paused.
 */
using UnityEngine;

public class BananaGun : MonoBehaviour {

	public Rigidbody2D banana;
	public float speed = 20;
	public float shotPause = 1f;
	private float lastShotTime;
	private bool readyFire;
	BananaControl playerCtrl;
	Animator anim;
	public AudioClip[] shotClips;
	// Use this for initialization

	void Awake () {
		playerCtrl = transform.root.GetComponent<BananaControl>();
		anim = transform.root.gameObject.GetComponent<Animator>();
	}

	void Start(){
		// Back-dating the last shot by one cooldown makes the first shot available at once.
		lastShotTime = Time.time-shotPause;
	}
	
	// Update is called once per frame
	void Update () {
		if (playerCtrl.gunOut && !playerCtrl.holdFire && !guiManager.gManager.paused) {
			// A press that arrives too early is remembered in readyFire instead of being dropped.
			if (Input.GetButtonDown ("Fire1") && Time.time < lastShotTime + shotPause) {
				readyFire = true;
			}
			if (readyFire && Time.time > lastShotTime + shotPause) {
				lastShotTime = Fire ();
				readyFire = false;
			}
			if (Input.GetButtonDown ("Fire1") && Time.time > lastShotTime + shotPause) {
				lastShotTime = Fire ();
			}

		}
	}

	/// <summary>
	/// Spawns the projectile at the gun with a horizontal velocity of plus or minus speed, mirrors
	/// its scale when facing left and parents it to the current level. It then plays a random shot
	/// clip if there is one and the attached particle system. It returns Time.time, which the
	/// caller stores as the new lastShotTime.
	/// </summary>
	float Fire(){
		anim.SetTrigger ("Shoot");
		if (playerCtrl.facingRight) {
			Rigidbody2D bananaShotRight = Instantiate (banana, transform.position, Quaternion.identity);
			bananaShotRight.velocity = new Vector2 (speed, 0);
			bananaShotRight.transform.parent = progressStorage.progress.currentLevel.transform;
		} else {
			Rigidbody2D bananaShotLeft = Instantiate (banana, transform.position, Quaternion.identity);
			bananaShotLeft.transform.localScale = new Vector3 (-1, 1, 1);
			bananaShotLeft.velocity = new Vector2 (0 - speed, 0);
			bananaShotLeft.transform.parent = progressStorage.progress.currentLevel.transform;
		}
		if (shotClips.Length > 0) {
			int n = Random.Range (0, shotClips.Length);
			AudioSource.PlayClipAtPoint (shotClips [n], transform.position);
		}
		gameObject.GetComponent <ParticleSystem> ().Play (false);
		return Time.time;
	}
}
