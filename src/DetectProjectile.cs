/*
 * On a physical hit by an object tagged projectile, sends HitByProjectile to this object. When
 * sendUpward is set, it sends it up the parent chain instead, passing the projectile's name.
 */
using UnityEngine;

public class DetectProjectile : MonoBehaviour
{
	public bool sendUpward;

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.transform.tag == "projectile")
		{
			if (sendUpward)
				SendMessageUpwards("HitByProjectile", col.transform.name);
			else
				SendMessage("HitByProjectile");
		}
	}
}
