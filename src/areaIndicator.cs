/*
 * Shows the indicator object while the Player-tagged collider is inside this trigger and hides it
 * when the player leaves or when this component is enabled. The entered flag mirrors that state,
 * and indicator may be null.
 */
using UnityEngine;

public class areaIndicator : MonoBehaviour {

	public GameObject indicator;

	public bool entered;
	// Use this for initialization
	void OnEnable () {
		turnOffIndicator ();
	}

	/// <summary>
	/// Using Stay rather than Enter shows the indicator again after OnEnable hides it while the
	/// player is already inside.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		//if collider is the player turn indicator on
		if (col.gameObject.tag == "Player") {
			turnOnIndicator ();
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if (col.gameObject.tag == "Player") {
			turnOffIndicator ();
		}
	}

	void turnOffIndicator(){
		entered = false;
		if (indicator != null) {
			indicator.SetActive (false);
		}
	}

	void turnOnIndicator(){
		entered = true;
		if (indicator != null) {
			indicator.SetActive (true);
		}
	}
}
