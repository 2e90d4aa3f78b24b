/*
 * Runs a shop screen that shows up to eight randomly drawn goods and sells them for silver or
 * gold. refresh_btn pays 10 silver, asks mainCityManager.Lottery for candidate ids (2001 for
 * equipment, 1001 for items), shuffles them and fills a grid of reusable item prefabs. Clicking an
 * unsold prefab copies its id, price and currency into private fields and opens the tips panel.
 * buy_btn then charges that stored price, grants the good and marks the selected prefab as sold.
 * Prefabs are created lazily, kept in listitem and destroyed on back_btn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour {
	
	public GameObject[] btns;

	public TipManager tips;
	
	public TipManager help;

	public GameObject prefab;
	
	public Transform prefabpostion;
	
	/// <summary>
	/// Chooses which lottery the refresh draws from and whether a purchase goes to the equipment or
	/// the item manager.
	/// </summary>
	public ItemType itemType;

	/// <summary>
	/// One-based position in listitem of the last clicked prefab; UpdateSelectIdx subtracts one to
	/// index the list.
	/// </summary>
	public int _selectidx = 0;

	public Text Name;

	public Text PlayerSilver;
	
	public Text PlayerGold;

	public Vector3 startpostion;
	
	/// <summary>
	/// Currency of the clicked good as buy_btn reads it: 1 charges silver, 2 charges gold, and any
	/// other value charges and grants nothing.
	/// </summary>
	private int moneytype;
	
	/// <summary>
	/// Price copied from the clicked good; buy_btn charges this amount.
	/// </summary>
	private int pricre;

	private int itemid;

	public enum ItemInfoType:int {
		Nothing 	= 0,
		Money		= 1,
		Exp			= 2,
		Wenguang	= 3,
		Zhanshi		= 4 
	}

	public enum ItemType:int {
		Item		= 0,
		Equip		= 1
	}	
	
	private string[] equipdesc = new string[]{
		"生命值+{0}",
		"攻击+{0}",
		"防御+{0}",
		"技能伤害+{0}",
		"技能防御+{0}" 
	};
	
	private string[] remain = new string[]{
		"当前银币剩余{0}",
		"当前金币剩余{0}" 
	};
	
	private List<GameObject> listitem = new List<GameObject>();

	/// <summary>
	/// Maximum goods shown per draw: two rows of four.
	/// </summary>
	private int limit = 8;

	/// <summary>
	/// Help entry that help_btn shows; changed through sethelpid.
	/// </summary>
	private int helpid = 1;
	
	public void Init() {
	
		foreach (GameObject o in btns) {
			EventTriggerListener.Get(o.gameObject).onClick = OnButtonClick;
		}
	}


	public void sethelpid(int id) {
		this.helpid = id;
	}

	void OnButtonClick (GameObject go) {

		Debug.Log (go.name);

		switch(go.name) {
			
		case "refresh_btn":
			

			// The 10 silver fee is taken before the draw; if it cannot be paid nothing is redrawn.
			if(SanGuoManager.instance.playerMoneyManager.ConsumeSliver(10) == false) {
					SanGuoManager.instance.alertManager.ShowContent("银币不足");
				return;
			}

			if(itemType == ItemType.Equip) {
				getRandom(SanGuoManager.instance.mainCityManager.Lottery(2001));
			}
			else if(itemType == ItemType.Item) {
				getRandom(SanGuoManager.instance.mainCityManager.Lottery(1001));
			}

			UpdatePlayerMoney();
			break;
		case "back_btn":
			
			// Walking backwards lets RemoveAt run inside the loop without skipping entries.
			if(this.listitem != null && this.listitem.Count > 0) {
				for(int i = this.listitem.Count - 1; i >= 0; i--) {
					Destroy(this.listitem[i]);
					this.listitem.RemoveAt(i);
				}
			}

			gameObject.SetActive(false);
			break;
		case "exit_btn":

			break;
		case "cancel_btn":

			tips.tip.text = string.Empty;
			tips.gameObject.SetActive(false);

			break;
		case "buy_btn":
			
			// The tip panel closes before the charge, so it is gone even when the purchase fails.
			tips.tip.text = string.Empty;
			tips.gameObject.SetActive(false);
			
			if(this.itemType == ItemType.Equip) {
				if(this.moneytype == 1) {
					
					if(SanGuoManager.instance.playerMoneyManager.ConsumeSliver(this.pricre) == false) {
						SanGuoManager.instance.alertManager.ShowContent("银币不足");
						return;
					}
					else {
						
						// The remaining balance is read after the charge, so it already reflects
						// the price.
						SanGuoManager.instance.alertManager.ShowContent(string.Format(this.remain[0],SanGuoManager.instance.playerMoneyManager.Silver));
						
						SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(this.itemid);
					}
					
				}
				else if(this.moneytype == 2) {
				
					if(SanGuoManager.instance.playerMoneyManager.ConsumeGold(this.pricre) == false) {
						SanGuoManager.instance.alertManager.ShowContent("金币不足");
						return;
					}
					else {
						
						SanGuoManager.instance.alertManager.ShowContent(string.Format(this.remain[1],SanGuoManager.instance.playerMoneyManager.Gold));
						
						SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(this.itemid);
					}
				}
			}
			else if(this.itemType == ItemType.Item) {

				if(this.moneytype == 1) {
					
					if(SanGuoManager.instance.playerMoneyManager.ConsumeSliver(this.pricre) == false) {
						SanGuoManager.instance.alertManager.ShowContent("银币不足");
						return;
					}
					else {
						
						SanGuoManager.instance.alertManager.ShowContent(string.Format(this.remain[0],SanGuoManager.instance.playerMoneyManager.Silver));
						
						SanGuoManager.instance.mainCityManager.playerItemManager.AddItem(this.itemid , 1);
					}
					
				}
				else if(this.moneytype == 2) {
					
					if(SanGuoManager.instance.playerMoneyManager.ConsumeGold(this.pricre) == false) {
						SanGuoManager.instance.alertManager.ShowContent("金币不足");
						return;
					}
					else {
						
						SanGuoManager.instance.alertManager.ShowContent(string.Format(this.remain[1],SanGuoManager.instance.playerMoneyManager.Gold));
						
						SanGuoManager.instance.mainCityManager.playerItemManager.AddItem(this.itemid , 1);
					}
				}

			}
		

			// Each failed charge returns early, skipping this; after a purchase the bought prefab
			// is marked sold so it cannot be clicked into the buy fields again.
			this.UpdatePlayerMoney();
			this.UpdateSelectIdx();

			break;
		case "help_btn":
	
			SanGuoStruct.HelpInfo helpinfo = SanGuoManager.instance.gamedata.getHelpInfo(this.helpid);

			this.help.Set(helpinfo.desc);
			
			this.help.gameObject.SetActive(true);
			break;
			
		case "close_btn":

			this.help.gameObject.SetActive(false);
			break;
		}
	}
	
	public void Open() {
		this.gameObject.SetActive (true);
		UpdatePlayerMoney ();
	}
	
	public void UpdatePlayerMoney(){
		this.PlayerSilver.text = SanGuoManager.instance.playerMoneyManager.Silver + string.Empty;
		this.PlayerGold.text = SanGuoManager.instance.playerMoneyManager.Gold + string.Empty;
	}
	
	public void UpdateSelectIdx() {

		if(this.listitem.Count >= this._selectidx) {
		
			// The one-based _selectidx becomes a list index: with _selectidx 3, the third prefab
			// is marked sold.
			ItemPrefabManager prefab = this.listitem[this._selectidx-1].GetComponent<ItemPrefabManager>();

			prefab.issell = true;

			prefab.SellType();
		}
	}
	
	private void getRandom(List<int> list) {
		
		// The lottery result is copied so the shuffle does not touch the returned list.
		int[] arr = new int[list.Count];
		
		for (int i = 0; i < list.Count; i++) {
			
			arr[i] = list[i];
		}

		// Prefabs from the last draw are hidden before new goods are written into them.
		if (listitem != null && listitem.Count > 0) {
		
			for(int i = 0; i < this.listitem.Count; i++) {
			
				this.listitem[i].SetActive(false);
			}

		}
		
		// Each position is swapped with a random position anywhere in the array, scrambling the
		// order before the first entries are taken.
		for (int i = 0; i < arr.Length; i++) {
			
			int a = arr[i];
			
			int s = UnityEngine.Random.Range(0, arr.Length);
			
			arr[i] = arr[s];
			
			arr[s] = a;
		}
		
		for (int i = 0; i < arr.Length; i++) {
		
			// Only the first limit entries are shown; the rest of the shuffled list is dropped.
			if(i >= this.limit) {
				break;
			}

			// row is the column within the four-wide grid and col the grid row: entry 5 sits at
			// startpostion plus (120, -180).
			int row = i % 4;
			
			int col = i / 4; 

			// Prefabs are reused by position; a new one is instantiated only when listitem has no
			// entry at i yet.
			if(this.listitem != null && this.listitem.Count > i) {
				
				GameObject go = this.listitem[i];
				
				ItemPrefabManager prefab = go.GetComponent<ItemPrefabManager>();
				
				prefab.UpdateUI(arr[i],itemType,true,1);
			
			}
			else {
			
				GameObject go = GameObject.Instantiate(this.prefab,prefabpostion) as GameObject;

				go.transform.localPosition = new Vector3(startpostion.x + row * 120, startpostion.y - col * 180 , 0);
				
				EventTriggerListener.Get(go).onClick = OnClick;

				ItemPrefabManager prefab = go.GetComponent<ItemPrefabManager>();
				
				prefab.UpdateUI(arr[i],itemType,true,1);

				this.listitem.Add(go);

				// Stores the one-based position just added, matching what UpdateSelectIdx expects.
				prefab.selectidx = this.listitem.Count;

			}

		}

	}
	
	void OnClick(GameObject go) {
	
		ItemPrefabManager prefab = go.GetComponent<ItemPrefabManager>();


		// Sold prefabs ignore clicks, so their price cannot be loaded into the buy fields.
		if(prefab != null && !prefab.issell) {
		
			this._selectidx = prefab.selectidx;
		
			if(prefab.itemtype == ItemType.Equip) {
				
				SanGuoStruct.EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo(prefab.itemid);
				
				Name.text = equipinfo.name;
				
				moneytype = equipinfo.moneytype;
				
				pricre = equipinfo.price;
				
				itemid = prefab.itemid;
				
				tips.Set(GetEquipInfo(equipinfo));

			}
			else if(prefab.itemtype == ItemType.Item) {
				
				SanGuoStruct.ItemInfo iteminfo = SanGuoManager.instance.gamedata.getItemInfo(prefab.itemid);

				Name.text = iteminfo.name;

				tips.Set(iteminfo.desc);
				
				moneytype = iteminfo.moneytype;
				
				pricre = iteminfo.price;
				
				itemid = prefab.itemid;
			
			}

			tips.gameObject.SetActive (true);

		}

	}

	/// <summary>
	/// Builds one line per nonzero stat in the order hp, atk, def, skillatk, skilldef; the newline
	/// is appended to the number before formatting, so hp 0 and atk 12 yield only the attack line
	/// ending in a newline.
	/// </summary>
	public string GetEquipInfo(SanGuoStruct.EquipItemInfo equipinfo) {
		
		string str = string.Empty;
		
		if(equipinfo.hp != 0) {
			
			str += string.Format(equipdesc[0], equipinfo.hp + "\n");
		}

		if(equipinfo.atk != 0) {
			
			str += string.Format(equipdesc[1], equipinfo.atk + "\n");
		}

		if(equipinfo.def != 0) {
			
			str += string.Format(equipdesc[2], equipinfo.def + "\n");
		}

		if(equipinfo.skillatk != 0) {
			
			str += string.Format(equipdesc[3], equipinfo.skillatk + "\n");
		}
		
		if(equipinfo.skilldef != 0) {
			
			str += string.Format(equipdesc[4], equipinfo.skilldef + "\n");
		}

		return str;
	}
}
