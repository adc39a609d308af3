/*
 * The attack hitbox child of an AI_Strawberry. Touching a living player who is not hurt makes the
 * parent attack and damages the player, and bumping the listed tags flips the parent.
 */
using UnityEngine;

public class strawberryAttack : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D col)
    {
        // heroHealth is read from the player's root, so a hit on any child collider of the player
        // counts.
        if (col.gameObject.tag == "Player" && !col.gameObject.transform.root.GetComponent<heroHealth>().dead && !col.gameObject.transform.root.GetComponent<heroHealth>().hurt
			&& !transform.parent.GetComponent<AI_Strawberry>().arrested)
        {
            transform.parent.GetComponent<AI_Strawberry>().Attack();
			col.gameObject.transform.root.GetComponent<heroHealth>().takeDamage(transform);
        }
		if (col.gameObject.tag == "barrier" || col.gameObject.tag == "BadStrawberry" || col.gameObject.tag == "Catch" || col.gameObject.tag == "StrawberryHitman")
        {
			transform.parent.GetComponent<AI_Strawberry>().Flip();
        }
    }

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "invisWall" || col.gameObject.tag == "enterArea" || col.gameObject.tag == "barrier")
		{
			transform.parent.GetComponent<AI_Strawberry>().Flip();
		}
	}

}
