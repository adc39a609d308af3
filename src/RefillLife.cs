/*
 * When the player enters the trigger, shows the InventoryControl object for every inventory item
 * marked active in Progress; inactive items are left as they are.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class RefillLife : MonoBehaviour {

	// reactivate the banana icons
	private void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag != "Player") {
            return;
        }

        for (int i = 0; i < Progress._Progress.inventory.Length; i++) {
            if(Progress._Progress.inventory[i].active) {
                InventoryControl._ic.inventory[i].SetActive(true);
            }
        }

    }
}
