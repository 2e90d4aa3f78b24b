using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the equip id shown in this slot.
/// </summary>
public class TreasureItemInfo : MonoBehaviour {
	
	public Image Icon;

	public Text ItemCount;

	public int _itemid;

	public void UpdateUI(int itemid) {

		this._itemid = itemid;

		SanGuoStruct.EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo (itemid);
		
		// The count is looked up, but neither Icon nor ItemCount is updated here.
		int itemcount = SanGuoManager.instance.loadingManager.sanGuoEndLessManager.GetPlayerEquipInfo (equipinfo.id);
		
	}

	public void RefreshUI() {
		
		SanGuoStruct.EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo (this._itemid);
		
		int itemcount = SanGuoManager.instance.loadingManager.sanGuoEndLessManager.GetPlayerEquipInfo (equipinfo.id);
		
	}
}
