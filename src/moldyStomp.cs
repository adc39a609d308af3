/*
 * Sets Moldy's inStompRange while the player is inside this trigger and clears it when the player
 * leaves.
 */
using UnityEngine;

public class moldyStomp : MonoBehaviour
{
    public Moldy moldy;

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            moldy.inStompRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            moldy.inStompRange = false;
        }
    }
}//moldyStomp
