/*
 * Tracks which level object is active and where the player respawns, and handles pausing, the
 * menus and leaving the scene. Start either creates a spawn point at the player's position or,
 * when one is assigned, turns every level off, activates the spawn point's level through
 * SetupLevel and moves the player there. SetupLevel swaps levels only when the spawn level differs
 * from the current one. SaveAndExitToTitle copies progress into the current save slot, writes that
 * slot to disk, then loads the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagement : MonoBehaviour
{
    public static GameManagement GM;
    public bool isShuttingDown = false;
    public GameObject PauseMenu;
    public GameObject settingsMenu;
    public GameObject cameraObj;
    public GameObject currentLevel;
    //spawns the player at a position
    public Transform spawnPoint;
    public GameObject spawnLevel;

    public Car car;
    public enum Scenes
    {
        Title,
        Main
    }

    /// <summary>
    /// The first instance to wake claims GM, and later instances leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (GM == null)
        {
            GM = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if(spawnPoint == null)
        {
            // The new object becomes the spawn point; spawnLevel is then still null unless set
            // beforehand, so the check below takes the level from this object.
            GameObject tempPoint = new GameObject("Temp Spawn");
            tempPoint.transform.position =  PlayerStatic.pStat.transform.position;
            spawnPoint = tempPoint.transform;
        }
        else
        { 
            // The level is the spawn point's grandparent, so a spawn point must sit two steps
            // below its level object. Clearing currentLevel makes SetupLevel treat the spawn level
            // as new and activate it.
            spawnLevel = spawnPoint.parent.transform.parent.gameObject;
            currentLevel = null;
            LevelControl.instance.SetAllLevelsActive(false);
            SetupLevel();
            PlayerStatic.pStat.transform.position = spawnPoint.position;
        }
        
        if(spawnLevel == null)
        {
            SetCurrentLevel();
            UpdateSpawnLevel();
        }
    }

    void SetCurrentLevel()
    {
        // A spawn point without a parent counts as the level itself, as with the object created in
        // Start.
        if(spawnPoint.parent == null)
        {
            currentLevel = spawnPoint.gameObject;
        }
        else
        {
            currentLevel = spawnPoint.parent.transform.parent.gameObject;
        }
        
    }

    void UpdateSpawnLevel()
    {
        spawnLevel = currentLevel;
    }

    public void UpdateSpawnPoint(Transform newSpawnPoint)
    {
        spawnPoint = newSpawnPoint;
        UpdateSpawnLevel();
    }

    public void SetupLevel()
    {
        // When the spawn level is already current, nothing changes, so a respawn in the same level
        // skips the camera move and the fade.
        if (spawnLevel != currentLevel)
        {
            spawnLevel.SetActive(true);
            if(currentLevel != null)
            {
                currentLevel.SetActive(false);
            }
            currentLevel = spawnLevel;
            cameraObj.GetComponent<CameraFollow>().SetPosition(spawnPoint.position);
            cameraObj.GetComponent<Fader>().StartFade();
        }
    }

    private bool paused;
    public bool Paused
    {
        get { 
            return paused; 
        }
        set
        {
            // A time scale of 0 halts time-scaled updates while paused, and 1 restores normal
            // speed.
            Time.timeScale = value ? 0f : 1f;
            SetMenu(PauseMenu, value);
            Cursor.visible = value;
            if(value == false)
            {
                Debug.Log("false");
                Cursor.visible = false;
            }
            paused = value;
        }
    }

    public void SetPause(bool pause)
    {
        Paused = pause;
    }

    public void ExitTo(Scenes sceneID)
    {
        // Time scale is reset first so that a scene left while paused does not start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene((int)sceneID);
    }

    public void SetMenu(GameObject go, bool show)
    {
        go.SetActive(show);
    }

    public void SetSetttingMenu(bool active)
    {
        // The pause menu and the settings menu are always set to opposite states.
        SetMenu(PauseMenu, !active);
        SetMenu(settingsMenu, active);
    }

    public void SaveAndExitToTitle()
    {
        Progress._Progress.SaveProgress();
        SaveSystem.saveSys.Save();
        ExitTo(Scenes.Title);
    }

    private void OnApplicationQuit()
    {
        isShuttingDown = true;
    }
}
