/*
 * Latches playerEntered when a Player enters the trigger; leaving does not clear it, only
 * re-enabling does.
 */
using UnityEngine;

public class PlayerInTrigger : MonoBehaviour {
    public bool playerEntered;

    void Start()
    {
        playerEntered = false;    
    }

    void OnEnable()
    {
        playerEntered = false;
    }

    void OnTriggerEnter2D(Collider2D other) {
		if (other.transform.tag == "Player") {
            playerEntered = true;
		}
	}
}
