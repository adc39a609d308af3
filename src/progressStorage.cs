using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the run's progress as a singleton: boss and area flags, owned items, max hp, the spawn
/// point and level, and car references. Awake loads the flags from GameControl.control;
/// saveProgress copies them back. The badge, vest and moldy setters keep maxhp, the popup index and
/// the car in step with the flags.
/// </summary>
public class progressStorage : MonoBehaviour
{
    public static progressStorage progress;

    //more progress storage for new level setup
    public bool enemiesClearedRoadToStrawberry;

    public bool moldyCleared;
    public bool hospitalCleared;

    public bool badge;
    public bool gun;
    public bool cuffs;
    public bool jetpack;
    public bool vest;

    public int maxhp = 1;

    //spawn setup  LOCATIONS need to be set up per scene
    //this is to track all spawn locations / check points
    public Transform spawnPoint;
    public Vector3 spawnVect;
    [HideInInspector]
    public GameObject spawnLevel;
    [HideInInspector]
    public float spawnZoom;

    public int spawnTrack;

    public GameObject currentLevel;

    public Transform carLocation;
    public GameObject car;

	// current popup message 
	public int currentGText;
    public Transform carSpawn;
    public Transform carSpawnStraw;

    void Awake()
    {
        // The first instance becomes progress; a later instance still loads from GameControl but
        // is not reached through progress.
        if(progress == null)
        {
            progress = this;
        }
        loadFromGameControl();
        if (moldyCleared)
            setCarActive(true);

    }

    public void setCarActive(bool active)
    {
        if(car != null)
        {
            car.SetActive(active);
            // When the boss is cleared, activating the car also places it at carSpawn.
            if (moldyCleared) { car.transform.position = carSpawn.position; }


        }
		
    }

    public void setBadge(bool active) {
        badge = active;
        // maxhp follows the owned armour: the badge alone gives 2, and the badge with the vest
        // gives 3. Clearing the badge leaves maxhp unchanged.
        if (badge && !vest) { maxhp = 2; }
        if(badge && vest) { maxhp = 3; }
        // Popup 1 applies only before the boss is cleared. Loading calls setMoldy first, so a
        // cleared save keeps popup 2.
        if (!moldyCleared && badge) { currentGText = 1; }

    }

    public void setVest(bool active) {
        vest = active;
        if (vest && badge) { maxhp = 3; }
        if (vest && !badge) { maxhp = 2; }

    }
	
    public void setMoldy(bool active) {
        moldyCleared = active;
        if (moldyCleared)   { setCarActive(true);   currentGText = 2;   }
        
    }

    public void saveAndExit()
    {
        saveProgress();

        GameControl.control.Save();


        exitGame();



    }

    public void saveProgress()
    {
        GameControl.control.enemiesClearedRoadToStrawberry = enemiesClearedRoadToStrawberry;
        GameControl.control.moldyCleared = moldyCleared;
        GameControl.control.hospitalCleared = hospitalCleared;
        GameControl.control.badge = badge;
        GameControl.control.gun = gun;
        GameControl.control.cuffs = cuffs;
        GameControl.control.jetpack = jetpack;
        GameControl.control.vest = vest;

        // Spawn data and currentGText are not copied.
        GameControl.control.maxhp = maxhp;
    }

    public void loadFromGameControl()
    {
        // Without a GameControl, the inspector values stay. maxhp is rebuilt by the setters: with
        // both items owned and vest starting false, setBadge gives 2 and setVest then raises it to
        // 3.
        if (GameControl.control != null)
        {
            Debug.Log("moldyCleared: " + GameControl.control.moldyCleared);
            setMoldy(GameControl.control.moldyCleared);
            enemiesClearedRoadToStrawberry = GameControl.control.enemiesClearedRoadToStrawberry;
            hospitalCleared = GameControl.control.hospitalCleared;

            setBadge(GameControl.control.badge);
            gun = GameControl.control.gun;
            cuffs = GameControl.control.cuffs;
            jetpack = GameControl.control.jetpack;
            setVest(GameControl.control.vest);
        }
    }

    public void exitGame()
    {
        // Restores normal time so that a paused time scale does not carry into the loaded scene.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }

    public void UpdateSpawnPoint(Transform trans, GameObject gObj)
    {
        spawnPoint = trans;
        spawnVect = trans.position + Vector3.up;
        spawnLevel = gObj;
    }
}//progressStorage
