/*
 * On player contact, plays the sound, grants the badge through heroHealth (raising max hp and
 * refilling it) and hides itself.
 */
using UnityEngine;

public class badgePickup : pickups {

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //pickup sound
            playSound(col.gameObject.transform.position);

            col.gameObject.GetComponent<heroHealth>().gotBadge();
            this.gameObject.SetActive(false);

        }
    }
}//badgePickup
