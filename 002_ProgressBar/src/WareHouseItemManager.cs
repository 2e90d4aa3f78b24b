/*
 * Drives the item panel of the warehouse screen. It pages the player's items four at a time onto
 * the itemlist slots and pages heroes six at a time onto the playerherolist slots. Clicks lead to
 * alertManager prompts whose itemUSE callback is ItemUse. The handlers pass state to each other
 * through fields: OnItemClick records itemuid and, for types 3 and 4, loads a hero list;
 * OnPlayerHeroClick records playeruuid; ItemUse then applies one unit of the item and redraws.
 * Init wires the listeners, and Open loads listequip, which HideItemUI reads before UpdateItemUI
 * reloads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SanGuoStruct;
using System.Security.Cryptography;
using System;
public class WareHouseItemManager : MonoBehaviour
{
    public GameObject[] btns;
    public GameObject prefab;
    public Transform prefabpostion;
    public Vector3 startpostion;
    public GameObject HeroPlane;
    public PlayerSelectPrefab[] playerherolist;
    public ItemPrefabManager[] itemlist;
    /// <summary>
    /// Open sets this to the full player list. OnItemClick replaces it with
    /// GetPlayerBasicproList(1) or (40) for item types 3 and 4. UpdatePlayerHeroUI and UpdateUI
    /// page through whichever list is current.
    /// </summary>
    List<SanGuoStruct.PlayerInfo> listplayer;
    List<GameObject> listplayerprefab = new List<GameObject>();
    List<PlayerItemInfo> listequip;
    /// <summary>
    /// index is the hero page (six per page) and equipidx is the item page (four per page).
    /// </summary>
    int index;
    /// <summary>
    /// itemuid holds an item id taken from a slot's itemid. ItemUse and Unload read it later.
    /// </summary>
    int itemuid;
    int playeruuid;
    int equipidx;

    public void Init()
    {
         
        foreach (GameObject btn in btns)
        { EventTriggerListener.Get(btn.gameObject).onClick = OnButtonClick; }
        foreach (PlayerSelectPrefab item in playerherolist)
        { EventTriggerListener.Get(item.gameObject).onClick = OnPlayerHeroClick; }
        foreach (ItemPrefabManager item in itemlist)
        { EventTriggerListener.Get(item.gameObject).onClick = OnItemClick; }
    }

    void SelectIconPost(int index)
    {
        int x = index % 2;
        int y = index / 2;
    }
    public void HidePlayerInfo()
    {
        foreach (PlayerSelectPrefab item in playerherolist)
        {
            item.Hide();
        }
    }
    public void UpdatePlayerHeroUI()
    {
        HeroPlane.SetActive(true);
        int max = 0;

        SelectIconPost(0);
        // Page bounds: with 8 heroes and index 1, i runs from 6 to min(12, 8) = 8, which fills
        // slots 0 and 1.
        max = (index + 1) * 6;
        if (max > listplayer.Count)
        {
            max = listplayer.Count;
        }
        // Every slot is hidden first, so slots past the last hero on a short page stay hidden.
        HidePlayerInfo();
        for (int i = index * 6; i < max; i++)
        {
            // i % 6 turns the index into the whole list into a slot number on the current page.
            int x = i % 6;
            playerherolist[x].Show();
            playerherolist[x].uuid = listplayer[i].uuid;
            playerherolist[x].pos = x;
            playerherolist[x].UpdateUI(SanGuoManager.instance.playermanager.GetPlayerInfo(listplayer[i].uuid));
        }
    }
    private void OnPlayerClick(GameObject go)
    {
        Debug.Log(go.name);
        HideItemUI();
        HeroPlane.SetActive(true);
        UpdateItemUI();
        PlayerSelectPrefab overbc = go.GetComponent<PlayerSelectPrefab>();
        if (overbc != null)
        {
            // A slot whose uuid is 0 holds no hero, and the click is ignored.
            if (overbc.uuid != 0)
            {
                SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(overbc.uuid);
                UpdatePlayerEquipUI(player.equiplist);
                playeruuid = overbc.uuid;
            }
        }
    }

    private void OnPlayerHeroClick(GameObject go)
    {
        Debug.Log(go.name);
        PlayerSelectPrefab overbc = go.GetComponent<PlayerSelectPrefab>();
        if (overbc != null)
        {
            if (overbc.uuid != 0)
            {
                // The hero is picked after the item. The prompt shows the itemuid that OnItemClick
                // stored earlier, and confirming the prompt runs ItemUse against this playeruuid.
                playeruuid = overbc.uuid;
                //装备
                SanGuoManager.instance.alertManager.ShowItemUse(itemuid);
                // Assigning the callback replaces any callback set on alertManager before.
                SanGuoManager.instance.alertManager.itemUSE = ItemUse;
            }
        }
    }

    private void OnItemClick(GameObject go)
    {
        Debug.Log(go.name);
        ItemPrefabManager overbc = go.GetComponent<ItemPrefabManager>();
        if (overbc != null)
        {
            if (overbc.itemid != 0)
            {
                //相应ID的效果
                ItemInfo items = SanGuoManager.instance.gamedata.getItemInfo(overbc.itemid);

                itemuid = overbc.itemid;

                
                // The hero panel is closed on every item click. Types 3 and 4 reopen it below,
                // because UpdatePlayerHeroUI sets HeroPlane active.
                HeroPlane.SetActive(false);
                // Types 1 and 2 go straight to the use prompt. Types 3 and 4 first list heroes,
                // and their prompt comes from OnPlayerHeroClick. Any other type only records
                // itemuid.
                if (items.type == 2)
                {
                    //装备
                    SanGuoManager.instance.alertManager.ShowItemUse(overbc.itemid);
                    SanGuoManager.instance.alertManager.itemUSE = ItemUse;

                    itemuid= overbc.itemid;
                }
                else if (items.type == 1)
                {
                    //装备
                    SanGuoManager.instance.alertManager.ShowItemUse(overbc.itemid);
                    SanGuoManager.instance.alertManager.itemUSE = ItemUse;

                    itemuid = overbc.itemid;

                }
                else if (items.type == 3)
                {
                    // index keeps its current value here. If that page lies past the end of the
                    // new list, UpdatePlayerHeroUI's loop runs zero times and every slot stays
                    // hidden.
                    listplayer = SanGuoManager.instance.playermanager.GetPlayerBasicproList(1);
                    UpdatePlayerHeroUI();
                }
                else if (items.type == 4)
                {
                    listplayer = SanGuoManager.instance.playermanager.GetPlayerBasicproList(40);
                    UpdatePlayerHeroUI();
                }
                
            }
        }
    }
    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "itemback_btn":
                Close();
                HeroPlane.SetActive(false);
                break;
            case "btn_item_pre":
                equipidx--;
                // There is no upper clamp for the next button; UpdateItemUI wraps the page back to
                // 0 once it passes the last page.
                equipidx = Mathf.Max(0, equipidx);
                UpdateItemUI();
                break;
            case "btn_item_next":
                equipidx++;
                UpdateItemUI();
                break;
            case "btn_hero_next":
                index++;
                // The last page holds the last hero: with 12 heroes the index stops at 1.
                index = Mathf.Min(index, (listplayer.Count - 1) / 6);
                UpdatePlayerHeroUI();
                break;
            case "btn_hero_pre":
                index--;
                index = Mathf.Max(0, index);
                UpdatePlayerHeroUI();
                break;
        }
    }
    public void Open()
    {
        // Only the hero page is reset. equipidx keeps its value from the last visit, and
        // UpdateItemUI wraps it back to 0 if it is past the last page.
        index = 0;
        gameObject.SetActive(true);
        listplayer = SanGuoManager.instance.playermanager.GetPlayerList();
        listequip = SanGuoManager.instance.mainCityManager.playerItemManager.GetPlayerItemList();
        UpdateItemUI();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void UpdateUI()
    {
        HideUI();
        int max = 0;
        // total is the last page index: 6 heroes give (6-1)/6 = 0, and 7 give 1. A page past it
        // wraps back to 0.
        int total = (listplayer.Count - 1) / 6;
        if (index > total)
        {
            index = 0;
        }
        max = (index + 1) * 6;
        if (max > listplayer.Count)
        {
            max = listplayer.Count;
        }
        for (int i = index * 6; i < max; i++)
        {
            int x = i % 2;
            int y = i / 2;
            // Only panels already in listplayerprefab are filled. A row with no matching panel is
            // skipped.
            if (listplayerprefab != null&& listplayerprefab.Count > i-index*6)
            {
                GameObject panel = listplayerprefab[i - index * 6];
                panel.SetActive(true);
                PlayerEquipPrefabManager go = panel.GetComponent<PlayerEquipPrefabManager>();
                go.UpdateUI(listplayer[i]);
            }
        }
    }
    public void UpdateItemUI()
    {
        HideItemUI();
        // The list is fetched again on each call. HideItemUI above has already run against the
        // previous listequip.
        listequip = SanGuoManager.instance.mainCityManager.playerItemManager.GetPlayerItemList();

        if (listequip == null|| listequip.Count==0)
        {
            return;
        }
        int total = (listequip.Count - 1) / 4;
        // With 8 items the last page is 1, so the next press from it wraps to 0.
        if (equipidx > total)
        {
            equipidx = 0;
        }
        int max = 0;
        max = (equipidx + 1) * 4;
        if (max > listequip.Count)
        {
            max = listequip.Count;
        }
        for (int i = equipidx*4; i < max; i++)
        {
            Debug.Log(i);
            // Slot number = i - equipidx*4. On page 1 with 6 items, i = 4 and 5 fill slots 0 and
            // 1. The slot's equipuid is set to the item id, and itemcount is shown.
            itemlist[i-equipidx*4].UpdateUI(listequip[i].itemid,ShopManager.ItemType.Item, false, listequip[i].itemcount);
            itemlist[i - equipidx * 4].equipuid = listequip[i].itemid;
        }
    }
    public void UpdatePlayerEquipUI(PlayerEquipInfo[] equiplist)
    {
        for (int i = 0; i < playerherolist.Length; i++)
        {
        }
        if (equiplist == null)
        {
            return;
        }

        for (int i = 0; i < equiplist.Length; i++)
        {
        }
    }
    public void HideUI()
    {
        // Hides every player panel and every hero slot.
        for (int i = 0; i < listplayerprefab.Count; i++)
        {
            listplayerprefab[i].SetActive(false);
        }
        for (int i = 0; i < playerherolist.Length; i++)
        {
            playerherolist[i].gameObject.SetActive(false);
        }
    }
    public void HideItemUI()
    {
        int max = 0;
        max = listequip.Count;
        if (max > itemlist.Length)
        {
            max = itemlist.Length;
        }
        // Every slot in itemlist is hidden, whatever the list's length.
        for (int i = 0; i < itemlist.Length; i++)
        {
            itemlist[i].Hide();
        }
    }
    /// <summary>
    /// alertManager calls this back after the use prompt. It reads the playeruuid and itemuid left
    /// by the click handlers. Types 1 and 2 add timed experience or money using iteminfo.value.
    /// Types 3 and 4 set the hero's ProfessionID to 1 or 40 and its exp to 0, then save the hero.
    /// Each matched type uses up one unit of the item.
    /// </summary>
    public void ItemUse()
    {
        // The player lookup runs for every type, but only types 3 and 4 use its result.
        SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(playeruuid);
        PlayerItemInfo playeritem= SanGuoManager.instance.mainCityManager.playerItemManager.GetPlayerItemInfo(itemuid);
        ItemInfo iteminfo = SanGuoManager.instance.gamedata.getItemInfo(itemuid);

        if (iteminfo.type == 2)
        {
            //经验药水
            SanGuoManager.instance.playerMoneyManager.AddEXPTime(iteminfo.value);
            SanGuoManager.instance.mainCityManager.playerItemManager.UseItem(itemuid,1);
        }
        else if (iteminfo.type == 1)
        {
            //体力药水
            SanGuoManager.instance.playerMoneyManager.AddMoneyTime(iteminfo.value);
            SanGuoManager.instance.mainCityManager.playerItemManager.UseItem(itemuid, 1);
        }else if(iteminfo.type == 3)
        {
            //刷男
            player.ProfessionID = 1;
            player.exp = 0;
            SanGuoManager.instance.playermanager.UpdatePlayerBasicInfo(player);
            SanGuoManager.instance.mainCityManager.playerItemManager.UseItem(itemuid, 1);
            // Redraws the hero page so the changed profession shows.
            UpdatePlayerHeroUI();
        }else if(iteminfo.type == 4)
        {
            //刷女
            player.ProfessionID = 40;
            player.exp = 0;
            SanGuoManager.instance.playermanager.UpdatePlayerBasicInfo(player);
            SanGuoManager.instance.mainCityManager.playerItemManager.UseItem(itemuid, 1);
            UpdatePlayerHeroUI();
        }
        // Item slots are redrawn for every type, including one that matched no branch, so counts
        // reflect the UseItem call above.
        UpdateItemUI();
   
    }
    /// <summary>
    /// Removes from the hero's equiplist each entry whose uid equals itemuid. Each removed entry
    /// goes back through playerEquipManager.AddEquip by its equipid, and then the shortened array
    /// is saved with UpdatePlayerInfo.
    /// </summary>
    public void Unload()
    {
        SanGuoStruct.PlayerInfo player = SanGuoManager.instance.playermanager.GetPlayerInfo(playeruuid);
        PlayerEquipInfo equip = SanGuoManager.instance.mainCityManager.playerEquipManager.GetPlayerEquipInfo(itemuid);
        if (player.equiplist != null)
        {
            List<PlayerEquipInfo> list = new List<PlayerEquipInfo>();
            for (int i = 0; i < player.equiplist.Length; i++)
            {
                // Non-matching entries are kept in their original order.
                if (player.equiplist[i].uid != itemuid)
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
        UpdateItemUI();
        // If the hero has no equiplist, nothing is changed, and only the redraws run.
        UpdatePlayerEquipUI(player.equiplist);
        Debug.Log("Unload");
    }

}
