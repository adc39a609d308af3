/*
 * Adds a visual indicator to a doorway. Doorway calls EnterDoorway and LeaveDoorway when Entered
 * changes, and this shows or hides the indicator, using the lock sprite while locked.
 */
using UnityEngine;

public class DoorIndicator : Doorway {

	public GameObject indicator;

	SpriteRenderer indicatorImage;

	public Sprite indicatorSprite;

	public Sprite lockSprite;

	bool started;

	protected override void Start() {
		base.Start();

		indicatorImage = indicator.GetComponent<SpriteRenderer> ();

		UpdateIndicatorSprite ();

		started = true;
	}

	/// <summary>
	/// OnEnable runs before Start on first activation, before indicatorImage is set, so started
	/// skips it; later enables reset the indicator and the entry flags.
	/// </summary>
	void OnEnable () {

		if (!started) {
			return;
		}

		UpdateIndicatorSprite ();
		SetIndicator (false);
		Entered = false;
		EnteredDoor = false;
	}

	void SetIndicator (bool active) {
		indicator.SetActive (active);
	}

	void UpdateIndicatorSprite () {

		if (locked) {
			indicatorImage.sprite = lockSprite;
		} else {
			indicatorImage.sprite = indicatorSprite;
		}

	}

	protected override void EnterDoorway ()
	{
		UpdateIndicatorSprite ();
		SetIndicator (true);
	}

	protected override void LeaveDoorway ()
	{
		SetIndicator (false);
	}

}
