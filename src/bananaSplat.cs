/*
 * A splat decal that plays a random clip, fades by 0.005 alpha each physics step, and is destroyed
 * when alpha reaches zero or after 4 seconds.
 */
using UnityEngine;

public class bananaSplat : MonoBehaviour {

	SpriteRenderer sR;
	public AudioClip[] splatClips;

	// Use this for initialization
	void Start () {
		sR = GetComponent<SpriteRenderer> ();
		Destroy (gameObject, 4);
		if(splatClips.Length>0){
			int n = Random.Range (0, splatClips.Length);
			AudioSource.PlayClipAtPoint(splatClips[n], transform.position);		
		}
	}
	
	void FixedUpdate () {
		// From full alpha, reaching zero takes 200 steps, which is 4 seconds at the default 0.02 s
		// step, the same as the timed destroy.
		float fadeUpdate= sR.color.a - .005f;
		if (fadeUpdate <= 0f) {
			Destroy (gameObject, 0f);
		}
		Color newColor = new Color (sR.color.r, sR.color.g, sR.color.b, fadeUpdate);
		sR.color = newColor;
	}
}
