/*
 * Turns the parent Switch on when a bigProjectile-tagged object hits it, then disables its own
 * collider so it triggers once.
 */
using UnityEngine;

public class switchControl : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "bigProjectile")
        {
            transform.parent.GetComponent<Switch>().turnOnSwitch();
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
