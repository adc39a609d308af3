/*
 * Moves the road level through phases 1 to 3 based on saved progress. checkProgress works out the
 * next phase and raises phaseChange. Update applies that phase's layout, showing parts and lifting
 * workers1 and phase1, and then checks again.
 */
using UnityEngine;

public class roadToStrawberry : levelController
{
    public int phase;
    public character toon;
    private int apple = 2;
    private _characterStorage charStorage;

    public bool phaseChange;


    public GameObject workers1;
    public GameObject enemies1;
    public GameObject phase1;
    public GameObject phase2;
    public GameObject phase3;


    // Use this for initialization
    void Start()
    {
        charStorage = GameObject.Find("_GUI").GetComponent<_characterStorage>();
        // toon is the character at index apple (2) of the storage on _GUI; phase 1 switches it to
        // conversation 1.
        toon = charStorage.arrChar[apple];
        checkProgress();
        workers1.SetActive(false);
    }

    void checkProgress()
    {
        // Each test compares against phase, not tempPhase, so one call advances at most one step.
        // Example: phase 0 with all flags saved becomes 1 in Start, 2 in the first Update and 3 in
        // the second, and each layout is applied a frame later.
        int tempPhase = phase;

        if ((enemiesCleared == true || progressStorage.progress.enemiesClearedRoadToStrawberry == true))
        {
            if(phase < 2)
            {
                tempPhase = 1;
                // Clearing the enemies is saved here, so later visits start at phase 1.
                progressStorage.progress.enemiesClearedRoadToStrawberry = true;
                enemiesCleared = true;
            }
        }        

        if (progressStorage.progress.moldyCleared == true && phase == 1)
        {
            tempPhase = 2;
        }

        if (progressStorage.progress.hospitalCleared == true && phase == 2)
        {
            tempPhase = 3;
        }

        if (tempPhase != phase)
        {
            phaseChange = true;
            phase = tempPhase;
        }
    }

    void Update()
    {
        if(phaseChange == true)
        {
            if(phase == 1)
            {
                toon.setcurrConv(1);
                phaseChange = false;
                // The level flag is reset, but the saved flag keeps phase 1 selected.
                enemiesCleared = false;
                workers1.transform.localPosition = Vector3.zero;
                phase1.transform.localPosition = Vector3.zero;
                phase2.SetActive(false);
                phase3.SetActive(false);
                workers1.SetActive(true);
                enemies1.SetActive(false);
            }
            if (phase == 2)
            {
                phaseChange = false;
                phase2.SetActive(true);
                phase3.SetActive(false);
                workers1.SetActive(true);
                // Phase 2 lifts workers1 and phase1 by 10 units and phase 3 lifts them by 25;
                // phase 1 puts them back at 0.
                workers1.transform.localPosition = new Vector3(0, 10, 0);
                phase1.transform.localPosition = new Vector3(0, 10, 0);
            }
            if (phase == 3)
            {
                phaseChange = false;
                phase2.SetActive(true);
                phase3.SetActive(true);
                workers1.SetActive(true);
                workers1.transform.localPosition = new Vector3(0, 25, 0);
                phase1.transform.localPosition = new Vector3(0, 25, 0);
            }
        }
        checkProgress();
    }

    void OnDisable()
    {

    }

    public void OnCleared()
    {
        Debug.Log("r2s cleared");
    }
}
