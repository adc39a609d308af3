/*
 * Keeps a single persistent GameControl holding progress flags, item flags, max health and the
 * chosen save slot. It moves them to and from one JSON file per slot. Save copies the fields into
 * a PlayerData and writes it. Load reads the file back, or fills in defaults when there is none.
 * playFile must be set before Save, Load or deleteFile, because it picks the file name.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A serializable copy of the saved fields, so that JsonUtility can write and read them by field
/// name.
/// </summary>
[System.Serializable]
class PlayerData
{
    public bool enemiesClearedRoadToStrawberry;
    public bool moldyCleared;
    public bool hospitalCleared;
    public bool badge;
    public bool gun;
    public bool cuffs;
    public bool jetpack;
    public bool vest;
    public int maxhp;
    public int playFile;
}
public class GameControl : MonoBehaviour
{
    public static GameControl control;

    public bool enemiesClearedRoadToStrawberry;
    public bool moldyCleared;
    public bool hospitalCleared;
    public bool badge;
    public bool gun;
    public bool cuffs;
    public bool jetpack;
    public int maxhp = 1;
    public bool vest;
    public int playFile;

    void Awake()
    {
        // The first instance survives scene loads and becomes the static control; any other copy
        // that wakes later destroys itself.
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.enemiesClearedRoadToStrawberry = enemiesClearedRoadToStrawberry;
        data.moldyCleared = moldyCleared;
        data.hospitalCleared = hospitalCleared;
        data.badge = badge;
        data.gun = gun;
        data.cuffs = cuffs;
        data.jetpack = jetpack;
        data.maxhp = maxhp;
        data.vest = vest;
        data.playFile = playFile;

        // The slot number is part of the file name, so slot 2 writes ppPlayerDat2.dat under the
        // persistent data path.
        File.WriteAllText(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        Debug.Log(playFile);
        //hardcoding file 2 at the moment for ease of loading
        if (playFile == 2 && !File.Exists(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat"))
        {
            // Slot 2 without a file starts with these values; once saved, it reads its file.
            enemiesClearedRoadToStrawberry = true;
            moldyCleared = true;
            hospitalCleared = false;
            badge = true;
            gun = true;
            cuffs = true;
            jetpack = true;
            maxhp = 2;
            vest = true;

        }
        else if (File.Exists(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat"))
        {
            // playFile is not copied back from the data; it keeps the slot that was set before
            // Load.
            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat"));

            enemiesClearedRoadToStrawberry = data.enemiesClearedRoadToStrawberry;
            moldyCleared = data.moldyCleared;
            hospitalCleared = data.hospitalCleared;
            badge = data.badge;
            gun = data.gun;
            cuffs = data.cuffs;
            jetpack = data.jetpack;
            maxhp = data.maxhp;
            vest = data.vest;
        }
        else
        {
            // No file for this slot, so every flag is cleared and max health returns to 1, the
            // same as the field default.
            enemiesClearedRoadToStrawberry = false;
            moldyCleared = false;
            hospitalCleared = false;
            badge = false;
            gun = false;
            cuffs = false;
            jetpack = false;
            vest = false;
            maxhp = 1;
        }
    }
        public void deleteFile()
        {
          // If the slot has no file, the call does nothing.
          if (File.Exists(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat"))
          {
              File.Delete(Application.persistentDataPath + "/ppPlayerDat"+playFile+".dat");
          }
        }
}
