/*
 * Kills the player and destroys any other object that enters this trigger.
 */
using UnityEngine;

public class Remover : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<heroHealth>().killHero();
        } else
        {
            Destroy(col.gameObject);
        }
    }
}
