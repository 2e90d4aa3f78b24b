/*
 * Keeps counts of the player's items, keyed by item id, and stores them as JSON under "itemlist".
 * AddItem sends ids 10009 and 10010 to gold and silver on playerMoneyManager instead of storing
 * them. Each add or use rewrites the whole list, and Init loads it. GetPlayerItemList leaves out
 * entries whose count is 0, though they stay stored.
 */
using static GameStructs;
using static SanGuoStruct;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerItemManager : MonoBehaviour
{
    private Dictionary<int, PlayerItemInfo> playerItemlist = new Dictionary<int, PlayerItemInfo>();
    public void Init()
    {
        LoadItemList();
    }

    /// <summary>
    /// True only when the item is present and its count is at least num, which defaults to 1.
    /// </summary>
    public bool CheckPlayerItemInfo(int itemid,int num=1)
    {
        if (playerItemlist.ContainsKey(itemid))
        {
            if (playerItemlist[itemid].itemcount >= num)
            {
                return true;
            }
        }
        return false;
    }

    public void AddItem(int itemid, int num = 1)
    {
        // These two ids never enter the list, and no save happens for them.
        if (itemid == 10009)
        {
            SanGuoManager.instance.playerMoneyManager.AddGold(num);
            return;
        }
        if (itemid == 10010)
        {
            SanGuoManager.instance.playerMoneyManager.AddSilver(num);
            return;
        }
        if (playerItemlist.ContainsKey(itemid))
        {
            PlayerItemInfo iteminfo = playerItemlist[itemid];
            iteminfo.itemid = itemid;
            iteminfo.itemcount += num;
            playerItemlist[itemid] = iteminfo;
        }
        else
        {
            PlayerItemInfo iteminfo = new PlayerItemInfo();
            iteminfo.itemid = itemid;
            iteminfo.itemcount = num;
            playerItemlist.Add(iteminfo.itemid, iteminfo);
        }
        SaveItemList();
    }


    public void UseItem(int itemid, int num)
    {
        if (playerItemlist.ContainsKey(itemid))
        {
            PlayerItemInfo iteminfo = playerItemlist[itemid];
            // When the count is too low, nothing is taken: a count of 3 with num 5 stays 3. The
            // list is saved either way.
            if (iteminfo.itemcount >= num)
            {
                iteminfo.itemid = itemid;
                iteminfo.itemcount -= num;
                playerItemlist[itemid] = iteminfo;
            }
        }
        SaveItemList();
    }

    public void AddItem(List<int> equipids)
    {
        for (int i = 0; i < equipids.Count; i++)
        {
            int equipid = equipids[i];

            if (playerItemlist.ContainsKey(equipid))
            {
                PlayerItemInfo iteminfo = playerItemlist[equipid];
                iteminfo.itemid = equipid;
                // Every id in the list ends with count 1, whatever count it had before, and an id
                // listed twice still ends at 1.
                iteminfo.itemcount = 1;
                playerItemlist[equipid] = iteminfo;
            }
            else
            {
                PlayerItemInfo iteminfo = new PlayerItemInfo();
                iteminfo.itemid = equipid;
                iteminfo.itemcount = 1;
                playerItemlist.Add(iteminfo.itemid, iteminfo);
            }
        }
        SaveItemList();
    }

    public PlayerItemInfo GetPlayerItemInfo(int itemuid)
    {
        if (playerItemlist.ContainsKey(itemuid))
        {
            return playerItemlist[itemuid];
        }
        // An unknown id returns a new default PlayerItemInfo instead of null.
        return new PlayerItemInfo();
    }

    public List<PlayerItemInfo> GetPlayerItemList()
    {
        List<PlayerItemInfo> listpaire = new List<PlayerItemInfo>();
        foreach (int key in playerItemlist.Keys)
        {
            PlayerItemInfo item = playerItemlist[key];
            if (item.itemcount > 0)
            {
                listpaire.Add(item);
            }
        }
        return listpaire;
    }

    public void SaveItemList()
    {
        PlayerItemInfoList info = new PlayerItemInfoList();
        info.list = new PlayerItemInfo[playerItemlist.Count];
        int i = 0;
        foreach (int key in playerItemlist.Keys)
        {
            PlayerItemInfo item = playerItemlist[key];
            info.list[i] = item;
            i++;
        }
        string json = JsonUtility.ToJson(info);
        SanGuoManager.instance.PlayerPrefsSetString("itemlist", json);
    }

    public void LoadItemList()
    {
        playerItemlist.Clear();
        string itemstr = SanGuoManager.instance.PlayerPrefsGetString("itemlist");
        // An empty stored string leaves the list empty.
        if (itemstr == string.Empty || itemstr == "")
        {
        }
        else
        {
            PlayerItemInfoList iteminfo = new PlayerItemInfoList();
            iteminfo = JsonUtility.FromJson<PlayerItemInfoList>(itemstr);
            for (int i = 0; i < iteminfo.list.Length; i++)
            {
                PlayerItemInfo item = iteminfo.list[i];
                // An item id repeated in the stored data would throw in Add.
                playerItemlist.Add(item.itemid, item);
            }
        }
        // Saving right after loading writes the current list back, even when it is empty.
        SaveItemList();
    }
}
