/*
 * Drives the title menu. Confirm input opens the start panel, and button handlers switch between
 * the slot, delete and confirm panels. Picking a slot sets GameControl's playFile and loads it, so
 * the confirm panel can show that slot's items. The delete flag then decides whether confirming
 * deletes the file or loads scene 1.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class titleGUI : MonoBehaviour
{
    public GameObject startPanel;
    public GameObject slotPanel;
    public GameObject deletePanel;
    public GameObject loadingPanel;
    public GameObject confirmPanel;
    public GameObject startButton;
    public GameObject slotButton;
    public GameObject deleteButton;
    public GameObject yesButton;
    
    public AudioClip deleteClip;

    public Image imgBadge;
    public Image imgCuffs;
    public Image imgGun;
    public Image imgJetPack;

    public Text confirmText;

    /// <summary>
    /// Stays true once any panel is shown, so later confirm presses no longer reopen the start
    /// panel.
    /// </summary>
    bool panelsShowing = false;
    /// <summary>
    /// Set by showDeletePanel and cleared by showSlotPanel; confirmGame reads it to choose between
    /// deleting and starting.
    /// </summary>
    bool delete = false;
    void Update()
    {
        // Pause steps back from the slot panel to the start panel, or from the delete panel to the
        // slot panel; anywhere else it quits.
        if (Input.GetButtonDown("Pause"))
        {
            if(slotPanel.activeSelf)
            {
                showStartPanel();
            }
            else if(deletePanel.activeSelf)
            {
                showSlotPanel();
            }
            else 
            {
                Application.Quit();
                return;
            }
            
        }
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Fire1") || Input.GetKeyDown("return"))
        {
            if(!panelsShowing) {
                showStartPanel();
            }
            
        }
    }

    public void showStartPanel()
    {
        panelsShowing = true;
        slotPanel.SetActive(false);
        deletePanel.SetActive(false);
        startPanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(startButton, null);

    }
    public void showMenu()
    {
        if(!panelsShowing) {
                showStartPanel();
            }
    }
    public void showSlotPanel()
    {
        delete =false; 
        panelsShowing = true;
        startPanel.SetActive(false);
        deletePanel.SetActive(false);
        confirmPanel.SetActive(false);
        slotPanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(slotButton, null);

    }
    public void showDeletePanel()
    {
        panelsShowing = true;
        delete =true;
        startPanel.SetActive(false);
        slotPanel.SetActive(false);
        confirmPanel.SetActive(false);
        deletePanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(deleteButton, null);
    }
    public void showConfirmPanel(int gameSlot)
    {
        // Load replaces GameControl's fields with this slot's data, or with defaults if it has no
        // file, before the icons are drawn.
        GameControl.control.playFile = gameSlot;
        GameControl.control.Load();
        showProgressIcons();
        if(delete) {
            confirmText.text = "Are you sure you want to delete this file?";
        }
        else 
        {
            confirmText.text = "Start this game?";
        }
        panelsShowing = true;
        deletePanel.SetActive(false);
        slotPanel.SetActive(false);
        confirmPanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(yesButton, null);
    }

    public void quitGame()
    {
        Application.Quit();
    }

    void showProgressIcons()
    {
        // Each icon is shown only when the loaded slot has that item.
        imgBadge.enabled = GameControl.control.badge;
        imgCuffs.enabled = GameControl.control.cuffs;
        imgGun.enabled = GameControl.control.gun;
        imgJetPack.enabled = GameControl.control.jetpack;
   }

   public void confirmGame()
   {
    if(delete)
    {
        deleteConfirmation();
    }
    else 
    {
        startGame();
    }
   }
   void startGame()
   {
        confirmPanel.SetActive(false);
        loadingPanel.SetActive(true);

		// GameControl survives the scene load, so scene 1 starts with the chosen slot already
		// loaded.
		SceneManager.LoadScene(1);
   }
   void deleteConfirmation()
   {
    // The file is removed, but GameControl's fields keep the deleted slot's data until the next
    // Load.
    deleteGame();
    // If no clip is set, nothing plays; otherwise it plays at half volume at this object's
    // position.
    if(deleteClip){
        AudioSource.PlayClipAtPoint(deleteClip, this.transform.position, 0.5f);
    }
    showSlotPanel();
   }
   void deleteGame()
   {
        GameControl.control.deleteFile();
   }
}
