/*
 * A door trigger. While the player stays inside, it shows an arrow or lock indicator, and on
 * strong up input it moves the player to a spawn point. When a next level object is set, it also
 * swaps the active level, records it in progressStorage, moves the camera, stops damage and starts
 * a fade. A car inside the trigger blocks the door.
 */
using UnityEngine;

public class enterArea : boardChanger
{

    public Transform heroNextSpawnPoint;
    public GameObject nextLevelObject;
    public GameObject currentLevelObject;
    public bool locked;
    public GameObject indicator;
    private SpriteRenderer indSprite;
    public Sprite sprArrow;
    public Sprite sprLock;
    public bool entered;
    public AudioClip[] doorClips;
    /// <summary>
    /// Set while a Car-tagged collider is inside and cleared when it exits; while it is set, the
    /// player is ignored.
    /// </summary>
    public bool carBlock;


    void Awake()
    {
        if (indicator != null)
        {
            indSprite = indicator.GetComponent<SpriteRenderer>();
        }
    }
    /// <summary>
    /// Runs every physics step while a collider stays inside; entered keeps the indicator from
    /// being set up again on every step.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Car" ) {
            carBlock = true;
        }
        if (col.gameObject.tag == "Player" && !carBlock) {
            if(!col.gameObject.GetComponent<heroHealth>().dead)
            {
                if (indicator != null && entered == false)
                {
                    if (locked)
                    {
                        indSprite.sprite = sprLock;
                    }
                    else
                    {
                        indSprite.sprite = sprArrow;
                    }
                    turnOnIndicator();
                    entered = true;
                }
                // Only up input above 0.95 opens the door, and a locked door only shows its lock
                // sprite.
                if ((Input.GetAxis("Vertical") > 0.95f) && !locked)
                {

                    if (nextLevelObject != null)
                    {

                        turnOffIndicator();
                        // While doorWait is set, nothing moves, but the indicator is turned off
                        // and entered is cleared, so the indicator returns on the next step.
                        if (!col.gameObject.GetComponent<BananaControl>().doorWait)
                        {
                            SendMessage("SetLevelChange", true);
                            nextLevelObject.gameObject.SetActive(true);
                            progressStorage.progress.currentLevel = nextLevelObject;
                            cameraStorage.camStor.camFollow.SetPosition(heroNextSpawnPoint.position);
                            col.gameObject.transform.position = heroNextSpawnPoint.position;
                            currentLevelObject.gameObject.SetActive(false);
                            col.gameObject.GetComponent<BananaControl>().enterDoor();
                            if (doorClips.Length != 0)
                            {
                                // With int arguments the upper bound is excluded, so 3 clips give
                                // an index from 0 to 2.
                                int idx = Random.Range(0, doorClips.Length);
                                AudioSource.PlayClipAtPoint(doorClips[idx], col.gameObject.transform.position);
                            }
                            col.gameObject.GetComponent<heroHealth>().stopDamage();
                            GameManagement.GM.cameraObj.GetComponent<Fader>().StartFade();
                        }
                        entered = false;
                    }
                    else
                    {
                        // No next level, so the player only moves within the current level, with
                        // no camera, fade or damage change.
                        turnOffIndicator();
                        if (!col.gameObject.GetComponent<BananaControl>().doorWait)
                        {
                            col.gameObject.transform.position = heroNextSpawnPoint.position;
                            col.gameObject.GetComponent<BananaControl>().enterDoor();
                            if (doorClips.Length != 0)
                            {
                                int idx = Random.Range(0, doorClips.Length);
                                AudioSource.PlayClipAtPoint(doorClips[idx], col.gameObject.transform.position);
                            }
                        }
                        entered = false;
                    }

                }
            }
            else
            {
                // The player is dead, so the indicator is hidden and entered is reset, letting it
                // show again on a later step when the player is alive.
                turnOffIndicator();
                entered = false;
            }
        }
    }

    /// <summary>
    /// When the car leaves, the block is lifted; when the player leaves, the indicator is hidden so
    /// it shows again on the next entry.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Car" ) {
            carBlock = false;
        }
        if (indicator != null && col.gameObject.tag == "Player")
        {
            turnOffIndicator();
            entered = false;
        }
    }

    void turnOffIndicator()
    {
        // A door may have no indicator.
        if (indicator != null)
            indicator.SetActive(false);
    }
    void turnOnIndicator()
    {
        indicator.SetActive(true);
    }
}
