/*
 * On player contact, plays the sound, records the gun in progress, draws it on the player's
 * BananaControl and hides itself.
 */
using UnityEngine;

public class bananaGunPickup : pickups
{

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //pickup sound
            playSound(col.gameObject.transform.position);

            progressStorage.progress.gun = true;

            col.gameObject.GetComponent<BananaControl>().gunOut = true;
            this.gameObject.SetActive(false);

        }
    }
}//bananaGunPickup
