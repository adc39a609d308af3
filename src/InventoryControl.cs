/*
 * Shows or hides inventory slot objects from Progress._Progress.inventory. Each Item's index
 * selects the array entry and its active flag sets visibility, reapplied on every enable. Only the
 * first instance becomes the shared reference.
 */
using UnityEngine;

public class InventoryControl : MonoBehaviour {
	public static InventoryControl _ic;
	public GameObject[] inventory;

	void Awake () {
		if(_ic==null){
			_ic=this;
		}
	}
	void OnEnable(){
		LoadInventory();
	}
	public void SetInvetoryGameObject(int iIndex,bool active){
		inventory[iIndex].SetActive(active);
	}
	public void LoadInventory(){
		foreach(Item i in Progress._Progress.inventory){
			inventory[i.index].SetActive(i.active);
		}
	}
	public void ClearInventory(){
		foreach(Item i in Progress._Progress.inventory){
			inventory[i.index].SetActive(false);
		}
	}
}
