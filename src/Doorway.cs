using UnityEngine;

/// <summary>
/// Trigger zone that moves the player when they press up inside it.
/// </summary>
public class Doorway : MonoBehaviour {

	public bool locked;

	public AudioClip doorSound;

	bool entered;
	public bool Entered {
		get {
			return entered;
		}
		set {
			// The hooks fire only on an actual change, not on every trigger-stay frame.
			if (entered != value) {
				if (value) {
					EnterDoorway ();
				} else {
					LeaveDoorway ();
				}
			}
			entered = value;
		}
	}

	bool enteredDoor;
	public bool EnteredDoor {
		get {
			return enteredDoor;
		}
		set {
			if (enteredDoor != value) {
				// The door is only used when the player is already inside the doorway.
				if (value == true && entered) {
					EnterDoor ();
				}
			}
			enteredDoor = value;
		}
	}

	GameObject currentLevel;

	public bool transferOnSameLevel;

	public Transform spawnPoint;

	GameObject nextLevel;

	ZoomOnEnter zOnEnter;

	private void OnTriggerStay2D (Collider2D col)
	{
		if (col.tag == "Player") {

			Entered = true;
			// Needs the stick nearly fully up, an unlocked door, and the player's door cooldown to
			// be over.
			if (Input.GetAxis ("Vertical") > 0.95f && !locked && !PlayerStatic.pStat.doorCD) {
				EnteredDoor = true;
			}

		}
	}

	private void OnTriggerExit2D (Collider2D col)
	{
		if (col.tag == "Player") {

			Entered = false;
			EnteredDoor = false;

		}
	}

	private void OnEnable(){
		Entered = false;
		EnteredDoor = false;
	}

	//This is used for changes in visuals when done so that OnTriggerExit()
	//does not need to be called where this script might not be attached
	protected virtual void EnterDoorway() {
		
	}

	//This is used for changes in visuals when done so that OnTriggerExit()
	//does not need to be called where this script might not be attached
	protected virtual void LeaveDoorway() {

	}

	virtual protected void Start ()
	{
        // The spawn point must sit two levels below its level root, which becomes the level
        // switched to.
        nextLevel = spawnPoint.parent.parent.gameObject;

        zOnEnter = GetComponent<ZoomOnEnter> ();
	}

	public void EnterDoor ()
	{
		
		SoundManager.instance.PlayClipAt (doorSound, spawnPoint.position, true);

		if (transferOnSameLevel) {

			// Same-level doors only move the player; no level is enabled or disabled.
			PlayerStatic.pStat.transform.position = spawnPoint.position;

		} else {

			if (zOnEnter != null) {
				zOnEnter.SetLevelChange (true);
			}

			// Enable the target level and point the camera there before the old level is turned
			// off.
			nextLevel.SetActive (true);
			currentLevel = GameManagement.GM.currentLevel;
			GameManagement.GM.currentLevel = nextLevel;
			GameManagement.GM.cameraObj.GetComponent<CameraFollow> ().SetPosition (spawnPoint.position);

			PlayerStatic.pStat.transform.position = spawnPoint.position;

			currentLevel.SetActive (false);

		}

		GameManagement.GM.cameraObj.GetComponent<Fader> ().StartFade ();
		// The cooldown plus the reset flags stop the player going straight back through the
		// destination door.
		PlayerStatic.pStat.StartDoorCDTimer();
		Entered = false;
		EnteredDoor = false;
		PlayerStatic.pStat.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		
	}
}
