/*
 * Keeps one shared instance, destroying later copies' GameObjects, which samples the raw
 * horizontal axis each physics step for scripts such as SpriteFlipper.
 */
using UnityEngine;

public class InputReader : MonoBehaviour {
	public static InputReader iReader;
	public float hMove=0;
	// Use this for initialization
	void Awake () {
		if(iReader==null){
			iReader=this;
		}
		else if(iReader!=this){
			Destroy(gameObject);
		}
	}
	void FixedUpdate () {
		hMove=Input.GetAxisRaw("Horizontal");
	}
}
