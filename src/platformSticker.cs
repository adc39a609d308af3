/*
 * Carries the player with a moving platform: entering makes the player kinematic and parents it
 * here, and leaving restores physics and moves it to the scene root.
 */
using UnityEngine;

public class platformSticker : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Rigidbody2D>().isKinematic = true;
            other.transform.parent = transform;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Rigidbody2D>().isKinematic = false;
            other.transform.parent = null;
        }
    }
}
