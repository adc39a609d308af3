using UnityEngine;

//this script is used to toggle the visibillity of the wired phone and bananas inventory icons
public class DisableOnEnable : MonoBehaviour {

	public GameObject disableGO;
	public int iIndex;
		
/// <summary>
/// Shows disableGO only while the inventory entry at iIndex is not active.
/// </summary>
void OnEnable () {
		
		if (Progress._Progress.inventory[iIndex].active) {
			disableGO.SetActive (false);
		}  
		else
			disableGO.SetActive (true);
					
	}

}
