/*
 * Keeps the player's save data as an XML document and mirrors it in public fields and id-keyed
 * dictionaries. init loads the file, and AnsysDataXml fills the caches from the sections under the
 * root "objects", each picked by its "type" attribute. Each Add or Update method finds its
 * section, edits or appends one child element, updates the matching cache entry and writes the
 * whole document back under persistentDataPath. Every method reads datainfo, so init must run
 * first; GameManager.Awake calls it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
public class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// The parsed save file. Every Add and Update method edits it in place and then saves it whole.
    /// </summary>
    [HideInInspector]
    public XmlDocument datainfo;
    UniyXmlUtil xmlutil;
    public int playerMoney;
    public int playerJewel;
    public string playerName;
    public int playerJudgePoint;
    public int playerSellMoney;
    public int playerPower;
    public int playerPowerMax;
    public int playerPowerRecover;
    public int playerFloor;
    public int playerMat;
    public int playerTableCount;
    public int playerItemCount;
    /// <summary>
    /// Caches keyed by id. Items, titles, tasks and maps are filled from the file; no method in
    /// this class fills listfight or listjewel.
    /// </summary>
    public Dictionary<int, GameStructs.Item> listitem = new Dictionary<int, GameStructs.Item>();
    public Dictionary<int, GameStructs.Title> listtitle = new Dictionary<int, GameStructs.Title>();
    public Dictionary<int, GameStructs.Task> listtask = new Dictionary<int, GameStructs.Task>();
    public Dictionary<int, GameStructs.Fighter> listfight = new Dictionary<int, GameStructs.Fighter>();
    public Dictionary<int, GameStructs.Map> listmap = new Dictionary<int, GameStructs.Map>();
    public Dictionary<int, int> listjewel = new Dictionary<int, int>();
    public long rankLastTime;
    //玩家的临时数据
    public int managerSellMoney;
    /// <summary>
    /// This field hides the inherited Object.name. It is the file name passed to the loader and
    /// appended to persistentDataPath for every save, giving persistentDataPath + "/gamedata.xml".
    /// </summary>
    private string name = "/gamedata.xml";
    /// <summary>
    /// For objects present at scene load, Unity runs every Awake before any Start, so
    /// GameManager.Awake's init has loaded datainfo by now. The current player fields are then
    /// written back, creating the player element on a first run.
    /// </summary>
    private void Start()
    {
        UpdatePlayerInfo();
    }
    /// <summary>
    /// Each call adds another UniyXmlUtil component. Each call also refills the caches without
    /// clearing them, so a second init makes Dictionary.Add in AnsysDataXml throw on the first
    /// repeated id.
    /// </summary>
    public void init()
    {
        xmlutil = gameObject.AddComponent<UniyXmlUtil>();
        datainfo = xmlutil.Load(name);
        AnsysDataXml();

    }
    /// <summary>
    /// Dispatches on each section's "type" attribute. Item, task and map entries use
    /// Dictionary.Add, so a repeated id throws ArgumentException and stops the rest of the load;
    /// titles use the indexer. A missing or non-numeric numeric attribute makes int.Parse throw in
    /// the same way.
    /// </summary>
    public void AnsysDataXml()
    {
        // SelectSingleNode returns null when there is no root "objects" element, so ChildNodes
        // would throw. Every method below starts with this same lookup.
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        // The foreach casts each child to XmlElement, so a comment or text node directly under
        // "objects" raises InvalidCastException.
        foreach (XmlElement element in list)
        {

            if (element.GetAttribute("type") == "iteminfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    // Only the saved fields are set. Name, price, icon and the other descriptive
                    // fields keep their default values.
                    GameStructs.Item info;
                    info = new GameStructs.Item();
                    // Item ids become the dictionary keys, so AddItem's ContainsKey check sees
                    // every item loaded here.
                    info.id = int.Parse(en.GetAttribute("id"));
                    info.count = int.Parse(en.GetAttribute("count"));
                    info.sellcount = int.Parse(en.GetAttribute("sell"));
                    // Holds the number written by UpdateItemInfo: 0 when the item was marked new,
                    // 1 otherwise.
                    info.isnew = int.Parse(en.GetAttribute("new"));
                    info.reward = int.Parse(en.GetAttribute("reward"));
                    listitem.Add(info.id, info);
                }
            }
            else if (element.GetAttribute("type") == "playerinfo")
            {

                // Every child is parsed in turn, so with several children the last one's values
                // remain. UpdatePlayerInfo only ever rewrites the first child.
                foreach (XmlElement en in element.ChildNodes)
                {
                    for (int m = 0; m < en.Attributes.Count; m++)
                    {

                    }
                    playerMoney = int.Parse(en.GetAttribute("playerMoney"));
                    playerJewel = int.Parse(en.GetAttribute("playerJewel"));
                    playerName = en.GetAttribute("playerName");
                    playerJudgePoint = int.Parse(en.GetAttribute("playerJudgePoint"));
                    playerSellMoney = int.Parse(en.GetAttribute("playerSellMoney"));
                    playerPower = int.Parse(en.GetAttribute("playerPower"));
                    playerPowerMax = int.Parse(en.GetAttribute("playerPowerMax"));
                    playerPowerRecover = int.Parse(en.GetAttribute("playerPowerRecover"));
                    playerFloor = int.Parse(en.GetAttribute("playerFloor"));
                    playerMat = int.Parse(en.GetAttribute("playerMat"));
                    playerTableCount = int.Parse(en.GetAttribute("playerTableCount"));
                    playerItemCount = int.Parse(en.GetAttribute("playerItemCount"));
                    rankLastTime = long.Parse(en.GetAttribute("rankLastTime"));
                }
            }
            else if (element.GetAttribute("type") == "jewelinfo")
            {

            }

            else if (element.GetAttribute("type") == "titleinfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    GameStructs.Title info;
                    info = new GameStructs.Title();
                    // Only the id is read. The "finish" attribute that AddTitleInfo and
                    // UpdateTitleInfo write has no field in Title and is not loaded.
                    info.id = int.Parse(en.GetAttribute("id"));
                    // The indexer, as in AddTitleInfo, so a title written twice does not stop the load.
                    listtitle[info.id] = info;
                }
            }
            else if (element.GetAttribute("type") == "taskinfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    GameStructs.Task info;
                    info = new GameStructs.Task();
                    info.id = int.Parse(en.GetAttribute("id"));
                    // Both flags keep the numbers UpdateTaskInfo writes, where 0 stands for a true
                    // argument and 1 for false.
                    info.isnew = int.Parse(en.GetAttribute("isnew"));
                    info.finish = int.Parse(en.GetAttribute("finish"));
                    listtask.Add(info.id, info);
                }
            }
            else if (element.GetAttribute("type") == "mapinfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    GameStructs.Map info;
                    info = new GameStructs.Map();
                    info.id = int.Parse(en.GetAttribute("id"));
                    // hprecord is the only map value besides the id that the file stores.
                    info.hprecord = int.Parse(en.GetAttribute("hprecord"));
                    listmap.Add(info.id, info);
                }
            }
            else if (element.GetAttribute("type") == "shopinfo")
            {

            }
        }
    }
    //更新玩家物品信息
    public void AddItem(int id, int count = 0, int sellcount = 0, bool isnew = true)
    {
        // An unknown id goes to AddItemInfo, which ignores count, sellcount and isnew and starts
        // the item at count 1; only a known id has the arguments applied. Example: AddItem(7, 5)
        // for an unknown 7 leaves count 1, and a second AddItem(7, 5) raises it to 6.
        if (!listitem.ContainsKey(id))
        {
            AddItemInfo(id);
        }
        else
        {
            UpdateItemInfo(id, count, sellcount, isnew);
        }
    }
    /// <summary>
    /// Same split as AddItem. An unknown id is created with default flags, even when del is true,
    /// and only a cached id is updated or, with del, removed.
    /// </summary>
    public void AddTask(int id, bool finish = false, bool isnew = true, bool del = false)
    {
        if (!listtask.ContainsKey(id))
        {
            AddTaskInfo(id);
        }
        else
        {
            UpdateTaskInfo(id, finish, isnew, del);

        }
    }
    //更新玩家道具信息
    public void AddItemInfo(int id)
    {
        // Appends an item element to the iteminfo section, saves, then caches the id. Nothing
        // happens if the file has no iteminfo section. Dictionary.Add throws for an id already
        // cached, which AddItem avoids by checking first.
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "iteminfo")
            {
                XmlElement el = datainfo.CreateElement("item");
                GameStructs.Item info;
                info = new GameStructs.Item();
                info.id = id;
                info.count = 1;
                el.SetAttribute("id", id + "");
                // "0" is the value UpdateItemInfo writes for isnew = true, so a freshly added item
                // reads as new.
                el.SetAttribute("new", "0");
                el.SetAttribute("count", "1");
                el.SetAttribute("sell", "0");
                el.SetAttribute("reward", "0");
                element.AppendChild(el);
                // Save rewrites the entire document, not just the appended element.
                datainfo.Save(Application.persistentDataPath + name);
                listitem.Add(info.id, info);
                break;
            }
        }

    }
    /// <summary>
    /// Adds count, then moves sellcount from the stock to the sold total. With count 5,
    /// UpdateItemInfo(id, 2, 3, true) gives 5 + 2 − 3 = 4, sellcount +3 and new = 0. The reward
    /// attribute is left as it is. Nothing changes when no element has this id, and listitem[id]
    /// throws KeyNotFoundException when the cache lacks it.
    /// </summary>
    public void UpdateItemInfo(int id, int count, int sellcount, bool isnew)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "iteminfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    // Ids are compared as strings, so 7 matches id="7" but not a stored "07"; the
                    // other update methods match the same way.
                    if (en.GetAttribute("id") == id + "")
                    {
                        // Item is a struct, so this is a copy. Only the write-back to listitem
                        // below updates the cache.
                        GameStructs.Item info = listitem[id];
                        info.isnew = isnew ? 0 : 1;
                        info.count += count;
                        info.sellcount += sellcount;
                        info.count -= sellcount;
                        en.SetAttribute("count", info.count + "");
                        en.SetAttribute("sell", info.sellcount + "");
                        en.SetAttribute("new", info.isnew + "");
                        datainfo.Save(Application.persistentDataPath + name);
                        listitem[id] = info;
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Appends a jewel element holding only an id and saves. listjewel is not touched, and
    /// AnsysDataXml does nothing with the jewelinfo section, so the entry is not loaded back into
    /// any field.
    /// </summary>
    public void AddJewelInfo(int id)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "jewelinfo")
            {
                XmlElement el = datainfo.CreateElement("jewel");
                el.SetAttribute("id", id + "");
                element.AppendChild(el);
                datainfo.Save(Application.persistentDataPath + name);
                break;
            }
        }

    }
    /// <summary>
    /// Appends a task element with isnew and finish both "0" and caches a Task that holds only the
    /// id. The indexer replaces any cached Task with the same id instead of throwing.
    /// </summary>
    public void AddTaskInfo(int id)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "taskinfo")
            {
                GameStructs.Task info;
                info = new GameStructs.Task();
                info.id = id;
                XmlElement el = datainfo.CreateElement("task");
                el.SetAttribute("id", id + "");
                el.SetAttribute("isnew", "0");
                el.SetAttribute("finish", "0");
                element.AppendChild(el);
                listtask[info.id] = info;
                datainfo.Save(Application.persistentDataPath + name);
                break;
            }
        }
    }
    /// <summary>
    /// Finds the task element by its id string. With del set, the element and cache entry are
    /// removed and the file is saved. Otherwise true arguments are stored as 0 and false as 1:
    /// finish = true and isnew = false write finish="0" and isnew="1".
    /// </summary>
    public void UpdateTaskInfo(int id, bool finish, bool isnew, bool del)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "taskinfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    if (en.GetAttribute("id") == id + "")
                    {
                        if (del)
                        {
                            // Returning straight after RemoveChild keeps the foreach from
                            // advancing over a ChildNodes list that has just changed.
                            element.RemoveChild(en);
                            listtask.Remove(id);
                            datainfo.Save(Application.persistentDataPath + name);
                            return;
                        }
                        // Task is a struct, so the edited copy must be stored back at
                        // listtask[id].
                        GameStructs.Task info = listtask[id];
                        info.isnew = isnew ? 0 : 1;
                        info.finish = finish ? 0 : 1;
                        en.SetAttribute("finish", info.finish + "");
                        en.SetAttribute("isnew", info.isnew + "");
                        listtask[id] = info;
                        datainfo.Save(Application.persistentDataPath + name);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes the title to the file and caches it in listtitle, so UpdateTitleInfo finds it.
    /// </summary>
    public void AddTitleInfo(int id)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {
            if (element.GetAttribute("type") == "titleinfo")
            {
                GameStructs.Title info;
                info = new GameStructs.Title();
                info.id = id;
                XmlElement el = datainfo.CreateElement("title");
                el.SetAttribute("id", id + "");
                el.SetAttribute("finish", "0");
                element.AppendChild(el);
                listtitle[info.id] = info;
                datainfo.Save(Application.persistentDataPath + name);
                break;
            }
        }

    }
    /// <summary>
    /// Only "finish" is written, and true is stored as 0. The cached Title, filled by AnsysDataXml
    /// and AddTitleInfo, is read from and written back to listtitle unchanged.
    /// </summary>
    public void UpdateTitleInfo(int id, bool finish, bool isnew)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {

            if (element.GetAttribute("type") == "titleinfo")
            {
                foreach (XmlElement en in element.ChildNodes)
                {
                    if (en.GetAttribute("id") == id + "")
                    {
                        GameStructs.Title info = listtitle[id];
                        en.SetAttribute("finish", finish ? "0" : "1");
                        datainfo.Save(Application.persistentDataPath + name);
                        listtitle[id] = info;
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Creates the map element and cache entry when the id is not cached, otherwise overwrites
    /// hprecord in both, so calling with the default 0 resets a stored record. listmap, not the
    /// file, decides which path runs, so a cached id with no element in the file changes nothing.
    /// </summary>
    public void UpdateMapInfo(int id, int hprecord = 0)
    {
        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {

            if (element.GetAttribute("type") == "mapinfo")
            {
                if (!listmap.ContainsKey(id))
                {

                    XmlElement m = datainfo.CreateElement("map");
                    GameStructs.Map map;
                    map = new GameStructs.Map();
                    map.id = id;
                    map.hprecord = hprecord;
                    m.SetAttribute("id", map.id + "");
                 
                    m.SetAttribute("hprecord", map.hprecord + "");
                    element.AppendChild(m);
                    datainfo.Save(Application.persistentDataPath + name);
                    listmap.Add(map.id, map);
                    return;
                }
                else
                {
                    foreach (XmlElement en in element.ChildNodes)
                    {
                        if (en.GetAttribute("id") == id + "")
                        {
                            GameStructs.Map info = listmap[id];
                            info.hprecord = hprecord;
                            en.SetAttribute("hprecord", hprecord + "");
                            listmap[id] = info;
                            datainfo.Save(Application.persistentDataPath + name);
                            return;
                        }
                    }
                }


            }
        }
    }
    /// <summary>
    /// Copies every player field into the single child of the playerinfo section. On a first run
    /// the section is empty, so that child is created (named "item") and filled. Otherwise only the
    /// first child is rewritten before returning.
    /// </summary>
    public void UpdatePlayerInfo()
    {

        XmlNodeList list = datainfo.SelectSingleNode("objects").ChildNodes;
        foreach (XmlElement element in list)
        {

            if (element.GetAttribute("type") == "playerinfo")
            {
                if (element.ChildNodes.Count == 0)
                {
                    XmlElement el = datainfo.CreateElement("item");
                    el.SetAttribute("playerMoney", playerMoney + "");
                    el.SetAttribute("playerJewel", playerJewel + "");
                    el.SetAttribute("playerName", playerName + "");
                    el.SetAttribute("playerJudgePoint", playerJudgePoint + "");
                    el.SetAttribute("playerSellMoney", playerSellMoney + "");
                    // managerSellMoney is saved here, but AnsysDataXml does not read it back.
                    el.SetAttribute("managerSellMoney", managerSellMoney + "");
                    el.SetAttribute("playerPower", playerPower + "");
                    el.SetAttribute("playerPowerMax", playerPowerMax + "");
                    el.SetAttribute("playerPowerRecover", playerPowerRecover + "");
                    el.SetAttribute("playerMat", playerMat + "");
                    el.SetAttribute("playerFloor", playerFloor + "");
                    el.SetAttribute("playerTableCount", playerTableCount + "");
                    el.SetAttribute("playerItemCount", playerItemCount + "");
                    el.SetAttribute("rankLastTime", rankLastTime + "");
                    element.AppendChild(el);
                    datainfo.Save(Application.persistentDataPath + name);
                    return;
                }
                // The body returns after its first pass, so only the first child is rewritten and
                // saved.
                foreach (XmlElement en in element.ChildNodes)
                {
                    en.SetAttribute("playerMoney", playerMoney + "");
                    en.SetAttribute("playerJewel", playerJewel + "");
                    en.SetAttribute("playerName", playerName + "");
                    en.SetAttribute("playerJudgePoint", playerJudgePoint + "");
                    en.SetAttribute("playerSellMoney", playerSellMoney + "");
                    en.SetAttribute("managerSellMoney", managerSellMoney + "");
                    en.SetAttribute("playerPower", playerPower + "");
                    en.SetAttribute("playerPowerMax", playerPowerMax + "");
                    en.SetAttribute("playerPowerRecover", playerPowerRecover + "");
                    en.SetAttribute("playerMat", playerMat + "");
                    en.SetAttribute("playerFloor", playerFloor + "");
                    en.SetAttribute("playerTableCount", playerTableCount + "");
                    en.SetAttribute("rankLastTime", rankLastTime + "");
                    en.SetAttribute("playerItemCount", playerItemCount + "");

                    datainfo.Save(Application.persistentDataPath + name);
                    return;
                }
            }
        }
    }
}
