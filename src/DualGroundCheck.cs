/*
 * Decides each frame whether the object stands on ground by casting two lines down from its
 * position against whatIsGround. Each line's end is shifted sideways by an offset multiplied by
 * the x scale, so the pair mirrors when the object flips. The positive line takes priority, and
 * the end point of the line that hit becomes lastLandSpot. The landing sound pair plays once when
 * grounded turns true; landed blocks repeats until contact is lost.
 */
using UnityEngine;

public class DualGroundCheck : MonoBehaviour {
	bool landed = false;
	public bool grounded=false;
	public LayerMask whatIsGround;
	public AudioClip landSound1;
	public AudioClip landSound2;
	public float positiveOffset=0;
	public float negativeOffeset=0;
	public float pLength=1.78f;
	public float nLength=1.78f;
	public Vector2 lastLandSpot;
	// Update is called once per frame

	void Update () {
		//Casts lines down from the character to check for ground layer objects
		Vector2 pointP= new Vector2(transform.position.x + positiveOffset* transform.localScale.x,transform.position.y-pLength);
		// Example: at position (0,0) with positiveOffset .3 and x scale -1, this line runs to
		// (-.3,-1.78).
		bool lineP= Physics2D.Linecast(transform.position, pointP, whatIsGround);

		
		Vector2 pointN= new Vector2(transform.position.x + negativeOffeset* transform.localScale.x,transform.position.y-nLength);
		bool lineN= Physics2D.Linecast(transform.position, pointN, whatIsGround);

		Debug.DrawLine(pointP, transform.position, Color.red);
		Debug.DrawLine(pointN, transform.position, Color.red);
		grounded=lineP;
		if(!grounded){
			grounded=lineN;
			if(grounded){
				lastLandSpot=pointN;
			}
		}
		else{
			lastLandSpot=pointP;
		}
		if(grounded && !landed){
			PlayLandSound();
			landed=true;
		}
		if(!grounded){
			landed=false;
		}
		
	}
	private void PlayLandSound(){
		if(landSound1!=null && landSound2!=null){
			SoundManager.instance.PlayClipAt(transform.position,true,landSound1);
			SoundManager.instance.PlayClipAt(transform.position,true,landSound2);
		}
	}
	private void CheckLandingState(bool landingState, Vector2 landSpot){
		if(!grounded){
			if(landingState != grounded){
				landed=true;
				PlayLandSound();
			}
			else{
				landed=false;
			}
		}

		grounded=landingState;
		lastLandSpot=landSpot;
	}
}
