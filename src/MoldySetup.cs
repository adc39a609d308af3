/*
 * Whenever this object is enabled, returns every listed switch to the state it started with.
 */
using UnityEngine;

public class MoldySetup : MonoBehaviour
{
	public MoldySwitch[] switches;

	void OnEnable()
	{
		foreach (MoldySwitch MS in switches)
		{
			MS.ResetSwitch();
		}
	}
}
