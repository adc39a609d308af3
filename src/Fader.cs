/*
 * Fades a screen overlay Image to clear. SetupFade shows it in black and StartFade begins the
 * fade. Each frame Update then lerps the colour toward clear by fadeSpeed times the frame time,
 * until alpha drops below .1. At that point it snaps the overlay clear and hides it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Fader : MonoBehaviour {
	public float fadeSpeed = 1.5f;
	private bool stop=true;
	public Image screenOverlay;
	void Start () {
		StartFade();
	}
	void Update () {
		if(!stop){
			FadeAlpha();
		}
	}

	public void FadeAlpha(){
		screenOverlay.color = Color.Lerp(screenOverlay.color, Color.clear, fadeSpeed*Time.deltaTime);
		if(screenOverlay.color ==Color.clear || screenOverlay.color.a<.1f){
			screenOverlay.color=Color.clear;
			stop=true;
			screenOverlay.gameObject.SetActive(false);
		}
	}
	public void StartFade(){
		stop=false;
	}
	public void SetColor(Color color){
		screenOverlay.color=color;
	}
	public void SetupFade(){
		screenOverlay.gameObject.SetActive(true);
		SetColor(Color.black);
	}
}
