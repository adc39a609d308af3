/*
 * Fires a spinning projectile in the direction the player faces, read from the sign of the
 * player's x scale. It adds an upward force and raises gravity every physics step, so the arc
 * drops off faster over time. It is destroyed after five seconds, when disabled, or on its first
 * collision, leaving an impact effect on whatever it hit.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameObject impact;
    public float speed = 20f;
    public float shotVertVelocity = 75f;
    public float dropoff = .04f;
    public float spinSpeed;
    Rigidbody2D rigidBody;
    // Use this for initialization
    void Start()
    {
        float playerDirection = PlayerStatic.pStat.transform.localScale.x;
        rigidBody = GetComponent<Rigidbody2D>();
        rigidBody.velocity = new Vector2(playerDirection * speed, 0);
        transform.localScale = new Vector3(playerDirection, 1, 1);
        rigidBody.AddForce(new Vector2(0, shotVertVelocity));
        // Spin is opposite to the facing: a right-facing shot with spinSpeed 10 gets an angular
        // velocity of -10, which is clockwise.
        rigidBody.angularVelocity = spinSpeed * (-1 * transform.localScale.x);

        // Parented to the level, the projectile is disabled along with it, and OnDisable then
        // destroys it.
        transform.parent = GameManagement.GM.currentLevel.transform;

        Destroy(gameObject, 5f);
    }

    void OnDisable() {
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        if (dropoff > 0)
        {
            // With dropoff 0.04 and a 0.02 s timestep, gravityScale grows by 2 every second.
            rigidBody.gravityScale += dropoff;
        }
    }

    void GenerateImpact(Transform hitTransform)
    {
        var randRot = Quaternion.Euler(0, 0, Random.Range(0, 360f));
        if (hitTransform != null)
        {
            GameObject myImpact = Instantiate(impact, transform.position, randRot);
            // Impacts on other projectiles stay unparented; otherwise the impact moves with the
            // object it hit.
            if (hitTransform.tag != "projectile")
            {
                myImpact.transform.parent = hitTransform;
            }
        }
    }


    // Destroy when hits a collider
    void OnCollisionEnter2D(Collision2D col)
    {
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
        if (col.transform != null)
        {
            GenerateImpact(col.transform);
        }

        Destroy(gameObject);
    }
}
