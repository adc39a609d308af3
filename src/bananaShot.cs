/*
 * A thrown banana: it gets a small upward push at start and gravity that grows each physics step,
 * giving an arc. It is destroyed after 5 seconds or on its first hit with a trigger whose tag is
 * not ignored. On a hit it leaves a splat, stuns strawberry enemies, marks toons on layer 12 dead,
 * and damages the player if the player is neither dead nor hurt.
 */
using UnityEngine;

public class bananaShot : MonoBehaviour {

	public GameObject splat;
	private int numberOfSplats = 1;
	int collisionCount;
	public float shotYVelocity = 75;
	public float currentVel;
	public SpriteRenderer bananaSprite;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D>().AddForce (new Vector2 (0, shotYVelocity));
		Destroy (gameObject, 5);
	}

	void OnSplat(Transform hitTransform) {
		var splatRotation = Quaternion.Euler(0,0,Random.Range(0.0f,360.0f));
		if (hitTransform != null) {
			GameObject newSplat = Instantiate (splat, transform.position, splatRotation);
			if (hitTransform.tag != "projectile") {
				newSplat.transform.parent = hitTransform;
			} 
		}
	}

	void FixedUpdate(){
		// Adding 0.04 per step means that after 50 steps (one second at the default 0.02 s fixed
		// step) gravity is 2 higher than at launch.
		GetComponent<Rigidbody2D> ().gravityScale += 0.04f;
		currentVel = GetComponent <Rigidbody2D>().velocity.x;
	}

	void OnDisable(){
	}

	void OnEnable(){
	}

	void OnTriggerEnter2D(Collider2D col){
		// Shots pass straight through triggers with these tags, with no splat and no damage.
		if (col.tag == "Catch" || col.tag == "Damage" || col.tag == "invisElement" || col.tag == "invisWall") {
			return;
		} else {
			bananaSprite.enabled = false;
			if (col.transform != null) {
				OnSplat (col.transform);
			}
			if (col.gameObject.tag == "BadStrawberry") {
				col.gameObject.GetComponent<AI_Strawberry> ().stun ();
			}
			if (col.gameObject.tag == "StrawberryHitman") {
				col.gameObject.GetComponent<strawberryHitman> ().stun ();
			}

			// Objects on layer 12 must carry a toon component.
			if (col.gameObject.layer == 12) {
				col.gameObject.GetComponent<toon> ().dead = true;
			}

			if (col.gameObject.tag == "Player" && !col.gameObject.transform.root.GetComponent<heroHealth> ().dead && !col.gameObject.transform.root.GetComponent<heroHealth> ().hurt) {
				col.gameObject.transform.root.GetComponent<heroHealth> ().takeDamage (transform);
			}

			// With numberOfSplats at 1, the first counted hit destroys the shot.
			collisionCount++;
			if (collisionCount >= numberOfSplats) {
				collisionCount = 0;
				Destroy (gameObject, 0);
			}
		}
	}

}
