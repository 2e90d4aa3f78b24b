/*
 * Keeps the player's equipment in a dictionary keyed by a unique id and stores it as JSON under
 * "equiplist" through SanGuoManager's PlayerPrefs wrappers. Unique ids come from equipuidx, a
 * counter that is incremented on each add and saved with the list, so ids continue from the stored
 * value after a reload. Each add or remove rewrites the whole list, and Init loads it.
 * GetPlayerEquipListPart filters the list by the equipment type looked up in game data.
 */
using static GameStructs;
using static SanGuoStruct;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEquipManager : MonoBehaviour
{
    private int equipuidx = 0;
    private Dictionary<int, PlayerEquipInfo> playerEquiplist = new Dictionary<int, PlayerEquipInfo>();
    public void Init()
    {
        LoadEquipList();
    }

    public bool CheckPlayerEquipInfo(int equipidx)
    {
        if(playerEquiplist.ContainsKey(equipidx))
        {
            return true;
        }
        return false;
    }
    public PlayerEquipInfo GetPlayerEquipInfo(int equiuid)
    {
        if (playerEquiplist.ContainsKey(equiuid))
        {
            return playerEquiplist[equiuid];
        }
        // An unknown uid returns a new default PlayerEquipInfo instead of null.
        return new PlayerEquipInfo();
    }

    public List<PlayerEquipInfo> GetPlayerEquipList()
    {
        List<PlayerEquipInfo> listpaire = new List<PlayerEquipInfo>();
        foreach (int key in playerEquiplist.Keys)
        {
            PlayerEquipInfo equip = playerEquiplist[key];
            listpaire.Add(equip);
        }
        return listpaire;
    }

    public List<PlayerEquipInfo> GetPlayerEquipListPart(EquipPart equipart)
    {
        List<PlayerEquipInfo> listequip = new List<PlayerEquipInfo>();
        foreach (int key in playerEquiplist.Keys)
        {
            PlayerEquipInfo playerequipinfo = playerEquiplist[key];
            EquipItemInfo itemequipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo(playerequipinfo.equipid);
            // The type from game data is compared with the EquipPart cast to int.
            if (itemequipinfo.type == (int)equipart)
            {
                listequip.Add(playerequipinfo);
            }
        }
        return listequip;
    }

    public void AddEquip(int equipid)
    {
        // An equipid of 0 is ignored without using up a unique id.
        if (equipid == 0)
        {
            return;
        }
        // The counter is incremented before use, so starting from 0 the first id given out is 1.
        equipuidx++;
        Debug.Log("装备存入 " + equipuidx);
        if (playerEquiplist.ContainsKey(equipuidx))
        {
            Debug.Log("装备存入失败");
        }
        else
        {
            PlayerEquipInfo playerequipinfo = new PlayerEquipInfo();
            playerequipinfo.equipid = equipid;
            playerequipinfo.uid = equipuidx;
            playerEquiplist.Add(playerequipinfo.uid, playerequipinfo);
        }
        SaveEquipList();
    }

    public void AddEquip(List<int> equipids)
    {
        for (int i = 0; i < equipids.Count; i++)
        {
            // A skipped id still advances the counter. The list is saved once, after the loop.
            equipuidx++;
            int equipid = equipids[i];
            // As in AddEquip(int), a unique id already in use is skipped.
            if (playerEquiplist.ContainsKey(equipuidx))
            {
                continue;
            }
            PlayerEquipInfo playerequipinfo = new PlayerEquipInfo();
            playerequipinfo.equipid = equipid;
            playerequipinfo.uid = equipuidx;
            playerEquiplist.Add(playerequipinfo.uid, playerequipinfo);
        }
        SaveEquipList();
    }

    public void RemoveEquip(int equipuidx)
    {
        if (playerEquiplist.ContainsKey(equipuidx))
        {
            playerEquiplist.Remove(equipuidx);
            SaveEquipList();
        }
    }

    public void SaveEquipList()
    {
        PlayerEquipList info = new PlayerEquipList();
        // The counter is saved along with the list so that a later LoadEquipList resumes numbering
        // from it.
        info.equipidx = equipuidx;
        info.list = new PlayerEquipInfo[playerEquiplist.Count];
        int i = 0;
        foreach (int key in playerEquiplist.Keys)
        {
            PlayerEquipInfo equip = playerEquiplist[key];
            info.list[i] = equip;
            i++;
        }
        string json = JsonUtility.ToJson(info);
        SanGuoManager.instance.PlayerPrefsSetString("equiplist", json);
    }

    public void LoadEquipList()
    {
        playerEquiplist.Clear();
        string uidstr = SanGuoManager.instance.PlayerPrefsGetString("equiplist");
        // An empty stored string leaves the list empty and the counter unchanged.
        if (uidstr == string.Empty || uidstr == "")
        {
        }
        else
        {
            PlayerEquipList iteminfo = new PlayerEquipList();
            iteminfo = JsonUtility.FromJson<PlayerEquipList>(uidstr);
            equipuidx = iteminfo.equipidx;
            for (int i = 0; i < iteminfo.list.Length; i++)
            {
                PlayerEquipInfo equip = iteminfo.list[i];
                // A uid repeated in the stored data would throw in Add.
                playerEquiplist.Add(equip.uid, equip);
            }
        }
        // Saving right after loading writes the current list back, even when it is empty.
        SaveEquipList();
    }
}
