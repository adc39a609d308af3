using UnityEngine;

public class DialogControls : MonoBehaviour
{
    [HideInInspector] public bool canTalk;
    private DialogTrigger diaTrig;

    // Use this for initialization
    void Start()
    {
        diaTrig = gameObject.GetComponent<DialogTrigger>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fire1 both opens a conversation and advances it. It only works inside the zone and while
        // the game is not paused.
        if (Input.GetButtonDown("Fire1") && canTalk && !GameManagement.GM.Paused)
        {
            if (diaTrig != null)
            {
                diaTrig.TriggerDialogue();
            }
        }
    }

    private void OnDisable()
    {
    }

    /*
     * Checks if the object has entered the collider
     * Allows talking
     */
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            canTalk = true;
        }
    }

    //Checks if the object has exited the collider
    //Closes the Dialog menu
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            // Leaving the zone closes any open dialog.
            resestTextBox();
            canTalk = false;
        }
        // Only the Player leaving re-enables the paused scripts. A Car leaving does not.
        if (col.gameObject.tag == "Player")
        {
            DialogManager.dialogManager.SetScripts(true);
        }
    }

    /// <summary>
    /// This runs every physics step while the Player is inside, so scripts re-enabled elsewhere are
    /// switched off again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            DialogManager.dialogManager.SetScripts(false);
        }
    }

    public void resestTextBox()
    {
        if (DialogManager.dialogManager.animator.GetBool("IsOpen"))
        {
            DialogManager.dialogManager.EndDialog();
        }
    }

}
