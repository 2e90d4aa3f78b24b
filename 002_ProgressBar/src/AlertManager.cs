/*
 * Controls one popup panel that shows either a plain alert text or an item or equipment card with
 * action buttons. Init wires every button in btns to OnButtonClick, so it must run before any
 * click is handled. Each Show method first resets visibility with PlanesHide and BtnsHide, then
 * turns on Planes[0] for text alerts or Planes[1] for item cards plus the buttons that view needs,
 * and activates the popup. Callers assign setup, unload, itemUSE or itemsell before showing a
 * card; the matching button runs that delegate once and clears it. Names, descriptions and alert
 * texts are read from SanGuoManager.instance.gamedata.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class AlertManager : MonoBehaviour {
	public delegate void UnLoad();
	public delegate void ItemSell();
	public delegate void SetUp();
	public delegate void ItemUSE();
	public enum AlertItemType
	{
		ItemDesc,
		EquipSetup,
		EquipUnload,
		ItemUse
	}
	public Image TipMask;
	public Text tip;
	public Text ItemName;
	public Text ItemDesc;
	public GameObject[] btns;
	public GameObject[] Planes;
	static Dictionary<string, int> cz;
	private string[] tips;
	private string[] equipdesc;
	private string exit;//{0}逃走了
	private string skill;//{0}暂无技能可使用
	private string unlock;
	public AlertManager.SetUp setup;
	public AlertManager.UnLoad unload;
	public AlertManager.ItemUSE itemUSE;
	public AlertManager.ItemSell itemsell;
	/// <summary>
	/// The equipdesc templates are indexed in the same order as the five stat checks in
	/// GetEquipInfo: hp, atk, def, skillatk, skilldef.
	/// </summary>
	public AlertManager()
	{
		tips = new string[] { "保护我的敌人", "痛击我的队友","周围无可攻击对象" };
		equipdesc = new string[]{"生命值+{0}","攻击+{0}","防御+{0}","技能伤害+{0}","技能防御+{0}"};
		exit = "{0}逃走了!";
		skill = "{0}暂无技能可使用!";
		unlock = "关卡{0}未解锁!";
	}
	public void Init()
	{

		foreach (GameObject go in btns)
		{
			// Assigning onClick rather than adding to it means a repeated Init replaces the
			// handler instead of registering it twice.
			EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
		}
		
		ItemDesc.text = string.Empty;
	}
	private void OnButtonClick(GameObject go)
	{
		Debug.Log (go.name);
		// Dispatch goes by GameObject name, so the button objects must carry exactly these names;
		// any other name does nothing except the log line.
		switch(go.name)
		{
		case "close_btn":
			this.gameObject.SetActive(false);
			ItemDesc.text = string.Empty;
			break;
		case "cancel_btn":
			this.gameObject.SetActive(false);
			ItemDesc.text = string.Empty;
			break;
		// The popup is hidden before the callback runs, and the delegate is cleared afterwards, so
		// a second press does nothing until a caller assigns setup again.
		case "setup_btn":
			this.gameObject.SetActive(false);
			if(setup!=null)
			{
				ItemDesc.text = string.Empty;
				setup();
				setup=null;
			}
			break;
		case "buy_btn":
			this.gameObject.SetActive(false);
			break;
		// For use, unload and sell the callback runs while the popup is still active and the panel
		// is hidden only afterwards; each delegate is cleared after a single call.
		case "use_btn":
			if(itemUSE!=null)
			{
				ItemDesc.text = string.Empty;
				itemUSE();
				itemUSE = null;
			}
			this.gameObject.SetActive(false);
			break;
		case "unload_btn":
			if(unload!=null)
			{
				ItemDesc.text = string.Empty;
				unload();
				unload=null;
			}
			this.gameObject.SetActive(false);
			break;
		case "sell_btn":
			if(itemsell!=null)
			{
				ItemDesc.text = string.Empty;
				itemsell();
				itemsell=null;
			}
			this.gameObject.SetActive(false);
			break;
		}
	}
	public void ShowContent(string content)
	{
		tip.text = content;
		PlanesHide ();
		BtnsHide ();
		Planes [0].SetActive (true);
		this.gameObject.SetActive(true);
	}
	public void ShowItemDesc(int itemid)
	{
		
		this.gameObject.SetActive (true);
	}
	public void ShowItemUse(int itemid)
	{
		PlanesHide();
		BtnsHide ();
		Planes [1].SetActive (true);
		// Indices into btns follow the order set on the component, so this view shows btns[5] in
		// addition to the two buttons BtnsHide always leaves on.
		btns[5].SetActive(true);
		this.gameObject.SetActive(true);
		SanGuoStruct.ItemInfo item = SanGuoManager.instance.gamedata.getItemInfo(itemid);
		ItemName.text = item.name;
		ItemDesc.text = item.desc;
	}
	public void ShowEquipSetUp(int itemid)
	{
		
		PlanesHide();
		BtnsHide ();
		Planes [1].SetActive (true);

		btns[2].SetActive(true);
		btns[6].SetActive(true);
		this.gameObject.SetActive(true);
		SanGuoStruct.EquipItemInfo item = SanGuoManager.instance.gamedata.getEquipItemInfo(itemid);
		ItemName.text = item.name;
		ItemDesc.text = GetEquipInfo(item);
	}
	public void ShowEquipInfo(int itemid)
	{
		PlanesHide();
		BtnsHide ();
		Planes [1].SetActive (true);
		this.gameObject.SetActive(true);
		SanGuoStruct.EquipItemInfo item = SanGuoManager.instance.gamedata.getEquipItemInfo(itemid);
		ItemName.text = item.name;
		ItemDesc.text = GetEquipInfo(item);
	}
	public void ShowEquipUnload(int itemid)
	{
		PlanesHide();
		BtnsHide ();
		Planes [1].SetActive (true);

		btns[3].SetActive(true);
		this.gameObject.SetActive(true);
		SanGuoStruct.EquipItemInfo item = SanGuoManager.instance.gamedata.getEquipItemInfo(itemid);
		ItemName.text = item.name;
		ItemDesc.text = GetEquipInfo(item);
	}
	/// <summary>
	/// Unlike the equipment views, this one does not write ItemName or ItemDesc, so they keep
	/// whatever the previous popup put there.
	/// </summary>
	public void ShowItemUnload(int itemid)
	{
		PlanesHide();
		BtnsHide ();
		Planes [1].SetActive (true);

		btns[3].SetActive(true);
		this.gameObject.SetActive(true);
	}
	public void ShowItemBuy(int itemid)
	{
		
		this.gameObject.SetActive (true);
	}
	public void PlanesHide()
	{
		Planes[0].SetActive (false);
		Planes[1].SetActive (false);
	}
	/// <summary>
	/// Every button is hidden, then btns[0] and btns[1] are turned back on, so each view keeps
	/// those two; the Show methods reach up to btns[6], so the array needs at least seven entries.
	/// </summary>
	public void BtnsHide()
	{
		foreach (GameObject go in btns) {
			go.gameObject.SetActive(false);
		}
		btns [0].SetActive (true);
		btns [1].SetActive (true);
	}
	/// <summary>
	/// Zero stats are skipped and the newline is appended to the number before formatting. Example:
	/// hp 120, atk 0, def 5 gives the hp template filled with "120\n" followed by the def template
	/// filled with "5\n", ending in a newline.
	/// </summary>
	public string GetEquipInfo(SanGuoStruct.EquipItemInfo equipinfo)
	{
		string str = string.Empty;
		if(equipinfo.hp!=0)
		{
			str += string.Format(equipdesc[0],equipinfo.hp+"\n");
		}
		if(equipinfo.atk!=0)
		{
			str += string.Format(equipdesc[1],equipinfo.atk+"\n");
		}
		if(equipinfo.def!=0)
		{
			str += string.Format(equipdesc[2],equipinfo.def+"\n");
		}
		if(equipinfo.skillatk!=0)
		{
			str += string.Format(equipdesc[3],equipinfo.skillatk+"\n");
		}
		if(equipinfo.skilldef!=0)
		{
			str += string.Format(equipdesc[4],equipinfo.skilldef+"\n");
		}
		return str;
	}
	/// <summary>
	/// The index selects an alert entry in game data; CDKManager passes server result codes and its
	/// own codes here.
	/// </summary>
	public void ShowAlertContent(int index)
	{
		SanGuoStruct.AlertInfo alertinfo = SanGuoManager.instance.gamedata.getAlertInfo (index);
		tip.text = alertinfo.desc;
		PlanesHide ();
		BtnsHide ();
		Planes [0].SetActive (true);
		this.gameObject.SetActive(true);
	}
}
