using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class guiManager : MonoBehaviour
{
    public static guiManager gManager;  //static access
    public int edgeMarginHeightPercent;
    public int borderWidth;
    /// <summary>
    /// Waits in real time, so it still finishes while Time.timeScale is 0 during pause.
    /// </summary>
    public static class CoroutineUtil
    {
        public static System.Collections.IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }
    [HideInInspector]
    public bool paused;     // shows if the game is currently paused or not
    public GameObject hero; // best to have a hero reference or something similar
    public bool waiting;
    public GameObject pausePanel;
    public Text MissionText;
    private AudioSource music;

    //reference menu items (EventSystem)event system must be referenced in the inspector!
    public GameObject resumeButton;
    

    /// <summary>
    /// Requires a GameObject named "CameraMain" with an AudioSource. Only the first instance
    /// becomes gManager.
    /// </summary>
    void Awake()
    {
        if (gManager == null)  // set static access
        {
            gManager = this;  // set static access
        }
        //getting the GCam my music is on (this is the camera)
        music = GameObject.Find("CameraMain").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// waiting stays true for 0.3 real seconds, independent of timeScale.
    /// </summary>
    IEnumerator pauseInput() {
        waiting = true;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        waiting = false;
    }


    /// <summary>
    /// 0 resumes, 1 loads scene 0, 2 quits; other ids are ignored. Time is restored first in every
    /// case.
    /// </summary>
    void buttonPressed(int buttonID)
    {
        switch (buttonID)
        {
            case 0:
                resumeGame();
                break;
            case 1:
                resumeGame();
                SceneManager.LoadScene(0);
                break;
            case 2:
                resumeGame();
                Application.Quit();
                break;
        }

    }

    public void pauseGame()
    {
        // currentGText must be a valid index into assigmentText, 0 to 3 with the four texts
        // stored.
        MissionText.text = _guiTextStorage.assigmentText[progressStorage.progress.currentGText];
        paused = true;  // set pause
        pausePanel.SetActive(true); // show the panel
        // Set which button is selected when the menu is shown
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(resumeButton, null);
        // Scaled time and physics stop, but Update and the UI keep running.
        Time.timeScale = 0; // stop time


    }

    public void resumeGame()
    {
        paused = false; // unset pause
        pausePanel.SetActive(false);   // hide panel
        // timeScale carries over into newly loaded scenes, so it is restored before any load or
        // quit.
        Time.timeScale = 1; // start time
    }

    public void restartGame()
    {
        resumeGame();
        // Resuming first keeps scene 0 from loading with time stopped.
        SceneManager.LoadScene(0);
    }

    public void quitGame()
    {
        resumeGame();
        Application.Quit();
    }

    //toggling the music
    public void toggleMusic(Boolean state)
    {
        // Both branches set enabled to state. While disabled, CameraControl changes the clip but
        // does not play it.
        if (state == true)
        {
            music.enabled = state;
        }
        else
        {
            music.enabled = state;
        }

    }
}
