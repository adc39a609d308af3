/*
 * Each physics step, copies the shared player's absolute horizontal move and vertical speed into
 * the Animator. Each frame, it also copies the grounded flag.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {
	
	private Animator anim;
	void Start () {
		anim = GetComponent<Animator>();
	}
	void FixedUpdate () {
		anim.SetFloat("Speed", Mathf.Abs(PlayerStatic.pStat.move));
		anim.SetFloat("VertSpeed", PlayerStatic.pStat.vSpeed);
	}
	void Update ()
	{
		anim.SetBool("Ground", PlayerStatic.pStat.gCheck.grounded);	
	}
	public void LateTakeDamage(){ //called from animation
		
	}
}
