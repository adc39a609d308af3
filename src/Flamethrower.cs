/*
 * Damages the player on trigger entry and while they stay in the trigger, skipping hurt or dead
 * players, and knocks them back with a force applied at the player's own position.
 */
using UnityEngine;

public class Flamethrower : MonoBehaviour {

	public int damage = 1;
	public bool knockback = true;
	public Vector2 knockbackForce = new Vector2(30, 10); // testing forces

	private void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Player") {

			if (col.GetComponent<PlayerHealth> ().hurt || col.GetComponent<PlayerHealth>().dead) {
				return;
			}
			col.SendMessage ("TakeDamage", damage);

            if (knockback) {
                Knockback(col.transform);
            }
        }
    }

	private void OnTriggerStay2D(Collider2D col) {
		if (col.tag == "Player") {

			if (col.GetComponent<PlayerHealth> ().hurt || col.GetComponent<PlayerHealth>().dead) {
				return;
			}
			col.SendMessage ("TakeDamage", damage);

			if (knockback) {
				Knockback (col.transform);
			}
		}
	}	

	private void Knockback(Transform col){
        Rigidbody2D body = col.GetComponent<Rigidbody2D> ();
		body.velocity = Vector2.zero;
        // knockbackForce is in world space, so the push direction does not depend on which way the
        // flame faces.
        body.AddForceAtPosition(knockbackForce, col.position);
	}
}
