/*
 * Fires the player's bullets from Fire1 with a cooldown of shotPause seconds, and buffers a press
 * made during the cooldown so it fires as soon as the cooldown ends. Each shot triggers Shoot on
 * the player's Animator, spawns a bullet prefab at this position, plays this object's particle
 * system and hands the shot clips to SoundManager. The overloads that take a GameObject let other
 * code fire custom bullets through the same steps, and they also restart the cooldown.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour
{
    public GameObject bullets;
    public float shotPause = 1f;
    public float speed = 20;
    private Animator anim;
    private float nextShotTime;
    private bool readyFire = false;
    public AudioClip shootSound1;
    public AudioClip shootSound2;


    // Use this for initialization
    void Start ()
    {
       anim = PlayerStatic.pStat.GetComponent<Animator>();
	   // Starting one pause in the past lets the first press fire at once.
	   nextShotTime = Time.time - shotPause;
    }

    // Update is called once per frame
    void Update () {

        if (GameManagement.GM.Paused) return;
        // A press during the cooldown is kept in readyFire instead of being dropped.
        if(Input.GetButtonDown("Fire1") && Time.time < nextShotTime)
        {
            readyFire = true;
        }

        // Example: with shotPause 1, a shot at t=5 sets nextShotTime to 6; a press at 5.4 sets
        // readyFire, and the shot fires on the first frame after 6.
        if(readyFire && (Time.time > nextShotTime)){
            nextShotTime = Fire() + shotPause;
            readyFire = false;
        }

        if (Input.GetButtonDown("Fire1") && (Time.time > nextShotTime))
        {
            nextShotTime = Fire() + shotPause;
            
        }
    }

    public float Fire()
    {
        anim.SetTrigger("Shoot");
        Rigidbody2D bulletInst = Instantiate(bullets.GetComponent<Rigidbody2D>(), transform.position, Quaternion.identity);
        GetComponent<ParticleSystem>().Play(false);
        SoundManager.instance.PlayClipAt(transform.position, true, new AudioClip[] { shootSound1, shootSound2 });

        return Time.time;
    }

    public void Fire(GameObject bullet)   // custom bullets for boss turret
    {
        anim.SetTrigger("Shoot");
        Rigidbody2D bulletInst = Instantiate(bullet.GetComponent<Rigidbody2D>(), transform.position, Quaternion.identity);
        GetComponent<ParticleSystem>().Play(false);
        SoundManager.instance.PlayClipAt(transform.position, true, new AudioClip[] { shootSound1, shootSound2 });
        nextShotTime = Time.time + shotPause;
    }

    public void Fire(GameObject bullet, AudioClip audioClip)   // custom bullets for boss turret
    {
        anim.SetTrigger("Shoot");
        Rigidbody2D bulletInst = Instantiate(bullet.GetComponent<Rigidbody2D>(), transform.position, Quaternion.identity);
        GetComponent<ParticleSystem>().Play(false);
        SoundManager.instance.PlayClipAt(transform.position, true, new AudioClip[] { audioClip });
        nextShotTime = Time.time + shotPause;
    }

}
