/*
 * Serializable conversation data: an array of boxes, each holding sentence, speaker name and
 * portrait.
 */
using UnityEngine;

[System.Serializable]
public class DialogBox
{
    [TextArea(3,10)]
    public string sentence;
    public string name;
    public Sprite portrait;
}

[System.Serializable]
public class Dialog
{
    public DialogBox[] dialogBoxes;
}
