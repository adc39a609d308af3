/*
 * Fires a shot in a straight line at the player's position as it was at spawn. The shot is removed
 * when it hits any tag in hitArray, after three seconds, or when it is disabled. It is reparented
 * under the current level, so disabling the level disables the shot, and OnDisable turns that into
 * destruction.
 */
using UnityEngine;

public class AimedToss : MonoBehaviour
{
	public				float			moveSpeed	= 7.0f;
	public				GameObject		impact;
	public				string[]		hitArray;

	private				Rigidbody2D		rb;
	private				Transform		target;
	private				Vector2			moveVelocity;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		target = PlayerStatic.pStat.transform;
		// The aim is fixed once. For example, a player 3 right and 4 up gives direction (0.6,
		// 0.8), so the velocity is (4.2, 5.6) at a moveSpeed of 7.
		moveVelocity = (target.position - transform.position).normalized * moveSpeed;
		rb.velocity = moveVelocity;
		transform.parent = GameManagement.GM.currentLevel.transform;
		Destroy(gameObject, 3.0f);
	}

	void OnDisable()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		foreach (string tag in hitArray)
		{
			if (col.tag == tag)
			{
				GenerateImpact(col.transform);
				Destroy(gameObject);
				return;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// When struck by another projectile, the shot starts falling under full gravity instead of
		// dying, unless "projectile" is also listed in hitArray.
		if (col.transform.tag == "projectile")
			rb.gravityScale = 1;

		foreach (string tag in hitArray)
		{
			if (col.transform.tag == tag)
			{
				GenerateImpact(col.transform);
				Destroy(gameObject);
				return;
			}
		}
	}

	void GenerateImpact(Transform hitTransform)
	{
		Quaternion randDir = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
		if (hitTransform != null)
		{
			GameObject newImpact = Instantiate(impact, transform.position, randDir);
			if (hitTransform.tag != "projectile")
			{
				// The impact is parented to what was hit, so it moves with that object. Other
				// projectiles are excluded because they are about to vanish.
				newImpact.transform.parent = hitTransform;
			}
		}
	}
}
