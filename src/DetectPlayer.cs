/*
 * Casts a horizontal line ahead every frame and reports changes in whether it hits the player
 * layer. Each change sends PlayerDetected or PlayerUndetected to all components on this object.
 */
using UnityEngine;

public class DetectPlayer : MonoBehaviour
{
	public			float			lookDistance = 10.0f;
	public			LayerMask		whatIsPlayer;

	private			bool			_playerDetected;
	public			bool			PlayerDetected
	{
		get { return _playerDetected; }
		set
		{
			// Messages go out only on a change, so a player held in view gives one PlayerDetected
			// rather than one per frame.
			if (value != _playerDetected)
			{
				_playerDetected = value;
				if (value)
					SendMessage("PlayerDetected");
				else
					SendMessage("PlayerUndetected");
			}
		}
	}

	void Update()
	{
		// Looking for the player
		Vector2 lookEnd = new Vector2(transform.position.x +
			lookDistance * transform.localScale.x, transform.position.y);
		// The x scale carries facing. With scale -1 and lookDistance 10 from x=5, the line ends at
		// x=-5. A negative lookDistance looks behind.
		bool playerHit = Physics2D.Linecast(transform.position,
			lookEnd, whatIsPlayer);
		Debug.DrawLine(transform.position, lookEnd, Color.green);

		if (playerHit)
			PlayerDetected = true;
		else
			PlayerDetected = false;
	}
}
