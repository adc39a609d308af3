/*
 * Runs the chimera boss encounter as a three-step state machine in bState, driven each frame by
 * whether the player has entered the boss area, whether checkpoint 2 is complete and whether the
 * player is dead. Entering the area fires StartBossFight on the door animator. Completing
 * checkpoint 2 fires EndBossFight and swaps the scientist objects. Dying before completion resets
 * the door, the boss and the camera so the fight can start again. All of this runs only while the
 * level is in state 0; OnEnable and GetStartState both move the level to state 1 once checkpoint 2
 * is complete.
 */
using System;
using UnityEngine;

public class ChimeraFight : CustomLevel {

    public enum BossState { before, during, after };
    public Animator[] monitors;
    public chimeraAI chimera;

    public PlayerInTrigger playerInBossArea;
	public Animator doorAnim;
	public ChangeCameraOnEnter camOnEnter;

	public ChimeraFight.BossState bState;

	public GameObject scientistWorking;
	public GameObject scientistAttacked;

    protected override void OnEnable() {
		base.OnEnable();

		if (level.State == 0) {
			doorAnim.SetTrigger ("Reset");

			bState = BossState.before;

			scientistWorking.SetActive (true);
			scientistAttacked.SetActive (false);
		}

        // This runs after the state-0 block above, so a completed checkpoint 2 overrides the reset
        // to before.
        if(Progress._Progress.checkpoints[2].completed) {
            level.State = 1;
			level.UpdateState ();
            bState = BossState.after;
        }

    }

    void Update() {
		if (level.State == 0) {
			if (playerInBossArea.playerEntered && !Progress._Progress.checkpoints [2].completed && bState == ChimeraFight.BossState.before) {
				doorAnim.SetTrigger ("StartBossFight");
				bState = ChimeraFight.BossState.during;
			}



			if (Progress._Progress.checkpoints [2].completed && bState == ChimeraFight.BossState.during) {
				doorAnim.SetTrigger ("EndBossFight");
				bState = BossState.after;

					scientistWorking.SetActive (false);
					scientistAttacked.SetActive (true);
			}

			// Clearing playerEntered stops this branch repeating on later frames while the player
			// stays dead, and the step from before to during then waits for it to be set again.
			if (!Progress._Progress.checkpoints [2].completed && PlayerStatic.pStat.pHealth.dead && playerInBossArea.playerEntered) {
				doorAnim.SetTrigger ("Reset");

				if (chimera != null) {
					chimera.ResetBoss ();
				}

				Camera.main.GetComponent<CameraFollow> ().SetCameraSettings (camOnEnter.camSetting);

				bState = BossState.before;

				playerInBossArea.playerEntered = false;
			}		

		}

    }

    protected override int GetStartState() {
        int state = 0;
        if (Progress._Progress.checkpoints[2].completed) {
            state = 1;
        }
        return state;
    }

    public void ResetMonitors() {
        for (int i = 0; i < monitors.Length; ++i) {
            monitors[i].SetTrigger("on");
        }
    }

    /// <summary>
    /// Ids outside the monitors array, including negative ones, are ignored rather than throwing.
    /// </summary>
    public void SetMonitorOff(int id) {
        if(id >= 0 && id < monitors.Length) {
            monitors[id].SetTrigger("off");
        }
    }
}
