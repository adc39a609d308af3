/*
 * When enabled, starts the camera's Fader so the overlay fades to clear.
 */
using UnityEngine;

public class FadeInOnEnable : MonoBehaviour {
	void OnEnable () {
		GameManagement.GM.cameraObj.GetComponent<Fader>().StartFade();
	}
}
