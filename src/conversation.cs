/*
 * Data holders for dialogue. A character owns a fixed-size array of conversations and the index of
 * the current one, and each conversation owns a fixed-size array of text boxes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class character 
{
  public int charNum;
  public string charName;
  public conversation[] conversations;
  public int convrsSize;
  public int currConv;
  public character(int idNum, string name, int size)
  {
    charNum = idNum;
    charName = name;
    convrsSize = size;
    conversations = new conversation[size];
    currConv = 0;
  }
  public void setcurrConv(int convNum)
  {
    // Only numbers below convrsSize are accepted; any other number is logged and currConv stays
    // unchanged.
    if( convNum < convrsSize)
    {
        currConv = convNum;
    }
    else{
        Debug.Log("void setcurrConv(int convNum): number of out of range of array");
    }
  }
}
public class conversation: IComparable<conversation>
{
    private List<textBox> diaBoxes;// holds set of dialog boxes that make up a conversation
    public int convNum;
    public int convSize;
    public textBox[] textboxes;
    public conversation(int idNum, int size)
    {
        convSize = size;
        textboxes = new textBox[size];
        convNum = idNum;
    }
     /// <summary>
     /// Any two non-null conversations compare as equal, and a null one sorts first.
     /// </summary>
     public int CompareTo(conversation other) {
        if (other == null) {
            return 1;
        }
    return 0;
    }
}
