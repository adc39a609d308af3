/*
 * Hides the cursor and handles the Pause button. With the settings menu open, it only closes that
 * menu. Otherwise it toggles pause and, on pausing, selects the resume button in the EventSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIManager : MonoBehaviour {
	public Button resumeButton;
	void Start(){
		Cursor.visible = false;
	}
	void Update () {
		if(Input.GetButtonDown("Pause")){
			if(GameManagement.GM.settingsMenu.activeSelf){
				GameManagement.GM.SetSetttingMenu(false);
				return;
			}
			GameManagement.GM.SetPause(!GameManagement.GM.Paused);
			if(GameManagement.GM.Paused){
				EventSystem.current.SetSelectedGameObject(resumeButton.gameObject);
			}
		}
	}
	public void SaveAndExit(){
		GameManagement.GM.SaveAndExitToTitle();
	}
}
