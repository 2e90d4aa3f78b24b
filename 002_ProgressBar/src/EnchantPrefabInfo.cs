/*
 * Drives one icon slot that shows an item with a count label, a selection marker and an empty-slot
 * text. UpdateUI activates the slot and either hides the icon for item id 0 or shows it with a
 * count; UpdateEquipUI routes only Item-type entries into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnchantPrefabInfo : MonoBehaviour {

	public enum SelectItemType
	{
		Item,
		Skill,
		Equip,
		Head,
	}

	public Button Select;
	public Image EnchantIcon;
	public Image EnchantIconOutLine;
	public int Itemid;
	public int ItemCount;
	public int Playerid;
	public int EquipIndexid;
	public Text nulltext;
	public Text Count;
	public Text selecttext;
	public Text leveltext;
	public GameObject PlayerEquip;
	public AItem.ItemType itemtype;
	public EnchantPrefabInfo.SelectItemType selectItemType;

	/// <summary>
	/// Count label rules: count and needcount both 0 hide it; needcount 0 shows "5" for count 5;
	/// otherwise count 3 and needcount 10 show "3/10". With weapon true the label is left as it
	/// was.
	/// </summary>
	public void UpdateUI(int itemid, int count = 0, int needcount = 0, bool weapon = false)
	{
        gameObject.SetActive(true);
        Itemid = itemid;
		// Id 0 returns before ItemCount, the empty text and selectItemType are updated;
		// HideGameObject relies on Itemid being 0 to hide such slots.
		if (itemid == 0) {
			EnchantIcon.gameObject.SetActive (false);
			EnchantIconOutLine.gameObject.SetActive (false);
			return;
		}
		EnchantIcon.gameObject.SetActive (true);
		EnchantIconOutLine.gameObject.SetActive (true);
		ItemCount = count;

		HideBrokenNull ();
		selectItemType = SelectItemType.Item;
		PlayerEquip.SetActive (false);
		if (!weapon) {
			if (ItemCount == 0 && needcount == 0) {
				Count.gameObject.SetActive (false);
			} else {
				Count.gameObject.SetActive (true);
				if (needcount == 0) {
					Count.text = ItemCount + string.Empty;
				} else {
					Count.text = ItemCount + "/" + needcount;
				}
			}
		} else {

		}
	}
    public void UpdateEquipUI(AItem item)
    {
        // Only Item entries are handled, and since no count is passed the count label ends up
        // hidden; other types leave the slot unchanged.
        if (item.GetItemType() == AItem.ItemType.Item)
        {
            UpdateUI(item.GetItemID());
            return;
        }
    }
    public void HideBroken()
    {
        gameObject.SetActive(false);
    }
    public void ShowBrokenNull()
    {
        nulltext.gameObject.SetActive(true);
    }
    public void HideBrokenNull()
    {
        nulltext.gameObject.SetActive(false);
    }

    public bool ShowSelect()
    {
        // Toggles the marker and returns its new state; IsActive also requires the hierarchy to be
        // active, so an inactive slot reports false.
        selecttext.gameObject.SetActive(!selecttext.IsActive());
        return selecttext.IsActive ();
    }

    public void ShowSelect(bool show)
    {
        selecttext.gameObject.SetActive(show);
    }

    public void HideGameObject()
    {
        if (Itemid == 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateSkillUI(int skillid)
    {
        
    }

    public void UpdateHeadUI(int playerid)
    {

    }
}
