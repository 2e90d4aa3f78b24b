/*
 * Builds a grid of equipment tiles from the game data's equip list and, on a tile click, shows
 * that equipment's name and description in Info. It can also pick a random equip id from the same
 * list and hand it to the endless-mode manager. Init must run first, because it fills listbase,
 * which CreateEquip and RollEquipInfo both read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static SanGuoStruct;

public class TreasureManager :  ManageBase
{
    public GameObject[] Btns;
    public Text Info;

    public GameObject Prefab;
    public Transform Position;
    public Vector3 MapStartPos;
    List<EquipItemInfo> listbase = new List<EquipItemInfo>();
    public List<GameObject> listequipitem = new List<GameObject>();
    // Use this for initialization
    public void Init() {
        foreach (GameObject btn in Btns)
        { EventTriggerListener.Get(btn.gameObject).onClick = onClick; }
        // listbase is replaced here, so CreateEquip and RollEquipInfo only see the list that was
        // loaded at the last Init.
        listbase = SanGuoManager.instance.gamedata.getEquipItemInfoList();

        CreateEquip();
        // RefreshEquipUI calls RefreshUI on every tile in listequipitem. This class only adds to
        // that list and never clears it.
        RefreshEquipUI();
    }
    public void UpdateItemUI(int itemid)
    {
        EquipItemInfo equipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo(itemid);

        Info.text = equipinfo.name + ":" + equipinfo.desc;
    }
    public void RollEquipInfoAdd()
    {
        //获得一个可以生成的装备ID
        int addequip = RollEquipInfo();
        
        //添加到真正的装备列表
        SanGuoManager.instance.loadingManager.sanGuoEndLessManager.AddEquip(addequip);
    }
    //随机生成一个装备
    public int RollEquipInfo()
    {
        List<int> listplayerinfo = new List<int>();
        for (int i = 0; i < listbase.Count; i++)
        {
            EquipItemInfo equipinfo = listbase[i];
            listplayerinfo.Add(equipinfo.id);
        }
        if (listplayerinfo.Count <= 0)
        {
            // With no entries, 0 is returned, and RollEquipInfoAdd passes that 0 on to AddEquip
            // unchanged.
            return 0;
        }
        // Random.Range with int arguments excludes the upper bound, so this picks any index.
        int rollint = Random.Range(0, listplayerinfo.Count);
        return listplayerinfo[rollint];
    }
    public void RefreshEquipUI()
    {
        for (int i = 0; i < listequipitem.Count; i++)
        {
            GameObject go = listequipitem[i];
            TreasureItemInfo overbc = go.GetComponent<TreasureItemInfo>();
            overbc.RefreshUI();
        }
    }

    public void CreateEquip()
    {

        for (int i = 0; i < listbase.Count; i++)
        {
            EquipItemInfo equipinfo = listbase[i];
            GameObject go = GameObject.Instantiate(Prefab, Position);
            // Tiles go five to a row, 85 units apart, and each row sits 100 units lower. Index 7
            // gives x=2 and y=1, so that tile lands at MapStartPos plus (170, -100).
            int x = i % 5;
            int y = i / 5;
            go.transform.localPosition = new Vector3(MapStartPos.x + x * 85, MapStartPos.y - y * 100, 0);
            TreasureItemInfo overbc = go.GetComponent<TreasureItemInfo>();
            EventTriggerListener.Get(go.gameObject).onClick = onClickEquip;

            overbc.UpdateUI(equipinfo.id);
            listequipitem.Add(go);
        }
    }

    private void onClick(GameObject go)
    {
        Debug.Log(go.name);
        // Apart from the log line above, neither named case does anything.
        switch (go.name)
        {
            case "next_btn":

                break;
            case "close_btn":

                break;
        }
    }
    private void onClickEquip(GameObject go)
    {
        TreasureItemInfo overbc = go.GetComponent<TreasureItemInfo>();
        // Clicked objects without a TreasureItemInfo are ignored.
        if (overbc != null)
        {
            UpdateItemUI(overbc._itemid);
        }
    }
}
