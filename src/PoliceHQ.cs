/*
 * Recomputes the level state from the checkpoints each time the level is enabled.
 */
using UnityEngine;

public class PoliceHQ : CustomLevel
{
    protected override void OnEnable()     {
        base.OnEnable();
        level.State = GetStartState();
        level.UpdateState();
    }

    protected override int GetStartState()
    {
        int state = 0;
        if (Progress._Progress.checkpoints[1].completed)
        {
            state = 1;
        }
        // Checkpoint 2 wins over checkpoint 1: both complete gives 2, only checkpoint 1 gives 1,
        // neither gives 0.
        if (Progress._Progress.checkpoints[2].completed)
        {
            state = 2;
        }
        return state;
    }
}
