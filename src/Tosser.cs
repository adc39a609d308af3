/*
 * Spawns the projectile at throwFrom and makes it ignore collisions with ignoreCollider, so it
 * does not strike that collider as it leaves.
 */
using UnityEngine;

public class Tosser : MonoBehaviour
{
	public Transform throwFrom;
	public GameObject projectile;
	public Collider2D ignoreCollider;

	public void TossProjectile()
	{
		GameObject newProjectile = Instantiate(projectile, throwFrom.position, Quaternion.identity);
		Collider2D projectileCollider = newProjectile.GetComponent<Collider2D>();
		
		Physics2D.IgnoreCollision(projectileCollider, ignoreCollider);
	}
}
