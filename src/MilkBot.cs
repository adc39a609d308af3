/*
 * A save and refill station. Entering its trigger sets the player animation, plays the refill clip
 * and marks the player as in range. Pressing Fire1 while in range and unpaused then saves the
 * spawn point here once per visit. A RefillLife component is ensured at Start.
 */
using UnityEngine;

public class MilkBot : MonoBehaviour
{
    public AudioClip refillClip;
    public AudioClip saveClip;

    private Animator animator;
    private bool inRange;
    private bool savedPlayed;

    void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    void Start()
    {
        if (GetComponent<RefillLife>() == null)
            gameObject.AddComponent<RefillLife>();
    }

    void Update()
    {
        // A saveClip must be assigned for saving to happen at all. savedPlayed blocks repeat saves
        // until the player leaves and returns.
        if (Input.GetButtonDown("Fire1") && !GameManagement.GM.Paused &&
            inRange && saveClip && !savedPlayed)
        {
            SoundManager.instance.PlayClipAt(saveClip, transform.position, false);
            GameManagement.GM.UpdateSpawnPoint(transform);
            savedPlayed = true;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            inRange = true;
            animator.SetBool("player", true);
            if (refillClip)
                SoundManager.instance.PlayClipAt(refillClip, transform.position, true);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Leaving clears both flags, so the next visit can save again.
            savedPlayed = inRange = false;
            animator.SetBool("player", false);
        }
    }
}
