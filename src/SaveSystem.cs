/*
 * Keeps three save slots in memory in one instance that survives scene loads, and moves them to
 * and from JSON files, one file per slot. Each path joins the persistent data path, filePrefix and
 * the slot number; for example, slot 2 gives the persistent data path plus "/LookAtDatFile2.dat".
 * Save writes the slot chosen by currentSaveId, and Load reads that file back into the same slot.
 * Load(int) does the same for any slot. Progress.SaveProgress fills a slot before Save is called.
 */
using System.IO;
using UnityEngine;

public class SaveSystem : MonoBehaviour
{
    public static SaveSystem saveSys;
    public string filePrefix = "/LookAtDatFile";
    public SaveGame[] saves;
    public int currentSaveId;

    private enum Saves
    {
        apple,
        banana,
        cherry
    }

    void Awake()
    {
        if (saveSys == null)
        {
            DontDestroyOnLoad(gameObject);
            saveSys = this;
            // With three slots, currentSaveId and gameSlot must be 0, 1 or 2.
            saves = new SaveGame[3];
        }
        else if (saveSys != this)
        {
            Destroy(gameObject);
        }
    }

    public void Save()
    {
        // FileMode.Create truncates an existing file, so each save replaces the earlier contents.
        FileStream save = File.Open(Application.persistentDataPath + filePrefix + currentSaveId + ".dat", FileMode.Create);
        SaveGame game = new SaveGame();

        //add data to game
        game = saves[currentSaveId];
        //save game data
        StreamWriter writer = new StreamWriter(save);
        // An empty slot is written as an empty file rather than as JSON.
        writer.Write(game == null ? "" : JsonUtility.ToJson(game));
        writer.Close();
    }

    public bool Load()
    {
        if (File.Exists(Application.persistentDataPath + filePrefix + currentSaveId + ".dat"))
        {
            FileStream open = File.Open(Application.persistentDataPath + filePrefix + currentSaveId + ".dat", FileMode.Open);
            StreamReader reader = new StreamReader(open);
            // The loaded object replaces the slot entirely; a file that is empty, as Save writes
            // for an empty slot, leaves the slot without content and loads as no save.
            SaveGame game;
            try
            {
                game = JsonUtility.FromJson<SaveGame>(reader.ReadToEnd());
            }
            finally
            {
                reader.Close();
            }
            //Load the game

            saves[currentSaveId] = game;
        }
        else
        {
            return false;
        }
        // True only when the file exists and parsed to a non-null object.
        return saves[currentSaveId] != null;
    }
    /// <summary>
    /// Works like Load but reads the given slot and leaves currentSaveId unchanged.
    /// </summary>
    public bool Load(int gameSlot)
    {
        if (File.Exists(Application.persistentDataPath + filePrefix + gameSlot + ".dat"))
        {
            FileStream open = File.Open(Application.persistentDataPath + filePrefix + gameSlot + ".dat", FileMode.Open);
            StreamReader reader = new StreamReader(open);
            SaveGame game;
            try
            {
                game = JsonUtility.FromJson<SaveGame>(reader.ReadToEnd());
            }
            finally
            {
                reader.Close();
            }
            //Load the game

            saves[gameSlot] = game;
        }
        else
        {
            return false;
        }
        return saves[gameSlot] != null;
    }

    public void DeleteCurrentSave()
    {
        // With no file on disk, the slot in memory is kept. Otherwise the slot becomes a fresh
        // SaveGame with saveId 0 and no content.
        if (File.Exists(Application.persistentDataPath + filePrefix + currentSaveId + ".dat"))
        {
            File.Delete(Application.persistentDataPath + filePrefix + currentSaveId + ".dat");

            //resets info for the currentSaveId
            saves[currentSaveId] = new SaveGame();
        }
    }
}

//conaining sub information
[System.Serializable]
public class SaveGame
{
    public int saveId;

    public SaveContents sContent;
}

[System.Serializable]
public class SaveContents
{
    public Item[] inventory;
    public CheckPoint[] checkpoints;
}
