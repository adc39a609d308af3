/*
 * Sets the animator's moving bool at start when moving is checked; otherwise the animator keeps
 * its default.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ambulance : MonoBehaviour {

	Animator anim;

	public bool moving;

	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator>();

		if (moving) {
			anim.SetBool ("moving", moving);
		}

	}
}
