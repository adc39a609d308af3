/*
 * Gives the player one mid-air boost. Pressing Jump while airborne and not in a normal jump sets a
 * request flag. FixedUpdate handles it by cancelling vertical velocity, adding blastForce upward,
 * playing the sound and triggering the blast animation. Touching ground makes the boost ready
 * again, and the green and red indicators show which state it is in.
 */
using UnityEngine;

public class Jetpack : MonoBehaviour {
	public float blastForce=1000;
	public SpriteRenderer greenIndicator;
	public SpriteRenderer redIndicator;
	public AudioClip jetpackClip;

	private PlayerMovement playerMovement;
	private bool ready=true;
	private bool fire=false;
	private Animator anim;
	void Start(){
		playerMovement=PlayerStatic.pStat.gameObject.GetComponent<PlayerMovement>();
		SetReady(ready);
		anim=GetComponent<Animator>();
	}
	void FixedUpdate(){
		if(fire){
			playerMovement.CancelVerticalVelocity();
			SoundManager.instance.PlayClipAt(jetpackClip,transform.position,false);
			playerMovement.AddVertForce(blastForce);
			anim.SetTrigger("blast");
			fire=false;
		}
	}
	void Update(){
		if(PlayerStatic.pStat.pHealth.dead){
			return;
		}
		if(PlayerStatic.pStat.gCheck.grounded){
			SetReady(true);
		}
		if(ready && !playerMovement.jump && !PlayerStatic.pStat.gCheck.grounded && Input.GetButtonDown("Jump")){
			fire=true;
			SetReady(false);
		}
	}
	void SetReady(bool r){
		if(r){
			greenIndicator.enabled=true;
			redIndicator.enabled=false;
		}
		else{
			greenIndicator.enabled=false;
			redIndicator.enabled=true;
		}
		ready=r;
	}
}
