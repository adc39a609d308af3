using UnityEngine;

/// <summary>
/// Runs a flying enemy that rides its parent movingPlatform, dies when hit by a projectile, and
/// plays sounds for death, attacks and wing flaps. The inherited dead flag links the collision
/// handler to the death sequence in Update.
/// </summary>
public class mutantFlyer : toon {

    public AudioClip dieClip;
    public AudioClip attackClip;
    public AudioClip flapClip;    

    movingPlatform movPlat;
    Rigidbody2D rigid;
    Animator anim;
    WeaponCollider weaponCollider;

	// Use this for initialization
	void Start () {
        movPlat = transform.parent.GetComponent<movingPlatform>();
        weaponCollider = GetComponent<WeaponCollider>();
        rigid = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        if (dead) {
            // The weapon collider also works as a run-once guard: once destroyed it tests as null.
            // So stopping the platform, the die trigger, the switch to dynamic physics and the
            // delayed destroy each happen once.
            if (weaponCollider) {
                movPlat.speed = 0;
                movPlat.enabled = false;
                weaponCollider.enabled = false;
                Destroy(weaponCollider, 0);
                anim.SetTrigger("die");
                rigid.isKinematic = false;
                Destroy(gameObject, 1.99f);
            }
            // Each dead frame zeroes horizontal speed, so the body falls straight down.
            rigid.velocity = new Vector2(0f, rigid.velocity.y);
        }
	}
    void OnCollisionEnter2D(Collision2D col) {
        if (!dead) {
            if (col.transform.tag == "projectile") {
                dead = true;
                SoundManager.instance.PlayClipAt(dieClip, transform.position, true);
            } else if (col.transform.tag == "Player") {
                SoundManager.instance.PlayClipAt(attackClip, transform.position, true);
            }
        }
    }
    public void PlayFlap() {
        SoundManager.instance.PlayClipAt(flapClip, transform.position, true);
    }
}//mutantFlyer
