/*
 * Hurts a player it touches while On, unless the hero is dead or still hurt; knockback pushes away
 * from this object.
 */
using UnityEngine;

public class hurtOnCollide : MonoBehaviour
{
    public bool On = true;
    void OnCollisionEnter2D(Collision2D col1)
    {
        if (On && col1.gameObject.tag == "Player" && 
            !col1.gameObject.GetComponent<heroHealth>().dead && 
            !col1.gameObject.GetComponent<heroHealth>().hurt)
        {
            col1.gameObject.GetComponent<heroHealth>().takeDamage(this.transform);   
        }
    }
}//hurtOnCollide
