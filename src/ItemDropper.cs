/*
 * When the player takes a hit, removes an inventory item that matches the hp left: 2 hides slot 4,
 * 1 hides slot 2, and any other value changes nothing.
 */
using UnityEngine;

public class ItemDropper : MonoBehaviour {

    public void LateTakeDamage()
    {
        switch (PlayerStatic.pStat.pHealth.hp)
        {
            case 2:
                InventoryControl._ic.inventory[4].SetActive(false);
                break;
            case 1:
                InventoryControl._ic.inventory[2].SetActive(false);
                break;
        }
    }

}
