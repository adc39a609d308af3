/*
 * Tracks the phase-one enemies. Once RemoveEnemy has emptied the list while in state 0, Update
 * marks checkpoint 0 complete and moves to state 1, and Level's State setter then sends
 * StateChange so UpdateState swaps the active phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructionSite : CustomLevel
{
    public List<GameObject> phaseOneEnemies = new List<GameObject>();
    
    void Update()
    {
        if(level.State == 0 && phaseOneEnemies.Count == 0) {
            Progress._Progress.checkpoints[0].completed = true;
            level.State = 1;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // When the value differs, the State setter sends StateChange, which applies the phase
        // without an explicit UpdateState.
        level.State = GetStartState();
    }

    public void StateChange()
    {
        level.UpdateState();
    }

    public void RemoveEnemy(GameObject enemyObject)
    {
        if (level.State == 0)
        {
            // Removes only the first matching entry; an object not in the list, or any call after
            // state 0, leaves the list as it is.
            for (int i = 0; i < phaseOneEnemies.Count; ++i)
            {
                if (phaseOneEnemies[i] == enemyObject)
                {
                    phaseOneEnemies.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Checkpoint 1 counts only if checkpoint 0 is also complete: both gives 2, only checkpoint 1
    /// gives 0.
    /// </summary>
    protected override int GetStartState()
    {
        int state = 0;
        if (Progress._Progress.checkpoints[0].completed)
        {
            state = 1;
            if (Progress._Progress.checkpoints[1].completed)
            {
                state = 2;
            }
        }
        return state;
    }
}
