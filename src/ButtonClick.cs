/*
 * Plays a click sound when the attached Button is pressed. It creates a temporary GameObject at
 * the camera position with its own AudioSource, at the Settings effects volume and, if randomPitch
 * is set, a pitch drawn between the two range fields. The object is destroyed once the clip's
 * length has passed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonClick : MonoBehaviour {
	private Button button { get { return GetComponent<Button>(); } }
	public AudioClip sound;
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;
	public bool randomPitch = true;

	void Start () {
		button.onClick.AddListener(() =>  PlaySound()  );
	}
	private void PlaySound(){
		PlayClipAt(sound,CameraPosition.instance.transform.position);
	}
	void  PlayClipAt (AudioClip clip, Vector3 pos){
			GameObject tempGO = new GameObject("TempAudio"){
				transform = {
							position = pos,
						}
			};
			
			AudioSource aSource = tempGO.AddComponent<AudioSource>();
			aSource.clip = clip;
			if(randomPitch){
				aSource.pitch=Random.Range(lowPitchRange,highPitchRange);
			}
			aSource.volume=Settings.instance.fxVolume;
			
			aSource.Play();
			
			Destroy(tempGO,clip.length);
		}
}
