/*
 * Each enabled item adds one hp to the player. Unity calls OnEnable before Start, so started stops
 * the first activation from adding twice, and each later re-enable adds one more.
 */
using UnityEngine;

public class ItemHP : MonoBehaviour {

    public bool started;

	// Use this for initialization
	void Start ()
    {
        if(PlayerStatic.pStat != null)
        {
            PlayerStatic.pStat.pHealth.hp += 1;
        }
        started = true;
    }

    void OnEnable()
    {
        if (!started) return;
        if (PlayerStatic.pStat != null)
        {
            PlayerStatic.pStat.pHealth.hp += 1;
        }
    }

    void OnDisable()
    {
    }
}
