/*
 * Mirrors the object by negating its x scale and tracks the facing in facingRight. With player
 * set, it flips each physics step to follow InputReader's horizontal input; FlipCheck does the
 * same for a value passed in, as Car does. With sendMessage set, each flip sends Turn to the
 * object.
 */
using UnityEngine;

public class SpriteFlipper : MonoBehaviour {
	public bool facingRight = true;	
	public bool player=true;
	public bool sendMessage=false;
	
	public void Flip(){
		facingRight = !facingRight;
		Vector3 theScale =transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		if(sendMessage){
			SendMessage("Turn",SendMessageOptions.DontRequireReceiver);
		}
	}
	void FixedUpdate(){
		if(!player) return;
		if(InputReader.iReader.hMove>0 && !facingRight){
				Flip();
			}
		else if(InputReader.iReader.hMove<0 && facingRight){
				Flip();
			}
	}
	public void FlipCheck(float moveVal){
		if(moveVal>0 && !facingRight){
				Flip();
			}
		else if(moveVal<0 && facingRight){
				Flip();
		}
	}

}
