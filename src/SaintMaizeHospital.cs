/*
 * On enable after checkpoint 2 is complete, puts the level in state 1 and activates that phase;
 * otherwise the state left from earlier visits is kept.
 */
using UnityEngine;

public class SaintMaizeHospital : CustomLevel
{
    protected override void OnEnable()     {
        base.OnEnable();
        int state = level.State;
        if (Progress._Progress.checkpoints[2].completed) {
            level.State = 1;
            level.UpdateState();
        }
    }

    protected override int GetStartState()
    {
        int state = 0;
        if (Progress._Progress.checkpoints[2].completed)
        {
            state = 1;
        }
        return state;
    }
}
