/*
 * Switches the car's AudioSource between the drive and idle clips by the sibling Car's speed, with
 * .01 as the threshold. It plays a one-shot turn sound on Turn, which SpriteFlipper sends on each
 * flip when sendMessage is set.
 */
using UnityEngine;
public class CarSound : MonoBehaviour {
	public AudioClip idleClip;
	public AudioClip driveClip;
	public AudioClip turnClip;
	private AudioSource aud;
	private Car car;
	// Use this for initialization
	void Start () {
		aud=GetComponent<AudioSource>();
		car=GetComponent<Car>();
	}
	
	// Update is called once per frame
	void Update () {
		if(car.speed>.01){
			if(aud.clip!=driveClip){
				aud.clip=driveClip;
				if(!aud.isPlaying){
					aud.Play();
				}
			}
		}
		else if(aud.clip!=idleClip){
				aud.clip=idleClip;
				if(!aud.isPlaying){
					aud.Play();
				}
		}

	}
	public void Turn(){
		SoundManager.instance.PlayClipAt(turnClip,transform.position,true);
	}
}
