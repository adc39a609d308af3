/*
 * Configures the police station area from progress: pickups the player already owns are hidden.
 * Once the Moldy boss is cleared, the strawberry, the staff and their conversations switch to
 * their later state.
 */
using UnityEngine;

public class PoliceStation: MonoBehaviour
{
    GameObject gun;
    GameObject badge;
    GameObject cuffs;
    public GameObject vest;
    public GameObject tolevelBananLevel;

    GameObject strawberryBaddie;
    GameObject strawberryMoldy;

    public GameObject Roger;
    public GameObject Marty;
    public GameObject Sally;

    public textOverhead cheifText;


    void Awake()
    {

        // Found once by name. Find skips inactive objects, so caching them here keeps them
        // reachable after Start and OnEnable switch some off.
        badge = GameObject.Find("_pickupBadge");
        cuffs = GameObject.Find("_pickupCuffs");
        gun = GameObject.Find("_pickupBananaGun");

        strawberryBaddie = GameObject.Find("strawberryBaddie");
        strawberryMoldy = GameObject.Find("strawberryMoldy");

    }

    void Start() {
        badge.SetActive(!progressStorage.progress.badge);
        cuffs.SetActive(!progressStorage.progress.cuffs);
        gun.SetActive(!progressStorage.progress.gun);
    }

    void OnEnable()
    {
       
        badge.SetActive(!progressStorage.progress.badge);
        cuffs.SetActive(!progressStorage.progress.cuffs);
        gun.SetActive(!progressStorage.progress.gun);

        // Only the cleared state is applied; nothing here switches these objects back.
        if (progressStorage.progress.moldyCleared)
        {
            strawberryBaddie.SetActive(false);
            strawberryMoldy.SetActive(true);
            cheifText.forceConv = 1;
            Roger.SetActive(false);
            Marty.SetActive(false);
            Sally.SetActive(true);
            Sally.GetComponentInChildren<textOverhead>().forceConv = 1;
            vest.SetActive(!progressStorage.progress.vest);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
