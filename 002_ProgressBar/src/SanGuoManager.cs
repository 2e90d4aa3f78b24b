/*
 * Runs the whole game from a single scene-level singleton. Awake starts every subsystem and
 * requests the resource list over HTTP, and loadingSuccessFun then loads game data and checks the
 * version and activity notices. A battle is built by CheckPlayerCount, LoadingMap and CreateMap:
 * FloorManager tiles go into the Nodelist grid, and PlayerInfo units are split into player, enemy
 * and friend lists. Clicks run a flood search (FindPath) into listopen and mark move and attack
 * tiles, and CheckClear resets that search state. Turns cycle Player, Friend, Enemy through
 * ShowTurnBG and HideTurnBG, which re-enter CheckPlayer, CheckFriend or CheckEnemy to start one
 * unit at a time. PlayerPrefs helpers and form-posting coroutines hold the local save and the
 * server calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using DG.Tweening;

public class SanGuoManager : MonoBehaviour
{
    #region 临时变量
    #region version
    /// <summary>
    /// Serializable wrapper for the resource list response, so JsonUtility can read it; the JSON
    /// array must sit under a key named resourceslist because JsonUtility only accepts an object at
    /// the root.
    /// </summary>
    [Serializable]
    public class Version<T>
    {
        public List<T> resourceslist;
    }
    /// <summary>
    /// One resource list entry; GetResourceList turns its name and ver into a LoadingInfo.
    /// </summary>
    [Serializable]
    public class Item
    {
        public int idx;
        public string name;
        public int type;
        public int ver;
    }
    #endregion
    /// <summary>
    /// Index 0 and index 1 are always switched as a pair here: 0 is shown and 1 hidden whenever
    /// play leaves a battle.
    /// </summary>
    public GameObject[] Panels;
    public enum GameType
    {
        Normal,
        EndLess
    }
    /// <summary>
    /// Turns run Player, then Friend, then Enemy, then Player again; CheckPlayer, CheckFriend and
    /// CheckEnemy each move to the next value once every unit of their side is in the End state.
    /// </summary>
    public enum TurnState
    {
        Player,
        Friend,
        Enemy
    }
    /// <summary>
    /// Both click handlers return at once unless this is Player, so input is ignored during friend
    /// and enemy turns.
    /// </summary>
    public TurnState GameTurnType;
    public Image TurnImage; //遮罩
    public Image TurnIcon;  //图标
    public Text TurnText;   //文字
    /// <summary>
    /// Grid origin: the tile at (X, Y) is placed at MapStartPos plus 40 units per step on each
    /// axis.
    /// </summary>
    public Vector3 MapStartPos;
    public SanGuoData gamedata;
    public SanGuoProfessionManager gamepro;
    public int[] hard = new int[] { 0, 12, 25 };

    /// <summary>
    /// When this is 2, enemies built by CreateMap get PlayerMoveMode 1; CheckEnd stores hardtype +
    /// 1 as the difficulty reached on a cleared map.
    /// </summary>
    public int hardtype = 2;
    public int mapid = 1;
    /// <summary>
    /// Non-zero means the next click on an attack-marked unit casts this skill instead of a normal
    /// attack; LookSkillPath sets it and selecting an own unit resets it to 0.
    /// </summary>
    public int selectSkill;
    /// <summary>
    /// Grid size copied from gamedata in CreateMap; every bounds check here requires 0 &lt;= X &lt;
    /// line and 0 &lt;= Y &lt; row.
    /// </summary>
    private int line;
    private int row;
    /// <summary>
    /// The search origin and budgets that getNeibourhood and ShowPath read; they must be set before
    /// FindPath or ShowPath runs.
    /// </summary>
    private int startposx;
    private int startposy;
    private int distance;
    private int atkrange;
    private int findcount;
    /// <summary>
    /// While true, HideTurnBG does nothing; it is set during turn banner animations and after a
    /// battle ends.
    /// </summary>
    public bool locked;
    /// <summary>
    /// Set when the player side has no units left; CheckPlayerCount clears it at the start of the
    /// next battle.
    /// </summary>
    public bool finish;
    public GameObject Prefab;
    public GameObject PlayerPrefab;
    public Transform Position;
    public RectTransform Content;
    /// <summary>
    /// Tiles indexed [X, Y]; only the cells named in the loaded map data receive a FloorManager.
    /// </summary>
    public FloorManager[,] Nodelist;
    /// <summary>
    /// Tile of the unit selected through OnButtonClick; that handler moves or attacks from it.
    /// </summary>
    public FloorManager lastmanager;
    public PlayerInfo SelectPlayerinfo;
    private List<PlayerInfo> Playerlist = new List<PlayerInfo>();
    private List<PlayerInfo> EnemyList = new List<PlayerInfo>();
    private List<PlayerInfo> FriendList = new List<PlayerInfo>();
    /// <summary>
    /// Units waiting to show a damage popup; while it is not empty, HideTurnBG shows those popups
    /// instead of continuing the turn.
    /// </summary>
    private List<PlayerInfo> DamageList = new List<PlayerInfo>();
    /// <summary>
    /// Map tiles and units of the current battle keyed by tile key; CreateMap refills both from
    /// gamedata.
    /// </summary>
    private Dictionary<int, SanGuoStruct.MapInfo> listmap = new Dictionary<int, SanGuoStruct.MapInfo>();
    private Dictionary<int, SanGuoStruct.PlayerInfo> listplayer = new Dictionary<int, SanGuoStruct.PlayerInfo>();
    /// <summary>
    /// Tiles reachable in the current search; FindPath also treats membership as visited, so
    /// CheckClear must empty it before a new search.
    /// </summary>
    public List<FloorManager> listopen = new List<FloorManager>();
    /// <summary>
    /// Tiles from listopen where an opposing unit would be in range, filled by AutoMove and picked
    /// from by MoverRandom.
    /// </summary>
    public List<FloorManager> autolist = new List<FloorManager>();

    /// <summary>
    /// Assigned at the top of Awake; the methods here reach other managers through it.
    /// </summary>
    public static SanGuoManager instance;
    public HeadManager playerhead;
    public HeadManager enemyhead;
    public SkillManager skillmanager;
    public SanGuoResources gameresource;
    public GameObject Mapname;
    public Text MapNameText;
    public LoadingManager loadingManager;
    public SanGuoGameSetting gamesetting;
    public SanGuoSelectManager gameselect;
    public SanGuoPlayerManager playermanager;
    public SelectPlayerManager selectplayermanager;
    public TipManager tipmanager;
    public SanGuoFigntManager fightManager;
    SanGuoPathManager sanguopathmanager;
    public KnightManager knightManager;
    public GameType gameType;
    public int turn;
    public GameObject restart;
    public GameObject restartbtn;
    public AudioSource audio;
    public AudioClip[] audioClips;
    public SanguoOptionManager sanguoOptionManager;
    public PlayerGameResultManager playerGameResultManager;
    public LoadingMgr loadingMgr;
    public ResourcesMgr resourcesMgr;
    public TraceMgr traceMgr;
    public PlayerMoneyManager playerMoneyManager;
    public MainCityManager mainCityManager;
    public AlertManager alertManager;
    public NetMgr netMgr;
    public DataMgr dataMgr;
    #endregion

    /// <summary>
    /// Static so they are shared across scripts; Awake creates both and Update calls cmd.Run each
    /// frame.
    /// </summary>
    public static CommandMgr cmd;
    public static NetCallbackMgr netCallback;
    public DataNet dataNet;
    public AndroidJavaClass jc;
    public AndroidJavaObject jo;
    public GameObject NetNotify;
    public ProfessionIntroduceManager professionIntroduceManager;
    /// <summary>
    /// The order of calls matters: dataNet must exist before the two StartCoroutine calls, because
    /// a coroutine runs up to its first yield at once and these read dataNet.loginIP when they
    /// build their URLs.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // Shows the NetNotify object when the device reports no connection at all, and hides it
        // otherwise.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NetNotify.SetActive(true);
            Debug.Log("网络链接失效");
        }
        else
        {
            NetNotify.SetActive(false);
            Debug.Log("有网");
        }
        // The result is discarded here; the call only logs the kind of connection.
        IsNetworkReachability();
        gameresource.Init();
        gameselect.Init();
        playermanager.Init();
        selectplayermanager.Init();
        loadingMgr.Init(traceMgr, LoadingDef.VIDEO_TYPE.URL);

        playerMoneyManager.Init();
        dataMgr = new DataMgr();
        dataMgr.Init();
        dataNet = new DataNet();
        resourcesMgr = new ResourcesMgr();
        resourcesMgr.Init(traceMgr, LoadingDef.VIDEO_TYPE.URL);
        // On success this queues downloads into loadingMgr, which later calls loadingSuccessFun;
        // on error it runs gamedata.Init2 and the same follow-up checks directly.
        StartCoroutine(GetResourceList());
        mainCityManager.Init();
        sanguoOptionManager.Init();
        // Resets any speed-up left from a battle; CreateMap raises it to 2 when the speed setting
        // is on.
        Time.timeScale = 1;
        playerGameResultManager.Init();
        StartCoroutine(GetAccountOpen());
        professionIntroduceManager.Init();
        // A stored value of 0 counts as missing, because PlayerPrefsGetInt returns 0 for an absent
        // key, so the field default of 101 then stays.
        if (PlayerPrefsGetInt("version") != 0)
        {
            version = PlayerPrefsGetInt("version");
        }

        alertManager.Init();
        netMgr.Init();
        loadingManager.Init();
        netCallback = new NetCallbackMgr();
        netCallback.Init();
        // The CommandMgr is added as a component on this object; it is run from Update, not from
        // its own update loop.
        cmd = gameObject.AddComponent<CommandMgr>();
        cmd.Init();
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // This is set in the same Awake call, while the resource list request has not yet
        // returned, so it is in place before loadingMgr can start loading.
        loadingMgr.loadingSuccessFun = loadingSuccessFun;
        UpdateMusic();
        ChangeScreen();
    }

    /// <summary>  
    /// 是否有可用的网络连接，包括移动网络和WIFI
    /// </summary> 
    /// <returns>能联网返回true,反之false</returns>
    public bool IsNetworkReachability()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                Debug.Log("当前使用的是：WiFi，请放心更新！");
                return true;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                Debug.Log("当前使用的是移动网络，是否继续更新？");
                return true;
            default:
                Debug.Log("当前没有联网，请您先联网后再进行操作！");
                return false;
        }
    }

    /// <summary>
    /// Switches the canvas scaler between width and height matching by comparing the screen's
    /// height/width against 1140/640 = 1.78125. Example: a 1080x2340 screen gives 2.1667, match =
    /// 0.82 &lt;= 1, so width is matched. A 1536x2048 screen gives 1.333, match = 1.336, so height
    /// is matched.
    /// </summary>
    void ChangeScreen()
    {
        CanvasScaler _canvasScaler = GetComponent<CanvasScaler>();
        float ratio = (float)Screen.height / (float)Screen.width;
        float constRatio = (float)1140 / (float)640;
        float matchValue1 = 0.0f;

        Debug.Log("Screen " + Screen.width + " " + Screen.height + " " + constRatio/ratio);
        matchValue1 = constRatio / ratio;
        if (matchValue1 <= 1)
        {
            _canvasScaler.matchWidthOrHeight = 0f;
        }
        else
        {
            _canvasScaler.matchWidthOrHeight = 1f;
        }
    }

    /// <summary>
    /// Called by loadingMgr when resource loading succeeds; it loads game data and then runs the
    /// version and activity notices.
    /// </summary>
    public void loadingSuccessFun()
    {
        gamedata.Init();
        CheckVersion();
        mainCityManager.rollInfoManager.Init();
    }
    public void LoginSuccess()
    {
        cmd.game.Playerinfo();
    }
    int version = 101;
    /// <summary>
    /// Only the first version entry is checked, and its description is shown when its number
    /// differs from the local version; CheckActivity runs afterwards whether or not the list is
    /// empty.
    /// </summary>
    public void CheckVersion()
    {
        List<int> versioninfoids = instance.gamedata.getVersionInfoIds();
        if (versioninfoids != null && versioninfoids.Count > 0)
        {
            int id = versioninfoids[0];
            SanGuoStruct.VersionInfo info = instance.gamedata.getVersionInfo(id);
            if (info.version != version)
            {
                alertManager.ShowContent(info.desc);
            }
        }
        CheckActivity();
    }
    /// <summary>
    /// Opens or closes the activity entry based on Util.CheckTime for the first activity's start
    /// and end; when there are no activities, neither call is made.
    /// </summary>
    public void CheckActivity()
    {
        List<int> activityInfoIds = instance.gamedata.getActivityInfoIds();
        if (activityInfoIds != null && activityInfoIds.Count > 0)
        {
            int id = activityInfoIds[0];
            SanGuoStruct.ActivityInfo info = instance.gamedata.getActivityInfo(id);
            Debug.Log(Util.CheckTime(info.start, info.end));
            if (Util.CheckTime(info.start, info.end))
            {
                loadingManager.OpenActivity();
            }
            else
            {
                loadingManager.CloseActivity();
            }
        }
    }
    /// <summary>
    /// Shows the description of the first activity, and does nothing when the list is null or
    /// empty.
    /// </summary>
    public void ShowActivity()
    {
        List<int> activityInfoIds = instance.gamedata.getActivityInfoIds();
        if (activityInfoIds != null && activityInfoIds.Count > 0)
        {
            int id = activityInfoIds[0];
            SanGuoStruct.ActivityInfo info = instance.gamedata.getActivityInfo(id);
            alertManager.ShowContent(info.desc);
        }
    }
    public void Init()
    {
        knightManager.Init();
        loadingManager.sanGuoEndLessManager.Init();
    }
    /// <summary>
    /// Playing only when the source is not already playing keeps a repeated call from restarting
    /// the track.
    /// </summary>
    public void UpdateMusic()
    {
        if (SanGuoGameSettingInfo.music)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }
        else
        {
            audio.Stop();
        }
    }
    /// <summary>
    /// Returns from the restart prompt to panel 0 and resets mapid to 0.
    /// </summary>
    private void OnReStartClick(GameObject go)
    {
        restart.SetActive(false);
        instance.Panels[0].SetActive(true);
        instance.Panels[1].SetActive(false);
        instance.loadingManager.Restart();
        instance.mapid = 0;
    }

    void Start()
    {
        netMgr.Connect();
    }
    /// <summary>
    /// Drives the network and command managers every frame with the same timestamp.
    /// </summary>
    void Update()
    {
        float curTime = Time.time;
        if (netMgr != null)
            netMgr.Run(curTime);
        if (cmd != null)
            cmd.Run(curTime);
    }
    /// <summary>
    /// Decides whether units must be chosen before a battle. The map's player limit is capped at 5
    /// in endless mode. If the roster fits, the map loads directly. Example: limit 4 and a roster
    /// of 6 opens the selection screen with a limit of 4.
    /// </summary>
    public void CheckPlayerCount(bool restart = false)
    {
        finish = false;
        enemyhead.Hide();
        playerhead.Hide();
        int playerCount = gamedata.getMapBaseinfo(mapid).playercount;
        if (gameType == GameType.EndLess)
        {
            playerCount = Math.Min(playerCount, 5);
        }
        int playercount = playermanager.GetPlayerCount();
        if (playercount <= playerCount)
        {
            LoadingMap(restart);
        }
        else
        {
            selectplayermanager.restart = restart;
            selectplayermanager.Show();
            // On restart the choice is offered from the base unit list and the current roster is
            // cleared; otherwise the player's own roster is offered.
            if (restart)
            {
                selectplayermanager.SetPlayerList(playerCount, gamedata.LoadBasePlayer());
                playermanager.ClearPlayerList();
            }
            else
            {
                selectplayermanager.SetPlayerList(playerCount, playermanager.GetPlayerList());
            }

        }
    }
    /// <summary>
    /// Builds and opens a battle. The path manager is created only after CreateMap, because it
    /// needs the line and row values CreateMap reads from gamedata.
    /// </summary>
    public void LoadingMap(bool restart = false)
    {
        // A height of 0 collapses the selection mask.
        gamepro.SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0);
        ClearPostion();
        CreateMap(restart);
        sanguopathmanager = new SanGuoPathManager(line, row);
        UpdateEnemyDistance();
        UpdateFriendDistance();
        MapNameText.text = gamedata.getMapBaseinfo(mapid).name;
        Mapname.SetActive(true);
        // Friendly units start in End so they cannot act first; ClearState(Player) sets them to
        // Wait when the player turn ends.
        foreach (var item in FriendList)
        {
            if (item.PlayerActionState != SanGuoStruct.PlayerState.End)
                item.PlayerActionState = SanGuoStruct.PlayerState.End;
        }
        // The map name stays visible for one second, until ShowTurnBG hides it and starts the
        // player turn banner.
        Invoke("ShowTurnBG", 1);       
    }
    /// <summary>
    /// GetComponentsInChildren also returns Position itself, so that object is skipped and only its
    /// descendants are destroyed.
    /// </summary>
    void ClearPostion()
    {
        if (Position.transform.childCount != 0)
        {
            foreach (Transform child in Position.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject != Position.gameObject)
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the grid and the unit lists for mapid. A restart loads the map's default units
    /// (null list), otherwise the units picked in the selection screen.
    /// </summary>
    public void CreateMap(bool restart)
    {
        Time.timeScale = SanGuoGameSettingInfo.speed ? 2 : 1;
        listmap.Clear();
        listplayer.Clear();
        listmap = gamedata.LoadMap(mapid);
        if (restart)
        {
            listplayer = gamedata.LoadPlayer(mapid, null);
        }
        else
        {
            List<SanGuoStruct.PlayerInfo> playerlist = playermanager.GetSelectPlayerList(selectplayermanager.SelectList());
            listplayer = gamedata.LoadPlayer(mapid, playerlist);
        }

        line = gamedata.line;
        row = gamedata.row;
        bool turnEnd = gamedata.select;
        Nodelist = new FloorManager[line, row];
        // The scroll content is made 40 units tall for each grid row.
        Content.sizeDelta = new Vector2(Content.rect.width, 40 * row);
        foreach (int key in listmap.Keys)
        {
            GameObject obj = Instantiate(Prefab, Position);
            SanGuoStruct.MapInfo info = listmap[key];
            obj.transform.localPosition = new Vector3(MapStartPos.x + info.X * 40, MapStartPos.y + info.Y * 40, 0);
            obj.name = info.key + string.Empty;
            obj.GetComponent<FloorManager>().Floor.sprite = gameresource.Floor.list[info.index];
            Nodelist[info.X, info.Y] = obj.GetComponent<FloorManager>();
            Nodelist[info.X, info.Y].PostionX = info.X;
            Nodelist[info.X, info.Y].PostionY = info.Y;
            obj.GetComponent<FloorManager>().Wall = false;
            // Any tile whose sprite name does not contain "road" becomes a wall, which blocks both
            // movement and attack marking.
            if (!obj.GetComponent<FloorManager>().Floor.sprite.name.Contains("road"))
            {
                obj.GetComponent<FloorManager>().Wall = true;
            }
            // Every tile routes clicks to OnClickPlayer, which reads the tile's Type to decide
            // between select, move and attack.
            EventTriggerListener.Get(obj.gameObject).onClick = OnClickPlayer;
        }

        Playerlist.Clear();
        EnemyList.Clear();
        FriendList.Clear();
        DamageList.Clear();
        foreach (int key in listplayer.Keys)
        {
            GameObject obj = Instantiate(PlayerPrefab, Position);
            SanGuoStruct.PlayerInfo info = listplayer[key];
            // A unit key maps to a cell by column-major order with Y counted from the top.
            // Example: row = 10 and key 23 give X = 23 / 10 = 2 and Y = 10 - 3 - 1 = 6.
            info.X = key / row;
            info.Y = row - key % row - 1;
            PlayerInfo playerInfo = obj.GetComponent<PlayerInfo>();

            playerInfo.UpdateUI(info);
            playerInfo.KeyID = key;

            // Type 0 units join Playerlist, 1 joins EnemyList and 2 joins FriendList; any other
            // value places the unit on its tile without listing it.
            if (info.Type == 0)
            {
                Playerlist.Add(playerInfo);
            }
            else if (info.Type == 1)
            {
                if (hardtype == 2)
                {
                    playerInfo.PlayerMoveMode = 1;
                }
                EnemyList.Add(playerInfo);
            }
            else if (info.Type == 2)
            {
                FriendList.Add(playerInfo);
            }
            Nodelist[info.X, info.Y].AddPlayerInfo(playerInfo);
        }
        // Endless mode gives the player's units the bonuses held by the endless manager.
        if (gameType == GameType.EndLess)
        {
            PlayerStrengthen(loadingManager.sanGuoEndLessManager.strengthenInfo);
        }
        sanguoOptionManager.PointClear();
        turn = 0;
        GameTurnType = TurnState.Player;
    }
    /// <summary>
    /// Milliseconds since the Unix epoch as text, used only in debug logs.
    /// </summary>
    private string GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
    }
    /// <summary>
    /// Tile click handler. The tile's Type is its highlight state: CheckClear sets 0, ShowPath sets
    /// 1 for move and SelectAtk sets 2 for attack. An attack-marked occupied tile is attacked or
    /// targeted by the pending skill, and an occupied unmarked tile becomes the selection. A
    /// move-marked empty tile receives the selected unit, and an unmarked empty tile hides the info
    /// panels.
    /// </summary>
    public void OnClickPlayer(GameObject go)
    {
        if (GameTurnType != TurnState.Player)
        {
            return;
        }
        FloorManager manager = go.GetComponent<FloorManager>();
        if (manager.playerinfo != null)
        {
            if (manager.playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                enemyhead.UpdateUI(manager.playerinfo);
            }
            else
            {

                playerhead.UpdateUI(manager.playerinfo);
            }
            if (manager.Type == 2)
            {
                if (selectSkill != 0)
                {
                    CheckClear();
                    HideTurnBG();
                    SelectPlayerinfo.UseSkill(selectSkill, manager.playerinfo);
                    return;
                }
                else if (SelectPlayerinfo != null)
                {
                    manager.playerinfo.DEF(SelectPlayerinfo.PlayerATK, SelectPlayerinfo.PlayerId);
                    DamageListAdd(manager.playerinfo);
                    CheckClear();
                    CheckPlayer();
                    enemyhead.UpdateUI(manager.playerinfo);
                    SelectPlayerinfo.PlayerActionState = SanGuoStruct.PlayerState.End;
                    instance.skillmanager.UseSkill(manager.playerinfo.PostionX, manager.playerinfo.PostionY, 66, SelectPlayerinfo);
                    instance.skillmanager.finishdelege = new SkillManager.Finish(SelectPlayerinfo.AtkFinish);
                    return;
                }
            }
            else
            {
                SelectPlayerinfo = manager.playerinfo;
                // Own units open the action menu with their real state; enemy and friend units
                // always open it in the End state.
                if (SelectPlayerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Player)
                {
                    selectSkill = 0;
                    gameselect.OpenSelect(go.transform.localPosition.y, Content.transform.localPosition.y + 1140, SelectPlayerinfo.PlayerMoveType, SelectPlayerinfo.PlayerActionState);
                }
                else if (SelectPlayerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy || SelectPlayerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Friend)
                {
                    gameselect.OpenSelect(go.transform.localPosition.y, Content.transform.localPosition.y + 1140, SelectPlayerinfo.PlayerMoveType, SanGuoStruct.PlayerState.End);
                }
            }
        }
        else
        {
            if (manager.Type == 1)
            {
                // The unit leaves its old tile before it is added to the new one, then
                // PlayerNextStep(0) continues its action.
                SelectPlayerinfo.RemovePlayer();
                manager.AddPlayerInfo(SelectPlayerinfo);
                SelectPlayerinfo.PlayerNextStep(0);
                return;
            }
            else if (manager.Type == 0)
            {
                enemyhead.Hide();
                playerhead.Hide();
            }
        }

        // A click that reaches this point after the selected unit has moved finishes that unit's
        // action.
        if (SelectPlayerinfo != null && SelectPlayerinfo.PlayerMoved)
        {
            SelectPlayerinfo.PlayerMoved = false;
            SelectPlayerinfo.PlayerActionState = SanGuoStruct.PlayerState.End;
        }
        CheckClear();
    }

    /// <summary>
    /// Alternative click handler that moves or attacks from lastmanager, or selects a unit and
    /// shows its reach and attack tiles.
    /// </summary>
    public void OnButtonClick(GameObject go)
    {
        Debug.Log("OnButtonClick " + go.name + " " + GetTimeStamp());
        if (GameTurnType != TurnState.Player)
        {
            return;
        }
        FloorManager newmanager = go.GetComponent<FloorManager>();
        if (SelectPlayerinfo != null && newmanager.Type == 1)
        {
            CheckClear();
            // The unit is removed from lastmanager before it is added to the new tile, so it never
            // occupies two tiles.
            lastmanager.RemovePlayerInfo();
            newmanager.AddPlayerInfo(SelectPlayerinfo);
            newmanager.playerinfo.PlayerNextStep(0);

            return;
        }
        else if (newmanager.playerinfo != null && SelectPlayerinfo != null && newmanager.Type == 2)
        {
            CheckClear();
            newmanager.playerinfo.DEF(lastmanager.playerinfo.PlayerATK, SelectPlayerinfo.PlayerId);
            lastmanager.playerinfo.PlayerActionState = SanGuoStruct.PlayerState.End;
            enemyhead.UpdateUI(newmanager.playerinfo);
            CheckPlayer();
            return;
        }
        enemyhead.Hide();
        playerhead.Hide();
        CheckClear();
        Debug.Log("clear " + GetTimeStamp());

        if (newmanager != null && !newmanager.Wall && newmanager.playerinfo != null && newmanager.playerinfo.PlayerActionState != SanGuoStruct.PlayerState.End)
        {
            if (newmanager.playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                enemyhead.UpdateUI(newmanager.playerinfo);
                return;
            }
            lastmanager = newmanager;
            SelectPlayerinfo = newmanager.playerinfo;
            SelectPlayerinfo.CheckSlills();
            startposx = newmanager.PostionX;
            startposy = newmanager.PostionY;
            if (newmanager.playerinfo == null)
            {
                atkrange = 1;
                distance = 2;
            }
            else
            {
                distance = newmanager.playerinfo.PlayerAction;
                atkrange = newmanager.playerinfo.PlayerAtkAction;
            }
            playerhead.UpdateUI(newmanager.playerinfo);
            // The start tile is seeded into listopen so the flood in FindPath never steps back
            // onto it.
            listopen.Add(Nodelist[startposx, startposy]);
            FindPath(startposx, startposy);
            Debug.Log("findcount " + findcount + " " + GetTimeStamp());
            ShowPath();
        }
    }

    /// <summary>
    /// Marks every reachable tile for movement and then marks the attack zone around each of them.
    /// Tiles already in listopen are never marked as attack, so with atkrange 0 no attack tiles
    /// appear.
    /// </summary>
    void ShowPath()
    {
        for (int i = 0; i < listopen.Count; i++)
        {
            FloorManager manager = Nodelist[listopen[i].PostionX, listopen[i].PostionY];

            manager.GetType(1);
            SelectAtk(manager.PostionX, manager.PostionY, atkrange);
        }
    }
    /// <summary>
    /// Picks one tile from autolist at random and moves the unit there; the caller must already
    /// have removed the unit from its old tile. When autolist is empty the unit carries on without
    /// moving.
    /// </summary>
    public void MoverRandom()
    {
        if (autolist != null && autolist.Count > 0)
        {
            System.Random rand = new System.Random();
            int index = rand.Next(autolist.Count);
            autolist[index].AddPlayerInfo(SelectPlayerinfo);
            autolist[index].playerinfo.PlayerNextStep(0);
            CheckClear();
        }
        else
        {
            SelectPlayerinfo.PlayerNextStep(0);
        }
    }
    /// <summary>
    /// Moves a unit on its own and expects listopen to already hold its reachable tiles. First it
    /// looks for tiles from which an opposing unit is within range and picks one at random.
    /// Otherwise it finds a path toward a target and moves to the path tile inside listopen with
    /// the largest gCost.
    /// </summary>
    public void AutoMove(int range, SanGuoStruct.PlayerType playertype, int mode = 0)
    {
        autolist.Clear();
        if (listopen != null && listopen.Count > 0)
        {
            for (int i = 0; i < listopen.Count; i++)
            {
                List<FloorManager> enemylist = SearchEnemy(listopen[i].PostionX, listopen[i].PostionY, range, playertype);
                if (enemylist != null && enemylist.Count > 0)
                {
                    autolist.Add(listopen[i]);
                }
            }
            if (autolist != null && autolist.Count > 0)
            {
                SelectPlayerinfo.RemovePlayer();
                MoverRandom();
                return;
            }
            else
            {
                // Because && binds tighter than ||, this holds for enemies only in mode 1 but for
                // friends and players in any mode.
                if (mode == 1 && playertype == SanGuoStruct.PlayerType.Enemy || playertype == SanGuoStruct.PlayerType.Friend || playertype == SanGuoStruct.PlayerType.Player)
                {
                    // This local list shadows the autolist field, so the path results below never
                    // touch the list MoverRandom reads.
                    List<FloorManager> autolist = sanguopathmanager.FindingPath(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), Playerlist[0].transform.parent.GetComponent<FloorManager>());
                    if (mode == 1 && playertype == SanGuoStruct.PlayerType.Enemy)
                    {
                        autolist = sanguopathmanager.FindingPath(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), Playerlist[0].transform.parent.GetComponent<FloorManager>());
                    }
                    else if (playertype == SanGuoStruct.PlayerType.Friend || playertype == SanGuoStruct.PlayerType.Player)
                    {
                        // Friends and players try each enemy in EnemyList order and keep the first
                        // non-empty path.
                        foreach (var item in EnemyList)
                        {
                            autolist = sanguopathmanager.FindingPath(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), item.transform.parent.GetComponent<FloorManager>());
                            if (autolist != null && autolist.Count > 0)
                            {
                                break;
                            }
                        }
                    }
                    if (autolist != null && autolist.Count > 0)
                    {
                        // Among the path tiles the unit can reach this turn, the one with the
                        // highest gCost wins, the cost the path search stored on that tile.
                        int index = -1;
                        for (int i = 0; i < autolist.Count; i++)
                        {
                            if (listopen.Contains(autolist[i]))
                            {
                                if (index == -1)
                                {
                                    index = i;
                                }
                                else
                                {
                                    if (autolist[i].gCost > autolist[index].gCost)
                                    {
                                        index = i;
                                    }
                                }
                            }
                        }
                        if (index >= 0)
                        {
                            SelectPlayerinfo.RemovePlayer();
                            autolist[index].AddPlayerInfo(SelectPlayerinfo);
                            SelectPlayerinfo.PlayerNextStep(0);
                            return;
                        }
                    }
                    else//不考虑无法到达目的地
                    {
                        // When no path exists, the search is repeated with
                        // FindingPathIgnorePlayer.
                        autolist = sanguopathmanager.FindingPathIgnorePlayer(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), Playerlist[0].transform.parent.GetComponent<FloorManager>());
                        if (mode == 1 && playertype == SanGuoStruct.PlayerType.Enemy)
                        {
                            autolist = sanguopathmanager.FindingPathIgnorePlayer(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), Playerlist[0].transform.parent.GetComponent<FloorManager>());
                        }
                        else if (playertype == SanGuoStruct.PlayerType.Friend || playertype == SanGuoStruct.PlayerType.Player)
                        {
                            foreach (var item in EnemyList)
                            {
                                autolist = sanguopathmanager.FindingPathIgnorePlayer(SelectPlayerinfo.transform.parent.GetComponent<FloorManager>(), item.transform.parent.GetComponent<FloorManager>());
                                if (autolist != null && autolist.Count > 0)
                                {
                                    break;
                                }
                            }
                        }
                        if (autolist != null && autolist.Count > 0)
                        {
                            int index = -1;
                            for (int i = 0; i < autolist.Count; i++)
                            {
                                if (listopen.Contains(autolist[i]))
                                {
                                    if (index == -1)
                                    {
                                        index = i;
                                    }
                                    else
                                    {
                                        if (autolist[i].gCost > autolist[index].gCost)
                                        {
                                            index = i;
                                        }
                                    }
                                }
                            }
                            // The chosen tile must differ from the unit's current tile, so the
                            // unit does not remove and re-add itself on the same tile.
                            if (index >= 0 && autolist[index] != SelectPlayerinfo.transform.parent.GetComponent<FloorManager>())
                            {
                                SelectPlayerinfo.RemovePlayer();
                                autolist[index].AddPlayerInfo(SelectPlayerinfo);
                                SelectPlayerinfo.PlayerNextStep(0);
                                return;
                            }
                        }
                    }
                }
            }
        }
        // Reached when no tile was chosen; the unit continues its action without moving.
        SelectPlayerinfo.PlayerNextStep(0);
    }

    /// <summary>
    /// Path distance from a unit to its target: enemies measure to the first player unit, friends
    /// to the first enemy, and every other unit gets 0. The target list must not be empty.
    /// </summary>
    public int GetDistance(PlayerInfo player)
    {
        FloorManager manager = player.transform.parent.GetComponent<FloorManager>();
        if (player.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
        {
            FloorManager playerManager = Playerlist[0].transform.parent.GetComponent<FloorManager>();
            return sanguopathmanager.getDistanceNodes(manager, playerManager);
        }
        else if (player.PlayerMoveType == SanGuoStruct.PlayerType.Friend)
        {
            FloorManager enemyManager = EnemyList[0].transform.parent.GetComponent<FloorManager>();
            return sanguopathmanager.getDistanceNodes(manager, enemyManager);
        }
        return 0;
    }

    /// <summary>
    /// Fills listopen with the selected unit's movement reach. atkrange is 0, so no attack zone is
    /// marked. Passing a non-zero show computes the reach without highlighting it.
    /// </summary>
    public void LookMovePath(int show = 0)
    {
        DamageList.Clear();
        startposx = SelectPlayerinfo.PostionX;
        startposy = SelectPlayerinfo.PostionY;
        distance = SelectPlayerinfo.PlayerAction;
        atkrange = 0;
        FindPath(startposx, startposy);
        if (show == 0)
        {
            ShowPath();
        }
    }
    /// <summary>
    /// A skill range of 0 casts on the caster at once. Otherwise the skill is stored in selectSkill
    /// and the tiles within dis steps of the caster are marked as targets.
    /// </summary>
    public void LookSkillPath(int dis, int skillid)
    {
        if (dis == 0)
        {
            SelectPlayerinfo.UseSkill(skillid, SelectPlayerinfo);
        }
        else
        {
            selectSkill = skillid;
            DamageList.Clear();
            startposx = SelectPlayerinfo.PostionX;
            startposy = SelectPlayerinfo.PostionY;
            distance = SelectPlayerinfo.PlayerAction;
            atkrange = 0;
            SelectAtk(startposx, startposy, dis);
            ShowPath();
        }

    }
    public void SearchAtkEnemy()
    {
        SelectPlayerinfo.PlayerNextStep(1);
    }

    /// <summary>
    /// Recursive depth-first flood fill from (posx, posy). listopen acts as the visited set, so a
    /// tile is added before it is expanded and is never expanded twice. findcount only counts
    /// visits for the log.
    /// </summary>
    public void FindPath(int posx, int posy)
    {
        List<FloorManager> L = getNeibourhood(posx, posy);
        if (L == null)
        {
            return;
        }

        for (int i = 0; i < L.Count; i++)
        {
            if (!listopen.Contains(L[i]))
            {
                listopen.Add(L[i]);
                FindPath(L[i].PostionX, L[i].PostionY);
            }
            findcount++;
        }
    }
    /// <summary>
    /// Returns the open orthogonal neighbours that stay within the move budget. The budget is the
    /// Manhattan distance from the search start, not the steps walked. Example: distance 3 from
    /// (2,2) gives (3,2) a remaining budget of 2, so (4,2) is kept with MoveStep 1.
    /// </summary>
    public List<FloorManager> getNeibourhood(int posx, int posy)
    {
        List<FloorManager> nextlist = new List<FloorManager>();//创建列表用于存储可移动的字格
        int dis = distance - Mathf.Abs(Mathf.Abs(posx - startposx) + Mathf.Abs(posy - startposy));
        // At an exhausted budget the non-wall tile is recorded and null stops expansion along this
        // branch.
        if (dis < 1 && !Nodelist[posx, posy].Wall)
        {
            listopen.Add(Nodelist[posx, posy]);
            return null;
        }
        for (int x = -1; x <= 1; x++)//遍历相邻字格
        {
            for (int y = -1; y <= 1; y++)
            {
                // Skips diagonals; only the four orthogonal neighbours and the tile itself pass
                // this test.
                if (Mathf.Abs(x) + Mathf.Abs(y) > 1)
                {
                    continue;
                }
                int nx = posx + x; //判断字格是否在地图内
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (listopen.Contains(Nodelist[nx, ny]))
                    {
                        continue;
                    }
                    // A neighbour must be a non-wall tile whose FloorState is true.
                    if (!Nodelist[nx, ny].Wall && Nodelist[nx, ny].FloorState)
                    {
                        Nodelist[nx, ny].MoveStep = distance - Mathf.Abs(Mathf.Abs(nx - startposx) + Mathf.Abs(ny - startposy));
                        if (Nodelist[nx, ny].MoveStep >= 0)
                        {
                            nextlist.Add(Nodelist[nx, ny]);
                        }
                    }
                }
            }
        }
        return nextlist;
    }
    /// <summary>
    /// Marks every non-wall tile within Manhattan distance range of (posx, posy) as an attack tile,
    /// except tiles already in listopen. Example: range 1 covers the centre and its four
    /// neighbours.
    /// </summary>
    public void SelectAtk(int posx, int posy, int range)
    {
        for (int x = -range; x <= range; x++)
        {
            for (int y = -range; y <= range; y++)
            {
                if (Mathf.Abs(x) + Mathf.Abs(y) > range)
                {
                    continue;
                }
                int nx = posx + x;
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (listopen.Contains(Nodelist[nx, ny]))
                    {
                        continue;
                    }
                    findcount++;
                    if (!listopen.Contains(Nodelist[nx, ny]) && (!Nodelist[nx, ny].Wall))
                    {
                        FloorManager manager = Nodelist[nx, ny];
                        manager.GetType(2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lists tiles within Manhattan distance range that hold a unit of the opposing side, leaving
    /// out the centre. Players and friends look for enemies, and enemies look for players and
    /// friends. Example: range 2 checks 12 cells.
    /// </summary>
    public List<FloorManager> SearchEnemy(int posx, int posy, int range, SanGuoStruct.PlayerType playertype)
    {
        List<FloorManager> listEnemy = new List<FloorManager>();
        for (int x = -range; x <= range; x++)
        {
            for (int y = -range; y <= range; y++)
            {
                if (Mathf.Abs(x) + Mathf.Abs(y) > range || Mathf.Abs(x) + Mathf.Abs(y) == 0)
                {
                    continue;
                }
                int nx = posx + x;
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (Nodelist[nx, ny].playerinfo != null)
                    {
                        if (playertype == SanGuoStruct.PlayerType.Player || playertype == SanGuoStruct.PlayerType.Friend)
                        {
                            if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                            {
                                listEnemy.Add(Nodelist[nx, ny]);
                            }
                        }
                        else if (playertype == SanGuoStruct.PlayerType.Enemy)
                        {
                            if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Friend || Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Player)
                            {
                                listEnemy.Add(Nodelist[nx, ny]);
                            }
                        }
                    }
                }
            }
        }
        return listEnemy;
    }

    /// <summary>
    /// Lists the units a skill can hit within the skill's dismax. A positive damage value picks the
    /// caster's own side, only units below full HP for which CheckHp(damage) is true. Any other
    /// value picks the opposing side. The result is sorted by HP fraction, lowest first, so 30/100
    /// comes before 80/100.
    /// </summary>
    public List<FloorManager> SearchSkillEnemy(int posx, int posy, int range, SanGuoStruct.PlayerType playertype, int skillid)
    {
        SanGuoStruct.Skill info = instance.gamedata.getskill(skillid);
        List<FloorManager> listEnemy = new List<FloorManager>();
        for (int x = -info.dismax; x <= info.dismax; x++)
        {
            for (int y = -info.dismax; y <= info.dismax; y++)
            {
                if (Mathf.Abs(x) + Mathf.Abs(y) > info.dismax)
                {
                    continue;
                }
                int nx = posx + x;
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (Nodelist[nx, ny].playerinfo != null)
                    {
                        if (info.damage > 0)
                        {
                            if (playertype == SanGuoStruct.PlayerType.Player || playertype == SanGuoStruct.PlayerType.Friend)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType != SanGuoStruct.PlayerType.Enemy)
                                {
                                    if (Nodelist[nx, ny].playerinfo.PlayerHP == Nodelist[nx, ny].playerinfo.PlayerHPMax)
                                    {
                                    }
                                    else
                                    {
                                        if (Nodelist[nx, ny].playerinfo.CheckHp(info.damage))
                                        {
                                            listEnemy.Add(Nodelist[nx, ny]);
                                        }
                                    }
                                }
                            }
                            else if (playertype == SanGuoStruct.PlayerType.Enemy)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy &&
                                    Nodelist[nx, ny].playerinfo.PlayerHP != Nodelist[nx, ny].playerinfo.PlayerHPMax
                                    && Nodelist[nx, ny].playerinfo.CheckHp(info.damage))
                                {
                                    listEnemy.Add(Nodelist[nx, ny]);
                                }
                            }
                        }
                        else
                        {
                            if (playertype == SanGuoStruct.PlayerType.Player || playertype == SanGuoStruct.PlayerType.Friend)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                                {
                                    listEnemy.Add(Nodelist[nx, ny]);
                                }
                            }
                            else if (playertype == SanGuoStruct.PlayerType.Enemy)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Friend || Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Player)
                                {
                                    listEnemy.Add(Nodelist[nx, ny]);
                                }
                            }
                        }
                    }
                }
            }
        }
        listEnemy.Sort((FloorManager x, FloorManager y) => { return (x.playerinfo.PlayerHP * 1.0f / x.playerinfo.PlayerHPMax).CompareTo((y.playerinfo.PlayerHP * 1.0f / y.playerinfo.PlayerHPMax)); });
        return listEnemy;
    }

    /// <summary>
    /// Scores a skill cast from (posx, posy) using the same target rules as SearchSkillEnemy. Each
    /// own-side target adds damage and each opposing target subtracts it. Example: damage -20 with
    /// two enemies in reach scores 40, and damage 15 on one injured ally scores 15.
    /// </summary>
    public int SearchSkillEnemyDamage(int posx, int posy, int range, SanGuoStruct.PlayerType playertype, int skillid)
    {
        SanGuoStruct.Skill info = instance.gamedata.getskill(skillid);
        int count = 0;
        for (int x = -info.dismax; x <= info.dismax; x++)
        {
            for (int y = -info.dismax; y <= info.dismax; y++)
            {
                if (Mathf.Abs(x) + Mathf.Abs(y) > info.dismax)
                {
                    continue;
                }
                int nx = posx + x;
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (Nodelist[nx, ny].playerinfo != null)
                    {
                        if (info.damage > 0)
                        {
                            if (playertype == SanGuoStruct.PlayerType.Player || playertype == SanGuoStruct.PlayerType.Friend)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType != SanGuoStruct.PlayerType.Enemy)
                                {
                                    if (Nodelist[nx, ny].playerinfo.PlayerHP == Nodelist[nx, ny].playerinfo.PlayerHPMax)
                                    {
                                    }
                                    else
                                    {
                                        if (Nodelist[nx, ny].playerinfo.CheckHp(info.damage))
                                        {
                                            count += info.damage;
                                        }
                                    }
                                }
                            }
                            else if (playertype == SanGuoStruct.PlayerType.Enemy)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy &&
                                    Nodelist[nx, ny].playerinfo.PlayerHP != Nodelist[nx, ny].playerinfo.PlayerHPMax
                                    && Nodelist[nx, ny].playerinfo.CheckHp(info.damage))
                                {
                                    count += info.damage;
                                }
                            }
                        }
                        else
                        {
                            if (playertype == SanGuoStruct.PlayerType.Player || playertype == SanGuoStruct.PlayerType.Friend)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                                {
                                    count -= info.damage;
                                }
                            }
                            else if (playertype == SanGuoStruct.PlayerType.Enemy)
                            {
                                if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Friend || Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Player)
                                {
                                    count -= info.damage;
                                }
                            }
                        }
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Applies a skill around (posx, posy) inside a 3x3 block. Type 1 hits only the centre, 4 the
    /// four orthogonal cells, 5 the centre plus those four, and 8 the eight cells around the
    /// centre. Type 9 and every other type hit the whole block.
    /// </summary>
    public void SearchSkillDamage(int posx, int posy, int type, int damage, PlayerInfo player)
    { 
        List<FloorManager> listEnemy = new List<FloorManager>();
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (type == 1)
                {
                    if (Mathf.Abs(x) + Mathf.Abs(y) > 0)          //1单体攻击
                    {
                        continue;
                    }
                }
                else if (type == 4)    //4十字形范围攻击
                {
                    if (Mathf.Abs(x) + Mathf.Abs(y) > 1 || Mathf.Abs(x) + Mathf.Abs(y) == 0)
                    {
                        continue;
                    }
                }
                else if (type == 5)
                {
                    if (Mathf.Abs(x) + Mathf.Abs(y) > 1)
                    {
                        continue;
                    }
                }
                else if (type == 8)    //8群体攻击
                {
                    if (Mathf.Abs(x) + Mathf.Abs(y) == 0)
                    {
                        continue;
                    }
                }
                else if (type == 9)    //9全部攻击
                {

                }
                int nx = posx + x;
                int ny = posy + y;
                if (nx < line && nx >= 0 && ny < row && ny >= 0)
                {
                    if (Nodelist[nx, ny].playerinfo != null)
                    {
                        // These four checks apply positive damage only to the caster's own side
                        // and negative damage only to the opposing side; a damage of 0 reaches
                        // every unit in the shape.
                        if (player.PlayerMoveType!=SanGuoStruct.PlayerType.Enemy &&Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy
                            && damage>0)
                        {
                            continue;
                        }
                        if (player.PlayerMoveType != SanGuoStruct.PlayerType.Enemy && Nodelist[nx, ny].playerinfo.PlayerMoveType != SanGuoStruct.PlayerType.Enemy
                            && damage <0)
                        {
                            continue;
                        }
                        if (Nodelist[nx, ny].playerinfo.PlayerMoveType != SanGuoStruct.PlayerType.Enemy && player.PlayerMoveType == SanGuoStruct.PlayerType.Enemy
                            && damage > 0)
                        {
                            continue;
                        }
                        if (Nodelist[nx, ny].playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy && player.PlayerMoveType == SanGuoStruct.PlayerType.Enemy
                            && damage <0)
                        {
                            continue;
                        }
                        Nodelist[nx, ny].playerinfo.SkillEffect(damage, player.PlayerId, player.PlayerSkillAtk);
                        // Each affected unit is queued so HideTurnBG shows its popup before the
                        // turn goes on.
                        DamageListAdd(Nodelist[nx, ny].playerinfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns enemies during endless mode. Profession ids are collected without duplicates from the
    /// map's ';'-separated enemy list, where an empty entry makes int.Parse throw. Each enemy gets
    /// a random profession from that pool and a random free tile.
    /// </summary>
    public void CreateEnemy()
    {
        System.Random rand = new System.Random();
        SanGuoStruct.MapBase mapInfo = gamedata.getMapBaseinfo(mapid);
        string[] enemylist = mapInfo.enemylist.Split(';');
        List<int> professionalist = new List<int>();
        for (int i = 0; i < enemylist.Length; i++)
        {
            int enemyid = int.Parse(enemylist[i]);
            List<int> idlist = gamedata.getProfessionInfoInfoList(enemyid);
            for (int j = 0; j < idlist.Count; j++)
            {
                if (!professionalist.Contains(idlist[j]))
                {
                    professionalist.Add(idlist[j]);
                }
            }
        }
        // One enemy per started block of 50 turns: turns 0 to 49 spawn 1, and turn 120 spawns 3.
        int countType = turn / 50 + 1;
        for (int j = 0; j < countType; j++)
        {
            // System.Random.Next returns minValue when both bounds are equal, so this is always
            // 40.
            int professionid = rand.Next(40, 40);
            {

                if (professionalist != null && professionalist.Count > 0)
                {
                    int enemyindex = rand.Next(0, professionalist.Count);
                    professionid = professionalist[enemyindex];
                }
                else
                {
                    professionid = rand.Next(40, 40);
                }
            }
            GameObject obj = Instantiate(PlayerPrefab, Position);
            SanGuoStruct.PlayerInfo info = new SanGuoStruct.PlayerInfo();
            info.ProfessionID = professionid;
            info.InfoId = 2;
            info.Type = 1;
            info.mode = 1;
            PlayerInfo playerInfo = obj.GetComponent<PlayerInfo>();

            int key = RandomPostion();
            // When no free tile exists the new object is destroyed and that spawn is skipped.
            if (key == -1)
            {
                Destroy(obj);
                continue;
            }
            info.X = key / row;
            info.Y = row - key % row - 1;
            playerInfo.UpdateUI(info);
            // Spawned enemies take KeyIDs from the enemykey counter rather than the tile key;
            // PlayerQuit and DamageListRemove match units on this value.
            playerInfo.KeyID = enemykey;

            if (info.Type == 0)
            {
                Playerlist.Add(playerInfo);
            }
            else if (info.Type == 1)
            {
                EnemyList.Add(playerInfo);
            }
            else if (info.Type == 2)
            {
                FriendList.Add(playerInfo);
            }
            Nodelist[info.X, info.Y].AddPlayerInfo(playerInfo);
            enemykey++;
        }
    }
    /// <summary>
    /// Returns the key of a random non-wall, unoccupied tile, parsed from the tile's name as
    /// CreateMap set it, or -1 when every tile is taken.
    /// </summary>
    public int RandomPostion()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                FloorManager manager = Nodelist[i, j];
                if (manager.Wall == false && manager.playerinfo == null)
                {
                    int key = int.Parse(manager.name);
                    if (!list.Contains(key))
                    {
                        list.Add(key);
                    }
                }
            }
        }
        if (list.Count > 0)
        {
            System.Random rand = new System.Random();
            int index = rand.Next(0, list.Count);
            return list[index];
        }
        return -1;
    }
    /// <summary>
    /// Starts at 10001 and grows by one per spawned enemy, so each spawned enemy gets a distinct
    /// KeyID.
    /// </summary>
    private int enemykey = 10001;
    /// <summary>
    /// Resets all search and highlight state: it empties listopen, closes both menus, zeroes each
    /// tile's gCost and hCost and clears its highlight to Type 0.
    /// </summary>
    public void CheckClear()
    {
        listopen.Clear();
        gameselect.CloseSkill();
        gameselect.CloseSelect();
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                FloorManager manager = Nodelist[i, j];
                manager.gCost = 0;
                manager.hCost = 0;
                manager.GetType(0);
            }
        }
    }
    /// <summary>
    /// Seconds the turn icon takes to slide across the banner.
    /// </summary>
    private float turntime = 2;
    /// <summary>
    /// Cycles the icon through the sprites run_5 to run_8 every 0.1 s. Example: after run_8 is
    /// shown, index becomes 9 and wraps back to 5.
    /// </summary>
    private void ShowTurnAnimatorPlayer()
    {
        TurnIcon.sprite = gameresource.Skill.nameSpriteDir["run_" + index];
        index++;
        if (index > 8)
        {
            index = 5;
        }
    }

    /// <summary>
    /// Same cycle for the enemy banner over run_1 to run_4.
    /// </summary>
    private void ShowTurnAnimatorEnemy()
    {
        TurnIcon.sprite = gameresource.Skill.nameSpriteDir["run_" + index];
        index++;
        if (index > 4)
        {
            index = 1;
        }
    }
    /// <summary>
    /// Shared by both animators; ShowTurnBG sets its start value before InvokeRepeating begins the
    /// cycle.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Starts the banner for the side in GameTurnType and holds locked until the banner ends.
    /// Player and enemy banners slide the icon with a linear DOTween and unlock in onComplete, then
    /// call HideTurnBG to start that side. The friend turn has no animation and continues at once.
    /// </summary>
    public void ShowTurnBG()
    {
        locked = true;
        CheckClear();
        Mapname.SetActive(false);
        TurnImage.gameObject.SetActive(true);
        switch (GameTurnType)
        {
            case TurnState.Player:
                TurnIcon.transform.localPosition = new Vector3(270, 0, 0);
                Tween tws_player = TurnIcon.GetComponent<RectTransform>().DOLocalMoveX(-530, turntime);
                tws_player.SetEase(Ease.Linear);
                index = 5;
                InvokeRepeating("ShowTurnAnimatorPlayer", 0, 0.1f);
                tws_player.onComplete = () =>
                {
                    locked = false;
                    HideTurnBG();
                };
                TurnText.text = "玩家回合:" + turn;
                break;
            case TurnState.Friend:
                locked = false;
                TurnText.text = "友军回合:" + turn;
                HideTurnBG();
                break;
            case TurnState.Enemy:
                TurnIcon.transform.localPosition = new Vector3(-300, 0, 0);
                tws_player = TurnIcon.GetComponent<RectTransform>().DOLocalMoveX(500, turntime);
                tws_player.SetEase(Ease.Linear);
                index = 1;
                InvokeRepeating("ShowTurnAnimatorEnemy", 0, 0.1f);
                tws_player.onComplete = () =>
                {
                    locked = false;
                    HideTurnBG();
                };
                TurnText.text = "敌人回合:" + turn;
                break;
        }
    }
    /// <summary>
    /// Normal-mode victory when no enemies remain: it records the difficulty reached, shows the win
    /// panel, opens the next map at difficulty 0 and adds the reward units. Rewards are read before
    /// mapid is incremented, so they belong to the cleared map. Endless mode never ends here.
    /// </summary>
    public bool CheckEnd()
    {
        if (EnemyList.Count == 0 && gameType == GameType.Normal)
        {
            locked = true;
            Debug.Log("游戏通关");
            loadingManager.sanGuoGameProgess.UpdateDifficulty(mapid, hardtype + 1);
            List<SanGuoStruct.PlayerInfo> awardinfolist = gamedata.getAddPlayerinfo(mapid);
            playerGameResultManager.ShowResultPlane(PlayerGameResultManager.Wintype.Win, mapid);
            mapid++;
            loadingManager.sanGuoGameProgess.UpdateDifficulty(mapid, 0);
            loadingManager.sanGuoGameProgess.UpdateSelectGame();
            if (awardinfolist != null && awardinfolist.Count > 0)
            {
                for (int i = 0; i < awardinfolist.Count; i++)
                {
                    playermanager.AddPlayerListInfo(awardinfolist[i]);
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Central step called after actions to continue play, in this order: a lock stops it, pending
    /// damage popups come first, then defeat, then victory, and only then the current side's next
    /// unit. CancelInvoke without arguments stops every Invoke on this behaviour, which ends the
    /// icon cycle.
    /// </summary>
    public void HideTurnBG()
    {
        if (locked)
        {
            return;
        }
        if (DamageList != null && DamageList.Count > 0)
        {
            CheckDamage();
            return;
        }
        TurnImage.gameObject.SetActive(false);
        CancelInvoke();
        if (Playerlist.Count == 0)
        {
            finish = true;
            locked = true;
            if (gameType == GameType.Normal)
            {
                playerGameResultManager.ShowResultPlane(PlayerGameResultManager.Wintype.Lose, mapid);
            }
            else if (gameType == GameType.EndLess)
            {
                Panels[0].SetActive(true);
                Panels[1].SetActive(false);
                instance.loadingManager.sanGuoEndLessManager.Show();
                // Endless defeat grants one equipment roll per 50 turns, and only past turn 50:
                // turn 120 gives 2 rolls, turn 50 gives none.
                if (turn > 50)
                {
                    int num = turn / 50;
                    Debug.Log("num " + num);
                    for (int i = 0; i < num; i++)
                    {
                        loadingManager.sanGuoEndLessManager.treasureManager.RollEquipInfoAdd();
                        loadingManager.sanGuoEndLessManager.treasureManager.RefreshEquipUI();
                    }

                }
                StartCoroutine(UpdateRankList());
            }
            return;
        }
        else if (Playerlist.Count == 0 && EnemyList.Count == 0)
        {
            instance.Panels[0].SetActive(true);
            instance.Panels[1].SetActive(false);
            instance.mapid++;
            instance.loadingManager.sanGuoGameStoryInfo.ShowStory(false);
            Debug.Log("地图未完成");
        }
        if (CheckEnd())
        {
            return;
        }
        switch (GameTurnType)
        {
            case TurnState.Player:
                CheckPlayer();
                break;
            case TurnState.Friend:
                CheckFriend();
                break;
            case TurnState.Enemy:
                CheckEnemy();
                break;
        }
    }
    /// <summary>
    /// Only units whose move type is Player receive the bonus; other units in Playerlist are
    /// skipped.
    /// </summary>
    public void PlayerStrengthenLevelUp(int atk, int def)
    {
        foreach (var item in Playerlist)
        {
            if (item.PlayerMoveType == SanGuoStruct.PlayerType.Player)
            {
                item.PlayerStrengthenLevelUp(atk, def);
            }
        }
    }
    public void PlayerRecover()
    {
        foreach (var item in Playerlist)
        {
            if (item.PlayerMoveType == SanGuoStruct.PlayerType.Player)
            {
                item.PlayerRecover();
            }
        }
    }
    /// <summary>
    /// Starts the first player unit that is not in the End state. With auto on, that unit acts by
    /// itself and becomes the selection; otherwise the method waits for input. When all units are
    /// End it saves the roster, readies the friends and passes to the friend turn.
    /// </summary>
    public void CheckPlayer()
    {

        foreach (var item in Playerlist)
        {
            if (item.PlayerActionState != SanGuoStruct.PlayerState.End)
            {
                if (SanGuoGameSettingInfo.auto)
                {
                    item.PlayerAutoMove();
                    SelectPlayerinfo = item;
                    return;
                }
                else
                {
                    return;
                }
            }
        }
        instance.playermanager.UpdatePlayerList();
        ClearState(GameTurnType);
        GameTurnType = TurnState.Friend;
        ShowTurnBG();
        if (gameType == GameType.EndLess)
        {
            // The endless bonus grows with the turn count. Example: turn 4 gives hp 10, atk 5 and
            // def CeilToInt(2.5) = 3. The banner is shown before these enemies spawn.
            strengthenInfo.hp = 2 * (turn + 1);
            strengthenInfo.atk = 1 * (turn + 1);
            strengthenInfo.def = Mathf.CeilToInt(0.5f * (turn + 1));
            CreateEnemy();
            // The bonus is applied to every unit in EnemyList, not only the enemies just spawned.
            EnemyStrengthen(strengthenInfo);
        }


    }
    /// <summary>
    /// Reused every endless turn; CheckPlayer overwrites its hp, atk and def before each spawn.
    /// </summary>
    SanGuoStruct.StrengthenInfo strengthenInfo = new SanGuoStruct.StrengthenInfo { };
    private SanGuoStruct.StrengthenInfo playerstrengthenInfo = new SanGuoStruct.StrengthenInfo { };

    public void PlayerStrengthen(SanGuoStruct.StrengthenInfo strengthenInfo)
    {
        foreach (var item in Playerlist)
        {
            if (item.PlayerMoveType == SanGuoStruct.PlayerType.Player)
            {
                item.InitEquip(strengthenInfo);
            }
        }
    }
    public void EnemyStrengthen(SanGuoStruct.StrengthenInfo strengthenInfo)
    {
        foreach (var item in EnemyList)
        {
            if (item.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                item.Strengthen(strengthenInfo);
            }
        }
    }
    /// <summary>
    /// Starts the first enemy that is not End. EnemyList is kept sorted by distance, so the nearest
    /// enemy acts first. When all are End, play returns to the player side and turn is incremented
    /// after the banner text has been built.
    /// </summary>
    public void CheckEnemy()
    {
        foreach (var item in EnemyList)
        {
            if (item.PlayerActionState != SanGuoStruct.PlayerState.End)
            {
                item.PlayerAutoMove();
                return;
            }
        }
        UpdateEnemyDistance();
        ClearState(GameTurnType);
        GameTurnType = TurnState.Player;
        ShowTurnBG();
        turn++;
    }

    /// <summary>
    /// Refreshes each enemy's distance and sorts the list ascending, which sets the order used by
    /// CheckEnemy.
    /// </summary>
    private void UpdateEnemyDistance()
    {
        if (EnemyList == null || EnemyList.Count == 0)
        {
            return;
        }
        foreach (var item in EnemyList)
        {
            item.GetDistance();
        }
        EnemyList.Sort((PlayerInfo x, PlayerInfo y) => { return x.PlayerDistance.CompareTo(y.PlayerDistance); });
    }
    /// <summary>
    /// Same refresh and ascending sort for friendly units, which sets the order used by
    /// CheckFriend.
    /// </summary>
    private void UpdateFriendDistance()
    {
        if (FriendList == null || FriendList.Count == 0)
        {
            return;
        }
        foreach (var item in FriendList)
        {
            item.GetDistance();
        }
        FriendList.Sort((PlayerInfo x, PlayerInfo y) => { return x.PlayerDistance.CompareTo(y.PlayerDistance); });
    }
    /// <summary>
    /// Starts the first friendly unit that is not End; when all are done, it re-sorts friends by
    /// distance and passes the turn to the enemies.
    /// </summary>
    public void CheckFriend()
    {
        foreach (var item in FriendList)
        {
            if (item.PlayerActionState != SanGuoStruct.PlayerState.End)
            {
                item.PlayerAutoMove();
                return;
            }
        }
        UpdateFriendDistance();
        ClearState(GameTurnType);
        GameTurnType = TurnState.Enemy;
        ShowTurnBG();
    }

    /// <summary>
    /// Puts the side that acts next back into Wait: ending the player turn readies friends, ending
    /// the friend turn readies enemies, and ending the enemy turn readies players.
    /// </summary>
    public void ClearState(TurnState turn)
    {
        switch (turn)
        {
            case TurnState.Player:
                foreach (var item in FriendList)
                {
                    if (item.PlayerActionState != SanGuoStruct.PlayerState.Wait)
                    {
                        item.PlayerActionState = SanGuoStruct.PlayerState.Wait;
                    }
                }
                break;
            case TurnState.Friend:
                foreach (var item in EnemyList)
                {
                    if (item.PlayerActionState != SanGuoStruct.PlayerState.Wait)
                    {
                        item.PlayerActionState = SanGuoStruct.PlayerState.Wait;
                    }
                }
                break;
            case TurnState.Enemy:
                foreach (var item in Playerlist)
                {
                    if (item.PlayerActionState != SanGuoStruct.PlayerState.Wait)
                    {
                        item.PlayerActionState = SanGuoStruct.PlayerState.Wait;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// No duplicate check, so a unit hit twice is queued twice.
    /// </summary>
    public void DamageListAdd(PlayerInfo playerinfo)
    {
        DamageList.Add(playerinfo);
    }
    /// <summary>
    /// Removes at most one entry, the last one in the list whose KeyID matches; duplicates stay
    /// queued.
    /// </summary>
    public void DamageListRemove(int keyid)
    {
        if (DamageList != null && DamageList.Count > 0)
        {
            for (int i = DamageList.Count - 1; i >= 0; i--)
            {
                PlayerInfo target = DamageList[i];
                if (target.KeyID == keyid)
                {
                    DamageList.Remove(target);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Shows the popup of the first queued unit and returns at once; HideTurnBG is called only when
    /// the list is empty.
    /// </summary>
    public void CheckDamage()
    {
        foreach (var item in DamageList)
        {
            item.ShowHpText();
            return;
        }
        HideTurnBG();
    }
    /// <summary>
    /// Takes a unit out of play by KeyID from its side's list, clears its tile and hides its
    /// object. HideTurnBG then continues play, which can trigger defeat or victory.
    /// </summary>
    public void PlayerQuit(int keyid, SanGuoStruct.PlayerType type)
    {
        if (type == SanGuoStruct.PlayerType.Player)
        {
            if (Playerlist != null && Playerlist.Count > 0)
            {
                for (int i = Playerlist.Count - 1; i >= 0; i--)
                {
                    PlayerInfo target = Playerlist[i];
                    if (target.KeyID == keyid)
                    {
                        Playerlist.Remove(target);
                        target.RemovePlayer();
                        target.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
        else if (type == SanGuoStruct.PlayerType.Enemy)
        {
            if (EnemyList != null && EnemyList.Count > 0)
            {
                for (int i = EnemyList.Count - 1; i >= 0; i--)
                {
                    PlayerInfo target = EnemyList[i];
                    if (target.KeyID == keyid)
                    {
                        EnemyList.Remove(target);
                        target.RemovePlayer();
                        target.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
        else if (type == SanGuoStruct.PlayerType.Friend)
        {
            if (FriendList != null && FriendList.Count > 0)
            {
                for (int i = FriendList.Count - 1; i >= 0; i--)
                {
                    PlayerInfo target = FriendList[i];
                    if (target.KeyID == keyid)
                    {
                        FriendList.Remove(target);
                        target.RemovePlayer();
                        target.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
        HideTurnBG();
    }
    /// <summary>
    /// Rests the first player unit that has not ended; once every unit has ended, it clears the
    /// rest flag and continues the turn.
    /// </summary>
    public void PlayerRest()
    {
        foreach (var item in Playerlist)
        {
            if (item.PlayerActionState != SanGuoStruct.PlayerState.End)
            {
                item.Rest();
                return;
            }
        }
        gamesetting.rest = false;
        HideTurnBG();
    }
    public void PlayerQuit()
    {
        CheckPlayerCount(false);
    }

    #region 本地存储
    /// <summary>
    /// Returns 0 both for a missing key and for a stored 0, so callers cannot tell the two apart.
    /// </summary>
    public int PlayerPrefsGetInt(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        else
        {
            return 0;
        }
    }
    public float PlayerPrefsGetFloat(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetFloat(name);
        }
        else
        {
            return 0;
        }
    }
    public string PlayerPrefsGetString(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetString(name);
        }
        else
        {
            return string.Empty;
        }
    }
    public void PlayerPrefsSetInt(string name, int value)
    {
        PlayerPrefs.SetInt(name, value);
    }
    public void PlayerPrefsSetFloat(string name, float value)
    {
        PlayerPrefs.SetFloat(name, value);
    }
    public void PlayerPrefsSetString(string name, string value)
    {
        PlayerPrefs.SetString(name, value);
    }
    /// <summary>
    /// Saves exp, profession and id of each unit in the battle's Playerlist as JSON under
    /// "playerlist". The local variable hides the field of the same name, so the field is reached
    /// through this.Playerlist.
    /// </summary>
    public void UpdatePlayerList()
    {
        SanGuoStruct.PlayerInfoList Playerlist = new SanGuoStruct.PlayerInfoList();
        Playerlist.list = new SanGuoStruct.PlayerInfo[this.Playerlist.Count];
        for (int i = 0; i < this.Playerlist.Count; i++)
        {
            SanGuoStruct.PlayerInfo info = new SanGuoStruct.PlayerInfo();
            info.exp = this.Playerlist[i].PlayerEXP;
            info.ProfessionID = this.Playerlist[i].PlayerProfession;
            info.InfoId = this.Playerlist[i].PlayerId;
            info.exp = this.Playerlist[i].PlayerEXP;
            Playerlist.list[i] = info;
        }
        string resultJson = JsonUtility.ToJson(Playerlist);
        PlayerPrefsSetString("playerlist", resultJson);
        Debug.Log(resultJson);
    }
    /// <summary>
    /// Reads the saved roster back, assigning uuid 0, 1, 2 and so on in stored order; with no saved
    /// key it returns an empty list.
    /// </summary>
    public List<SanGuoStruct.PlayerInfo> GetPlayerList()
    {
        List<SanGuoStruct.PlayerInfo> playerinfolist = new List<SanGuoStruct.PlayerInfo>();
        if (PlayerPrefs.HasKey("playerlist"))
        {
            string jsonStr = PlayerPrefsGetString("playerlist");
            SanGuoStruct.PlayerInfoList Playerlist = new SanGuoStruct.PlayerInfoList();
            Playerlist = JsonUtility.FromJson<SanGuoStruct.PlayerInfoList>(jsonStr);
            for (int i = 0; i < Playerlist.list.Length; i++)
            {
                SanGuoStruct.PlayerInfo info = new SanGuoStruct.PlayerInfo();
                info.exp = Playerlist.list[i].exp;
                info.ProfessionID = Playerlist.list[i].ProfessionID;
                info.InfoId = Playerlist.list[i].InfoId;
                info.exp = Playerlist.list[i].exp;
                info.uuid = playerinfolist.Count;
                playerinfolist.Add(info);
            }
        }
        else
        {
        }
        return playerinfolist;
    }
    /// <summary>
    /// Highest story id seen in this session; SaveStoryid raises it and stores it, while
    /// CheckStoryid compares against this in-memory value rather than the stored one.
    /// </summary>
    int storyid = 0;
    public void SaveStoryid(int id)
    {
        if (id > storyid)
        {
            storyid = id;
            PlayerPrefsSetInt("storyid", id);
        }
    }
    public int GetStoryid()
    {
        return PlayerPrefsGetInt("storyid");
    }
    public bool CheckStoryid(int id)
    {
        if (id > storyid)
        {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Posts an empty form; on success the reply text goes to AnsysItemJson, and errors are only
    /// logged.
    /// </summary>
    public IEnumerator GetCDK()
    {
        Debug.Log("CheckLogin");
        string url = "http://" + dataNet.loginIP + ":20090/send_mail/houtai/qwdqwdqwdqwd";
        WWWForm form = new WWWForm();
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData);
        }
        else
        {
            Debug.Log(getData.text);
            AnsysItemJson(getData.text);
        }
    }
    /// <summary>
    /// Posts the account name from GetQuickName and only logs the reply.
    /// </summary>
    public IEnumerator GetRankList()
    {
        Debug.Log("GetRankList");
        string url = "http://" + dataNet.loginIP + ":25090/ranklist/houtai/qwdqwdqwdqw";
        WWWForm form = new WWWForm();
        form.AddField("accountid", GetQuickName());
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }
    /// <summary>
    /// Fetches the resource list. On error the built-in data path runs (gamedata.Init2 and the same
    /// follow-up checks as loadingSuccessFun). On success every entry is queued into loadingMgr,
    /// whose success callback is loadingSuccessFun. The local named version hides the int field of
    /// that name.
    /// </summary>
    public IEnumerator GetResourceList()
    {
        Debug.Log("GetResourceList");

        string url = "http://" + dataNet.loginIP + ":26090/get_gameresource/houtai/qwdqwdqwdqw";
        WWWForm form = new WWWForm();
        form.AddField("accountid", GetQuickName());
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            gamedata.Init2();
            CheckVersion();
            mainCityManager.rollInfoManager.Init();
            Debug.Log(getData.error);
        }
        else
        {
            Version<Item> version = new Version<Item>();

            version = JsonUtility.FromJson<Version<Item>>(getData.text);
            foreach (var item in version.resourceslist)
            {
                LoadingInfo info = new LoadingInfo(string.Empty, item.name, item.ver, 1); 
                loadingMgr.AddLoadingInfo(info);
            }
            loadingMgr.StartLoading();
        }
    }
    /// <summary>
    /// Posts the device id from GetDeviceId and only logs the reply.
    /// </summary>
    public IEnumerator GetAccountOpen()
    {
        string url = "http://" + dataNet.loginIP + ":26090/account_open/houtai/qwdqwdqwdqw";
        WWWForm form = new WWWForm();
        form.AddField("deviceid", GetDeviceId());
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }
    /// <summary>
    /// Parses a LitJson reply whose "list" value is itself JSON text, so it is parsed again before
    /// its PlayerRankInfolist array is read. int.Parse throws if result, itemid or count is not
    /// numeric.
    /// </summary>
    void AnsysItemJson(string content)
    {
        List<RankListManager.RankItem> listItem = new List<RankListManager.RankItem>();
        JsonData dataInfo = JsonMapper.ToObject(content);
        int Result = int.Parse(dataInfo["result"].ToString());
        Debug.Log(dataInfo["result"]);
        Debug.Log(dataInfo["list"]);
        JsonData list = JsonMapper.ToObject(dataInfo["list"].ToString());
        list = JsonMapper.ToObject(list["PlayerRankInfolist"].ToJson().ToString());
        foreach (JsonData item in list)
        {
            Debug.Log(item["itemid"] + " " + item["count"]);
            SanGuoStruct.PlayerItemInfo info = new SanGuoStruct.PlayerItemInfo();
            info.itemid = int.Parse(item["itemid"].ToString());
            info.itemcount = int.Parse(item["count"].ToString());
        }

    }
    /// <summary>
    /// 更新游戏排行榜
    /// </summary>
    public IEnumerator UpdateRankList()
    {
        Debug.Log("CheckLogin");
        string url = "http://" + dataNet.loginIP + ":20090/rankupdate/houtai/qwdqwdqwdqwd";
        Debug.Log("游戏结束 " + turn + " " + sanguoOptionManager.toppoint);
        WWWForm form = new WWWForm();
        form.AddField("accountid", GetQuick());
        form.AddField("name", GetQuickName());
        form.AddField("turn", turn);
        form.AddField("point", sanguoOptionManager.toppoint);
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }
    string ACCOUNT_QUICK = "ACCOUNT_QUICK";
    string ACCOUNT_NAME = "ACCOUNT_NAME";
    string DEVICE_ID = "DEVICE_ID";
    /// <summary>
    /// Creates and saves an account id on first use: "SG", then the local time as HHmmss, then an
    /// 8-digit random number. Random.Range with int bounds excludes the maximum, so the number lies
    /// in 10000000 to 99999998.
    /// </summary>
    public string GetQuick()
    {
        if (PlayerPrefs.HasKey(ACCOUNT_QUICK))
        {
            return PlayerPrefs.GetString(ACCOUNT_QUICK);
        }
        else
        {
            string value = "SG" + DateTime.Now.ToString("HHmmss") +
                UnityEngine.Random.Range(10000000, 99999999).ToString();
            PlayerPrefs.SetString(ACCOUNT_QUICK, value);
            return PlayerPrefs.GetString(ACCOUNT_QUICK);
        }
    }
    /// <summary>
    /// The default name is "SG" plus the last six characters of the account id. Example:
    /// "SG14050912345678" becomes "SG345678".
    /// </summary>
    public string GetQuickName()
    {
        if (PlayerPrefs.HasKey(ACCOUNT_NAME))
        {
            return PlayerPrefs.GetString(ACCOUNT_NAME);
        }
        else
        {
            string value = GetQuick();
            value = "SG" + value.Substring(value.Length - 6);
            PlayerPrefs.SetString(ACCOUNT_NAME, value);
            return PlayerPrefs.GetString(ACCOUNT_NAME);
        }
    }
    /// <summary>
    /// Caches the platform device identifier in PlayerPrefs, so later calls return the stored
    /// value.
    /// </summary>
    public string GetDeviceId()
    {
        if (PlayerPrefs.HasKey(DEVICE_ID))
        {
            return PlayerPrefs.GetString(DEVICE_ID);
        }
        else
        {
            string value = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString(DEVICE_ID, value);
            return PlayerPrefs.GetString(DEVICE_ID);
        }
    }
    public void SetQuickName(string name)
    {
        PlayerPrefs.SetString(ACCOUNT_NAME, name);
    }

    /// <summary>
    /// Receives a '|'-separated message, logs it and starts the game; the split fields are not
    /// read.
    /// </summary>
    public void SdkLogin(string name)
    {
        Debug.Log(name);
        string[] datainfo = name.Split('|');
        loadingManager.ClickStartGame();
    }
    /// <summary>
    /// Grants the ad reward when the second '|'-separated field contains "onReward"; a message with
    /// fewer than two fields makes datainfo[1] throw IndexOutOfRangeException.
    /// </summary>
    public void SetADReward(string name)
    {
        Debug.Log(name);
        string[] datainfo = name.Split('|');
        if (datainfo[1].Contains("onReward"))
        {
            mainCityManager.aDManager.ShowAdReward();
        }
        else
        {
        }
    }
    /// <summary>
    /// Closes the network connection whenever this component is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        netMgr.Close();
    }
}
