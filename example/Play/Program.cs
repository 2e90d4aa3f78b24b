// The host's part, and no more: loads a scene (the list of the scripts it holds), runs its frames
// and plays the player's typed commands on it (../shared/DESIGN.md, "The start").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Play
{
    /// <summary>The scripts each scene holds; any other name is one script's class name.</summary>
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        ["sanguo"] = new[] {
            "SanGuoManager", "SanGuoData", "SanGuoProfessionManager", "HeadManager", "SkillManager",
            "SanGuoResources", "LoadingManager", "SanGuoGameSetting", "SanGuoSelectManager",
            "SanGuoPlayerManager", "SelectPlayerManager", "TipManager", "SanGuoFigntManager",
            "KnightManager", "SanguoOptionManager", "PlayerGameResultManager", "LoadingMgr", "TraceMgr",
            "PlayerMoneyManager", "MainCityManager", "AlertManager", "NetMgr",
            "ProfessionIntroduceManager", "SanGuoGameStoryInfo", "SanGuoGameProgess",
            "SanGuoEndLessManager", "GroupSelectManager", "KnightPlayerManager", "ShopManager",
            "WareHouseManager", "RollInfoManager", "PlayerEquipManager", "PlayerItemManager",
            "CDKManager", "MainCityGamePlayerManager", "ADManager", "ProfessionIntroducePrefab",
            "TypeWriter", "TreasureManager", "RankListManager", "SanGuoGameEndlessProgess",
            "WareHouseItemManager", "BoomCardResultMgr", "BoomCardWaitMgr", "BoomCardGameMgr",
            "BoomPlaneMgr", "BoomCardTurnMgr", "XrayPlaneMgr", "RredictPlaneMgr",
            "BrokenPlaneMgr", "GivePlaneMgr", "MainUIPlayerInfo", "RockManager" },
        ["merchant"] = new[] {
            "GameManager", "GameDataManager", "UniyXmlUtil", "DayTaskManager", "TableManager",
            "PlayerMove", "FindMapManager", "FightManager", "TaskManager" },
        ["editor"] = new[] { "MapEditorManager", "MapPlayerInfo", "SanGuoData" },
        ["UIFirst"] = new[] { "UIFirst", "UIComUnList" },
    };

    /// <summary>
    /// The lengths of the scene's arrays that the code ties to its own tables (any other holds 16).
    /// </summary>
    public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["BoomCardGameMgr.PlayerHeads"] = 5,
        ["WareHouseManager.playerequiplist"] = 4,
        ["FindMapManager.fight"] = 3,
        ["TableManager.tables"] = 5,
        ["UC_ScrollVertical.itemArray"] = 5,
        ["AStarManager.walllist"] = 1,
        ["SanGuoGameProgess.selectgame"] = 8,
        ["SanGuoGameEndlessProgess.selectgame"] = 8,
    };

    /// <summary>
    /// The values the scene sets in the inspector ("Type.member"), on every component of that type.
    /// </summary>
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        ["PlayerMove.moveSpeed"] = 200f,
        ["PlayerMove.PlayerMovePositions"] = new[] {
            new Vector3(-300, -300, 0), new Vector3(300, -300, 0), new Vector3(0, -200, 0), new Vector3(100, -300, 0),
            new Vector3(0, 0, 0), new Vector3(100, -200, 0), new Vector3(0, 0, 0) },
        ["AStarManager.line"] = 8,
        ["AStarManager.row"] = 8,
        ["ProgressRadialBehaviour.ProgressSpeed"] = 1f,
        ["ProgressBarBehaviour.ProgressSpeed"] = 1f,
        ["UC_ScrollVertical.showcount"] = 5,
        ["MoveTest.moveRotate"] = new Vector3(0, 0, 360),
        ["MoveTest.movepostion"] = new[] {
            new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(100, 100, 0), new Vector3(0, 100, 0), new Vector3(-100, 0, 0) },
        ["HttpTest.port"] = 20090,
        ["ScreenShake.isshakeCamera"] = true,
        ["SkillFXManager.XlineNum"] = 3,
        ["SkillFXManager.YlineNum"] = 2,
        ["RawImage.texture"] = new Texture(),
    };

    /// <summary>What else the scene's objects hold, set before Awake.</summary>
    static void Setup()
    {
        // The scene gives each of a hero's equipment slots its part, in the order of EquipPart.
        if (Host.Script("WareHouseManager") is WareHouseManager w)
            for (int i = 0; i < w.playerequiplist.Length; i++) w.playerequiplist[i].equipPart = (SanGuoStruct.EquipPart)(i + 1);
        // The A* board's wall image covers column 2, rows 1 to 3 (tiles are 40 units apart).
        if (Host.Script("AStarManager") is AStarManager a)
        {
            a.walllist[0].rectTransform.anchoredPosition = new Vector2(120, 80);
            a.walllist[0].rectTransform.sizeDelta = new Vector2(40, 80);
        }
        // Each card field (the card game's table and panels) is its own card.
        foreach (MonoBehaviour b in Scenes["sanguo"].Select(Host.Script).OfType<MonoBehaviour>())
            foreach (var f in b.GetType().GetFields().Where(f => f.FieldType == typeof(CardPrefab)))
            {
                GameObject card = new GameObject(f.Name);
                card.transform.SetParent(b.transform, false);
                f.SetValue(b, card.AddComponent<CardPrefab>());
            }
    }

    /// <summary>Loads the scene: Awake and OnEnable, then the first frame (Start).</summary>
    public static void Load(string scene)
    {
        string[] names = Scenes.TryGetValue(scene, out string[] list) ? list : new[] { scene };
        Host.Load(names.Select(n => typeof(SanGuoManager).Assembly.GetType(n) ?? throw new ArgumentException("no script " + n)), Sizes, Values, Setup);
        Host.Frames(1);
    }

    /// <summary>Runs one typed command; returns what it shows, or null for quit.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "frames":
                Host.Frames(int.Parse(w[1]));
                return "";
            case "click":
                return Host.Click(Script(w[1]), w[2], w.Length > 3 ? w[3] : null) != null ? "" : "nothing active to click";
            case "tap":
                return Host.Tap(line.Trim().Substring(4)) != null ? "" : "nothing active named " + line.Trim().Substring(4);
            case "drag":
                return Host.Drag(w[1], float.Parse(w[2]), float.Parse(w[3])) != null ? "" : "nothing active named " + w[1];
            case "key":
                Input.Press(Enum.Parse<KeyCode>(w[1]));
                Host.Frames(1);
                return "";
            case "gui":
                GUI.pressed = line.Trim().Substring(4);
                Host.Frames(1);
                return "";
            case "type":
                Host.Type(Script(w[1]), w[2], w.Length > 3 ? w[3] : "");
                return "";
            case "show":
                return string.Join(Environment.NewLine, Host.Show());
            case "quit":
                return null;
            default:
                return "unknown command " + w[0];
        }
    }

    static MonoBehaviour Script(string name) => Host.Script(name) ?? throw new ArgumentException("no script " + name + " in the scene");

    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? args[0] : "sanguo");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string shown;
            try { shown = Run(line); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { shown = e.Message; }
            if (shown == null || UnityEngine.Application.quit) break;
            if (shown.Length > 0) Console.WriteLine(shown);
        }
        // Quitting unloads the scene, as Unity does: its scripts get OnDisable and OnDestroy.
        Host.Load(new Type[0]);
    }
}
