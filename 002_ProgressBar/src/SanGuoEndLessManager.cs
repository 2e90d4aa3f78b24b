/*
 * Runs the endless-mode hub screen: it wires its buttons, keeps a count of each owned equipment
 * item saved as JSON under "playerequipinfolist", and folds those counts into one strengthenInfo
 * total of hp, atk and def. Init must run first, because it loads the counts before the treasure,
 * progress and rank-list managers start and before InitEndless sums them. AddEquip updates and
 * saves a count at once, but strengthenInfo changes only when InitEndless runs again.
 */
using UnityEngine;
using System.Collections.Generic;


public class SanGuoEndLessManager : ManageBase {
    public GameObject[] Btns;
    public TreasureManager treasureManager;
    public RankListManager rankListManager;
    /// <summary>
    /// Maps an equipment id to its owned entry, so each id appears once; loading relies on this by
    /// using Add.
    /// </summary>
    private Dictionary<int, SanGuoStruct.PlayerEquipInfo> playerEquiplist = new Dictionary<int, SanGuoStruct.PlayerEquipInfo>();
    public SanGuoGameEndlessProgess sanGuoGameProgess;
    public SanGuoStruct.StrengthenInfo strengthenInfo = new SanGuoStruct.StrengthenInfo();
    public void Init()
    {
        foreach (var bt in Btns)
        {
            // Every button goes to onClick, which tells them apart only by GameObject name, so
            // renaming a button in the scene drops its case without any error.
            EventTriggerListener.Get(bt.gameObject).onClick = onClick;
        }
        LoadEquipList();

        treasureManager.Init();
        sanGuoGameProgess.Init();
        rankListManager.Init();

        InitEndless();
    }


    public int GetPlayerEquipInfo(int equipid)
    {

        if (playerEquiplist.ContainsKey(equipid))
        {
            return playerEquiplist[equipid].num;
        }
        return 0;
    }

    public override void Show()
    {
        base.Show();
        EquipBtnShow();

        sanGuoGameProgess.Show();
    }
    void onClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "close_btn":
                this.Hide();
                SanGuoManager.instance.loadingManager.ClosePanel();
                SanGuoManager.instance.loadingManager.Panels[2].SetActive(true);
                break;
            case "ranklist":
                rankListManager.Show();
                EquipBtnHide();
                break;
            case "open":
                treasureManager.Show();
                EquipBtnHide();
                break;
            case "closeequip_btn":
                treasureManager.Hide();
                EquipBtnShow();
                break;



        }
    }




    /// <summary>
    /// Btns[0] and Btns[1] belong to the hub view and Btns[2] to the opened sub-view; EquipBtnShow
    /// sets the reverse, so either call leaves exactly one group visible.
    /// </summary>
    void EquipBtnHide()
    {
        Btns[0].SetActive(false);
        Btns[1].SetActive(false);
        Btns[2].SetActive(true);
    }

    void EquipBtnShow()
    {
        Btns[0].SetActive(true);
        Btns[1].SetActive(true);
        Btns[2].SetActive(false);
    }


    public void InitEndless()
    {
        // A fresh total is built on each call, so calling it again after AddEquip recomputes
        // rather than double-counts. Each stat adds the item's value times its count: 3 copies of
        // an item with atk 5 add 15 atk.
        strengthenInfo = new SanGuoStruct.StrengthenInfo();

        foreach (var item in playerEquiplist.Keys)
        {
            var info = playerEquiplist[item];
            var equip = SanGuoManager.instance.gamedata.getEquipItemInfo(item);
            strengthenInfo.hp += equip.hp * info.num;
            strengthenInfo.atk += equip.atk * info.num;
            strengthenInfo.def += equip.def * info.num;
        }
    }

    public void AddEquip(int id)
    {

        if (playerEquiplist.ContainsKey(id))
        {
            // The entry is read, incremented and stored back, so the dictionary holds the new
            // count whichever kind of type PlayerEquipInfo is.
            var info = playerEquiplist[id];
            info.num++;
            playerEquiplist[id] = info;
        }
        else
        {
            var info = new SanGuoStruct.PlayerEquipInfo();

            info.equipid = id;
            info.num++;
            playerEquiplist.Add(id, info);
        }

        SaveEquipList();
    }

    public void SaveEquipList()
    {
        var temp = new SanGuoStruct.PlayerEquipList();
        // JsonUtility cannot serialize a Dictionary, so the entries are copied in enumeration
        // order into the PlayerEquipList array.
        temp.list = new SanGuoStruct.PlayerEquipInfo[playerEquiplist.Count];
        int k = 0;

        foreach (var item in playerEquiplist.Keys)
        {
            var config = playerEquiplist[item];

            temp.list[k] = config;
            k++;
        }
        string json = JsonUtility.ToJson(temp);
        SanGuoManager.instance.PlayerPrefsSetString("playerequipinfolist", json);
    }

    public void LoadEquipList()
    {
        playerEquiplist.Clear();

        var result = SanGuoManager.instance.PlayerPrefsGetString("playerequipinfolist");
  
        // An empty stored string means nothing was saved yet and leaves the dictionary empty; a
        // stored list that repeats an equipid makes Add throw.
        if (result != string.Empty)
        {
            var jsonlist = new SanGuoStruct.PlayerEquipList();
            jsonlist = JsonUtility.FromJson<SanGuoStruct.PlayerEquipList>(result);
            foreach (var info in jsonlist.list)
            {
                playerEquiplist.Add(info.equipid, info);
            }
        }

        // Saving right after loading rewrites the key with the current contents, or with an empty
        // list when nothing was stored.
        SaveEquipList();
    }
}
