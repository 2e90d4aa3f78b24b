/*
 * Shows one equipment icon and the count sanGuoEndLessManager reports for it. UpdateUI binds the
 * slot to an item id and draws both; RefreshUI reuses the stored id to redraw only the count, so
 * it must follow UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureItemInfo : MonoBehaviour {
	
	public Image Icon;

	public Text ItemCount;

	public int _itemid;

	public void UpdateUI(int itemid) {

		this._itemid = itemid;

		SanGuoStruct.EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo (itemid);
		
		Icon.sprite = SanGuoManager.instance.gameresource.Equip.nameSpriteDir [equipinfo.icon];
		int itemcount = SanGuoManager.instance.loadingManager.sanGuoEndLessManager.GetPlayerEquipInfo (equipinfo.id);
		ItemCount.text = itemcount + string.Empty;
		
	}

	public void RefreshUI() {
		
		SanGuoStruct.EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo (this._itemid);
		
		int itemcount = SanGuoManager.instance.loadingManager.sanGuoEndLessManager.GetPlayerEquipInfo (equipinfo.id);
		ItemCount.text = itemcount + string.Empty;
		
	}
}
