using UnityEngine;

public class DialogTrigger : MonoBehaviour
{
    public Dialog dialog;

    // Start is called before the first frame update
    void Start()
    {
        // Makes sure a DialogControls is present to call TriggerDialogue.
        if (gameObject.GetComponent<DialogControls>() == null)
        {
            gameObject.AddComponent<DialogControls>();
        }
        // Relies on DialogManager.Awake having run, since every Awake runs before any Start.
        DialogManager.dialogManager.animator.gameObject.SetActive(true);
    }

    /// <summary>
    /// Triggers the dialog menu depending on if the menu is active or not
    /// <para>If its not, the menu will open and the conversation will start</para>
    /// <para>If it is, the next dialog box will appear</para>
    /// </summary>
    public void TriggerDialogue()
    {
        if (GameManagement.GM.Paused)
        {
            return;
        }

        // The animator's IsOpen bool is the only record of whether a conversation is open.
        if (!DialogManager.dialogManager.animator.GetBool("IsOpen"))
        {
            DialogManager.dialogManager.StartDialog(dialog);
        }
        else
        {
            DialogManager.dialogManager.DisplayNextSentence();
        }
    }
}
