/*
 * One dialog line (portrait, speaker name, text) that sorts by its private dialogOrder.
 */
using System;
using UnityEngine;
[Serializable]
public class textBox : IComparable<textBox>
{
    int dialogOrder;
    public int portrait;
    public string dialogue;
    public string name;

    public textBox(int Order, int portraitNum, string displayName, string text)
    {
        this.dialogOrder = Order;
        this.portrait = portraitNum;
        this.dialogue = text;
        this.name = displayName;
    }

    public int CompareTo(textBox other)
    {
        if (other == null)
        {
            return 1;
        }
        // Example: orders 3 and 5 give -2, so 3 comes first; a null other sorts before this line.
        return dialogOrder - other.dialogOrder;
    }
}
