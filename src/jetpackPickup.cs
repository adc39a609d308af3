/*
 * On player contact, plays the sound, records the jetpack in progress, gives it through
 * BananaControl and hides itself.
 */
using UnityEngine;

public class jetpackPickup : pickups
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //pickup sound
            playSound(col.gameObject.transform.position);

            progressStorage.progress.jetpack = true;

            col.gameObject.GetComponent<BananaControl>().getJetpack();

            this.gameObject.SetActive(false);


        }
    }
}//jetpackPickup
