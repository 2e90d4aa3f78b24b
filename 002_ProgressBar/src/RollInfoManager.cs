/*
 * Builds two-level weighted lottery tables from game data and rolls against them. Init groups the
 * main rows, by main id, into weighted sub-table ids, and the sub rows, by sub-table id, into
 * weighted items with counts; it reads SanGuoManager.instance.gamedata, so it must run before any
 * roll. A draw first picks a sub-table with getSecendId, then an item with getItemId, or with
 * getItemIdLimit to exclude some items. rollgailv turns the same weights into per-item chances,
 * and getlist returns them.
 */
using UnityEngine;
using static SanGuoStruct;
using System.Collections.Generic;
public class RollInfoManager : MonoBehaviour
{
    public enum LotteryType
    {
        skillnothing,
        HeroOne,
        HeroFour,
        HeroSeven,
        EquipOne,
        EquipFour,
        EquipSeven,
        FreeBox,
        MissionBox,
        UnlockedBox,
        SoulBox,



    }

    private class _Item
    {
        /// <summary>
        /// The item given when this row is rolled.
        /// </summary>
        public int itemId;
        public int itemWeight;
        /// <summary>
        /// The item count returned with a roll of this row.
        /// </summary>
        public int itemNum;//显示大于1时为抽到数量
        public int needitemId;
        public int needitemNum;
    }

    private class _MItem
    {
        public int itemIdmain;
        public int itemId;
        public int itemWeight;
    }

    private class _MPro
    {
        public int itemId;
        public float itempro;
    }


    private class _SecPro
    {
        public int mainid;
        public int itemId;
        public float itempro;
    }

    public struct Item
    {
        public int itemId;
        public int count;

    }
    /// <summary>
    /// Main id to its weighted sub-table ids.
    /// </summary>
    private Dictionary<int, List<_MItem>> listmain = new Dictionary<int, List<_MItem>>();
    /// <summary>
    /// Sub-table id to its weighted items.
    /// </summary>
    private Dictionary<int, List<_Item>> listsecond = new Dictionary<int, List<_Item>>();
    //Mainid几率
    private Dictionary<int, _MPro> listmainpro = new Dictionary<int, _MPro>();
    /// <summary>
    /// Item id to its summed chance across all sub-tables.
    /// </summary>
    private Dictionary<int, _SecPro> listsecondpro = new Dictionary<int, _SecPro>();
    /// <summary>
    /// Item id to its final chance, as returned by getlist.
    /// </summary>
    private Dictionary<int, float> finallist = new Dictionary<int, float>();
    private long updateTime = 0;
    private long changeTime = 0;



    /// <summary>
    /// Rows are appended without clearing the tables, so each call adds every row again.
    /// </summary>
    public void Init()
    {
        RollDropId = 0;
        List<LotteryMain> mainlist = SanGuoManager.instance.gamedata.getLotteryMainList();
        foreach (var item in mainlist)
        {
            // Rows with main id 0 are ignored.
            if (item.mainID == 0) continue;
            if(listmain.ContainsKey(item.mainID))
            {
               List<_MItem> list = listmain[item.mainID];
               _MItem _item = new _MItem();
               _item.itemIdmain = item.mainID;
               _item.itemId = item.subID;
               _item.itemWeight = item.weight;
               list.Add(_item);
               listmain[item.mainID] = list;
            }
            else
            {
                List<_MItem> list = new List<_MItem>();
                _MItem _item = new _MItem();
                _item.itemIdmain = item.mainID;
                _item.itemId = item.subID;
                _item.itemWeight = item.weight;
                list.Add(_item);
                listmain.Add(item.mainID,list);

            }

    
        }
        List<LotterySub> sublist = SanGuoManager.instance.gamedata.getLotterySubList();

        foreach(var item in sublist)
        {
            if(listsecond.ContainsKey(item.subID))
            {
                List<_Item> list = listsecond[item.subID];
                _Item _item = new _Item();
                _item.itemId = item.itemID;
                _item.itemNum = item.itemNum;
                _item.itemWeight = item.weight;
                list.Add(_item);
                listsecond[item.subID] = list;
            }
            else
            {
                List<_Item> list = new List<_Item>();
                _Item _item = new _Item();
                _item.itemId = item.itemID;
                _item.itemNum = item.itemNum;
                _item.itemWeight = item.weight;
                list.Add(_item);
                listsecond.Add(item.subID,list);
            }
        }
        


    }

    public void ReloadSoulBoxFile()
    {

    }
    //获取几率列表
    public void rollgailv()
    {
        // Built afresh on every call, so a second call gives the same chances.
        listmainpro.Clear();
        listsecondpro.Clear();
        finallist.Clear();
     
            foreach(var itemkey in listmain.Keys)

            {
            // Chances are computed within each main table. Weights 30 and 70 give 0.3 and 0.7; a
            // table whose weights sum to zero gives NaN.
            int totalWeight = 0;
            List<_MItem> list = listmain[itemkey];

                foreach(var item in list)
                {
                    totalWeight += item.itemWeight;
                 }
                foreach (var item in list)
                {
                   _MPro mitem = new _MPro();
                   mitem.itemId = item.itemId;
                  
                   mitem.itempro = (float)item.itemWeight/(float)totalWeight;
                    // Keyed by sub-table id, so a sub-table referenced from two main tables has its
                    // chances summed into one entry.
                    _MPro mpo;
                    listmainpro.TryGetValue(mitem.itemId, out mpo);
                    if (mpo != null)
                    {
                        mitem.itempro += mpo.itempro;
                    }
                    listmainpro[mitem.itemId] = mitem;
                }
            }



            foreach (var itemkey in listsecond.Keys)
            {
            // A sub-table that no main table references is never rolled, so it adds no chance.
            if (!listmainpro.ContainsKey(itemkey)) continue;
            int totalWeight = 0;
            List<_MPro> miditem = new List<_MPro>();
            List<_Item> sublist = listsecond[itemkey];
                foreach (var item in sublist)
                {
                    totalWeight += item.itemWeight;
                }
                foreach (var item in sublist)
                {
                    _SecPro subitem = new _SecPro();
                    subitem.itemId = item.itemId;
                    // Item chance = its share of the sub-table times that sub-table's main chance,
                    // scaled down by 10. Example: weight 20 of 100 in a sub-table with main chance
                    // 0.5 gives 0.2 * 0.5 / 10 = 0.01.
                    subitem.itempro = (float)item.itemWeight / (float)totalWeight * listmainpro[itemkey].itempro/10;
                    _SecPro po;
                    listsecondpro.TryGetValue(subitem.itemId, out po);
                    if (po != null)
                    {
                        subitem.itempro += po.itempro;
                        listsecondpro[subitem.itemId] = subitem;
                    }
                    else
                    {
                        listsecondpro.Add(subitem.itemId, subitem);
                    }
                }
            }

        float allpro = 0;
        // listsecondpro is already keyed by item id, so each item gets one entry in finallist.
        foreach(var item in listsecondpro.Keys)
        {
            _SecPro secitem = listsecondpro[item];
            float tolpro = 0;
            allpro += secitem.itempro;
            finallist.TryGetValue(secitem.itemId, out tolpro);
            tolpro += secitem.itempro;
            finallist[item] = tolpro;
        }
    }

    /// <summary>
    /// Returns the live dictionary, which the next rollgailv call clears and refills.
    /// </summary>
    public Dictionary<int, float> getlist()
    {
        
        return finallist;
    }
    /// <summary>
    /// Returns a weighted random sub-table id from the given main table, or 0 if the main id is
    /// unknown or the table is empty.
    /// </summary>
    public int getSecendId(int mainid)
    {
        List<int> listmainId = new List<int>();
        int totalWeight = 0;
        List<_MItem> list;
        listmain.TryGetValue(mainid, out list);
        if (list == null) return 0;
        
            foreach (var item in list)
            {
                totalWeight += item.itemWeight;
            }
        // The roll is 0 to totalWeight inclusive. With weights 30 and 70, rolls 0–30 give the
        // first entry and 31–100 the second, so a roll on a boundary goes to the earlier entry.
        int  mainpro = UnityEngine.Random.Range(0, totalWeight+1);
        int hasroll = 0;
            foreach (var item in list)
            {
              if (hasroll <= mainpro && mainpro <= (hasroll + item.itemWeight))
                    return item.itemId;
                hasroll += item.itemWeight;
            }
        return 0;
    }

    /// <summary>
    /// Rolls one item from a sub-table the same way as getSecendId. An unknown id returns a default
    /// Item, with id and count 0.
    /// </summary>
    public Item  getItemId(int secondid)
    {
        List<int> sublist = new List<int>();
        Item item = new Item();
        int totalWeight = 0;
        List<_Item> list;
        listsecond.TryGetValue(secondid, out list);
        if (list == null) return item;
        foreach (var subitem in list)
        {
            totalWeight += subitem.itemWeight;
        }
        int m = UnityEngine.Random.Range(0, totalWeight + 1);
        int hasroll = 0;
        foreach (var subitem in list)
        {
            if (hasroll <= m && m <= (hasroll + subitem.itemWeight))
            {
                item.itemId = subitem.itemId;
                item.count = subitem.itemNum;
                return item;
            }
            hasroll += subitem.itemWeight;
        }
        return item;

    }

    /// <summary>
    /// Rolls like getItemId, but items whose id is in listId are skipped in both the weight total
    /// and the walk. An unknown sub-table id makes the indexer throw.
    /// </summary>
    public Item getItemIdLimit(int secondid,List<int> listId)
    {
        List<int> sublist = new List<int>();
        Item item = new Item();
        int totalWeight = 0;
        List<_Item> list = listsecond[secondid];
        foreach (var subitem in list)
        {
            if( listId!=null && listId.Count > 0 && listId.Contains(subitem.itemId))
            {
                continue;

            }
            totalWeight += subitem.itemWeight;
        }
        // The roll here is 0 to totalWeight - 1. If every item is excluded, none passes the filter
        // and the default Item is returned.
        int m = UnityEngine.Random.Range(0, totalWeight);
        int hasroll = 0;
        foreach (var subitem in list)
        {
            if(listId!=null && listId.Count > 0 && listId.Contains(subitem.itemId))
            {
                continue;
            }
            if (hasroll <= m && m <= (hasroll + subitem.itemWeight))
            {
                item.itemId = subitem.itemId;
                item.count = subitem.itemNum;
                return item;
            }
            hasroll += subitem.itemWeight;
        }
        return item;

    }

    /// <summary>
    /// Reset to 0 by Init.
    /// </summary>
    private int RollDropId=0;

  
}
