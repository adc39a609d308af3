using UnityEngine;
using UnityEngine.UI;

public class SlotPanel : MonoBehaviour {
	/// <summary>
	/// Text and names are matched by index, so slotNames needs at least as many entries as
	/// slotText.
	/// </summary>
	public Text[] slotText; //items get destroyed so need to reinitialize each time
	public string [] slotNames;
	void OnEnable(){
		GenerateSlotText();
	}
	/// <summary>
	/// Rebuilt on each enable so percentages reflect the latest saves.
	/// </summary>
	private void GenerateSlotText(){
		int slotIndex=0;
		foreach(Text sText in slotText){
			sText.text="Case File: "+ slotNames[slotIndex]+ " " + ReadPercentComplete(slotIndex)+"%";
			slotIndex++;
		}
	}
	//Loads the save slot, counts the items and checkpoints that are done
	//divides the done number by the total to get the percentage complete
	private int ReadPercentComplete(int gameSlot){
		// A slot that fails to load shows 0%.
		int completePercentage=0;
		if(SaveSystem.saveSys.Load(gameSlot)){
			float totalChecks = ( SaveSystem.saveSys.saves[gameSlot].sContent.inventory.Length + 
		   	SaveSystem.saveSys.saves[gameSlot].sContent.checkpoints.Length);

			float totalCompleted=0;
			foreach(Item i in SaveSystem.saveSys.saves[gameSlot].sContent.inventory){
				if(i.active){
					totalCompleted=totalCompleted+1;
				}
			}
			foreach(CheckPoint c in SaveSystem.saveSys.saves[gameSlot].sContent.checkpoints){
				if(c.completed){
					totalCompleted=totalCompleted+1;
				}
			}
			// E.g. 3 active items and 2 completed checkpoints out of 10 gives 50. With no items
			// and no checkpoints it stays 0.
			if(totalChecks > 0)
				completePercentage = Mathf.RoundToInt((totalCompleted/totalChecks)*100);
				}
		return completePercentage;
	}
}
