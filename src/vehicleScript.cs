/*
 * Lets the player drive a police car. This object is the parked car's trigger: while a living
 * player stands in it the indicator shows, and pushing up hides the hero and BackgroundCar and
 * activates PoliceCar here. FixedUpdate drives PoliceCar from the horizontal axis, with its sound
 * and facing, and Jump or Vertical leaves the car. Getting out moves this trigger and the hero to
 * where the car stopped.
 */
using UnityEngine;

public class vehicleScript : MonoBehaviour
{
    public GameObject PoliceCar;
    public GameObject BackgroundCar;
    public GameObject indicator;

    public GameObject hero;

    Rigidbody2D rigid;
    public float maxSpeed = 16.5f;
    public float speed;
    public float acc = 1.5f;
    public bool entered = false;
    public bool inCar;
    public bool facingRight = false;
    Animator anim;
	AudioSource aud;

	public AudioClip[] carClips;

    // Use this for initialization
    void Awake ()
    {
        PoliceCar.SetActive(false);
        indicator.SetActive(false);
        rigid = PoliceCar.GetComponent<Rigidbody2D>();
        anim = PoliceCar.GetComponent<Animator>();
		aud = PoliceCar.GetComponent<AudioSource>();
		// Unless moldyCleared is saved, the whole vehicle is switched off for this visit.
		if(progressStorage.progress.moldyCleared == false)
		{
			gameObject.SetActive(false);
		}
	}

    // Update is called once per frame
    void Update ()
    {
        if (inCar == true)
        {
            if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Vertical"))
            {
                getOutOfCar();
            }
        }
    }


    void FixedUpdate()
    {
        if (PoliceCar != null)
        {
            if (PoliceCar.activeSelf == true)
            {
                float dir = Input.GetAxis("Horizontal");
                // speed rises by acc each physics step while it is at or below maxSpeed, so with
                // the defaults it goes 0, 1.5 up to 16.5, then 18.0, and stays there.
                if (speed <= maxSpeed) { speed += acc; }
                if(Mathf.Abs(dir) > 0.0f)
                { 
                    rigid.velocity = new Vector2(dir * speed, rigid.velocity.y);
                }
                else
                {
                    // With no input the car stops at once, and acceleration starts from zero next
                    // time.
                    speed = 0.0f;
                    rigid.velocity = new Vector2(0.0f, rigid.velocity.y);

                }

                anim.SetFloat("Speed", Mathf.Abs(dir));

				//play appropriate sounds
				if(Mathf.Abs(dir) > 0.01)
				{
					// carClips needs entry 0 for idle, 1 for driving and 2 for each turn. The clip
					// changes only when it differs, and Play runs only if the source is silent.
					if(aud.clip != carClips[1])
					{
						aud.clip = carClips[1];
						if(!aud.isPlaying)
						{
							aud.Play();
						}
					}
				}
				else
				{
					if(aud.clip != carClips[0])
					{
						aud.clip = carClips[0];
						if(!aud.isPlaying)
						{
							aud.Play();
						}
					}
				}

				if (dir > 0 && !facingRight)
				{
					Flip();
					AudioSource.PlayClipAtPoint(carClips[2], transform.position, 2.0f);
				}
				else if (dir < 0 && facingRight)
				{
					Flip();
					AudioSource.PlayClipAtPoint(carClips[2], transform.position, 2.0f);
				}
			}
        }
        else
        {
            // Unity's == treats a destroyed PoliceCar as null, so losing the car while driving
            // brings back the hero and BackgroundCar.
            if(inCar == true)
            {
                hero.SetActive(true);
                BackgroundCar.SetActive(true);
                inCar = false;
            }
        }
    }

    public void Flip()
    {
        facingRight = !facingRight;
        Vector3 carScale = PoliceCar.transform.localScale;
        carScale.x *= -1;
        PoliceCar.transform.localScale = carScale;
        // This object takes the car's full scale, so the parked trigger faces the same way as the
        // car.
        transform.localScale = carScale;
    }

    void getInCar()
    {
        hero.SetActive(false);
        PoliceCar.transform.position = this.gameObject.transform.position;
        PoliceCar.transform.rotation = this.gameObject.transform.rotation;
        PoliceCar.SetActive(true); 
        BackgroundCar.SetActive(false);
        turnOffIndicator();
        inCar = true;
    }

    void getOutOfCar()
    {
        hero.transform.position = PoliceCar.transform.position;
        hero.SetActive(true);
        // Moving this trigger to the car lets the player get back in where the car was left.
        this.gameObject.transform.position = PoliceCar.transform.position;
        this.gameObject.transform.rotation = PoliceCar.transform.rotation;
        PoliceCar.SetActive(false);
        BackgroundCar.SetActive(true);
        inCar = false;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (col.gameObject.GetComponent<heroHealth>().dead == false && col.gameObject.GetComponent<BananaControl>().doorWait == false)
            {
                // entered keeps the indicator from being switched on again on every frame of the
                // stay.
                if (indicator != null && entered == false)
                {
                    turnOnIndicator();
                    entered = true;
                }

                if (Input.GetAxis("Vertical") > 0.95f)
                {
                    getInCar();
                }
            }
            else
            {
                turnOffIndicator();
                entered = false;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if(indicator != null)
        {
            if (col.gameObject.tag == "Player")
            {
                turnOffIndicator();
                entered = false;
            }
        }
    }

    void turnOffIndicator()
    {
        indicator.SetActive(false);
    }

    void turnOnIndicator()  
    {
        indicator.SetActive(true);
    }

}
