/*
 * Hurts an entering player and adds a fixed right-and-up push, which applies even when takeDamage
 * ignores the hit during grace.
 */
using UnityEngine;

public class moldyStompDamage : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            col.gameObject.transform.GetComponent<heroHealth>().takeDamage(this.transform);
            Vector2 hitVect = new Vector2(100f, 50f);
            col.gameObject.transform.GetComponent<Rigidbody2D>().AddForce(hitVect);
        }
    }
}//moldyStompDamage
