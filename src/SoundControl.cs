/*
 * Gathers one character's footstep, arrest, detection, stun and hurt clips and plays them at the
 * object's position through SoundManager, one public method per event. Arrest makes two calls,
 * cuffs first, then arrest, each passing a pair of clips, and TakeDamage also passes a pair.
 * PlayerUndetected and Unstun do nothing.
 */
using UnityEngine;
public class SoundControl : MonoBehaviour {
	public AudioClip leftStep;
	public AudioClip rightStep;
	public AudioClip arrestSound1;
	public AudioClip arrestSound2;
	public AudioClip cuffSound1;
	public AudioClip cuffSound2;
		public AudioClip stunSound1;
		public AudioClip detectedSound;
		public AudioClip hurtSound1;
		public AudioClip hurtSound2;

	public void StepLeft(){
		SoundManager.instance.PlayClipAt(leftStep,transform.position,true);
	}
	public void StepRight(){
		SoundManager.instance.PlayClipAt(rightStep,transform.position,true);
	}
	public void Arrest(){
		SoundManager.instance.PlayClipAt(transform.position,true,cuffSound1,cuffSound2);
		SoundManager.instance.PlayClipAt(transform.position,true,arrestSound1,arrestSound2);
	}
	public void PlayerDetected(){
		SoundManager.instance.PlayClipAt(transform.position,true,detectedSound);
	}
	public void PlayerUndetected(){
		
	}
	public void Stun(){
			SoundManager.instance.PlayClipAt(transform.position,true,stunSound1);
	}
	public void Unstun(){
	}
	public void TakeDamage(){
			SoundManager.instance.PlayClipAt(transform.position,true,hurtSound1,hurtSound2);
	}
}
