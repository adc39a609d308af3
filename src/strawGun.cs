using UnityEngine;

public class strawGun : MonoBehaviour {

	public Rigidbody2D shot;
	public float speed = 20;
	toon shooter;

	void Awake () {
		// The gun is a child of the hitman, who is a toon turned by Flip.
		shooter = transform.parent.GetComponent<toon>();
	}

	public void Fire(){
		Rigidbody2D strawShot = Instantiate (shot, transform.position, Quaternion.identity);
		if (shooter.facingRight) {
			strawShot.velocity = new Vector2 (speed, 0);
		} else {
			// A left shot is mirrored by scale and sent with negative speed.
			strawShot.transform.localScale = new Vector3 (-1, 1, 1);
			strawShot.velocity = new Vector2 (0 - speed, 0);
		}
		// Shots are parented to the level so they do not move with the hitman.
		strawShot.transform.parent = progressStorage.progress.currentLevel.transform;
	}
}
