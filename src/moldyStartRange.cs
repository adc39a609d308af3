/*
 * Lets the moldy boss walk while the player is inside this trigger, and stops him again through
 * his Stop flag when the player leaves.
 */
using UnityEngine;

public class moldyStartRange : MonoBehaviour {

	private modlyStrawberryAI moldy;
	public GameObject goMoldy;

	// Use this for initialization
	void Start () {
		moldy = goMoldy.GetComponent<modlyStrawberryAI> ();
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player")
		{
			moldy.Stop = false;
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player")
		{
			moldy.Stop = true;
		}	
	}
}
