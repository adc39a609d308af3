using UnityEngine;

/// <summary>
/// One ray of fixed length 1.78 below the character, mirrored by facing through xOffset.
/// </summary>
public class GroundCheck : MonoBehaviour {
	public bool landed;
	public bool grounded;
	public LayerMask whatIsGround;
	const float vLength=1.78f;
	public AudioClip landSound1;
	public AudioClip landSound2;
	public float xOffset=0;

	// Update is called once per frame
	void Update () {
		//Casts a line down from the character to check for ground layer objects
		Vector2 point= new Vector2(transform.position.x + xOffset* transform.localScale.x,transform.position.y-vLength);
		bool lineC= Physics2D.Linecast(transform.position, point, whatIsGround);
		Debug.DrawLine(point, transform.position, Color.red);
		
		// Landing is detected by comparing this frame's ray with last frame's grounded before it
		// is overwritten below.
		if(!grounded){
			if(lineC != grounded){
				landed=true;
				if(landSound1!=null && landSound2!=null){
					SoundManager.instance.PlayClipAt(transform.position,true,landSound1);
					SoundManager.instance.PlayClipAt(transform.position,true,landSound2);
				}
			}
			else{
				landed=false;
			}
		}
		grounded=lineC;
	}
}
