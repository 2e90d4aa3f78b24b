/*
 * Builds sets of daily trade tasks from an item table. LoadCSV fills listitem from the "item" text
 * resource, and it must run first, because each draw looks its items up there. GetRankList picks
 * TaskItemCount items from keys 1 to 3 by a reward-weighted random draw without repeats; each task
 * needs needcount[selltype - 1] sales. AddItemCount counts one sale for an item that is a task,
 * and AddReward advances count, drawing a new set while count stays below TaskCount.
 */
using static GameStructs;
using System.Collections.Generic;
using UnityEngine;

public class DayTaskManager : MonoBehaviour
{
    public class TaskItem
    {
        public int id;
        public int sellcount;
        public int needcount;
    }
    public long time;
    public long count;
    public int TaskCount = 5;
    public int TaskItemCount = 3;
    //交易类型
    public int[] needcount = new int[7] { 20, 17, 14, 11, 8, 5, 2 };
    //交易列表
    public List<int> listkeys = new List<int>();
    //任务列表
    public Dictionary<int, TaskItem> listtaskitem = new Dictionary<int, TaskItem>();
    //物品库列表
    public Dictionary<int, Item> listitem = new Dictionary<int, Item>();

    //加载Csv文件
    public void LoadCSV()
    {
        TextAsset binAsset = Resources.Load("item") as TextAsset;
        // Lines are split on carriage return and line feed, and empty lines (such as after a final
        // line break) are dropped. Line 0 is a header and is skipped.
        string[] lines = binAsset.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < lines.Length; i++)
        {
            // Each line must hold at least ten ';'-separated fields in the order read below. A
            // non-numeric value throws in int.Parse, and a repeated id throws in Add.
            string[] vals = lines[i].Split(";"[0]);
            Item item = new Item();
            item.id = int.Parse(vals[0]);
            item.price = int.Parse(vals[1]);
            item.name = vals[2];
            item.map = int.Parse(vals[3]);
            item.frame = int.Parse(vals[4]);
            item.selltype = int.Parse(vals[5]);
            item.genius = vals[6];
            item.reward = int.Parse(vals[7]);
            item.sellcount = int.Parse(vals[8]);
            item.desc = vals[9];

            listitem.Add(item.id, item);
        }
    }

    public void Init()
    {
        // When the value from Util.GetTimeToday differs from time, the day's count restarts at 0
        // and a new set is drawn.
        long tt = Util.GetTimeToday(true);
        if (tt != time)
        {
            count = 0;
            GetRankList();
        }
    }

    //获得任务
    public void GetRankList()
    {
        // A new round starts from candidate keys 1 to 3 and an empty task list.
        listkeys.Clear();
        listtaskitem.Clear();
        for (int i = 1; i < 4; i++)
        {
            listkeys.Add(i);
        }
        List<int> listtask = new List<int>();
        for (int i = 0; i < TaskItemCount; i++)
        {
            // Removing the drawn key from listkeys stops it from being drawn again. With three
            // keys and TaskItemCount 3, every key is used, in random order.
            int itemid = GetItem(listtask);
            listtask.Add(itemid);
            Item item = listitem[itemid];

            listkeys.Remove(itemid);
            TaskItem data = new TaskItem();
            data.id = itemid;
            data.sellcount = 0;
            data.needcount = needcount[item.selltype - 1];
            listtaskitem.Add(data.id, data);
            Debug.Log("lasttime  " + item.name+" 0/"+needcount[item.selltype - 1]);
        }
    }
    private int GetItem(List<int> listtask)
    {
        int Totalpower = 0;
        // With no table, 0 is returned. When listkeys is empty, Totalpower is 0, the loops do
        // nothing, and 0 is returned as well.
        if (listitem == null)
        {
            return 0;
        }
        foreach (int id in listkeys)
        {
            Item item = listitem[id];
            Totalpower += item.reward;
        }
        // The upper bound of the integer Random.Range is exclusive, so rate runs from 0 to
        // Totalpower - 1 and lands in exactly one key's range.
        int rate = Random.Range(0, Totalpower);
        int Xlow = 0;
        foreach (int id in listkeys)
        {
            Item item = listitem[id];
            // Each key covers the range from Xlow up to, but not including, Xlow + reward. With
            // rewards 5 and 3, a rate of 0 to 4 picks the first key and 5 to 7 picks the second.
            if (Xlow <= rate && rate < Xlow + item.reward)
            {
                return item.id;
            }
            else
            {
                Xlow = Xlow + item.reward;
            }
        }
        return 0;
    }

    public void AddItemCount(int itemid)
    {
        if (listtaskitem.ContainsKey(itemid))
        {
            TaskItem item = listtaskitem[itemid];
            item.sellcount++;
            listtaskitem[itemid] = item;
        }
    }

    public void GetReward()
    {
        if (listtaskitem != null && listtaskitem.Count > 0)
        {
            foreach (int key in listtaskitem.Keys)
            {
                TaskItem item = listtaskitem[key];
                // Returns as soon as any task has fewer sales than it needs.
                if (item.sellcount < item.needcount)
                {
                    return;
                }
            }
        }
        
    }

    public void AddReward()
    {
        count++;
        // With TaskCount 5, counts 1 to 4 draw a new set; from 5 on, no more sets are drawn.
        if (count < TaskCount)
        {
            GetRankList();
        }
    }
}
