using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A campaign stage in the sanguo scene: title, story, heroes, the battle map, turns, promotion,
    /// the result and the settings. Stage 1 (DATA.md): heroes on tiles 7, 8, 9 (刘备, 关羽, 张飞),
    /// enemies on 32 (soldier), 33 (archer), 37 (张角); a tile is named by its key.
    /// </summary>
    public class CampaignTests
    {
        static SanGuoManager M => SanGuoManager.instance;
        static FloorManager Tile(int key) => M.Nodelist[key / 6, 5 - key % 6];
        static PlayerInfo Unit(int key) => Tile(key).playerinfo;

        static void Roster(params int[] heroAndProfession)
        {
            var list = new SanGuoStruct.PlayerInfoList { list = new SanGuoStruct.PlayerInfo[heroAndProfession.Length / 2] };
            for (int i = 0; i < list.list.Length; i++)
                list.list[i] = new SanGuoStruct.PlayerInfo { InfoId = heroAndProfession[2 * i], ProfessionID = heroAndProfession[2 * i + 1] };
            PlayerPrefs.SetString("playerlist", JsonUtility.ToJson(list));
        }

        /// <summary>Title, Start, StartGame, difficulty, the intro skipped: the stage's story plays out.</summary>
        static void NewCampaign(string hard = "hard1", System.Action saved = null)
        {
            Scenes.Load("sanguo", saved);
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns StartGame",
                "click LoadingManager btns " + hard, "frames 20", "click LoadingManager btns Skip", "frames 600");
        }

        [Fact]
        public void NewCampaignPlaysTheStoryPicksTheHeroesAndBuildsTheMap()
        {
            NewCampaign(saved: () => Roster(7, 1, 8, 40, 9, 67, 10, 1, 22, 40));
            Assert.Equal("张角:苍天已死，黄天当立！", M.loadingManager.sanGuoGameStoryInfo.StoryWriter.mText.text);
            Assert.False(M.loadingManager.sanGuoGameStoryInfo.gameObject.activeSelf);
            Assert.True(M.selectplayermanager.gameObject.activeSelf);
            Assert.Equal("3", M.selectplayermanager.PlayerCount.text);

            Scenes.Run("click SelectPlayerManager Prefabs Prefabs_0", "click SelectPlayerManager Prefabs Prefabs_3",
                "click SelectPlayerManager Prefabs Prefabs_4", "click SelectPlayerManager Btns close_btn", "frames 100");
            Assert.Equal("黄巾之乱", M.MapNameText.text);
            Assert.Equal(new[] { "刘备", "曹操", "赵云" }, new[] { 7, 8, 9 }.Select(k => Unit(k).PlayerName));
            Assert.Equal(new[] { "士兵", "士兵", "张角" }, new[] { 32, 33, 37 }.Select(k => Unit(k).PlayerName));
            Assert.Equal(SanGuoManager.TurnState.Player, M.GameTurnType);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void PlayerTurnMovesStrikesRestsAndShowsTheHero()
        {
            NewCampaign();
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move");
            Assert.Equal(1, Tile(26).Type);
            Assert.Equal(0, Tile(29).Type);
            Scenes.Run("tap 26", "frames 100");
            Assert.Equal("关羽", Unit(26).PlayerName);
            Assert.Equal(95, Unit(32).PlayerHP);

            Scenes.Run("tap 9", "click SanGuoSelectManager btns Atk", "click SanGuoSelectManager btns Skill", "frames 30");
            Assert.Contains("周围无可攻击对象", M.tipmanager.tip.text);
            Assert.Equal("箭雨", M.gameselect.skillbtns[0].text);
            Scenes.Run("click SanGuoSelectManager btns Rest", "click SanGuoSelectManager btns Info", "frames 30");
            Assert.Equal(SanGuoStruct.PlayerState.End, Unit(9).PlayerActionState);
            Assert.Equal("27/30", M.gamesetting.PlayerEXP.text);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void EnemiesAndAutoBattlePlayTheirTurnsAndItComesBackToThePlayer()
        {
            NewCampaign(saved: () => Roster(7, 1, 8, 40, 9, 67));
            Scenes.Run("click SanguoOptionManager btns Auto", "frames 270");
            Assert.Equal((1, SanGuoManager.TurnState.Player), (M.turn, M.GameTurnType));
            Assert.All(new[] { 7, 8, 9, 32, 37 }, k => Assert.Null(Unit(k)));
            Assert.Contains(M.Nodelist.Cast<FloorManager>(), t => t.playerinfo?.PlayerMoveType == SanGuoStruct.PlayerType.Player && t.playerinfo.PlayerHP < t.playerinfo.PlayerHPMax);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void AHeroAtItsPromotionExpPicksItsNewClass()
        {
            NewCampaign();
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Skill", "frames 30", "click SanGuoSelectManager skillbtns 1",
                "tap 9", "frames 120");
            Assert.Equal("刘备", M.gamepro.NameText.text);
            Scenes.Run("click SanGuoProfessionManager ProSelect 7", "click SanGuoProfessionManager ProSelect confirm_btn", "frames 60");
            Assert.Equal("谋士1", Unit(7).PlayerProfessionName);
            Assert.Equal(7, M.playermanager.GetPlayerList().Single(p => p.InfoId == 7).ProfessionID);
        }

        [Fact]
        public void WinningUnlocksTheNextStageAndGivesTheRewardsAndHeroes()
        {
            NewCampaign("hard2");
            M.PlayerQuit(33, SanGuoStruct.PlayerType.Enemy);
            M.PlayerQuit(37, SanGuoStruct.PlayerType.Enemy);
            Unit(32).PlayerHP = 1;
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Move", "tap 13", "frames 30", "tap 9", "click SanGuoSelectManager btns Move",
                "tap 15", "frames 30", "tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 200");
            Assert.True(M.playerGameResultManager.ResultWinPlane.activeInHierarchy);
            var hard = M.loadingManager.sanGuoGameProgess;
            Assert.Equal((2, 0), (hard.GetDifficultyType(1).hardtype, hard.GetDifficultyType(2).hardtype));
            int silver = M.playerMoneyManager.Silver;

            Scenes.Run("click PlayerGameResultManager btns Closebox", "frames 60");
            Assert.InRange(M.playerMoneyManager.Silver - silver, 150, 170);
            Assert.InRange(int.Parse(M.playerGameResultManager.GoldCount.text), 8, 10);
            Assert.InRange(M.mainCityManager.playerEquipManager.GetPlayerEquipList().Count, 1, 3);
            Assert.Contains(M.playermanager.GetPlayerList(), p => p.InfoId == 22);
            Scenes.Run("click PlayerGameResultManager btns rewardclose_btn");
            Assert.True(M.loadingManager.sanGuoGameProgess.gameObject.activeInHierarchy);
            Assert.Equal(2, M.mapid);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void BattleSettingsAreKeptAndASavedSlotLoadsFromTheTitle()
        {
            NewCampaign();
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Fight",
                "frames 30", "click SanGuoGameSetting btns Confirm", "frames 60",
                "tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Music",
                "frames 30", "click SanGuoGameSetting btns Cancel", "frames 60", "click SanguoOptionManager btns Speed");
            Assert.Equal((1, 0), (PlayerPrefs.GetInt("fight"), PlayerPrefs.GetInt("music")));
            Assert.Equal(2f, Time.timeScale);
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 100");
            Assert.Equal("-35", M.fightManager.RightHp.text);
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Save",
                "click SanGuoGameSetting btns Save1", "frames 60");

            string saves = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            Scenes.Load("sanguo", () => File.Copy(saves, Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            Assert.True(SanGuoGameSettingInfo.fight);
            Assert.False(SanGuoGameSettingInfo.music);
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns Loading1", "frames 20",
                "click LoadingManager btns Skip", "frames 600");
            Assert.Equal("黄巾之乱", M.MapNameText.text);
            Assert.Equal("关羽", Unit(7).PlayerName);
            Assert.Equal(3, Unit(7).PlayerEXP);
        }
    }
}
