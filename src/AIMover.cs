using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class AIMover : MonoBehaviour
{
	public float attackMoveSpeed = 8.0f;
	public float moveSpeed;

	private Rigidbody2D rigid;
	private float startSpeed;
	private Enemy enemy;

	void Start()
	{
		rigid = GetComponent<Rigidbody2D>();
		startSpeed = moveSpeed;
		enemy = GetComponent<Enemy>();
	}

	void FixedUpdate()
	{
		// Only x is driven; y keeps the physics value so gravity and jumps still apply.
		// MobileCharacter must be on the same object.
		rigid.velocity = new Vector2(moveSpeed * GetComponent<MobileCharacter>().direction, rigid.velocity.y);
	}

	public void Arrest()
	{
		moveSpeed = 0.0f;
		// The zero speed is applied here, since this mover is removed: FixedUpdate stops writing
		// velocity and Unstun can no longer restore speed.
		rigid.velocity = new Vector2(0.0f, rigid.velocity.y);
		Destroy(this);
	}

	public void Stun()
	{
		moveSpeed = 0.0f;
	}

	public void Unstun()
	{
		moveSpeed = startSpeed;
	}

	public void PlayerDetected()
	{
		// A stunned enemy keeps zero speed; detection changes wait until Unstun restores
		// startSpeed.
		if (!enemy.IsStunned)
			moveSpeed = attackMoveSpeed;
	}

	public void PlayerUndetected()
	{
		if (!enemy.IsStunned)
			moveSpeed = startSpeed;
	}
}
