using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class TitleGui : MonoBehaviour {

	/// <summary>
	/// Indexed by the Panels enum value, so array order must match it: 0 Start, 1 Saves, 2 Delete,
	/// 3 Loading, 4 Confirm, 5 Settings, 6 Title.
	/// </summary>
	public GameObject[] panels;
	/// <summary>
	/// Parallel to panels; an entry may be null when a panel has no default button to select.
	/// </summary>
	public GameObject[] buttons;
	public Panels currentPanel;
	public Text confirmText;
	public Image[] items;

	//ensures that user can play the game
	public bool guiStart;

	//checks for deleting 
	public bool delete;

	//checks if player is trying to load a new game slot
	public bool newGame;

	//so that user can still interact with the main menu
	public GameObject es;

	private void OnEnable ()
	{

		// Hide every panel first so only the title panel is visible when this object is enabled.
		foreach (GameObject g in panels) {
			g.SetActive (false);		
		}
		//to put the title panel by default;
		panels [(int)Panels.Title].SetActive (true);
		// disable all input from some of the series of buttons from the main menu until required
		es.GetComponent<StandaloneInputModule>().enabled = false;

		// Progress is wiped on entering the title so a slot's data is only loaded after a
		// confirmed choice.
		Progress._Progress.ClearProgress ();

	}

	private void Update ()
	{

		//returns to the main title screen or exits the game
		if (Input.GetButtonDown("Pause")){
		

			// Pause steps back one level of the menu; from the top-level Start panel it quits
			// instead.
			switch (currentPanel) {

				case Panels.Title:
					break;

				case Panels.Start:
					ExitGame ();
					break;

				case Panels.Saves:
					ShowPanel ((int)Panels.Start);
					break;

				case Panels.Delete:
					ShowPanel ((int)Panels.Saves);
					break;

				case Panels.Confirm:
					// Confirm returns to whichever list opened it: Delete (2) when deleting, Saves
					// (1) when loading.
					if (delete) {
						ShowPanel ((int)Panels.Delete);
					}
					else
						ShowPanel((int)Panels.Saves);
					break;

				case Panels.Settings:
					ShowPanel ((int)Panels.Start);
					break;

			}
		}
		// Added the guiStart check so the user can also select the Continue button if they have a save file
		if (Input.GetButtonDown ("Jump")||Input.GetButtonDown("Fire1") || Input.GetKeyDown ("return")) {

			// The first confirm press only leaves the title screen; later presses are handled by
			// the now-enabled input module.
			if (!guiStart) {
				ShowPanel ((int)Panels.Start);
				guiStart = true;
				Cursor.visible = true;

				//enabling inputs to the menu panel buttons after the user has decided to play the game
				es.GetComponent<StandaloneInputModule>().enabled = true;
			}
			 
		}

	}

	public enum Panels { Start, Saves, Delete, Loading, Confirm, Settings,Title};
	/// <summary>
	/// pInt is a Panels value as an int and must be within both panels and buttons.
	/// </summary>
	public void ShowPanel (int pInt)
	{
		//Turns off the UI elements at the possible PANEL POSITIONS NOT index values
		panels [(int)currentPanel].SetActive (false);

		panels [pInt].SetActive (true);

		if (buttons [pInt] != null) {
			EventSystem.current.SetSelectedGameObject (buttons [pInt]);
		}

		// Record the new panel last, so the next call hides this one.
		currentPanel = (Panels)pInt;
	}

	public void ConfirmLoadSelection (int gameSlot)
	{
		delete = false;
		confirmText.text = "Start this game?";
		ConfirmSelection (gameSlot);


	}

	public void ConfirmDeleteSelection (int gameSlot)
	{
		delete = true;
		confirmText.text = "Are you sure you want to delete this file?";
		ConfirmSelection (gameSlot);


	}


	/// <summary>
	/// Loads the slot to preview it; the confirm text and newGame flag depend on whether a save
	/// exists.
	/// </summary>
	public void ConfirmSelection (int gameSlot)
	{
		SaveSystem.saveSys.currentSaveId = gameSlot;

		// Reset on every visit so a previous empty-slot result does not carry over to a slot that
		// has data.
		newGame = false;	// reset every new panel access

		ClearDisplayItems ();

		if (!SaveSystem.saveSys.Load ()) {
			
			if(delete)
				confirmText.text = "No saved data.";
			else {

				confirmText.text = "Start a new game?";
				newGame = true;

			}	
		
		} else {
			int i = 0;
			// Assumes the saved inventory is no longer than the items image array.
			foreach (Item o in SaveSystem.saveSys.saves[gameSlot].sContent.inventory) {

				items [i].enabled = false;
				if (o.active) {
					items [i].enabled = true;
				}

				i += 1;
			
			}
		}
		ShowPanel ((int)Panels.Confirm);

	}

	public void ConfirmGame ()
	{
		if (delete) {
			ConfirmDelete ();
		} else {
			StartGame ();
		}
	}

	void StartGame ()
	{
		//put into the loading screen panel
		ShowPanel((int)Panels.Loading);

		// A new game skips loading so play starts from the cleared progress set in OnEnable.
		if (!newGame) {
			Progress._Progress.LoadProgress ();
		} 

		SceneManager.LoadScene ((int)GameManagement.Scenes.Main);
	
	
	}

	void ConfirmDelete ()
	{
		DeleteGame ();
		// After deleting, go back to the Delete list (2) instead of the Confirm panel.
		ShowPanel ((int)Panels.Delete);

	}

	void DeleteGame ()
	{
		SaveSystem.saveSys.DeleteCurrentSave ();
	}

	public void ExitGame ()
	{
		Application.Quit ();
	}

	void ClearDisplayItems ()
	{
		foreach (Image i in items) {
			i.enabled = false;
		}
	}
}
