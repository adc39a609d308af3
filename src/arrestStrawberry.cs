/*
 * When a Player-tagged object that is not dead touches this collider with cuffs out, plays a
 * random cuff clip and a random arrest clip when they exist. It then triggers Arrest on the
 * player's animator and Arrested on the parent's animator. The player object must carry
 * heroHealth, BananaControl and an Animator, and the parent must carry an Animator.
 */
using UnityEngine;

public class arrestStrawberry : MonoBehaviour {

	public AudioClip[] cuffClips;
	public AudioClip[] arrestClips;

	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "Player" && !col.gameObject.GetComponent<heroHealth>().dead) {
			//If player touches, trigger arrest animation
			if (col.gameObject.GetComponent<BananaControl> ().cuffsOut) {
				if (cuffClips.Length > 0) {
					int n = Random.Range (0, cuffClips.Length);
					AudioSource.PlayClipAtPoint (cuffClips [n], transform.position);
				}
				if (arrestClips.Length > 0) {
					int z = Random.Range (0, arrestClips.Length);
					AudioSource.PlayClipAtPoint (arrestClips [z], transform.position, 2f);
				}


				col.gameObject.GetComponent<Animator>().SetTrigger("Arrest");

				transform.parent.GetComponent<Animator>().SetTrigger("Arrested");
			}
		}
	}
}
