/*
 * Switches the level to state 1 and activates that phase on enable once checkpoint 1 is complete;
 * GetStartState gives the same value for Start.
 */
using UnityEngine;

public class MoldyBossLair : CustomLevel
{
    protected override void OnEnable() {
		base.OnEnable ();
        if (Progress._Progress.checkpoints[1].completed) {
            level.State = 1;
            level.UpdateState();
        }
    }

    protected override int GetStartState() {
        int state = 0;
        if (Progress._Progress.checkpoints[1].completed) {
            state = 1;
        }
        return state;
    }
}
