/*
 * Runs the equipment warehouse screen. It pages heroes ten at a time into panels it creates on
 * demand, shows the selected hero's equipped slots, and lists owned equipment of the selected part
 * eight per page, highest uid first. Clicks set playeruuid, equippart and equipuid, and
 * alertManager prompts then call back SetUp, Unload or ItemSell, which change the hero's equiplist
 * or the owned equipment and redraw. Init also inits wareHouseItemManager. Show loads listplayer
 * and listequip, which UpdateUI and HideEquipUI read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SanGuoStruct;
using System.Security.Cryptography;
using System;
public class WareHouseManager : MonoBehaviour
{
    public GameObject[] btns;
    public GameObject prefab;
    public Transform prefabpostion;
    public Vector3 startpostion;
    public GameObject Select;
    public GameObject EquipPlane;
    public ItemPrefabManager[] playerequiplist;
    public ItemPrefabManager[] equiplist;
    List<SanGuoStruct.PlayerInfo> listplayer;
    /// <summary>
    /// UpdateUI creates these panels and reuses them across pages. Position k always belongs to
    /// slot k of a page.
    /// </summary>
    List<GameObject> listplayerprefab = new List<GameObject>();
    List<PlayerEquipInfo> listequip;
    public TipManager tips;
    public WareHouseItemManager wareHouseItemManager;
    public EquipPart equippart;
    int index;
    /// <summary>
    /// equipuid is the instance uid taken from a slot. SetUp, Unload and ItemSell use it to look up
    /// the PlayerEquipInfo.
    /// </summary>
    int equipuid;
    int playeruuid;
    int equipidx;
    
    public void Init()
    {
        wareHouseItemManager.Init();
        foreach (GameObject btn in btns)
        { EventTriggerListener.Get(btn.gameObject).onClick = OnButtonClick; }

        foreach (ItemPrefabManager item in playerequiplist)
        { EventTriggerListener.Get(item.gameObject).onClick = OnPlayerEquipClick; }
        foreach (ItemPrefabManager item in equiplist)
        { EventTriggerListener.Get(item.gameObject).onClick = OnEquipClick; }
        // The equipment list is filtered to Weapon until a hero's equip slot is clicked.
        equippart = EquipPart.Weapon;
    }
    /// <summary>
    /// UpdateUI attaches this to each hero panel. It opens the equipment plane, lists the current
    /// part and, for a non-zero uuid, shows that hero's equipped items and records playeruuid.
    /// </summary>
    private void OnPlayerClick(GameObject go)
    {
        Debug.Log(go.name);
        HideEquipUI();
        EquipPlane.SetActive(true);
        UpdateEquipUI();
        PlayerEquipPrefabManager overbc= go.GetComponent<PlayerEquipPrefabManager>();
        if (overbc != null)
        {
            if (overbc.uuid != 0)
            {
                SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(overbc.uuid);
                UpdatePlayerEquipUI(player.equiplist);
                playeruuid = overbc.uuid;
            }
        }
    }

    private void OnPlayerEquipClick(GameObject go)
    {
        Debug.Log(go.name);
        // Moves the Select highlight onto the clicked slot.
        Select.transform.localPosition = go.transform.localPosition;
        ItemPrefabManager overbc = go.GetComponent<ItemPrefabManager>();
        if (overbc != null)
        {
            // The slot's part becomes the filter that UpdateEquipUI uses.
            equippart = overbc.equipPart;
            {
                
                UpdateEquipUI();
            }

            // An empty slot (itemid 0) only changes the filter. A filled slot also opens the
            // unload prompt.
            if (overbc.itemid != 0)
            {
                SanGuoManager.instance.alertManager.ShowEquipUnload(overbc.itemid);
                SanGuoManager.instance.alertManager.unload = Unload;
                equipuid = overbc.equipuid;
            }
        }
    }

    private void OnEquipClick(GameObject go)
    {
        Debug.Log(go.name);
        ItemPrefabManager overbc = go.GetComponent<ItemPrefabManager>();
        if (overbc != null)
        {
            if (overbc.itemid != 0)
            {
                //装备
                SanGuoManager.instance.alertManager.ShowEquipSetUp(overbc.itemid);
                // Both callbacks are registered, so the set-up prompt can lead either to equipping
                // or to selling the same equipuid.
                SanGuoManager.instance.alertManager.setup = SetUp;
                SanGuoManager.instance.alertManager.itemsell = ItemSell;

                equipuid = overbc.equipuid;
            }
        }
    }
    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "equipback_btn":
                
                Show();
                EquipPlane.SetActive(false);
                break;
            case "equipnext_btn":
                // There is no upper clamp. UpdateEquipUI wraps the page back to 0 once it passes
                // the last one.
                equipidx++;
                UpdateEquipUI();
                break;
            case "equippre_btn":
                equipidx--;
                equipidx = Mathf.Max(0, equipidx);
                UpdateEquipUI();
                break;
            case "equipback_b1tn":
                break;
            case "back_btn":

                gameObject.SetActive(false);
                break;
            case "next_btn":
                // UpdateUI wraps index back to 0 once it passes its last page.
                index++;
                UpdateUI();
                break;
            case "exit_btn":
                break;
            case "cancel_btn":

                break;
            case "help_btn":

                break;
            case "item_btn":
                // Opens the item panel. WareHouseItemManager.Open loads its own lists.
                wareHouseItemManager.Open();
                break;
        }
    }
    public void Show()
    {
        index = 0;
        gameObject.SetActive(true);
        listplayer = SanGuoManager.instance.playermanager.GetPlayerList();
        listequip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipList();
        UpdateUI();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void UpdateUI()
    {
        HideUI();
        int max = 0;
        // total is Count / 10. With exactly 10 heroes, total is 1, so page 1 is reached and draws
        // no panels before the next press wraps back to 0. With 25 heroes, pages 0 to 2 are used.
        int total = listplayer.Count / 10;
        if(index>total)
        {
            index = 0;
        }
        max = (index + 1) * 10;
        if (max > listplayer.Count)
        {
            max = listplayer.Count;
        }
        for (int i = index * 10; i < max; i++)
        {
            // There are two columns 260 apart, and rows drop 130 each. Slot 3 gives x=1 and y=1,
            // so it sits at startpostion plus (260, -130). A position is set only when a panel is
            // created.
            int x = i % 2;
            int y = i / 2;
            // An existing panel for this slot is reused. Otherwise a new one is created, placed,
            // wired to OnPlayerClick and appended, so its list position equals the slot.
            if (listplayerprefab != null&& listplayerprefab.Count> i - index * 10)
            {
                GameObject panel= listplayerprefab[i - index * 10];
                panel.SetActive(true);
                PlayerEquipPrefabManager overbc = panel.GetComponent<PlayerEquipPrefabManager>();
                overbc.UpdateUI(listplayer[i]);
            }
            else {
                GameObject panel = Instantiate(prefab, prefabpostion) as GameObject;
                panel.transform.localPosition = new Vector3(startpostion.x + x * 260, startpostion.y - y * 130, 0);
                EventTriggerListener.Get(panel).onClick = OnPlayerClick;
                PlayerEquipPrefabManager overbc = panel.GetComponent<PlayerEquipPrefabManager>();
                overbc.UpdateUI(listplayer[i]);
                panel.SetActive(true);
                listplayerprefab.Add(panel);
            }
        }
    }
    public void UpdateEquipUI()
    {
        HideEquipUI();
        // The list is fetched again for the current equippart on each call, then sorted by uid in
        // descending order.
        listequip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipListPart(equippart);
        
        if (listequip == null|| listequip.Count==0)
        {
            return;
        }
        //排序
        listequip.Sort(delegate (PlayerEquipInfo x, PlayerEquipInfo y)
        {
            return y.uid.CompareTo(x.uid);
        });
        // total is Count / 8. With 16 items, page 2 is allowed and shows no slots.
        int total = listequip.Count / 8;
        if (equipidx > total)
        {
            equipidx = 0;
        }
        int max = 0;
        max = (equipidx + 1) * 8;
        if (max > listequip.Count)
        {
            max = listequip.Count;
        }
        for (int i = equipidx*8; i < max; i++)
        {
            // Slot number = i - equipidx*8. Equipment is drawn with a count of 0.
            equiplist[i - equipidx * 8].UpdateUI(listequip[i].equipid,ShopManager.ItemType.Equip, false, 0);
            equiplist[i - equipidx * 8].equipuid = listequip[i].uid;
        }
    }
    public void UpdatePlayerEquipUI(PlayerEquipInfo[] equiplist)
    {
        if (equiplist == null)
        {
            return;
        }
        // Every slot is cleared before filling, so parts the hero has no item for show empty.
        for (int j = 0; j < playerequiplist.Length; j++)
        {
            playerequiplist[j].UpdateUI(0, ShopManager.ItemType.Equip, false, 0);
        }
        for (int i = 0; i < equiplist.Length; i++)
        {
            EquipItemInfo equip = SanGuoManager.instance.gamedata.getEquipItemInfo(equiplist[i].equipid);

            // The slot is chosen by the equipment's type: type 1 goes to slot 0. The type must lie
            // between 1 and playerequiplist.Length.
            playerequiplist[equip.type-1].UpdateUI(equiplist[i].equipid, ShopManager.ItemType.Equip, false, 0);
            playerequiplist[equip.type-1].equipuid = equiplist[i].uid;
        }
    }
    public void HideUI()
    {
        for (int i = 0; i < listplayerprefab.Count; i++)
        {
            listplayerprefab[i].SetActive(false);

        }
        // HideUI also blanks the hero's equipment slots.
        for (int i = 0; i < playerequiplist.Length; i++)
        {
            playerequiplist[i].UpdateUI(0, ShopManager.ItemType.Equip, false, 0);
        }
    }
    public void HideEquipUI()
    {
        
        int max = 0;
        max = listequip.Count;
        if (max > equiplist.Length)
        {
            max = equiplist.Length;
        }
        for (int i = 0; i < equiplist.Length; i++)
        {
            equiplist[i].Hide();
        }
    }
    /// <summary>
    /// Equips the equipuid instance onto the playeruuid hero. A null list becomes a one-entry
    /// array. Otherwise the method returns early when the hero holds 4 or more items or already has
    /// one of the same type, which leaves the warehouse unchanged. When it succeeds, the hero is
    /// saved, the instance is removed from owned equipment, and both lists are redrawn.
    /// </summary>
    public void SetUp()
    {
        SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(playeruuid);
        PlayerEquipInfo equip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipInfo(equipuid);
        EquipItemInfo playeritem = SanGuoManager.instance.gamedata.getEquipItemInfo(equip.equipid);
        if (player.equiplist == null)
        {
            player.equiplist = new PlayerEquipInfo[1];
            player.equiplist[0] = equip;
            SanGuoManager.instance.playermanager.UpdatePlayerInfo(player);
        }
        else
        {
            // A hero holds at most four pieces.
            if (player.equiplist.Length >= 4)
            {
                return;
            }
            for (int i = 0; i < player.equiplist.Length; i++)
            {
                EquipItemInfo playeritemequip = SanGuoManager.instance.gamedata.getEquipItemInfo(player.equiplist[i].equipid);
                // A hero holds only one piece per equipment type.
                if (playeritemequip.type == playeritem.type)
                {
                    return;
                }
            }
            List<PlayerEquipInfo> list = new List<PlayerEquipInfo>();
            for (int i = 0; i < player.equiplist.Length; i++)
            {
                list.Add(player.equiplist[i]);
            }
            list.Add(equip);
            player.equiplist = new PlayerEquipInfo[list.Count];
            player.equiplist = list.ToArray();
            SanGuoManager.instance.playermanager.UpdatePlayerInfo(player);
        }
        // Reached only after the hero is saved, so an instance is never dropped from the warehouse
        // without being equipped.
        SanGuoManager.instance.mainCityManager.playerEquipManager.RemoveEquip(equipuid);
        UpdateEquipUI();
        UpdatePlayerEquipUI(player.equiplist);
        Debug.Log("SetUp");
    }
    public void Unload()
    {
        // Each equiplist entry whose uid equals equipuid is removed and handed back to owned
        // equipment through AddEquip by its equipid. The rest are kept in order and saved.
        SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(playeruuid);
        PlayerEquipInfo equip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipInfo(equipuid);
        if(player.equiplist!=null)
        {
            List<PlayerEquipInfo> list = new List<PlayerEquipInfo>();
            for (int i = 0; i < player.equiplist.Length; i++)
            {
                if(player.equiplist[i].uid!= equipuid)
                {
                    list.Add(player.equiplist[i]);
                }
                else
                {
                    SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(player.equiplist[i].equipid);
                }
            }
            player.equiplist = new PlayerEquipInfo[list.Count];
            player.equiplist = list.ToArray();
            SanGuoManager.instance.playermanager.UpdatePlayerInfo(player);
        }
        UpdateEquipUI();
        // If equiplist is null, UpdatePlayerEquipUI returns without clearing the hero's slots.
        UpdatePlayerEquipUI(player.equiplist);
        Debug.Log("Unload");
    }
    public void ItemSell()
    {
        SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(playeruuid);
        PlayerEquipInfo equip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipInfo(equipuid);

        // A zero equipid or uid means there is nothing to sell, and only the redraw below runs.
        if (equip.equipid != 0 && equip.uid != 0)
        {
            EquipItemInfo playitem = SanGuoManager.instance.gamedata.getEquipItemInfo(equip.equipid);
            if (playitem.moneytype == 1)
            {
                // The sale returns 40% of price, rounded up: a price of 25 gives 10, and 13 gives
                // 5.2, which rounds to 6. moneytype 1 pays silver, and any other value pays gold.
                SanGuoManager.instance.playerMoneyManager.AddSilver(Mathf.CeilToInt(playitem.price * 0.4f));
            }
            else
            {
                SanGuoManager.instance.playerMoneyManager.AddGold(Mathf.CeilToInt(playitem.price * 0.4f));
            }
            SanGuoManager.instance.mainCityManager.playerEquipManager.RemoveEquip(equip.uid);
        }
     
        // Redraws the list so the sold instance disappears from the current page.
        UpdateEquipUI();
        Debug.Log("ItemSell");
    }
    

}
