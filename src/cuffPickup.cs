/*
 * On player contact, plays the sound, records the cuffs in progress, turns them on through
 * BananaControl and hides itself.
 */
using UnityEngine;

public class cuffPickup : pickups
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //pickup sound
            playSound(col.gameObject.transform.position);

            progressStorage.progress.cuffs = true;
            col.gameObject.GetComponent<BananaControl>().turnOnCuffs();


            this.gameObject.SetActive(false);
        }
    }
}//cuffPickup
