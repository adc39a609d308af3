/*
 * On player contact, plays the sound, grants the vest through heroHealth (raising max hp and
 * refilling it) and hides itself.
 */
using UnityEngine;

public class vestPickup : pickups
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //pickup sound
            playSound(col.gameObject.transform.position);

            col.gameObject.GetComponent<heroHealth>().gotVest();
            this.gameObject.SetActive(false);
        }
    }
}//vestPickup
