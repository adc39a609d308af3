/*
 * On enable once checkpoint 1 is complete, sets the level to state 1 and refreshes its phases;
 * GetStartState returns the same value for Start.
 */
using UnityEngine;

public class TheFactory : CustomLevel
{
    protected override void OnEnable()
    {
        base.OnEnable();
        if (Progress._Progress.checkpoints[1].completed)
        {
            if (level == null)
            {
                level = GetComponent<Level>();
            }
            level.State = 1;
            level.UpdateState();
        }
    }


    protected override int GetStartState()
    {
        int state = 0;
        if (Progress._Progress.checkpoints[1].completed)
        {
            state = 1;
        }
        return state;
    }
}
