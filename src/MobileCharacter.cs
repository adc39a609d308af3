using UnityEngine;

public class MobileCharacter : MonoBehaviour
{
	//if true, character is facing right, otherwise facing left
	public bool facingRight = true;
	//indicates direction the character is moving, 1 forward, -1 backwards
	public int direction = 1;
	public bool dead;

	protected virtual void Start()
	{
		if (!facingRight)
		{
			direction = -1;
			Vector3 newScale = transform.localScale;
			// This forces scale x to exactly ±1, so a designer's x scale is dropped. Facing code
			// elsewhere relies on ±1.
			newScale.x = -1;
			transform.localScale = newScale;
		}
		else
		{
			direction = 1;
			Vector3 newScale = transform.localScale;
			newScale.x = 1;
			transform.localScale = newScale;
		}
	}

	public void Flip()
	{
		facingRight = !facingRight;
		// direction and the sign of scale x must always flip together.
		direction *= -1;
		Vector3 flipScale = transform.localScale;
		flipScale.x *= -1;
		transform.localScale = flipScale;
	}

}
