/*
 * Lets the player drive a car. Standing in its trigger and pushing up hides the player and hands
 * control and the camera to the car, which then moves on the horizontal axis until up is pushed
 * again. Entering starts a cooldown of carCDTimer seconds during which leaving is blocked.
 * Overlapping a DoorIndicator while driving also blocks leaving and shows the no-parking sprite.
 * While not driven the car is kinematic with a trigger collider, so the player can walk into it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Car : MonoBehaviour {
	public float maxSpeed=12;
	public float speed;
	public float acc=.5f;
	public Transform initialSpawnPoint;
	public Transform[] carSpawnPoints;
	public bool spawned=false;
	public bool driver;
	public GameObject indicator;
	private float carCDTimer=1.5f;
	private bool carCD;
	public SpriteRenderer driverSprite;
	public SpriteRenderer noParking;
	private SpriteFlipper spriteFlip;
	private bool leavePress;
	private bool canLeave=true;

	private Rigidbody2D rigid;
	private Collider2D col;
	private CameraFollow camFollow;
	void OnEnable(){
		spawned=true;
		indicator.SetActive(false);
	}
	// Use this for initialization
	void Start () {
		rigid=GetComponent<Rigidbody2D>();
		rigid.isKinematic=true;
		col=GetComponent<Collider2D>();
		if(!driver){
			col.isTrigger=true;
		}
		camFollow=GameManagement.GM.cameraObj.GetComponent<CameraFollow>();
		spriteFlip=GetComponent<SpriteFlipper>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(driver){
			float move= Input.GetAxisRaw("Horizontal");
	
			spriteFlip.FlipCheck(move);

		// Speed grows by acc each physics step up to maxSpeed; with acc .5 and maxSpeed 12 it
		// reaches 12 on the 24th step, where 11.5 plus .5 meets the cap.
		if(speed<=maxSpeed){
				if(speed+acc>=maxSpeed){
					speed=maxSpeed;
				}
				else{
					speed=speed+acc;
				}
			}
		if (Mathf.Abs (move) > 0) {
			rigid.velocity = new Vector2 (move * speed, rigid.velocity.y);
		} else {
			// Releasing the input resets speed, so each new press accelerates from zero again.
			speed = 0;
			rigid.velocity = new Vector2 (0, rigid.velocity.y);
		}
			if(leavePress){
				ExitCar();
			}
		}
		else{
			speed=0;
		}
	}
	void Update(){
				if(driver){
					// Update only raises the leave request; ExitCar runs from FixedUpdate on the
					// next physics step.
					if(Input.GetAxis("Vertical")>.95f && !carCD && canLeave){
						leavePress=true;
					}
			//flip nparking
			if(transform.localScale.x<0 && noParking.transform.localScale.x>0){
				noParking.gameObject.GetComponent<SpriteFlipper>().Flip();
			}
			if(transform.localScale.x>0 && noParking.transform.localScale.x<0){
				noParking.gameObject.GetComponent<SpriteFlipper>().Flip();
			}
		}
	}
	/// <summary>
	/// Puts the player back at the car with hp set to 1 and zero velocity, returns the camera to
	/// it, and makes the car a kinematic trigger again. It also starts the player's door cooldown,
	/// which OnTriggerStay2D checks before allowing re-entry.
	/// </summary>
	private void ExitCar(){
		rigid.isKinematic=true;
		col.isTrigger=true;
		rigid.velocity=Vector2.zero;
		PlayerStatic.pStat.transform.position=transform.position;
		camFollow.followObject= PlayerStatic.pStat.transform;
		driverSprite.enabled=false;
		PlayerStatic.pStat.pHealth.hp=1;
		PlayerStatic.pStat.gameObject.SetActive(true);
		PlayerStatic.pStat.StartDoorCDTimer();
		gameObject.GetComponent<AudioListener>().enabled=false;
		PlayerStatic.pStat.gameObject.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		driver=false;
		leavePress=false;
	}
	private void EnterCar(){
		camFollow.followObject= transform;
		driverSprite.enabled=true;
		PlayerStatic.pStat.gameObject.SetActive(false);
		gameObject.GetComponent<AudioListener>().enabled=true;
		driver=true;
		// Until CarCDTimer clears carCD, Update ignores the up input, so the press that entered
		// cannot also trigger leaving.
		carCD=true;
		StartCoroutine(CarCDTimer());
		// While driven, the car is a dynamic body with a solid collider.
		rigid.isKinematic=false;
		col.isTrigger=false;
	}
	void OnTriggerStay2D(Collider2D col){
		// This runs every step the player overlaps, so holding up after walking in also enters.
		if(col.tag=="Player" && Input.GetAxis("Vertical")>.95f && !driver && !PlayerStatic.pStat.doorCD){
			EnterCar();
		}
	}
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag=="Player" && !driver){
			indicator.SetActive(true);
		}
		if(driver && col.GetComponent<DoorIndicator>()!=null){
			canLeave=false;
			noParking.enabled=true;
		}
	}
	void OnTriggerExit2D(Collider2D col){
		if(col.tag=="Player" && !driver){
			indicator.SetActive(false);
		}
		if(driver && col.GetComponent<DoorIndicator>()!=null){
			canLeave=true;
			noParking.enabled=false;
		}
	}
	IEnumerator CarCDTimer(){
		yield return new WaitForSeconds(carCDTimer);
		carCD=false;
	}
}
