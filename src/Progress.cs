/*
 * Keeps the player's inventory items and checkpoints in one instance that survives scene loads;
 * later copies destroy themselves. SaveProgress puts both arrays into the current SaveSystem slot,
 * creating the slot when it is empty, and LoadProgress copies the flags back from that slot. Item
 * and CheckPoint are serializable, so JsonUtility writes them as part of a save.
 */
using UnityEngine;

public class Progress : MonoBehaviour
{
    public static Progress _Progress;
    public Item[] inventory;
    public CheckPoint[] checkpoints;

    void Awake()
    {
        if(_Progress == null)
        {
            DontDestroyOnLoad(gameObject);
            _Progress = this;
        }
        else if(_Progress != this)
        {
            Destroy(gameObject);
        }
    }

    public void SaveProgress()
    {
        SaveContents save = new SaveContents();
        // The arrays are assigned by reference, so changes made after this call also show in the
        // slot until SaveSystem writes it.
        save.inventory = inventory;
        save.checkpoints = checkpoints;
        // An empty slot gets a new SaveGame tagged with its slot number before content is
        // attached.
        if(SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId] == null)
        {
            SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId] = new SaveGame();
            SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId].saveId = SaveSystem.saveSys.currentSaveId;
        }
        SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId].sContent = save;
    }

    public void LoadProgress()
    {
        // Each saved item sets the inventory entry named by its own index field, not by its
        // position in the saved array.
        for(int i = 0; i < SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId].sContent.inventory.Length; i ++)
        {
            Item tempInventory = SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId].sContent.inventory[i];
            SetInventory(tempInventory.index ,tempInventory.active);
        }
        // Checkpoints are restored by position, reading as many saved entries as the live array
        // holds.
        for(int i = 0; i < checkpoints.Length; i ++)
        {
            CheckPoint tempCheck = SaveSystem.saveSys.saves[SaveSystem.saveSys.currentSaveId].sContent.checkpoints[i];
            SetCheckpoint(i, tempCheck.completed);
        }
    }

    public void SetInventory(int iIndex, bool active)
    {
        inventory[iIndex].active = active;
    }

    //used when a trigger is activated
    public void SetCheckpoint(int iIndex, bool completed)
    {
        checkpoints[iIndex].completed = completed;
    }

    /// <summary>
    /// Only the flags in memory are reset; save slots are left as they are.
    /// </summary>
    public void ClearProgress()
    {
        foreach (Item i in inventory)
        {
            i.active = false;
        }

        foreach (CheckPoint c in checkpoints)
        {
            c.completed = false;
        }
    }
}

//class for items that act as keys
[System.Serializable]
public class Item
{
    public bool active;

    public int index;

    public string item = "";
}

[System.Serializable]
public class CheckPoint
{
    public bool completed;

    public string checkpoint = "";
}
