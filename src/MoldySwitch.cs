using UnityEngine;

public class MoldySwitch : MonoBehaviour
{
	public				Sprite			onSprite;
	public				Sprite			offSprite;
	public				bool			on;
	public				bool			oneTimeUse = true;
	public				string[]		hitArray;
	public				GameObject		triggerObject;
	public				AudioClip		buttonPressSound;

	private				SpriteRenderer	sR;
	private				bool					originalState;

	void Start()
	{
		sR = GetComponent<SpriteRenderer>();
		//determine starting sprite
		sR.sprite = on ? onSprite : offSprite;

		originalState = on;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		//check our collided objetc to go through the allowed tags
		foreach (string hitTag in hitArray)
		{
			if (col.transform.tag == hitTag)
			{
				//we gone it, set the switch
				SetSwitch();
				return;
			}
		}
	}

	/// <summary>
	/// Toggles rather than sets, so a reusable switch alternates on and off with each hit.
	/// </summary>
	void SetSwitch()
	{
		//change bool
		on = !on;
		//show new state
		sR.sprite = on ? onSprite : offSprite;
		//turn off one time switches
		if(oneTimeUse)
			GetComponent<BoxCollider2D>().enabled = false;

		SoundManager.instance.PlayClipAt(buttonPressSound, transform.position, true);

		if(triggerObject != null)
			triggerObject.SendMessage("HashTagTrigger");
	}

	public void ResetSwitch()
	{
		//change bool
		on = originalState;

		// Before Start runs, sR is null; only the state is reset, and Start then shows the right
		// sprite.
		if (sR == null)
			return;
		//show new state
		sR.sprite = on ? onSprite : offSprite;
		//renable
		GetComponent<BoxCollider2D>().enabled = true;
	}
}
