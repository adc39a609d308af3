/*
 * An arcing enemy shot, launched along its firing parent's facing with an upward force. It then
 * drops harder each physics step as its gravity scale grows. It is moved under the current level,
 * removed after five seconds, on disable or on any collision, and it damages a player who is not
 * already hurt.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public float		shotVertVelocity	= 75;
	public float		dropoff				= 0.04f;
	public float		speed				= 20.0f;
    public int			damage				= 1;
    public GameObject	impact;

	private Rigidbody2D rigidBody;

    void Start()
    {
        // The shot must spawn as a child, as EnemyGun does, since the parent's x scale sets its
        // direction. This is read before the reparenting below.
        float xScale = transform.parent.transform.localScale.x;

		rigidBody = GetComponent<Rigidbody2D>();
		rigidBody.velocity = new Vector2(xScale * speed, 0);
		// AddForce in its default mode applies a force over the next step, so shotVertVelocity is
		// a force, not a speed in units per second.
		rigidBody.AddForce(new Vector2(0, shotVertVelocity));
		transform.parent = GameManagement.GM.currentLevel.transform;

		Destroy(gameObject, 5);
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

	void FixedUpdate()
	{
		// The gravity scale rises by dropoff every fixed step. At 0.04 and a 50 Hz step, it grows
		// by 2 per second.
		if(dropoff > 0)
			rigidBody.gravityScale += dropoff;
	}

	void GenerateImpact(Transform hitTransform)
	{
		Quaternion randDir = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
		if (hitTransform != null)
		{
			GameObject newImpact = Instantiate(impact, transform.position, randDir);
			if (hitTransform.tag != "projectile")
			{
				newImpact.transform.parent = hitTransform;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		//hide sprite
		gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;

		if (col.transform != null)
        {
			GenerateImpact(col.transform);
            if (col.transform.tag == "Player")
            {
                // A player still in hurt time takes no damage, but the shot is spent all the same.
                if (!col.transform.GetComponent<PlayerHealth>().hurt)
                    col.transform.SendMessage("TakeDamage", damage);
            }
        }
        Destroy(gameObject);
    }
}
