/*
 * Gives the body a one-time starting spin of tumble degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public float tumble;
	Rigidbody2D rb;

	void Start(){
		rb = gameObject.GetComponent<Rigidbody2D> ();
		rb.angularVelocity = tumble;

	}

}
