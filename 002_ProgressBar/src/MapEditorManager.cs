/*
 * Runs a tile-map editor for stage data kept in Resources/Config/stage.xml. Each map is a
 * column-major grid whose cells hold a sprite index into the maptile sprite list, and cells can
 * also hold units. Start loads the tile palette and the XML document. Palette clicks pick a
 * sprite, and grid clicks, or dragging with the left button held, paint cells, place units or pick
 * units. LoadMap fills listmap and listplayer from the XML entry named in inputtext and rebuilds
 * the grid and unit icons. UpdateMapinfo writes both dictionaries back into that entry and saves
 * the file.
 */
using UnityEngine;
using DG.Tweening;
using System.IO;
using System.Xml;
using UnityEngine.UI;
using System.Collections.Generic;
using static SanGuoStruct;
using LitJson;
using UnityEngine.EventSystems;


public class MapEditorManager : MonoBehaviour
{
    public static MapEditorManager instance;
    /// <summary>
    /// Holds a map id, its rule and its path as loose fields.
    /// </summary>
    public class Map 
    {
        public int mapid;
        public int rule;
        public string path;
    }

    /// <summary>
    /// One grid cell: key is its grid number, X its column, Y its height above BaseLocation in
    /// 40-unit steps, and index its sprite in the maptile list. Road is 1 for a cell marked as road
    /// and 0 otherwise.
    /// </summary>
    public class MapInfo
    {
        public int key;
        public int X;
        public int Y;
        public int index;
        public int type;
        public int road;

    }


    public bool mode = false;
    public Toggle CreatePlayer;
    public Toggle RemovePlayer;
    public Toggle SelectPlayer;
    public Toggle Scroll;
    public GameObject Prefab;
    public GameObject PlayerPrefab;
    public MapPlayerInfo playerinfo;
    public GameObject Floor;
    public GameObject[] Buttons;
    public InputField inputtext;
    public Transform FloorPosition;
    /// <summary>
    /// The number of grid columns; LoadMap sets it to 16.
    /// </summary>
    public int line;
    /// <summary>
    /// The number of cells per column; a cell's key is column * row + cell, so every
    /// key-to-position formula divides by this.
    /// </summary>
    public int row;
    public Vector2 BaseLocation;
    public Vector2 FloorBaseLocation;
    public Transform Position;
    public Transform PlayerPosition;
    /// <summary>
    /// Cells by key; LoadMap rebuilds it and UpdateMapinfo serialises it.
    /// </summary>
    private Dictionary<int, MapInfo> listmap = new Dictionary<int, MapInfo>();
    /// <summary>
    /// Units by cell key, so a cell holds at most one unit.
    /// </summary>
    private Dictionary<int, SanGuoStruct.PlayerInfo> listplayer = new Dictionary<int, SanGuoStruct.PlayerInfo>();
    string path = string.Empty;
    public Text text;
    SpriteScriptableObject floor;
    SpriteScriptableObject playericons;
    /// <summary>
    /// True only in frames where Update saw the left button held over UI, which lets OnButtonEnter
    /// paint while dragging.
    /// </summary>
    public bool change = false;
    public bool select = false;
    /// <summary>
    /// Set to 1 to mark entered cells as road (tinted red), or 2 to clear the mark (white); other
    /// values do nothing.
    /// </summary>
    public int road = 0;
    public ScrollRect mapscrollrect;
    /// <summary>
    /// The palette sprite index that clicks and drags paint with.
    /// </summary>
    int floorid = 0;
    /// <summary>
    /// 滚动框
    /// </summary>
    public RectTransform content;
    public RectTransform Mapcontent;
    public ResourcesMgr resourcesMgr;
    /// <summary>
    /// 地图数据显示
    /// </summary>
    public Text DataInfo;
    /// <summary>
    /// 批量转换地图：勾选后，启动时把地图1-19复制为20-76并保存
    /// </summary>
    public bool batchconvert = false;

    public SanGuoData gamedata;

    float autosave = 0;


    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The game data must be initialised before InitFloor and RefreshPlayer, and the XML
        // document before UpdateMapinfo.
        resourcesMgr = new ResourcesMgr();
        gamedata = new SanGuoData();
        gamedata.EditorInit();
        floor = Resources.Load<SpriteScriptableObject>("maptile");
        floor.Init();
        playericons = Resources.Load<SpriteScriptableObject>("Resourcesplayer");
        playericons.Init();
        InitFloor();
        LoadXml();
        // listmap is still empty here. If inputtext holds an id, an entry with an empty path is
        // written under it; if inputtext is empty, nothing is written.
        UpdateMapinfo();
        foreach (var item in Buttons)
        {
            // The button's GameObject name chooses the action in OnLoadClick.
            EventTriggerListener.Get(item).onClick = OnLoadClick;
           
        }
        EventTriggerListener.Get(Scroll.gameObject).onClick = OnToggleClick;
        //批量转换地图，只在勾选 batchconvert 时运行
        for (int i = 1; batchconvert && i < 20; i++)
        {
            // Map i is loaded, then stored under ids i+19, i+38 and i+57. For example, map 1
            // becomes 20, 39 and 58, and map 19 becomes 38, 57 and 76.
            inputtext.text = i + string.Empty;
            LoadMap();
            for (int j = 1; j <=3; j++)
            {
                inputtext.text = (i + j * 19) + string.Empty; 
                UpdateMapinfo();
            }
        }

    }

    /// <summary>
    /// Turns vertical scrolling of the map view on or off from the Scroll toggle.
    /// </summary>
    public void OnToggleClick(GameObject go)
    {
        Debug.Log(go.name + Scroll.isOn);
        mapscrollrect.vertical = Scroll.isOn;
    }

    public void OnLoadClick(GameObject go)
    {
        Debug.Log(go.name + inputtext.text);
        // The names load, save, create and data each run one action, and road does nothing.
        switch (go.name)
        {
            case "load":
                LoadMap();
                break;
            case "save":
                UpdateMapinfo();
                break;
            case "create":
                CreatBgMap();
                break;
            case "data":
                DataLoad();
                break;
            case "road":
                
                break;
        }

    }
    /// <summary>
    /// 读取地图数据
    /// </summary>
    public void DataLoad()
    {
        // Expects lines of "index;X;Y"; a line with fewer fields or non-numeric fields throws.
        // Empty lines are skipped, and the shown map's tiles are replaced.
        string[] a = DataInfo.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        XmlNodeList xmllist = datainfo.SelectSingleNode("objects").ChildNodes;
        XmlNode root = datainfo.SelectSingleNode("objects");
        listmap.Clear();
        if (Position.childCount != 0)
        {
            Transform[] clist = Position.gameObject.GetComponentsInChildren<Transform>();
            foreach (var item in clist)
            {
                if (item != Position)
                {
                    Destroy(item.gameObject);
                }
            }
        }


        // Keys are given in line order from 0, so the key does not follow the X/Y formula used by
        // LoadMap and OnButtonClick.
        int b = 0;
        foreach (var item in a)
        {
            MapInfo mapinfo = new MapInfo();
            mapinfo.key = b;

            string[] c = item.Split(';');
            mapinfo.X = int.Parse(c[1]);
            mapinfo.Y = int.Parse(c[2]);
            mapinfo.index = int.Parse(c[0]);
            listmap.Add(mapinfo.key, mapinfo);
            b++;
        }

        foreach (var item in listmap.Keys)
        {
            GameObject go = Instantiate<GameObject>(Prefab, Position);
            MapInfo mapin = listmap[item];
            // Each cell is placed from its own X and Y, 40 units apart.
            go.transform.localPosition = new Vector3(BaseLocation.x + mapin.X * 40, BaseLocation.y + mapin.Y * 40, 0);
            go.name = mapin.key + string.Empty;
            go.GetComponent<Image>().sprite = floor.list[mapin.index];
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
            EventTriggerListener.Get(go.gameObject).onEnter = OnButtonEnter;
        }
    }

    /// <summary>
    /// 地图底图初始化
    /// </summary>
    public void InitFloor()
    {
       // Local counter for palette rows, distinct from the row field; it stays 1 for an empty
       // sprite list.
       int row = 1; 
        for (int i = 0; i < floor.list.Count; i++)
        {
            GameObject go = Instantiate<GameObject>(Prefab, FloorPosition);
            
            // The palette is 7 tiles wide with 90-unit spacing, anchored top-left. Tile 9 sits in
            // column 2 of row 1 (both 0-based).
            int count = i % 7;
            int ccount = i / 7;
            row = ccount +1;
            go.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            go.transform.localPosition = new Vector3(FloorBaseLocation.x + count * 90, FloorBaseLocation.y - ccount * 90, 0);
            go.GetComponent<Image>().sprite = floor.list[i];
            go.GetComponent<Button>().onClick.RemoveAllListeners();
            go.transform.localScale = Vector3.one * 2;
            go.name = i + string.Empty;
            // go is declared inside the loop, so each listener reports its own tile, whose name is
            // its sprite index.
            go.GetComponent<Button>().onClick.AddListener(() => { OnFloorClick(go.gameObject); });
        }
        // The content height fits the rows in use, e.g. 15 sprites need 3 rows, giving 270.
        content.sizeDelta = new Vector2(content.rect.width, row * 90);


    }

    /// <summary>
    /// Builds a new grid of line columns with row cells each, keyed and placed as LoadMap does, in
    /// place of the shown map and its units.
    /// </summary>
    public void CreatBgMap()
    {
        listmap.Clear();
        listplayer.Clear();
        if (Position.childCount != 0)
        {
            // GetComponentsInChildren also returns the parent's own Transform, so the check skips
            // Position.
            Transform[] clist = Position.gameObject.GetComponentsInChildren<Transform>();
            foreach (var item in clist)
            {
                if (item != Position)
                {
                    Destroy(item.gameObject);
                }
            }
        }
        // listplayer has been cleared, so this only removes the old unit icons.
        RefreshPlayer();
       
        int count = 0;
        for(int i=0;i<line;i++)
        {
            for(int j=0;j<row;j++)
            {
                GameObject go = Instantiate<GameObject>(Prefab,Position);
                // Key = i * row + j, so with row 12 the key 13 is column 1, cell 1, drawn at
                // height 11. New cells keep index 0 and the prefab's sprite.
                go.transform.localPosition = new Vector3(BaseLocation.x+ i*40, BaseLocation.y+(row-j)*40, 0);
                MapInfo mapinfo = new MapInfo();
                mapinfo.key = count;
                mapinfo.X = i;
                mapinfo.Y = row - j;
                listmap.Add(count, mapinfo);
                go.name = count+string.Empty;
                
                EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
                EventTriggerListener.Get(go.gameObject).onEnter = OnButtonEnter;
                count++;
            }
        }
    }

    /// <summary>
    /// 改为鼠标状态下光标移动时切换贴图
    /// </summary>
    /// <param name="go"></param>
    public void OnButtonEnter(GameObject go)
    {
        if (change)
        {
            Debug.Log("mouse enter");
            // The sprite follows the current palette choice and is recorded in the cell so
            // UpdateMapinfo saves it.
            go.GetComponent<Image>().sprite = floor.list[floorid];
            int key = int.Parse(go.name);
            listmap[key].index = floorid;
        }
        if (road == 1)
        {
            int key = int.Parse(go.name);
            listmap[key].road = 1;
            go.GetComponent<Image>().color = Color.red;
        }else if(road == 2)
        {
            int key = int.Parse(go.name);
            listmap[key].road = 0;
            go.GetComponent<Image>().color = Color.white;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (change)
        {
            Debug.Log("mouse enter");
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {

        Debug.Log("mouse exit");
    }

    /// <summary>
    /// Destroys every unit icon and builds one per entry in listplayer. A Type 1 unit uses the
    /// enemy_ icon of its profession and any other type the player_ icon; if that sprite name is
    /// missing, the prefab's sprite stays.
    /// </summary>
    public void RefreshPlayer()
    {

        if (PlayerPosition.childCount != 0)
        {
            Transform[] clist = PlayerPosition.gameObject.GetComponentsInChildren<Transform>();
            foreach (var item in clist)
            {
                if (item != PlayerPosition)
                {
                    Destroy(item.gameObject);
                }
            }
        }
 
        foreach (var item in listplayer.Keys)
        {
            GameObject go = Instantiate(PlayerPrefab, PlayerPosition);
 
            SanGuoStruct.PlayerInfo info = listplayer[item];
            ProfessionInfo professioninfo = gamedata.getprofession(info.ProfessionID);
            if (info.Type == 1)
            {
                string name = "enemy_" + professioninfo.mapicon;
                if (playericons.nameSpriteDir.ContainsKey(name))
                {
                    go.GetComponent<Image>().sprite = playericons.nameSpriteDir[name];
                }
            }
            else
            {
                string name = "player_" + professioninfo.mapicon;
                if (playericons.nameSpriteDir.ContainsKey(name))
                {
                    go.GetComponent<Image>().sprite = playericons.nameSpriteDir[name];
                }
            }
            // Uses the same 40-unit grid as the cells, so an icon lands on its cell.
            go.transform.localPosition = new Vector3(BaseLocation.x + info.X * 40, BaseLocation.y + info.Y * 40, 0);
        }
    }

    public void OnButtonClick(GameObject go)
    {

        int key = int.Parse(go.name);
        // The toggles are checked in a fixed order: create, select, remove, then the select flag
        // (set with Q), then painting.
        if (CreatePlayer.isOn)
        {
            SanGuoStruct.PlayerInfo p = new SanGuoStruct.PlayerInfo();
            p.Postion = key;
            p.ProfessionID = playerinfo.playerinfo.ProfessionID;
            // X and Y come from the key in the same way as in LoadMap, e.g. key 25 with row 12
            // gives X 2, Y 11.
            p.X = key / row;
            p.Y = row - key % row;
            p.Type = playerinfo.playerinfo.Type;

            if (listplayer.ContainsKey(key))
            {
                // A unit placed on an occupied cell replaces the one already there.
                listplayer[p.Postion] = p;
            }
            else
            {
                listplayer.Add(p.Postion, p);
            }
            RefreshPlayer();
        }
        else if (SelectPlayer.isOn)
        {
            if (listplayer.ContainsKey(key))
            {
                // Loads the unit into the info panel; the periodic write-back in Update later
                // stores the panel's values under the unit's key.
                playerinfo.playerinfo = listplayer[key];
                playerinfo.Refresh();
            }
        }
        else if (RemovePlayer.isOn)
        {
            if (listplayer.ContainsKey(key))
            {
                listplayer.Remove(key);
            }
            RefreshPlayer();
        }
        else if (select)
        {
            floorid = listmap[key].index;
        }
        else
        {
            listmap[key].index = floorid;
            go.GetComponent<Image>().sprite = floor.list[floorid];
        }
    }

    public void OnFloorClick(GameObject go)
    {

        Debug.Log(go.name);
        // Palette tiles are named by sprite index, so the name is the index.
        floorid = int.Parse(go.name);
    }



    void Update()
    {
        // Cleared each frame and set again below only while the left button is held over UI.
        change = false;

        autosave += Time.deltaTime;
        if(Input.GetKeyDown(KeyCode.Q))
        {
            // Nothing in this class sets select back to false, so after Q, grid clicks pick a
            // sprite instead of painting.
            select = true;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            mapscrollrect.vertical = !mapscrollrect.vertical;
        }
        //刷新人物头像显示
        if(Input.GetKeyDown(KeyCode.R))
        {
            // Icons are rebuilt before the panel's unit is copied back, so the copied values show
            // on the next refresh.
            RefreshPlayer();
            if (listplayer.ContainsKey(playerinfo.playerinfo.Postion))
            {
                listplayer[playerinfo.playerinfo.Postion] = playerinfo.playerinfo;
            }
        }
        //  要求被击中的元素是UI上的元素，而不是层上的，也不是UI上的canvas元素
        if (Input.GetMouseButton(0))
        {

          
            if (EventSystem.current.IsPointerOverGameObject())
            {
                change = true;
                text.text = "当前触摸在UI " + EventSystem.current.gameObject.name + " 上";
               
            }
            else
            {

                text.text = "当前没有触摸在UI上";
               
            }
        }
        else if (Input.GetMouseButtonDown(1))//判断鼠标右键
        {
            Debug.Log("鼠标右键按下");
        }

        if (Input.GetAxis("Mouse ScrollWheel") != 0)//当前鼠标滚轮有滚动
        {
            Debug.Log(Input.GetAxis("Mouse ScrollWheel"));
        }
    
        // About once a second, the panel's unit is copied into listplayer if its key exists; this
        // changes memory only, not the file.
        if(autosave > 1)
        {
            if (listplayer.ContainsKey(playerinfo.playerinfo.Postion))
            {
                listplayer[playerinfo.playerinfo.Postion] = playerinfo.playerinfo;
            }
            autosave = 0;
        }
    }

    public XmlDocument datainfo;
    public void LoadXml()
    {
        datainfo = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        datainfo.XmlResolver = null;
        path = Application.dataPath + "/Resources/Config/stage.xml";
        datainfo.Load(path);
    }

    public void Save()
    {
        // Overwrites the whole file as UTF-8 without a byte-order mark.
        StreamWriter streamWriter = new StreamWriter(Application.dataPath + "/Resources/Config/stage.xml", false, new System.Text.UTF8Encoding(false));//除去头部的uft-8标识
        datainfo.Save(streamWriter);
        streamWriter.Close();
    }

    public void LoadMap()
    {
        // Both dictionaries and all cell and unit objects are cleared before the id is checked, so
        // an empty id leaves a blank map.
        listplayer.Clear();
        listmap.Clear();

        if (Position.childCount != 0)
        {
            Transform[] clist = Position.gameObject.GetComponentsInChildren<Transform>();
            foreach (var item in clist)
            {
                if (item != Position)
                {
                    Destroy(item.gameObject);
                }
            }
        }

        if (PlayerPosition.childCount != 0)
        {
            Transform[] clist = PlayerPosition.gameObject.GetComponentsInChildren<Transform>();
            foreach (var item in clist)
            {
                if (item != PlayerPosition)
                {
                    Destroy(item.gameObject);
                }
            }
        }

        
        if (inputtext.text == string.Empty)
        {
            return;
        }

        XmlNodeList xmllist = datainfo.SelectSingleNode("objects").ChildNodes;
        XmlNode root = datainfo.SelectSingleNode("objects");
        foreach (XmlElement l in xmllist)
        {
            if (l.GetAttribute("mapid") == inputtext.text)
            {
                int cmodel = 0;
                // The rule is the cell count, and columns are fixed at 16. For example, rule 192
                // gives row 12, and path entry 13 becomes X 1, Y 11.
                int crule = int.Parse(l.GetAttribute("rule"));
                line = 16;
                row = crule / line;
                listmap.Clear();
                // Path is a comma-separated list of sprite indices, one per cell in key order; a
                // non-numeric entry throws.
                string[] classes = l.GetAttribute("path").Split(',');

                for (int h = 0; h < classes.Length; h++)
                {
                    int a = int.Parse(classes[h]);
                    MapInfo mapinfo = new MapInfo();
                    mapinfo.key = h;
                    mapinfo.X = h / row;
                    mapinfo.Y = row - h % row;
                    mapinfo.index = a;
                    listmap.Add(mapinfo.key, mapinfo);
                }
                foreach (XmlElement item in l.ChildNodes)
                {
                    if (item.Name.Equals("playerinfo"))
                    {
                        SanGuoStruct.PlayerInfo p = new SanGuoStruct.PlayerInfo();
                        // Every listed attribute must be present and numeric, or int.Parse throws.
                        p.Postion = int.Parse(item.GetAttribute("key"));
                        p.ProfessionID = int.Parse(item.GetAttribute("ID"));
                        p.Type = int.Parse(item.GetAttribute("Type"));
                        p.hp = int.Parse(item.GetAttribute("hp"));
                        p.exp = int.Parse(item.GetAttribute("exp"));
                        p.InfoId = int.Parse(item.GetAttribute("InfoId"));
                        p.mode = int.Parse(item.GetAttribute("mode"));
                        p.master = int.Parse(item.GetAttribute("master"));
                        string eqlist = item.GetAttribute("equiplist");
                        if(eqlist != string.Empty)
                        {
                             
                            PlayerEquipList eqiplist = new PlayerEquipList();
                            // The equipment is stored as JSON of a PlayerEquipList; an empty
                            // attribute leaves equiplist unset.
                            eqiplist = JsonUtility.FromJson<PlayerEquipList>(eqlist);
                            p.equiplist = eqiplist.list;

                        }
                        p.X = p.Postion / row;
                        p.Y = row - p.Postion % row;

                        
                       
                        // Two units with the same key make Add throw.
                        listplayer.Add(p.Postion, p);
                    }
                }
                break;
            }
        }
        // If no entry matches, row keeps its previous value and no cells are built.
        Mapcontent.sizeDelta = new Vector2(content.rect.width, row * 40);
        foreach (var item in listmap.Keys)
        {
            GameObject go = Instantiate<GameObject>(Prefab, Position);
            MapInfo mapin = listmap[item];
            go.transform.localPosition = new Vector3(BaseLocation.x + mapin.X * 40, BaseLocation.y + mapin.Y * 40, 0);
            go.name = mapin.key + string.Empty;
            go.GetComponent<Image>().sprite = floor.list[mapin.index];
            // Tiles whose sprite name does not contain road are tinted red.
            if (!go.GetComponent<Image>().sprite.name.Contains(("road")))
            {
                go.GetComponent<Image>().color = Color.red;
            }
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
            EventTriggerListener.Get(go.gameObject).onEnter = OnButtonEnter;
        }
        RefreshPlayer();
    }
    /// <summary>
    /// Writes the current grid and units into the stage entry named by inputtext and saves the
    /// file; an empty id does nothing.
    /// </summary>
    public void UpdateMapinfo()
    {

        if (inputtext.text == string.Empty)
        {
            return;
        }

        XmlNodeList xmllist = datainfo.SelectSingleNode("objects").ChildNodes;
        XmlNode root = datainfo.SelectSingleNode("objects");
        bool cismap = true;
        int count = 0;
        Debug.Log(count);
        foreach (XmlElement item in xmllist)
        {
            if (item.GetAttribute("mapid") == inputtext.text)
            {
                // Clears the entry's attributes and children, so everything is rewritten from the
                // dictionaries.
                item.RemoveAll();
                item.SetAttribute("mapid", inputtext.text);
                
                // LoadMap divides this by 16 to get row, so a grid reloads with the same row count
                // only when line is 16.
                item.SetAttribute("rule", (line * row) + string.Empty);
                string bancord = string.Empty;

                foreach (var a in listmap.Keys)
                {
                    MapInfo mapinfo = listmap[a];
                    // Indices are written in the order listmap enumerates them, and LoadMap reads
                    // them back by position as keys 0, 1, 2 and so on.
                    bancord += mapinfo.index + ",";
                }
                //playerpos 节点
                XmlElement playerposlsit = datainfo.CreateElement("playerpos");
                //playerpos 文本
                string playerpos = string.Empty;
                //说明该地图有player存在
                if (listplayer != null && listplayer.Count > 0)
                {
                    foreach (var a in listplayer.Keys)
                    {
                        SanGuoStruct.PlayerInfo playerinfo = listplayer[a];
                        if (playerinfo.Type == 0)
                        {
                            // Only Type 0 units are listed in playerpos, as a comma-separated list
                            // of cell keys.
                            playerpos += playerinfo.Postion + ",";
                        }
                    }
                    playerpos = playerpos.TrimEnd(',');
                    playerposlsit.SetAttribute("playerpos", playerpos + string.Empty);
                    item.AppendChild(playerposlsit);
                }
                //保存playerinfo
                foreach (var a in listplayer.Keys)
                {
                    SanGuoStruct.PlayerInfo playerinfo = listplayer[a];
                    XmlElement currentinfo = datainfo.CreateElement("playerinfo");
                    currentinfo.SetAttribute("key", playerinfo.Postion + string.Empty);
                    currentinfo.SetAttribute("ID", playerinfo.ProfessionID + string.Empty);
                    currentinfo.SetAttribute("Type", playerinfo.Type + string.Empty);
                    currentinfo.SetAttribute("hp", playerinfo.hp + string.Empty);
                    currentinfo.SetAttribute("exp", playerinfo.exp + string.Empty);
                    currentinfo.SetAttribute("InfoId", playerinfo.InfoId + string.Empty);
                    currentinfo.SetAttribute("mode", playerinfo.mode + string.Empty);
                    currentinfo.SetAttribute("master", playerinfo.master + string.Empty);
                    //保存装备信息
                    PlayerEquipList  eqialist = new PlayerEquipList();
                    eqialist.list = playerinfo.equiplist;
                    string iquiplist = JsonUtility.ToJson(eqialist);
                    currentinfo.SetAttribute("equiplist",   iquiplist + string.Empty);
                    item.AppendChild(currentinfo);
                }
                item.SetAttribute("path", bancord.TrimEnd(','));
                cismap = false;
                break;
            }
        }

        // A new map entry is appended, then written in full (tiles and units) as an existing one.
        if (cismap)
        {
            XmlElement m = datainfo.CreateElement("map");
            m.SetAttribute("mapid", inputtext.text);
            m.SetAttribute("rule", (line * row) + string.Empty);
            string cpath = string.Empty;
            foreach (var a in listmap.Keys)
            {
                MapInfo mapinfo = listmap[a];
                cpath += mapinfo.index + ",";
            }
            m.SetAttribute("path", cpath.TrimEnd(','));
            root.AppendChild(m);
            // The second pass finds the new entry, fills in units and saves, so the file is
            // written only from the branch that finds an entry.
            UpdateMapinfo();
            return;
        }
        Save();
    }
    /// <summary>
    /// Null or empty text gives 0; other text must be an integer, or int.Parse throws.
    /// </summary>
    int GetInt(string value)
    {
        if (value == null || string.IsNullOrEmpty(value))
        {
            return 0;
        }
        return int.Parse(value);
    }

}
