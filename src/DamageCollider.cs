/*
 * Damages the player on collision, trigger entry and trigger stay, and can knock them back.
 * Players already hurt or dead are skipped, so repeated stay callbacks deal no further damage
 * while the hurt flag is set.
 */
using UnityEngine;

public class DamageCollider : MonoBehaviour {

	public int damage = 1;
	public bool knockback = true;
	public Vector2 knockbackForce = new Vector2(30, 10); // testing forces

	private void OnCollisionEnter2D(Collision2D col) {
		DetectPlayerCollide(col.transform);
	}

	private void DetectPlayerCollide(Transform col){
		if (col.tag == "Player") {
			PlayerCollide(col);
		}
	}

	private void PlayerCollide (Transform col) {
		if (col.GetComponent<PlayerHealth> ().hurt || col.GetComponent<PlayerHealth>().dead) {
			return;
		}
		col.SendMessage ("TakeDamage", damage);

		if (knockback) {
			Knockback (col.transform);
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
		DetectPlayerCollide(col.transform);
	}	

	private void OnTriggerStay2D(Collider2D col) {
		DetectPlayerCollide(col.transform);
	}	

	private void Knockback(Transform col){

		Rigidbody2D body = col.GetComponent<Rigidbody2D> ();
		// Zeroing velocity first makes the knockback the same however fast the player was moving;
		// the force is in world space, so with (30, 10) it always pushes toward +x.
		body.velocity = Vector2.zero;
		body.AddForce (knockbackForce);
	}
}
