using UnityEngine;

/// <summary>
/// Sets up the Moldy boss area each time it is enabled and watches for the boss's defeat. Until the
/// boss is cleared, the wall is raised and the three switches reset; after that, both exits are
/// unlocked, the wall is removed and an owned jetpack's pickup is hidden.
/// </summary>
public class moldyLair : levelController
{
    public GameObject toStrawStreet;
    public GameObject wallSwitch;
    public GameObject jetpackPickup;
    public GameObject toStrawBuild;

    //swtiches
    public GameObject switch1;
    public GameObject switch2;
    public GameObject switch3;

    public modlyStrawberryAI moldAI;


    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {

        if (!progressStorage.progress.moldyCleared)
        {
            wallSwitch.SetActive(true);
            wallSwitch.GetComponent<Animator>().Play("wallUp");
            switch1.GetComponent<Switch>().resetSwitch();
            switch2.GetComponent<Switch>().resetSwitch();
            switch3.GetComponent<Switch>().resetSwitch();
            
        } else
        {
            toStrawStreet.GetComponent<enterArea>().locked = false;
            toStrawBuild.GetComponent<enterArea>().locked = false;
            wallSwitch.SetActive(false);

        }

        if (progressStorage.progress.jetpack) { jetpackPickup.SetActive(false); }

    }

    void OnDisable()
    {
        if (progressStorage.progress.moldyCleared) { toStrawBuild.GetComponent<enterArea>().locked = false; }
    }
    // Update is called once per frame
    void Update()
    {
        // Runs once, because setMoldy makes moldyCleared true. setMoldy moves the car to carSpawn,
        // and the last line then overrides that with carSpawnStraw; the building exit unlocks
        // later, in OnDisable or the next OnEnable.
        if (!progressStorage.progress.moldyCleared && moldAI.hp <= 0)
        {
            progressStorage.progress.setMoldy(true);
            toStrawStreet.GetComponent<enterArea>().locked = false;
            wallSwitch.SetActive(false);
            progressStorage.progress.car.transform.position = progressStorage.progress.carSpawnStraw.position;
        }
    }
}
