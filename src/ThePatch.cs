/*
 * Sets this level's state from checkpoints 1 and 2, and on enable moves the level forward when
 * checkpoint 1 is done but checkpoint 2 is not.
 */
using UnityEngine;

public class ThePatch : CustomLevel
{
    protected override void OnEnable() {
        base.OnEnable();
        // Car 0 spawns only while moving into state 1, which keeps it from spawning again once the
        // state has advanced.
        if (Progress._Progress.checkpoints[1].completed && level.State < 1 && !Progress._Progress.checkpoints[2].completed) {
            level.State = 1;
            level.UpdateState();
            SpawnCar(0);
        }
    }

    protected override int GetStartState() {
        int state = 0;
        // Checkpoint 2 outranks checkpoint 1, giving 2, then 1, otherwise 0.
        if (Progress._Progress.checkpoints[1].completed) {
            state = 1;
        }
        if (Progress._Progress.checkpoints[2].completed) {
            state = 2;
        }
        return state;
    }

}
