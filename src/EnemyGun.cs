using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    public Transform firePosition;
    public GameObject projectile;			// The projectile the gun will fire (wrapped in a rigidbody).
    public AudioClip shootSound;            // sound the gun will make

    void Start()
    {
        if (firePosition == null)
            firePosition = transform;
    }

    public void Fire()
    {
        //spawn in the new shot and child it to our hitman
        Rigidbody2D shot = Instantiate(projectile.GetComponent<Rigidbody2D>(),
            firePosition.position, Quaternion.identity, transform);

        SoundManager.instance.PlayClipAt(transform.position, true, shootSound);
    }
}
