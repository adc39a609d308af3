/*
 * Exposes the first awakened LevelControl through a static field and switches every listed level's
 * GameObject on or off.
 */
using UnityEngine;

public class LevelControl : MonoBehaviour
{
    public static LevelControl instance;
    public Level[] levels;

    private void Awake()
    {
        // Later instances leave the existing reference unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }
    public void SetAllLevelsActive(bool active)
    {
        foreach (var c in levels)
        {
            c.gameObject.SetActive(active);
        }
    }
}
