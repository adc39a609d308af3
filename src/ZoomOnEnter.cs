/*
 * While the player is inside this trigger, sets the camera depth and, when both vertical bounds
 * are non-zero, the camera bounds. On exit it restores the level's settings for its current State.
 * SetLevelChange(true) switches both responses off, and OnEnable switches them back on.
 */
using UnityEngine;

public class ZoomOnEnter : MonoBehaviour {
	public CameraFollow camFollow;
	public Level level;
	public float depth;
	public CamBoundry camBoundry;
	private bool levelChange=false;
	void OnEnable () {	
		levelChange=false;
	}
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag=="Player" && !levelChange){
			camFollow.SetDepth(depth);
			if(camBoundry.yMax!=0 && camBoundry.yMin!=0){
				camFollow.SetCameraBounds(camBoundry);
			}
		}
	}
	void OnTriggerExit2D(Collider2D col){
		if(col.gameObject.tag=="Player" && !levelChange){
			ResetZoom();
		}
	}
	private void ResetZoom(){
		camFollow.SetDepth(level.camSettings[level.State].depth);
		camFollow.SetCameraBounds(level.camSettings[level.State].camBoundry);
	}
	public void SetLevelChange(bool lc){
		levelChange=lc;
	}
}
