/*
 * Damages the player on trigger entry, skipping a player who is already dead or still marked hurt.
 */
using UnityEngine;

public class flamethrower : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && !col.transform.GetComponent<heroHealth>().dead && !col.transform.GetComponent<heroHealth>().hurt){
            col.transform.GetComponent<heroHealth>().takeDamage(transform);
        }
    }
}
