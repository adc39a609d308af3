/*
 * Collectible that hides itself if its inventory item is already owned. When the player touches
 * it, it records the item in Progress, shows the item in InventoryControl, plays its sound and
 * disables itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {

	public int itemIndex;

	public AudioClip pickupSound;

	void Start () {
		if (Progress._Progress.inventory [itemIndex].active) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.tag == "Player") {
			
			Progress._Progress.SetInventory (itemIndex, true);
            InventoryControl._ic.SetInvetoryGameObject(itemIndex, true);

			if (pickupSound != null) {
				SoundManager.instance.PlayClipAt (pickupSound, transform.position, true);
			}

			gameObject.SetActive (false);
		}
	}
}
