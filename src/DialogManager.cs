using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class DialogManager : MonoBehaviour
{
    public static DialogManager dialogManager;

    public Image dialogImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogText;
    public Animator animator;
    public float textScrollSpeed = .02f;

    public MonoBehaviour[] disableOnDialog;

    /// <summary>
    /// Store a queue of dialog boxes of a conversation as they're dequeued or are taken out when finished displaying text
    /// </summary>
    private Queue<DialogBox> dialogBoxes;

    /// <summary>
    ///  Sets itself as DialogManager if there isn't any other Dialog Manager
    /// </summary>
    private void Awake()
    {
        // The first instance wins. Later ones are not destroyed but are never used through
        // dialogManager.
        if (dialogManager == null)
        {
            dialogManager = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // StartDialog and DisplayNextSentence need this queue, so this Start must run before
        // either is called.
        dialogBoxes = new Queue<DialogBox>();

    }

    /// <summary>
    /// Every listed script gets the same state. Pass false to pause them during dialog.
    /// </summary>
    public void SetScripts(bool enabled)
    {
        // Change enable to required bool to disable scripts
        foreach (MonoBehaviour m in disableOnDialog)
            m.enabled = enabled;
    }

    /// <summary>
    /// Foreach "box" in the conversation, enqueue that box
    /// </summary>
    /// <param name="dialog">Dialog: Contains dialog boxes</param>
    public void StartDialog(Dialog dialog)
    {
        animator.SetBool("IsOpen", true);

        // Drops boxes left over from an earlier conversation.
        dialogBoxes.Clear();

        foreach (DialogBox box in dialog.dialogBoxes)
        {
            dialogBoxes.Enqueue(box);
        }

        // With no boxes, this ends the dialog at once, so the box opens and then closes.
        DisplayNextSentence();
    }

    /// <summary>
    /// Displaying the next dialog box of the conversation. If none are left, the dialog ends.
    /// </summary>
    public void DisplayNextSentence()
    {
        if (dialogBoxes.Count == 0)
        {
            EndDialog();
            return;
        }

        DialogBox currentBox = dialogBoxes.Dequeue();

        nameText.text = currentBox.name;
        dialogImage.sprite = currentBox.portrait;

        // Stops the previous sentence's typing so two sentences never interleave. Advancing
        // mid-sentence skips the rest of it.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(currentBox.sentence));
    }

    /// <summary>
    /// Takes the sentence and display it in a text format without instantly displaying it.
    /// </summary>
    /// <param name="sentence">string: The dialog text in the box</param>
    IEnumerator TypeSentence(string sentence)
    {
        dialogText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogText.text += letter;
            // A realtime wait keeps typing even when Time.timeScale is 0. A 50-character sentence
            // at 0.02 s takes 1 s.
            yield return new WaitForSecondsRealtime(textScrollSpeed); // controls the typing speed of the dialog
        }
    }

    /// <summary>
    /// Ends the conversation and hide the dialog box
    /// </summary>
    public void EndDialog()
    {
        // Only the animator closes here. Remaining boxes stay queued until the next StartDialog
        // clears them.
        animator.SetBool("IsOpen", false);
    }
}
