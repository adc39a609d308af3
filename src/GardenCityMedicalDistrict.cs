/*
 * Moves the level to state 1 once checkpoint 2 is complete and spawns the car at spawn point 1.
 */
using UnityEngine;

public class GardenCityMedicalDistrict : CustomLevel
{
    protected override void OnEnable() {
		base.OnEnable ();
        if (Progress._Progress.checkpoints[2].completed)
        {
			// The state check means the car spawns only on an enable that finds the level still
			// below state 1, not on every later re-entry.
			if (level.State < 1) {
	
				level.State = 1;

				level.UpdateState ();

				SpawnCar (1);
			}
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
