/*
 * Binds the title screen's two volume sliders to Settings. Start loads the stored values into the
 * sliders, and the change handlers write slider values back; the music handler also applies the
 * value directly to the main theme source.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleSettingPanel : MonoBehaviour
{

	public Slider musicVolumeSlider, fxVolumeSlider;

	public AudioSource mainTheme;

	// Use this for initialization
	void Start ()
	{
		
		musicVolumeSlider.value = Settings.instance.MusicVolume;
		fxVolumeSlider.value = Settings.instance.fxVolume;
		
	}

	#region OnValueChange
	public void OnMusicVolumeChange(float value) {

		Settings.instance.MusicVolume = value;
		mainTheme.volume = value;

	}

	public void OnFXVolumeChange(float value) {


		Settings.instance.fxVolume = value;

	}
	#endregion


}
