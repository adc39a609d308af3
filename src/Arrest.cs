using System;
using UnityEngine;
//script attached to arrest objects. will search for the enemy's parent with a enemy script to determine if it is arrestable.

[RequireComponent(typeof(Collider2D))]
public class Arrest : MonoBehaviour {

	//if player collides with zombie
	private void OnCollisionEnter2D(Collision2D col){
		// arrest if enemy can be arrested
		if(!Progress._Progress.inventory[0].active) {
			// Nothing happens until inventory slot 0 is active.
			return;
		} else if (col.gameObject.tag == "Player") {
			col.gameObject.GetComponent<Animator>().SetTrigger("Arrest");	
		} 
	}

	//if player collides with zombie
	private void OnTriggerEnter2D(Collider2D col){
		// arrest if enemy can be arrested
		if (col.gameObject.tag == "Player" && transform.parent.GetComponent<Enemy>().arrestable) {
			// No arrest while the player is dead or hurt, or before slot 0 is held.
			if (!Progress._Progress.inventory[0].active || PlayerStatic.pStat.pHealth.dead || PlayerStatic.pStat.pHealth.hurt) {
				return;
			}
			col.gameObject.GetComponent<Animator>().SetTrigger("Arrest");
			// Cleared at once so the next trigger-stay frame does not arrest the same enemy again.
			transform.parent.GetComponent<Enemy>().arrestable = false;
			// Requires the parent to carry an Enemy component, which is read before this.
			transform.parent.SendMessage("Arrest", SendMessageOptions.DontRequireReceiver);
			
		}
	}

	//if player collides with zombie
	private void OnTriggerStay2D(Collider2D col){
		// arrest if enemy can be arrested
	if (col.gameObject.tag == "Player" && transform.parent.GetComponent<Enemy>().arrestable) {

			if (!Progress._Progress.inventory[0].active || PlayerStatic.pStat.pHealth.dead || PlayerStatic.pStat.pHealth.hurt) {
				return;
			}
			col.gameObject.GetComponent<Animator>().SetTrigger("Arrest");	
			transform.parent.GetComponent<Enemy>().arrestable = false;
			// Stay repeats the enter check so a player who got the item or recovered while inside
			// still arrests.
			transform.parent.SendMessage("Arrest");
		}
	}


}
