/*
 * Loads the game's configuration tables from JSON text held by a resource manager into
 * dictionaries and lists, and reads a stage XML document to build map grids and unit placements.
 * Init, InitOffLine, EditorInit and Init2 are alternative entry points: each fills the tables
 * through LoadCSV or LoadSelfCSV, and all but InitOffLine also load the stage XML into datainfo.
 * LoadMap, LoadPlayer and LoadBasePlayer then query that XML, while the get and check methods
 * serve lookups from the tables. Tables are filled with Dictionary.Add, so only one loader should
 * run per instance, because a second run hits existing keys and throws.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using SteamDWDLL;
using System.IO;
using System.Collections.Generic;
using System;
using LitJson;

public class SanGuoData : MonoBehaviour
{

    /// <summary>
    /// Stage XML whose root element "objects" holds one child element per map (matched by its
    /// "mapid" attribute) plus one with PlayerListId "base1"; set by Init, LoadXml, LoadEditorXml
    /// and GetXML, and must be loaded before LoadMap, LoadPlayer or LoadBasePlayer run.
    /// </summary>
    private XmlDocument datainfo;

    /// <summary>
    /// Columns per grid column-run; LoadMap always sets this to 16 before deriving row from it.
    /// </summary>
    public int line;
    /// <summary>
    /// Cells per grid column, computed by LoadMap as the map's "rule" value divided by line; for
    /// example rule 160 gives row 10.
    /// </summary>
    public int row;

    /// <summary>
    /// Target file for Save; only LoadXml and LoadEditorXml set it, to map.xml under the streaming
    /// assets folder, so after Init or GetXML it keeps its earlier value.
    /// </summary>
    private string path = string.Empty;

    /// <summary>
    /// Reused by every LoadMap call and handed back to the caller as the same instance, so a later
    /// LoadMap changes a dictionary returned earlier.
    /// </summary>
    private Dictionary<int, SanGuoStruct.MapInfo> listmap = new Dictionary<int, SanGuoStruct.MapInfo>();
    /// <summary>
    /// Holds the raw stage XML text under key 1; only LoadCSV fills it and only Init reads it.
    /// </summary>
    private Dictionary<int, string> stage = new Dictionary<int, string>();

    //c#字典类，键是位置，值就是角色数据
    private Dictionary<int, SanGuoStruct.PlayerInfo> listplayer = new Dictionary<int, SanGuoStruct.PlayerInfo>();
    /// <summary>
    /// Set by LoadPlayer when it builds the default roster: true when the "base1" element has more
    /// child nodes than the map's playercount, false otherwise; other paths leave it unchanged.
    /// </summary>
    public bool select = false;

    //读取技能表
    private Dictionary<int, SanGuoStruct.Skill> skilllist = new Dictionary<int, SanGuoStruct.Skill>();

    //读取职业表
    private Dictionary<int, SanGuoStruct.ProfessionInfo> professionlist = new Dictionary<int, SanGuoStruct.ProfessionInfo>();

    //读取角色基础表
    private Dictionary<int, SanGuoStruct.PlayerBaseInfo> playerbaselist = new Dictionary<int, SanGuoStruct.PlayerBaseInfo>();

    //读取地图表
    private Dictionary<int, SanGuoStruct.MapBase> mapinfolist = new Dictionary<int, SanGuoStruct.MapBase>();
    //读取活动地图表
    private Dictionary<int, SanGuoStruct.MapBase> mapextralist = new Dictionary<int, SanGuoStruct.MapBase>();
    //读取剧情表
    private Dictionary<int,Dictionary<int, SanGuoStruct.StoryBaseInfo>> storylist = new Dictionary<int, Dictionary<int, SanGuoStruct.StoryBaseInfo>>();
    //读取关卡追加人物表
    private Dictionary<int, List<SanGuoStruct.PlayerInfo>> addplayerinfo = new Dictionary<int, List<SanGuoStruct.PlayerInfo>>();


    //读取装备道具配置表
    private Dictionary<int, SanGuoStruct.EquipItemInfo> equiplist = new Dictionary<int, SanGuoStruct.EquipItemInfo>();
    //读取道具表配置表
    private Dictionary<int, SanGuoStruct.ItemInfo> itemlist = new Dictionary<int, SanGuoStruct.ItemInfo>();
    //读取版本表
    private Dictionary<int, SanGuoStruct.VersionInfo> versionlist = new Dictionary<int, SanGuoStruct.VersionInfo>();
    //读取帮助界面表
    private Dictionary<int, SanGuoStruct.HelpInfo> helplist = new Dictionary<int, SanGuoStruct.HelpInfo>();
    //读取活动界面表
    private Dictionary<int, SanGuoStruct.ActivityInfo> activitylist = new Dictionary<int, SanGuoStruct.ActivityInfo>();

    //读取主卡牌库信息
    private List<SanGuoStruct.LotteryMain> lotterymainlist = new List< SanGuoStruct.LotteryMain>();
    //读取子卡牌库信息
    private List<SanGuoStruct.LotterySub> lotterysublist = new List<SanGuoStruct.LotterySub>();
    //弹窗表
    private Dictionary<int, SanGuoStruct.AlertInfo> alertlist = new Dictionary<int, SanGuoStruct.AlertInfo>();
    //卡牌表
    private Dictionary<int, SanGuoStruct.CardInfo> cardlist = new Dictionary<int, SanGuoStruct.CardInfo>();
    //广告表
    private Dictionary<int, SanGuoStruct.AdInfo> adlist = new Dictionary<int, SanGuoStruct.AdInfo>();
    //读取组队选择界面表
    private Dictionary<int, SanGuoStruct.GroupSelectInfo> grouplist = new Dictionary<int, SanGuoStruct.GroupSelectInfo>();

    /// <summary>
    /// Holds no setup; every table stays empty until one of the loaders below runs.
    /// </summary>
    public SanGuoData()
    {

    }

    //加载XML信息
    public void Init()
    {
        // LoadCSV must come first because it stores the stage text under key 1; without it the
        // stage[1] lookup below throws KeyNotFoundException.
        LoadCSV();
        datainfo = new XmlDocument();
        datainfo.LoadXml(stage[1]);
        Debug.Log("Getting GetXML " + stage[1]);
        // The manager is initialised only after both the tables and the XML are in place, so its
        // own setup can already query this object.
        SanGuoManager.instance.Init();
    }


    /// <summary>
    /// Fills the tables from SanGuoManager's resource manager but loads no stage XML, so datainfo
    /// keeps whatever value it had before.
    /// </summary>
    public void InitOffLine()
    {
        //---本地化
        LoadSelfCSV(SanGuoManager.instance.resourcesMgr);
       
        SanGuoManager.instance.Init();
    }
    /// <summary>
    /// Registers every matching file under the Config folder with MapEditorManager's resource
    /// manager by its base name, then fills the tables and the stage XML from that same manager.
    /// </summary>
    public void EditorInit()
    {
        // A relative path, resolved against the current working directory, which in the Unity
        // editor is the project folder.
        string dirPath = @"Assets/Resources/Config/";
        DirectoryInfo direction = new DirectoryInfo(dirPath);
        FileInfo[] files = direction.GetFiles();
        for (int i = 0; i < files.Length; i++)
        {
            // The suffix test is case-sensitive, so "a.PNG" is skipped while both "a.jpg" and
            // "a.JPG" pass; Unity's "a.json.meta" files end in ".meta" and are skipped too.
            if (files[i].Name.EndsWith(".json") || files[i].Name.EndsWith(".xml") || files[i].Name.EndsWith(".png")
               || files[i].Name.EndsWith(".JPG") || files[i].Name.EndsWith(".jpg") || files[i].Name.EndsWith(".xml")
                || files[i].Name.EndsWith(".ogg") || files[i].Name.EndsWith(".mp4")
               || files[i].Name.EndsWith(".mp3") || files[i].Name.EndsWith(".prefab"))
            {
                // a[0] is the text before the first dot, so "stage.json" and "stage.v2.json" both
                // register under "stage"; files sharing a base name in different formats lead to
                // SaveConfigDic being called more than once with the same key.
                string[] a = files[i].Name.Split('.');
                // Resources.Load takes the path below a Resources folder without its extension,
                // which is why only the base name is appended to "Config/".
                TextAsset t = (TextAsset)Resources.Load<TextAsset>("Config/" + a[0]);
                MapEditorManager.instance.resourcesMgr.SaveConfigDic(a[0], t);
            }
        }
        LoadSelfCSV(MapEditorManager.instance.resourcesMgr);

        LoadEditorXml();
    }
    /// <summary>
    /// Same as EditorInit, but the configs go to SanGuoManager's resource manager, and LoadSelfCSV
    /// and LoadXml read them from there.
    /// </summary>
    public void Init2()
    {
        string dirPath = @"Assets/Resources/Config/";
        DirectoryInfo direction = new DirectoryInfo(dirPath);
        FileInfo[] files = direction.GetFiles();
        for (int i = 0; i < files.Length; i++)
        {
            if (files[i].Name.EndsWith(".json") || files[i].Name.EndsWith(".xml") || files[i].Name.EndsWith(".png")
                || files[i].Name.EndsWith(".JPG") || files[i].Name.EndsWith(".jpg") || files[i].Name.EndsWith(".xml")
                || files[i].Name.EndsWith(".ogg") || files[i].Name.EndsWith(".mp4")
                || files[i].Name.EndsWith(".mp3") || files[i].Name.EndsWith(".prefab"))
            {
                string[] a = files[i].Name.Split('.');
                TextAsset t = (TextAsset)Resources.Load<TextAsset>("Config/" + a[0]);
                SanGuoManager.instance.resourcesMgr.SaveConfigDic(a[0], t);
            }
        }
        // Table loading reads from the resource manager filled just above, so the registration
        // loop has to finish first.
        LoadSelfCSV(SanGuoManager.instance.resourcesMgr);

        // LoadXml reads the "stage" entry registered above rather than reading a file from disk.
        LoadXml();
        // Runs last so the manager sees both the tables and the parsed stage document.
        SanGuoManager.instance.Init();
    }
    //加载本地CSV文件
    public void LoadSelfCSV(ResourcesMgr resourcesMgr)
    {
        //天赋技能CSV文件
        string jsonStr = resourcesMgr.GetConfig("jineng");
        // Every table below follows the same steps: fetch the JSON text by name, parse it into the
        // Version wrapper whose Data list holds the rows, then add each row keyed by one of its
        // fields. The instance created with new is replaced at once by the FromJson result. A
        // repeated key throws ArgumentException, which stops loading there and leaves the later
        // tables empty.
        Version<SanGuoStruct.Skill> v = new Version<SanGuoStruct.Skill>();
        v = JsonUtility.FromJson<Version<SanGuoStruct.Skill>>(jsonStr);
        // Logs the row count and, inside the loop, each skill's id and name with a running index i
        // counting from 0.
        Debug.Log(v.Data.Count);
        int i = 0;
        foreach (var item in v.Data)
        {
            Debug.Log(item.id + " " + item.name + " " + i);
            skilllist.Add(item.id, item);
            i++;
        }
        //职业表
        jsonStr = resourcesMgr.GetConfig("zhiye");
        Version<SanGuoStruct.ProfessionInfo> v_p = new Version<SanGuoStruct.ProfessionInfo>();
        v_p = JsonUtility.FromJson<Version<SanGuoStruct.ProfessionInfo>>(jsonStr);
        foreach (var item in v_p.Data)
        {
            professionlist.Add(item.id, item);
        }


        //基础表
        jsonStr = resourcesMgr.GetConfig("playerinfo");
        Version<SanGuoStruct.PlayerBaseInfo> v_pb = new Version<SanGuoStruct.PlayerBaseInfo>();
        v_pb = JsonUtility.FromJson<Version<SanGuoStruct.PlayerBaseInfo>>(jsonStr);
        foreach (var item in v_pb.Data)
        {
            playerbaselist.Add(item.id, item);
        }

        //故事需要展示
        jsonStr = resourcesMgr.GetConfig("juqing");
        Version<SanGuoStruct.StoryBaseInfo> v_story = new Version<SanGuoStruct.StoryBaseInfo>();
        v_story = JsonUtility.FromJson<Version<SanGuoStruct.StoryBaseInfo>>(jsonStr);
        foreach (var item in v_story.Data)
        {
            // Stories form a two-level table, outer key mapidx and inner key mapid; rows (mapidx
            // 1, mapid 3) and (mapidx 1, mapid 4) end up as storylist[1] holding keys 3 and 4,
            // while a repeated (mapidx, mapid) pair throws.
            if (storylist.ContainsKey(item.mapidx))
            {
                Dictionary<int, SanGuoStruct.StoryBaseInfo> sdic = storylist[item.mapidx];
                sdic.Add(item.mapid, item);
                // Writes back the same inner dictionary reference that was read, so the outer
                // table is left pointing at the updated one.
                storylist[item.mapidx] = sdic;

            }
            else
            {
                Dictionary<int, SanGuoStruct.StoryBaseInfo> sdic = new Dictionary<int, SanGuoStruct.StoryBaseInfo>();
                sdic.Add(item.mapid, item);
                storylist.Add(item.mapidx, sdic);
            }

        }

        //创建章节CSV文件
        jsonStr = resourcesMgr.GetConfig("map");
        Version<SanGuoStruct.MapBase> v1 = new Version<SanGuoStruct.MapBase>();
        v1 = JsonUtility.FromJson<Version<SanGuoStruct.MapBase>>(jsonStr);
        foreach (var item in v1.Data)
        {
            // Maps are keyed by mapidx rather than an id field; getMapBaseinfo and LoadPlayer look
            // them up by that value.
            mapinfolist.Add(item.mapidx, item);
        }

        //创建活动
        jsonStr = resourcesMgr.GetConfig("mapextra");
        Version<SanGuoStruct.MapBase> v3 = new Version<SanGuoStruct.MapBase>();
        v3 = JsonUtility.FromJson<Version<SanGuoStruct.MapBase>>(jsonStr);
        foreach (var item in v3.Data)
        {
            mapextralist.Add(item.mapidx, item);
        }

        // Each extra-unit row becomes a PlayerInfo with only InfoId, ProfessionID and exp set,
        // grouped in a list per mapid in file order; unlike the other tables, repeated mapids are
        // allowed here.
        jsonStr = resourcesMgr.GetConfig("addplayer");
        Version<SanGuoStruct.AddPlayerInfo> v4 = new Version<SanGuoStruct.AddPlayerInfo>();
        v4 = JsonUtility.FromJson<Version<SanGuoStruct.AddPlayerInfo>>(jsonStr);
        foreach (var item in v4.Data)
        {
            SanGuoStruct.PlayerInfo p = new SanGuoStruct.PlayerInfo();
            p.InfoId = item.id;
            p.ProfessionID = item.ProfessionID;
            p.exp = item.exp;
            if (addplayerinfo.ContainsKey(item.mapid))
            {
                List<SanGuoStruct.PlayerInfo> paddlist = addplayerinfo[item.mapid];
                paddlist.Add(p);
                addplayerinfo[item.mapid] = paddlist;
            }
            else
            {
                List<SanGuoStruct.PlayerInfo> paddlist = new List<SanGuoStruct.PlayerInfo>();
                paddlist.Add(p);
                addplayerinfo.Add(item.mapid, paddlist);
            }
        }


        jsonStr = resourcesMgr.GetConfig("equip");
        Version<SanGuoStruct.EquipItemInfo> v2 = new Version<SanGuoStruct.EquipItemInfo>();
        v2 = JsonUtility.FromJson<Version<SanGuoStruct.EquipItemInfo>>(jsonStr);
        foreach (var item in v2.Data)
        {
            equiplist.Add(item.id, item);
        }
        jsonStr = resourcesMgr.GetConfig("item");
        Version<SanGuoStruct.ItemInfo> v_item = new Version<SanGuoStruct.ItemInfo>();
        v_item = JsonUtility.FromJson<Version<SanGuoStruct.ItemInfo>>(jsonStr);
        foreach (var item in v_item.Data)
        {
            itemlist.Add(item.id, item);
        }

        jsonStr = resourcesMgr.GetConfig("version");
        Version<SanGuoStruct.VersionInfo> v_version = new Version<SanGuoStruct.VersionInfo>();
        v_version = JsonUtility.FromJson<Version<SanGuoStruct.VersionInfo>>(jsonStr);
        foreach (var item in v_version.Data)
        {
            // Versions are keyed by their version field, so getVersionInfo and getVersionInfoIds
            // work with that number rather than an id.
            versionlist.Add(item.version, item);
        }

        jsonStr = resourcesMgr.GetConfig("help");
        Version<SanGuoStruct.HelpInfo> v_help = new Version<SanGuoStruct.HelpInfo>();
        v_help = JsonUtility.FromJson<Version<SanGuoStruct.HelpInfo>>(jsonStr);
        foreach (var item in v_help.Data)
        {
            helplist.Add(item.id, item);
        }

        jsonStr = resourcesMgr.GetConfig("activity");
        Version<SanGuoStruct.ActivityInfo> v_active = new Version<SanGuoStruct.ActivityInfo>();
        v_active = JsonUtility.FromJson<Version<SanGuoStruct.ActivityInfo>>(jsonStr);
        foreach (var item in v_active.Data)
        {
            activitylist.Add(item.id, item);
        }

        jsonStr = resourcesMgr.GetConfig("lotterymainpool");
        Version<SanGuoStruct.LotteryMain> v_lottery_main = new Version<SanGuoStruct.LotteryMain>();
        v_lottery_main = JsonUtility.FromJson<Version<SanGuoStruct.LotteryMain>>(jsonStr);
        foreach (var item in v_lottery_main.Data)
        {
            // Both lottery tables keep every row in file order with no key, so duplicates are
            // retained and nothing here can throw on a repeat.
            lotterymainlist.Add(item);
        }

        jsonStr = resourcesMgr.GetConfig("lotterysubpool");
        Version<SanGuoStruct.LotterySub> v_lottery_sub = new Version<SanGuoStruct.LotterySub>();
        v_lottery_sub = JsonUtility.FromJson<Version<SanGuoStruct.LotterySub>>(jsonStr);
        foreach (var item in v_lottery_sub.Data)
        {
            lotterysublist.Add(item);
        }

        jsonStr = resourcesMgr.GetConfig("alert");
        Version<SanGuoStruct.AlertInfo> v_alert = new Version<SanGuoStruct.AlertInfo>();
        v_alert = JsonUtility.FromJson<Version<SanGuoStruct.AlertInfo>>(jsonStr);
        foreach (var item in v_alert.Data)
        {
            // Alerts are keyed by their idx field.
            alertlist.Add(item.idx, item);
        }

        jsonStr = resourcesMgr.GetConfig("card");
        Version<SanGuoStruct.CardInfo> v_card = new Version<SanGuoStruct.CardInfo>();
        v_card = JsonUtility.FromJson<Version<SanGuoStruct.CardInfo>>(jsonStr);
        foreach (var item in v_card.Data)
        {
            cardlist.Add(item.id, item);
        }
        jsonStr = resourcesMgr.GetConfig("ad");
        Version<SanGuoStruct.AdInfo> v_ad = new Version<SanGuoStruct.AdInfo>();
        v_ad = JsonUtility.FromJson<Version<SanGuoStruct.AdInfo>>(jsonStr);
        foreach (var item in v_ad.Data)
        {
            adlist.Add(item.id, item);
        }

        jsonStr = resourcesMgr.GetConfig("groupselect");
        Version<SanGuoStruct.GroupSelectInfo> v_group = new Version<SanGuoStruct.GroupSelectInfo>();
        v_group = JsonUtility.FromJson<Version<SanGuoStruct.GroupSelectInfo>>(jsonStr);
        foreach (var item in v_group.Data)
        {
            // Group-select rows are keyed by grouptype, so there is at most one row per type.
            grouplist.Add(item.grouptype, item);
        }
    }

    /// <summary>
    /// The document content comes from the "stage" config in MapEditorManager's resource manager,
    /// not from map.xml; path is set only so that Save has a target.
    /// </summary>
    public void LoadEditorXml()
    {
        datainfo = new XmlDocument();
        path = Application.streamingAssetsPath + "/map.xml";
        Debug.Log(" " + path);
        datainfo.LoadXml(MapEditorManager.instance.resourcesMgr.GetConfig("stage"));
    }
    /// <summary>
    /// Same as LoadEditorXml but reads the "stage" config from SanGuoManager's resource manager.
    /// </summary>
    public void LoadXml()
    {
        datainfo = new XmlDocument();
        path = Application.streamingAssetsPath + "/map.xml";
        Debug.Log(" " + path);
        datainfo.LoadXml(SanGuoManager.instance.resourcesMgr.GetConfig("stage"));
    }

    /// <summary>
    /// Coroutine that requests map.xml from the streaming assets folder with WWW; yielding the
    /// request resumes the coroutine once the download finishes, and it then parses the text and
    /// calls SanGuoManager.Init.
    /// </summary>
    public IEnumerator GetXML()
    {
        datainfo = new XmlDocument();
        string localPath = string.Empty;
        localPath = Application.streamingAssetsPath + "/map.xml";
        WWW www = new WWW(localPath);
        while (!www.isDone)
        {
            yield return www;
            datainfo.LoadXml(www.text);
            Debug.Log("Getting GetXML");
            SanGuoManager.instance.Init();
        }
    }
    //加载需要关卡序列号
    public Dictionary<int, SanGuoStruct.MapInfo> LoadMap(int mapid)
    {
        // Map id 0 yields null, not an empty dictionary, so callers must check for null.
        if (mapid == 0)
        {
            Debug.Log("mapid " + mapid);
            return null;
        }
        Debug.Log("mapid " + mapid);
        // Each child of "objects" is cast to XmlElement by the foreach below, so a comment or text
        // node among the children throws InvalidCastException.
        XmlNodeList List = ((XmlNode)datainfo).SelectSingleNode("objects").ChildNodes;
        XmlNode rootnode = ((XmlNode)datainfo).SelectSingleNode("objects");

        foreach (XmlElement element in List)
        {
            // Matches on attribute text, so an attribute written as "07" does not match map 7.
            if (element.GetAttribute("mapid") == mapid.ToString())
            {
                int i = 0;
                // The "rule" attribute is the total cell count; integer division by the fixed 16
                // gives row, so rule 160 gives row 10, and a rule below 16 gives row 0, which
                // makes the modulo and division below throw DivideByZeroException.
                int gggggg = GetInt(element.GetAttribute("rule"));
                line = 16;
                row = gggggg / line;
                listmap.Clear();
                //获取关卡地图路径
                string[] mapvs = element.GetAttribute("path").Split(',');
                //解析地图路径
                for (int j = 0; j < mapvs.Length; j++)
                {
                    // The "path" attribute is a comma list of tile indices, one per cell; an empty
                    // entry becomes 0 through GetInt.
                    int index = GetInt(mapvs[j]);

                    SanGuoStruct.MapInfo l = new SanGuoStruct.MapInfo();
                    l.key = j;
                    // Cells are laid out column by column with Y counting down from the top; with
                    // row 10, cell j = 23 gives X = 23 / 10 = 2 and Y = 10 − 3 − 1 = 6, and cell 0
                    // gives (0, 9).
                    l.X = j / row;
                    l.Y = row - j % row - 1;
                    l.index = index;
                    listmap.Add(l.key, l);
                }
                // Only the first element with a matching mapid is used.
                break;
            }
        }

        // When no element matches, listmap is returned exactly as the previous call left it, since
        // it is cleared only on a match.
        return listmap;
    }

    /// <summary>
    /// bool 是否使用之前添加的英雄
    /// </summary>
    /// <param name="mapid"></param>
    /// <param name="playerhaslist"></param>
    /// <returns></returns>
    public Dictionary<int, SanGuoStruct.PlayerInfo> LoadPlayer(int mapid, List<SanGuoStruct.PlayerInfo> playerhaslist)
    {
        // Map id 0 yields null without touching listplayer or select.
        if (mapid == 0)
        {
            return null;
        }

        XmlNodeList List = ((XmlNode)datainfo).SelectSingleNode("objects").ChildNodes;
        XmlNode rootnode = ((XmlNode)datainfo).SelectSingleNode("objects");

        // Collects slot positions from the map's "playerpos" child, in the order they are listed.
        List<int> poslist = new List<int>();

        foreach (XmlElement element in List)
        {
            if (element.GetAttribute("mapid") == mapid.ToString())
            {
                int i = 0;
                string[] mapvs = element.GetAttribute("rule").Split(';');
                // listplayer is cleared only when a matching map element exists; otherwise entries
                // from the previous call stay and the roster below is added on top of them.
                listplayer.Clear();
                foreach (XmlElement tempElement in ((XmlNode)element).ChildNodes)
                {
                    if (((XmlNode)tempElement).Name.Equals("playerinfo"))
                    {
                        SanGuoStruct.PlayerInfo l = new SanGuoStruct.PlayerInfo();
                        // Fixed units come straight from the map's "playerinfo" children and are
                        // keyed by their "key" attribute, so two units with the same key throw
                        // ArgumentException.
                        l.Postion = GetInt(tempElement.GetAttribute("key"));
                        l.ProfessionID = GetInt(tempElement.GetAttribute("ID"));
                        l.Type = GetInt(tempElement.GetAttribute("Type"));
                        l.hp = GetInt(tempElement.GetAttribute("hp"));
                        l.exp = GetInt(tempElement.GetAttribute("exp"));
                        l.InfoId = GetInt(tempElement.GetAttribute("InfoId"));
                        l.mode = GetInt(tempElement.GetAttribute("mode"));
                        l.master = GetInt(tempElement.GetAttribute("master"));
                        //从万里长征添加自定义装备
                        string equipdata = tempElement.GetAttribute("equiplist");
                        if (equipdata == string.Empty || equipdata == string.Empty)
                        {

                        }
                        else
                        {
                            SanGuoStruct.PlayerEquipList p = new SanGuoStruct.PlayerEquipList();
                            p = JsonUtility.FromJson<SanGuoStruct.PlayerEquipList>(equipdata);
                            l.equiplist = p.list;
                        }
                        // Units with Type 0 or a missing Type attribute, which GetInt turns into
                        // 0, are parsed but not placed.
                        if (l.Type != 0)
                        {
                            listplayer.Add(l.Postion, l);
                        }

                    }

                    if (((XmlNode)tempElement).Name.Equals("playerpos"))
                    {
                        string playerpos = tempElement.GetAttribute("playerpos");
                        string[] playerposlist = playerpos.Split(',');
                        for (int k = 0; k < playerposlist.Length; k++)
                        {
                            // int.Parse is used here instead of GetInt, so an empty entry such as
                            // the one left by a trailing comma throws FormatException.
                            poslist.Add(int.Parse(playerposlist[k]));
                        }
                    }
                }
                break;
            }
        }

        // With no roster from the caller, one is built from the "base1" element; the new list only
        // replaces the local parameter, whereas a non-empty caller list is modified in place by
        // the position loop below.
        if (playerhaslist == null || playerhaslist.Count == 0)
        {
            playerhaslist = new List<SanGuoStruct.PlayerInfo>();
            SanGuoStruct.MapBase mb = getMapBaseinfo(mapid);
            select = false;
            foreach (XmlElement element in List)
            {
                if (element.GetAttribute("PlayerListId") == "base1")
                {
                    // ChildNodes.Count counts every child node, not only "playerinfo" ones; with
                    // playercount 3 and five units under "base1", select becomes true.
                    if (mb.playercount < ((XmlNode)element).ChildNodes.Count)
                    {
                        select = true;
                    }
                    foreach (XmlElement tempElement in ((XmlNode)element).ChildNodes)
                    {

                        if (((XmlNode)tempElement).Name.Equals("playerinfo"))
                        {
                            SanGuoStruct.PlayerInfo l = new SanGuoStruct.PlayerInfo();
                            l.ProfessionID = GetInt(tempElement.GetAttribute("ID"));
                            l.Type = GetInt(tempElement.GetAttribute("Type"));
                            l.hp = GetInt(tempElement.GetAttribute("hp"));
                            l.exp = GetInt(tempElement.GetAttribute("exp"));
                            l.InfoId = GetInt(tempElement.GetAttribute("InfoId"));
                            l.mode = GetInt(tempElement.GetAttribute("mode"));
                            l.master = GetInt(tempElement.GetAttribute("master"));
                            // Default units get uuid 100, 101, 102 and so on, in the order they
                            // appear in the element.
                            l.uuid = 100 + playerhaslist.Count;
                            playerhaslist.Add(l);
                        }
                    }
                    break;
                }
            }
        }
        else
        {
        }
        // A count mismatch is only logged: the loop below indexes poslist by player index, so
        // fewer positions than players throws ArgumentOutOfRangeException, while extra positions
        // are simply left unused.
        if (playerhaslist.Count != poslist.Count)
        {
            Debug.Log(">>>位置数量和玩家数量对不上 >>>");
            Debug.Log(">>>" + playerhaslist.Count + ">>>" + poslist.Count);
        }
        Debug.Log(">>>" + playerhaslist.Count + ">>>" + poslist.Count);
        // The i-th player takes the i-th listed position, and the first player is always marked
        // master = 1; each element is read, changed and stored back at the same index.
        for (int i = 0; i < playerhaslist.Count; i++)
        {
            SanGuoStruct.PlayerInfo l = playerhaslist[i];
            l.Postion = poslist[i];
            if (i == 0)
            {
                l.master = 1;
            }
            playerhaslist[i] = l;
        }
        Debug.Log(">>>" + playerhaslist.Count + ">>>");
        // Roster units are added to the same dictionary as the fixed units, keyed by position, so
        // a roster position equal to a fixed unit's key, or a repeated position, throws
        // ArgumentException.
        for (int i = 0; i < playerhaslist.Count; i++)
        {
            SanGuoStruct.PlayerInfo l = playerhaslist[i];
            listplayer.Add(l.Postion, l);
        }
        // Returns the shared listplayer instance, which the next LoadPlayer call clears and
        // refills.
        return listplayer;
    }
    //取得技能
    public SanGuoStruct.Skill getskill(int id)
    {
        // Like most getters here, a missing id returns a freshly constructed default instance
        // rather than null, so callers cannot tell a missing row from an all-default one; only
        // equipment and items have a Check method for that.
        if (skilllist.ContainsKey(id))
        {
            return skilllist[id];
        }
        else
        {
            return new SanGuoStruct.Skill();
        }

    }
    //取得职业
    public SanGuoStruct.ProfessionInfo getprofession(int id)
    {
        if (professionlist.ContainsKey(id))
        {
            return professionlist[id];
        }
        else
        {
            return new SanGuoStruct.ProfessionInfo();
        }

    }

    /// <summary>
    /// True only when the profession exists and its basicpro equals the argument; an unknown id
    /// gives false.
    /// </summary>
    public bool CheckProfessionBasic(int id,int basicpro)
    {
        if (professionlist.ContainsKey(id))
        {
            if(professionlist[id].basicpro == basicpro)
            {
                return true;
            }            
        }
        return false;
    }
    //获取职业列表
    public List<int> getProfessionInfoInfoList(int  id)
    {
        // Collects the ids of every profession whose idleicon equals the argument, in dictionary
        // enumeration order; no match gives an empty list.
        List<int> playerlist = new List<int>();
        foreach (int key in professionlist.Keys)
        {
            SanGuoStruct.ProfessionInfo p = professionlist[key];
            if (p.idleicon == id)
            {
                playerlist.Add(p.id);
            }
        }
        return playerlist;
    }
    //获取 PlayerBaseInfo 列表
    public SanGuoStruct.PlayerBaseInfo getPlayerBaseInfo(int id)
    {
        if (playerbaselist.ContainsKey(id))
        {
            return playerbaselist[id];
        }
        else
        {
            return new SanGuoStruct.PlayerBaseInfo();
        }
    }
    //取得关卡信息
    public SanGuoStruct.MapBase getMapBaseinfo(int id)
    {
        // Looks up by the mapidx key used when the map table was filled.
        if (mapinfolist.ContainsKey(id))
        {
            return mapinfolist[id];
        }
        else
        {
            return new SanGuoStruct.MapBase();
        }

    }
    //取得活动信息
    public SanGuoStruct.MapBase getMapExtrainfo(int id)
    {
        if (mapextralist.ContainsKey(id))
        {
            return mapextralist[id];
        }
        else
        {
            return new SanGuoStruct.MapBase();
        }

    }

    public List<int> getMapExtraList()
    {
        // Builds a new list of the activity map keys on each call, so callers can change it
        // without touching the table.
        List<int> maplist = new List<int>();
        foreach (int key in mapextralist.Keys)
        {
            maplist.Add(key);
        }
        return maplist;
    }


    //取得剧情信息
    public Dictionary<int, SanGuoStruct.StoryBaseInfo> getStoryBaseinfo(int id)
    {
        // A hit returns the stored inner dictionary itself, so changes made by the caller alter
        // the table; a miss returns a new empty dictionary that is not stored.
        if (storylist.ContainsKey(id))
        {
            return storylist[id];
        }
        else
        {
            return new Dictionary<int, SanGuoStruct.StoryBaseInfo>();
        }

    }


    //取得关卡指定追加人物
    public List<SanGuoStruct.PlayerInfo > getAddPlayerinfo(int id)
    {
        // Unlike the other getters, a miss returns null; a hit returns the stored list, so changes
        // made by the caller persist.
        if (addplayerinfo.ContainsKey(id))
        {
            return addplayerinfo[id];
        }else
        {
            return null;
        }
        
    }

    //取得装备配表
    public SanGuoStruct.EquipItemInfo getEquipItemInfo(int id)
    {
        if (equiplist.ContainsKey(id))
        {
            return equiplist[id];
        }
        else
        {
            return new SanGuoStruct.EquipItemInfo();
        }
    }

    //查询装备表中是否有该条目
    public bool CheckEquipItemInfo(int id)
    {
        // Checks whether an id is present, which getEquipItemInfo alone cannot report.
        if (equiplist.ContainsKey(id))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    //取得道具配表
    public SanGuoStruct.ItemInfo getItemInfo(int id)
    {
        if (itemlist.ContainsKey(id))
        {
            return itemlist[id];
        }
        else
        {
            return new SanGuoStruct.ItemInfo();
        }
    }

    //查询道具表中是否有该条目
    public bool CheckItemInfo(int id)
    {
        if (itemlist.ContainsKey(id))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //获取道具表的ID列表
    public List<int> getItemInfoIds()
    {
        // Copies the item ids into a new list on each call.
        List<int> ilist = new List<int>();
        foreach (int key in itemlist.Keys)
        {
            ilist.Add(key);
        }
        return ilist;
    }
    //获取装备列表
    public List<SanGuoStruct.EquipItemInfo> getEquipItemInfoList()
    {
        // Copies each equipment row into a new list in dictionary enumeration order; for struct
        // rows, changes to the copies do not reach the table.
        List<SanGuoStruct.EquipItemInfo> ilist = new List<SanGuoStruct.EquipItemInfo>();
        foreach (int key in equiplist.Keys)
        {
            SanGuoStruct.EquipItemInfo p = equiplist[key];
            ilist.Add(p);
        }
        return ilist;
    }
    //获取主卡牌库信息
    public List<SanGuoStruct.LotteryMain> getLotteryMainList()
    {
        // Returns the internal list itself, so changes made by the caller are seen by every later
        // caller; the same holds for the sub pool below.
        return lotterymainlist;
    }
    //获取子卡牌库信息
    public List<SanGuoStruct.LotterySub> getLotterySubList()
    {
        return lotterysublist;
    }
    //获取装备列表
    public  List<int> getEquipItemInfoIds()
    {
        List<int> elist = new List<int>();
        foreach (int key in equiplist.Keys)
        {
            elist.Add(key);
        }
        return elist;
    }

    //获取版本列表
    public List<int> getVersionInfoIds()
    {
        List<int> elist = new List<int>();
        foreach (int key in versionlist.Keys)
        {
            elist.Add(key);
        }
        return elist;
    }
    //获取活动列表
    public List<int> getActivityInfoIds()
    {
        List<int> elist = new List<int>();
        foreach (int key in activitylist.Keys)
        {
            elist.Add(key);
        }
        return elist;
    }

    public SanGuoStruct.HelpInfo getHelpInfo(int id)
    {
        if (helplist.ContainsKey(id))
        {
            return helplist[id];
        }
        else
        {
            return new SanGuoStruct.HelpInfo();
        }
    }

    public SanGuoStruct.VersionInfo getVersionInfo(int id)
    {
        if (versionlist.ContainsKey(id))
        {
            return versionlist[id];
        }
        else
        {
            return new SanGuoStruct.VersionInfo();
        }
    }

    public SanGuoStruct.ActivityInfo getActivityInfo(int id)
    {
        if (activitylist.ContainsKey(id))
        {
            return activitylist[id];
        }
        else
        {
            return new SanGuoStruct.ActivityInfo();
        }
    }

    public SanGuoStruct.AlertInfo getAlertInfo(int id)
    {
        if (alertlist.ContainsKey(id))
        {
            // Logs the stored idx together with the requested id before returning the row.
            Debug.Log(alertlist[id].idx + " " + id);
            return alertlist[id];
        }
        else
        {
            return new SanGuoStruct.AlertInfo();
        }
    }

    public SanGuoStruct.CardInfo getCardInfo(int id)
    {
        if (cardlist.ContainsKey(id))
        {
            return cardlist[id];
        }
        else
        {
            return new SanGuoStruct.CardInfo();
        }
    }

    public SanGuoStruct.AdInfo getAdInfo(int id)
    {
        if (adlist.ContainsKey(id))
        {
            return adlist[id];
        }
        else
        {
            return new SanGuoStruct.AdInfo();
        }
    }

    //获取广告
    public List<int> getAdInfoIds()
    {
        List<int> list = new List<int>();
        foreach (int key in adlist.Keys)
        {
            list.Add(key);
        }
        return list;
    }
    public SanGuoStruct.GroupSelectInfo getGroupSelectInfo(int id)
    {
        if (grouplist.ContainsKey(id))
        {
            return grouplist[id];
        }
        else
        {
            return new SanGuoStruct.GroupSelectInfo();
        }
    }


    //获取组队选择列表
    public List<int> getGroupSelectInfoIds()
    {
        List<int> list = new List<int>();
        foreach (int key in grouplist.Keys)
        {
            list.Add(key);
        }
        return list;
    }

    private int GetInt(string value)
    {
        // Null and empty strings both give 0, so missing XML attributes read as 0; any other text
        // goes to int.Parse, which throws FormatException for text such as "1.5" and
        // OverflowException beyond the int range.
        if (value != null && !string.IsNullOrEmpty(value))
        {
            return int.Parse(value);
        }
        return 0;
    }

    public void Save()
    {

        // Writes the current document to path, which only LoadXml and LoadEditorXml set.
        datainfo.Save(path);

    }

    /// <summary>
    /// Loads the same tables in the same way as LoadSelfCSV, but always from SanGuoManager's
    /// resource manager, without logging, and it also stores the raw stage text under key 1; a
    /// second call throws at stage.Add because key 1 is already present.
    /// </summary>
    public void LoadCSV()
    {
        //天赋技能CSV文件
        string jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("stage");
        // Stored before the tables are parsed so that Init can build datainfo from it once this
        // method returns.
        stage.Add(1, jsonStr);
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("jineng");
        Version<SanGuoStruct.Skill> v = new Version<SanGuoStruct.Skill>();
        v = JsonUtility.FromJson<Version<SanGuoStruct.Skill>>(jsonStr);
        foreach (var item in v.Data)
        {
            skilllist.Add(item.id, item);
        }
        //职业表
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("zhiye");
        Version<SanGuoStruct.ProfessionInfo> v_p = new Version<SanGuoStruct.ProfessionInfo>();
        v_p = JsonUtility.FromJson<Version<SanGuoStruct.ProfessionInfo>>(jsonStr);
        foreach (var item in v_p.Data)
        {
            professionlist.Add(item.id, item);
        }

        //基础表
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("playerinfo");
        Version<SanGuoStruct.PlayerBaseInfo> v_pb = new Version<SanGuoStruct.PlayerBaseInfo>();
        v_pb = JsonUtility.FromJson<Version<SanGuoStruct.PlayerBaseInfo>>(jsonStr);
        foreach (var item in v_pb.Data)
        {
            playerbaselist.Add(item.id, item);
        }

        //故事需要展示
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("juqing");
        Version<SanGuoStruct.StoryBaseInfo> v_story = new Version<SanGuoStruct.StoryBaseInfo>();
        v_story = JsonUtility.FromJson<Version<SanGuoStruct.StoryBaseInfo>>(jsonStr);
        foreach (var item in v_story.Data)
        {
            if (storylist.ContainsKey(item.mapidx))
            {
                Dictionary<int, SanGuoStruct.StoryBaseInfo> sdic = storylist[item.mapidx];
                sdic.Add(item.mapid, item);
                storylist[item.mapidx] = sdic;

            }
            else
            {
                Dictionary<int, SanGuoStruct.StoryBaseInfo> sdic = new Dictionary<int, SanGuoStruct.StoryBaseInfo>();
                sdic.Add(item.mapid, item);
                storylist.Add(item.mapidx, sdic);
            }

        }

        //创建章节CSV文件
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("map");
        Version<SanGuoStruct.MapBase> v1 = new Version<SanGuoStruct.MapBase>();
        v1 = JsonUtility.FromJson<Version<SanGuoStruct.MapBase>>(jsonStr);
        foreach (var item in v1.Data)
        {
            mapinfolist.Add(item.mapidx, item);
        }

        //创建活动
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("mapextra");
        Version<SanGuoStruct.MapBase> v3 = new Version<SanGuoStruct.MapBase>();
        v3 = JsonUtility.FromJson<Version<SanGuoStruct.MapBase>>(jsonStr);
        foreach (var item in v3.Data)
        {
            mapextralist.Add(item.mapidx, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("addplayer");
        Version<SanGuoStruct.AddPlayerInfo> v4 = new Version<SanGuoStruct.AddPlayerInfo>();
        v4 = JsonUtility.FromJson<Version<SanGuoStruct.AddPlayerInfo>>(jsonStr);
        foreach (var item in v4.Data)
        {
            SanGuoStruct.PlayerInfo p = new SanGuoStruct.PlayerInfo();
            p.InfoId = item.id;
            p.ProfessionID = item.ProfessionID;
            p.exp = item.exp;
            if (addplayerinfo.ContainsKey(item.mapid))
            {
                List<SanGuoStruct.PlayerInfo> paddlist = addplayerinfo[item.mapid];
                paddlist.Add(p);
                addplayerinfo[item.mapid] = paddlist;
            }
            else
            {
                List<SanGuoStruct.PlayerInfo> paddlist = new List<SanGuoStruct.PlayerInfo>();
                paddlist.Add(p);
                addplayerinfo.Add(item.mapid, paddlist);
            }
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("equip");
        Version<SanGuoStruct.EquipItemInfo> v2 = new Version<SanGuoStruct.EquipItemInfo>();
        v2 = JsonUtility.FromJson<Version<SanGuoStruct.EquipItemInfo>>(jsonStr);
        foreach (var item in v2.Data)
        {
            equiplist.Add(item.id, item);
        }
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("item");
        Version<SanGuoStruct.ItemInfo> v_item = new Version<SanGuoStruct.ItemInfo>();
        v_item = JsonUtility.FromJson<Version<SanGuoStruct.ItemInfo>>(jsonStr);
        foreach (var item in v_item.Data)
        {
            itemlist.Add(item.id, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("version");
        Version<SanGuoStruct.VersionInfo> v_version = new Version<SanGuoStruct.VersionInfo>();
        v_version = JsonUtility.FromJson<Version<SanGuoStruct.VersionInfo>>(jsonStr);
        foreach (var item in v_version.Data)
        {
            versionlist.Add(item.version, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("help");
        Version<SanGuoStruct.HelpInfo> v_help = new Version<SanGuoStruct.HelpInfo>();
        v_help = JsonUtility.FromJson<Version<SanGuoStruct.HelpInfo>>(jsonStr);
        foreach (var item in v_help.Data)
        {
            helplist.Add(item.id, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("activity");
        Version<SanGuoStruct.ActivityInfo> v_active = new Version<SanGuoStruct.ActivityInfo>();
        v_active = JsonUtility.FromJson<Version<SanGuoStruct.ActivityInfo>>(jsonStr);
        foreach (var item in v_active.Data)
        {
            activitylist.Add(item.id, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("lotterymainpool");
        Version<SanGuoStruct.LotteryMain> v_lottery_main = new Version<SanGuoStruct.LotteryMain>();
        v_lottery_main = JsonUtility.FromJson<Version<SanGuoStruct.LotteryMain>>(jsonStr);
        foreach (var item in v_lottery_main.Data)
        {
            lotterymainlist.Add(item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("lotterysubpool");
        Version<SanGuoStruct.LotterySub> v_lottery_sub = new Version<SanGuoStruct.LotterySub>();
        v_lottery_sub = JsonUtility.FromJson<Version<SanGuoStruct.LotterySub>>(jsonStr);
        foreach (var item in v_lottery_sub.Data)
        {
            lotterysublist.Add(item);
        }
        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("alert");
        Version<SanGuoStruct.AlertInfo> v_alert = new Version<SanGuoStruct.AlertInfo>();
        v_alert = JsonUtility.FromJson<Version<SanGuoStruct.AlertInfo>>(jsonStr);
        foreach (var item in v_alert.Data)
        {
            alertlist.Add(item.idx, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("card");
        Version<SanGuoStruct.CardInfo> v_card = new Version<SanGuoStruct.CardInfo>();
        v_card = JsonUtility.FromJson<Version<SanGuoStruct.CardInfo>>(jsonStr);
        foreach (var item in v_card.Data)
        {
            cardlist.Add(item.id, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("ad");
        Version<SanGuoStruct.AdInfo> v_ad = new Version<SanGuoStruct.AdInfo>();
        v_ad = JsonUtility.FromJson<Version<SanGuoStruct.AdInfo>>(jsonStr);
        foreach (var item in v_ad.Data)
        {
            adlist.Add(item.id, item);
        }

        jsonStr = SanGuoManager.instance.resourcesMgr.GetConfig("groupselect");
        Version<SanGuoStruct.GroupSelectInfo> v_group = new Version<SanGuoStruct.GroupSelectInfo>();
        v_group = JsonUtility.FromJson<Version<SanGuoStruct.GroupSelectInfo>>(jsonStr);
        foreach (var item in v_group.Data)
        {
            grouplist.Add(item.grouptype, item);
        }
    }

    /// <summary>
    /// Builds the default roster from the "base1" element, as LoadPlayer does when it gets no list,
    /// but sets no positions and leaves select unchanged; with no "base1" element it returns an
    /// empty list.
    /// </summary>
    public List<SanGuoStruct.PlayerInfo> LoadBasePlayer()
    {
        XmlNodeList List = ((XmlNode)datainfo).SelectSingleNode("objects").ChildNodes;
        XmlNode rootnode = ((XmlNode)datainfo).SelectSingleNode("objects");
        List<SanGuoStruct.PlayerInfo> playerlist = new List<SanGuoStruct.PlayerInfo>();

        foreach (XmlElement element in List)
        {
            if (element.GetAttribute("PlayerListId") == "base1")
            {
                foreach (XmlElement tempElement in ((XmlNode)element).ChildNodes)
                {
                    if (((XmlNode)tempElement).Name.Equals("playerinfo"))
                    {
                        SanGuoStruct.PlayerInfo l = new SanGuoStruct.PlayerInfo();
                        l.ProfessionID = GetInt(tempElement.GetAttribute("ID"));
                        l.Type = GetInt(tempElement.GetAttribute("Type"));
                        l.hp = GetInt(tempElement.GetAttribute("hp"));
                        l.exp = GetInt(tempElement.GetAttribute("exp"));
                        l.InfoId = GetInt(tempElement.GetAttribute("InfoId"));
                        l.mode = GetInt(tempElement.GetAttribute("mode"));
                        l.master = GetInt(tempElement.GetAttribute("master"));
                        // Gives uuids 100, 101, 102 and so on by list position, matching the
                        // numbering in LoadPlayer.
                        l.uuid = 100 + playerlist.Count;
                        playerlist.Add(l);
                    }
                }
                // Only the first "base1" element is read.
                break;
            }
        }

        return playerlist;
    }

    /// <summary>
    /// Serializable wrapper matching the JSON top-level object with a "Data" array of rows and a
    /// "Name" string; JsonUtility cannot parse a bare top-level array, so every table is read
    /// through this shape.
    /// </summary>
    [System.Serializable]
    public class Version<T>
    {
        public List<T> Data;
        public string Name;
    }
}
