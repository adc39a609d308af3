/*
 * Binds the music and effects volume sliders to Settings. Start loads the stored values into them,
 * and each change handler writes its slider's value back.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingsPanel : MonoBehaviour {
	public Slider musicVolumeSlider;
	public Slider fxVolumeSlider;
	void Start(){
		 musicVolumeSlider.value=Settings.instance.MusicVolume;
		 fxVolumeSlider.value=Settings.instance.fxVolume;
	}
	public void OnMusicVolumeChange(float value){
		Settings.instance.MusicVolume = value;
	}
	public void OnFXVolumeChange(float value){
		Settings.instance.fxVolume=value;
	}
}
