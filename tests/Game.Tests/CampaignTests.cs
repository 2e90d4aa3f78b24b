/*
 * Drives the sanguo scene through the test host: Scenes.Load starts it and Scenes.Run plays a
 * script of frame counts, taps on tile keys and clicks on named buttons. Each test then checks the
 * state of the SanGuoManager singleton and of the saves. Tests either play from the title with
 * NewCampaign or build a stage directly with Map, and they seed saves through the action given to
 * Scenes.Load, mostly by writing PlayerPrefs. Tile and Unit turn a tile key into a cell of
 * Nodelist, so taps and assertions share one numbering. Several tests also require that no
 * exception was recorded during the run.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// As a property, it reads SanGuoManager.instance again on each use, so after a reload it
        /// gives the new scene's manager.
        /// </summary>
        static SanGuoManager M => SanGuoManager.instance;
        /// <summary>
        /// Maps a tile key to Nodelist[key / 6, 5 - key % 6], six keys per column: key 7 gives [1,
        /// 4], key 32 gives [5, 3] and key 63 gives [10, 2].
        /// </summary>
        static FloorManager Tile(int key) => M.Nodelist[key / 6, 5 - key % 6];
        /// <summary>
        /// Null when no unit stands on the tile, which several tests assert after units move or
        /// die.
        /// </summary>
        static PlayerInfo Unit(int key) => Tile(key).playerinfo;
        /// <summary>A saved roster of 关羽 (with a sword) and 赵云.</summary>
        const string Equipped = "{\"list\":[{\"InfoId\":8,\"ProfessionID\":40,\"equiplist\":[{\"uid\":1,\"equipid\":1001}]},{\"InfoId\":22,\"ProfessionID\":40}]}";

        /// <summary>
        /// Takes hero ids and profession ids in pairs and saves them as the roster under
        /// "playerlist"; Roster(7, 1, 8, 40) gives two heroes, and an odd trailing number is
        /// dropped by the division by two.
        /// </summary>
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
            // Each click names the owning manager, a group and a button; the frame counts let the
            // title, the difficulty screen and the story advance between clicks.
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns StartGame",
                "click LoadingManager btns " + hard, "frames 20", "click LoadingManager btns Skip", "frames 600");
        }

        /// <summary>Loads the scene and builds a stage's map straight away, as the story's end does.</summary>
        static void Map(int mapid = 1, int hard = 0, System.Action saved = null)
        {
            Scenes.Load("sanguo", saved);
            Scenes.Run("frames 100");
            // mapid and hardtype are set before CheckPlayerCount, which starts that stage from
            // them; with a larger roster it opens the hero picker first, as
            // TheHeroPickerStartsEmptyForEachStage relies on.
            M.mapid = mapid;
            M.hardtype = hard;
            M.CheckPlayerCount();
            Scenes.Run("frames 100");
        }

        [Fact]
        public void NewCampaignPlaysTheStoryPicksTheHeroesAndBuildsTheMap()
        {
            // Five heroes are saved, so the picker asks for three. Prefabs_0, _3 and _4 are roster
            // entries 7, 10 and 22, and they take tiles 7, 8 and 9.
            NewCampaign(saved: () => Roster(7, 1, 8, 40, 9, 67, 10, 1, 22, 40));
            // After the skipped intro and 600 frames, the story shows its last line and its panel
            // is closed, leaving the picker open.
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
            // Move marks the tiles 关羽 can reach with Type 1 and leaves the others at 0; tile 29 is
            // out of his range.
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move");
            Assert.Equal(1, Tile(26).Type);
            Assert.Equal(0, Tile(29).Type);
            // Tapping a marked tile moves him there. Tile 26 ([4, 3]) is beside the soldier on 32
            // ([5, 3]), and he strikes it, leaving it at 95 HP.
            Scenes.Run("tap 26", "frames 100");
            Assert.Equal("关羽", Unit(26).PlayerName);
            Assert.Equal(95, Unit(32).PlayerHP);

            // 张飞 on 9 has no enemy next to him, so Atk gives only the tip; Skill then lists his
            // skills, with 箭雨 first.
            Scenes.Run("tap 9", "click SanGuoSelectManager btns Atk", "click SanGuoSelectManager btns Skill", "frames 30");
            Assert.Contains("周围无可攻击对象", M.tipmanager.tip.text);
            Assert.Equal("箭雨", M.gameselect.skillbtns[0].text);
            // Rest ends 张飞's action; Info then shows his exp as the current amount over the amount
            // needed for promotion.
            Scenes.Run("click SanGuoSelectManager btns Rest", "click SanGuoSelectManager btns Info", "frames 30");
            Assert.Equal(SanGuoStruct.PlayerState.End, Unit(9).PlayerActionState);
            Assert.Equal("27/30", M.gamesetting.PlayerEXP.text);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void EnemiesAndAutoBattlePlayTheirTurnsAndItComesBackToThePlayer()
        {
            NewCampaign(saved: () => Roster(7, 1, 8, 40, 9, 67));
            // Auto plays the heroes' turn, the enemies play theirs, and after 270 frames turn 1 is
            // back with the player.
            Scenes.Run("click SanguoOptionManager btns Auto", "frames 270");
            Assert.Equal((1, SanGuoManager.TurnState.Player), (M.turn, M.GameTurnType));
            // The starting tiles checked here are all empty by then, and at least one hero has
            // lost HP.
            Assert.All(new[] { 7, 8, 9, 32, 37 }, k => Assert.Null(Unit(k)));
            Assert.Contains(M.Nodelist.Cast<FloorManager>(), t => t.playerinfo?.PlayerMoveType == SanGuoStruct.PlayerType.Player && t.playerinfo.PlayerHP < t.playerinfo.PlayerHPMax);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void AHeroAtItsPromotionExpPicksItsNewClass()
        {
            NewCampaign();
            // 刘备's second skill, used on the hero on 9, brings him to his promotion exp, so the
            // class picker opens with his name.
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Skill", "frames 30", "click SanGuoSelectManager skillbtns 1",
                "tap 9", "frames 120");
            Assert.Equal("刘备", M.gamepro.NameText.text);
            // Picking option 7 and confirming changes both the unit on the map and hero 7's entry
            // in the saved roster.
            Scenes.Run("click SanGuoProfessionManager ProSelect 7", "click SanGuoProfessionManager ProSelect confirm_btn", "frames 60");
            Assert.Equal("谋士1", Unit(7).PlayerProfessionName);
            Assert.Equal(7, M.playermanager.GetPlayerList().Single(p => p.InfoId == 7).ProfessionID);
        }

        [Fact]
        public void WinningUnlocksTheNextStageAndGivesTheRewardsAndHeroes()
        {
            NewCampaign("hard2");
            // Two enemies gone and the third at 1 HP: 关羽's strike ends the stage. 刘备 only rests, so
            // he is not in the roster (101, 102) when the award heroes join.
            M.PlayerQuit(33, SanGuoStruct.PlayerType.Enemy);
            M.PlayerQuit(37, SanGuoStruct.PlayerType.Enemy);
            Unit(32).PlayerHP = 1;
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Rest", "frames 30", "tap 9", "click SanGuoSelectManager btns Move",
                "tap 15", "frames 30", "tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 200");
            Assert.True(M.playerGameResultManager.ResultWinPlane.activeInHierarchy);
            var hard = M.loadingManager.sanGuoGameProgess;
            // The win records stage 1 with hardtype 2 and opens stage 2 with a record at 0.
            Assert.Equal((2, 0), (hard.GetDifficultyType(1).hardtype, hard.GetDifficultyType(2).hardtype));
            // Silver is read before the box is closed, because the reward is added only on
            // Closebox.
            int silver = M.playerMoneyManager.Silver;

            Scenes.Run("click PlayerGameResultManager btns Closebox", "frames 60");
            Assert.Equal(silver + int.Parse(M.playerGameResultManager.SilverCount.text), M.playerMoneyManager.Silver);
            // A win hands out one to three pieces of equipment; RewardsFollowTheDifficulty applies
            // the same bound over three wins.
            Assert.InRange(M.mainCityManager.playerEquipManager.GetPlayerEquipList().Count, 1, 3);
            Assert.Equal(new[] { 8, 9, 10, 22 }, M.playermanager.GetPlayerList().Select(p => p.InfoId).OrderBy(i => i));
            // Closing the reward panel returns to the stage picker, with mapid already moved on to
            // 2.
            Scenes.Run("click PlayerGameResultManager btns rewardclose_btn");
            Assert.True(M.loadingManager.sanGuoGameProgess.gameObject.activeInHierarchy);
            Assert.Equal(2, M.mapid);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void BattleSettingsAreKeptAndASavedSlotLoadsFromTheTitle()
        {
            NewCampaign();
            // Each setting goes through Info, the setting's button and then Confirm: first the
            // fight animation, then music. Speed then doubles Time.timeScale.
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Fight",
                "frames 30", "click SanGuoGameSetting btns Confirm", "frames 60",
                "tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Music",
                "frames 30", "click SanGuoGameSetting btns Confirm", "frames 60", "click SanguoOptionManager btns Speed");
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("fight"), PlayerPrefs.GetInt("music")));
            Assert.Equal(2f, Time.timeScale);
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 100");
            // With the fight animation on, 关羽's strike shows its damage on the fight screen.
            Assert.Equal("-35", M.fightManager.RightHp.text);
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Info", "frames 30", "click SanGuoGameSetting btns Save",
                "click SanGuoGameSetting btns Save1", "frames 60");

            // The path is taken before the reload, so it names the first run's save folder; the
            // copy inside the Load action brings that file into the folder the reloaded scene
            // uses.
            string saves = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            Scenes.Load("sanguo", () => File.Copy(saves, Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            // The saved settings are already read when the load returns, before anything on the
            // title is clicked.
            Assert.True(SanGuoGameSettingInfo.fight && SanGuoGameSettingInfo.music);
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns Loading1", "frames 20",
                "click LoadingManager btns Skip", "frames 600");
            Assert.Equal("黄巾之乱", M.MapNameText.text);
            // Slot 1 rebuilds the saved stage with 关羽 on the first tile and his 3 exp from the
            // strike.
            Assert.Equal("关羽", Unit(7).PlayerName);
            Assert.Equal(3, Unit(7).PlayerEXP);
        }

        [Fact]
        public void SkippingTheStoryBuildsTheMapOnce()
        {
            Scenes.Load("sanguo");
            // The story's ship_btn is pressed after Skip, and 关羽's move from 8 to 26 must still
            // land on the map the test reads.
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns StartGame",
                "click LoadingManager btns hard1", "frames 20", "click LoadingManager btns Skip", "frames 30",
                "click SanGuoGameStoryInfo ship_btn", "frames 5", "tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 300");
            Assert.Equal("关羽", Unit(26)?.PlayerName);
        }

        [Fact]
        public void AStoryAfterOneThatRanToItsEndIsShown()
        {
            NewCampaign();
            // Stage 2's story is cut to one line stored under key 7, so it must be found although
            // no lower keys remain.
            var story = M.gamedata.getStoryBaseinfo(2);
            var line = story[1];
            story.Clear();
            story[7] = line;
            M.mapid = 2;
            // Called directly, after stage 1's story has run to its end.
            M.loadingManager.sanGuoGameStoryInfo.ShowStory();
            Scenes.Run("frames 200");
            Assert.Equal("董卓专权，诸侯会盟讨董。", M.loadingManager.sanGuoGameStoryInfo.StoryWriter.mText.text);
        }

        [Fact]
        public void TheBattleMenuShowsTheSavedFightSetting()
        {
            // Each load starts from its own saved fight value. The loop ends with it off, so the
            // click below turns it on.
            foreach (var (fight, label) in new[] { (1, "动画开"), (0, "动画关") })
            {
                Scenes.Load("sanguo", () => PlayerPrefs.SetInt("fight", fight));
                Assert.Equal(label, M.sanguoOptionManager.fightbtntext.text);
            }
            Scenes.Run("click SanguoOptionManager btns Fight");
            Assert.True(SanGuoGameSettingInfo.fight);
            Assert.Equal("动画开", M.sanguoOptionManager.fightbtntext.text);
        }

        /// <summary>Stage 2 won: the picker pages by eight, and stage 3 opens the hero picker and builds its map.</summary>
        [Fact]
        public void ThePickerPagesByEightAndStageThreeIsPlayed()
        {
            Scenes.Load("sanguo", () =>
            {
                Roster(7, 1, 8, 40, 9, 67, 10, 1, 22, 40);
                // Stages 1 and 2 are saved with hardtype 1 and stage 3 with none, so stage 3 is
                // open.
                PlayerPrefs.SetString("hardlist", "{\"list\":[{\"gameid\":1,\"hardtype\":1},{\"gameid\":2,\"hardtype\":1},{\"gameid\":3}]}");
            });
            Scenes.Run("frames 100");
            var picker = M.loadingManager.sanGuoGameProgess;
            picker.Show();
            Scenes.Run("click SanGuoGameProgess btns btn_next");
            Assert.Equal(Enumerable.Range(9, 8), picker.selectgame.Select(p => p.id));
            // btn_next showed stages 9 to 16; btn_pre goes back to stages 1 to 8, so selectgame_2
            // is stage 3.
            Scenes.Run("click SanGuoGameProgess btns btn_pre", "click SanGuoGameProgess selectgame selectgame_2",
                "click SanGuoGameProgess btns hard1", "frames 100");
            Assert.Equal("3", M.selectplayermanager.PlayerCount.text);
            // Prefabs_0, _1 and _4 are heroes 7, 8 and 22 of the saved roster.
            Scenes.Run("click SelectPlayerManager Prefabs Prefabs_0", "click SelectPlayerManager Prefabs Prefabs_1",
                "click SelectPlayerManager Prefabs Prefabs_4", "click SelectPlayerManager Btns close_btn", "frames 100");
            Assert.Equal("徐州之战", M.MapNameText.text);
            Assert.Equal(new[] { "刘备", "关羽", "赵云" }, new[] { 7, 8, 9 }.Select(k => Unit(k).PlayerName));
            Assert.Equal(new[] { 40, 67, 41 }, new[] { 32, 33, 37 }.Select(k => Unit(k).PlayerProfession));
            Assert.Empty(Scenes.Exceptions());
        }

        /// <summary>An extra stage opens once it has progress (101 from the start); the picker reopens on the normal stages.</summary>
        [Fact]
        public void ExtraStagesOpenAsTheyAreReachedAndThePickerReopensOnTheNormalOnes()
        {
            Scenes.Load("sanguo", () => PlayerPrefs.SetString("hardlist", "{\"list\":[{\"gameid\":1},{\"gameid\":101,\"hardtype\":1},{\"gameid\":102}]}"));
            Scenes.Run("frames 100");
            var picker = M.loadingManager.sanGuoGameProgess;
            picker.Show();
            Scenes.Run("click SanGuoGameProgess btns btn_extra");
            // locktype is false for 101 and 102, which have entries in hardlist, and true for the
            // third extra stage.
            Assert.Equal(new[] { false, false, true }, picker.selectgame.Take(3).Select(p => p.locktype));
            picker.Show();
            // Show after the extra page, then selectgame_0, must give the first page of the normal
            // stages with stage 1 chosen.
            Scenes.Run("click SanGuoGameProgess selectgame selectgame_0");
            Assert.Equal(Enumerable.Range(1, 8), picker.selectgame.Select(p => p.id));
            Assert.Equal("黄巾之乱", picker.maptext.text);
        }

        [Fact]
        public void PathFinderGivesTheShortestPathAcrossTheFord()
        {
            Map();
            // 16 columns of 6 tiles, the grid that Tile's key formula assumes; tile 32 is [5, 3]
            // and tile 63 is [10, 2].
            var finder = new SanGuoPathManager(16, 6);
            Assert.Equal(6, finder.FindingPathIgnorePlayer(Tile(32), Tile(63)).Count);
            // FindingPath runs after CheckClear and must give the same count as
            // FindingPathIgnorePlayer.
            M.CheckClear();
            Assert.Equal(6, finder.FindingPath(Tile(32), Tile(63)).Count);
        }

        [Fact]
        public void HitsTakeDefenceAndDifficultyAndAKillGivesExpAndPoints()
        {
            Map(hard: 2);
            // On hardtype 2, DEF gives 23 for 关羽's attack on the soldier, and the soldier has 107
            // HP.
            Assert.Equal(23, Unit(32).DEF(Unit(8).PlayerATK, 8));
            Assert.Equal(107, Unit(32).PlayerHP);
            // At 1 HP the strike from 26 kills it: the tile empties, 关羽 gets 3 exp for the hit
            // plus 6 for the kill, and the option manager's point reaches 2.
            Unit(32).PlayerHP = 1;
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 200");
            Assert.Null(Unit(32));
            Assert.Equal(3 + 6, Unit(26).PlayerEXP);
            Assert.Equal(2, M.sanguoOptionManager.point);
        }

        [Fact]
        public void SkillsHitTheTilesOfTheirPlace()
        {
            Map();
            // The HPs of 32, 33 and 37 are pinned after 张飞's skill 5 aimed at 32; 刘备's skill 2 on
            // the same target then leaves 32 at 110.
            Unit(9).UseSkill(5, Unit(32));
            Assert.Equal((110, 80, 100), (Unit(32).PlayerHP, Unit(33).PlayerHP, Unit(37).PlayerHP));
            Unit(7).UseSkill(2, Unit(32));
            Assert.Equal(110, Unit(32).PlayerHP);
        }

        [Fact]
        public void AChosenTargetOfSeveralEndsItsAttackersTurn()
        {
            Map();
            // The enemies move to 14 ([2, 3]) and 2 ([0, 3]), on either side of 关羽 at [1, 3], so
            // he has two targets. Each unit is added to its new tile before its old tile is
            // cleared, while Unit can still find it.
            Tile(14).AddPlayerInfo(Unit(32));
            Tile(32).RemovePlayerInfo();
            Tile(2).AddPlayerInfo(Unit(37));
            Tile(37).RemovePlayerInfo();
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Atk");
            // Atk marks the tiles that can be attacked with Type 2.
            Assert.Equal(2, Tile(14).Type);
            Scenes.Run("tap 14", "frames 100");
            Assert.Equal(95, Unit(14).PlayerHP);
            // Only the tapped target takes the hit, and hero 8 is still in the roster afterwards.
            Assert.Contains(M.playermanager.GetPlayerList(), p => p.InfoId == 8);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void PromotionComesAtItsExpAndAClassWithOneNextClassTakesIt()
        {
            Map();
            Scenes.Run("tap 8", "click SanGuoSelectManager btns Move", "tap 26", "frames 100");
            // 关羽's strike gives 3 exp, short of promotion, so his class stays 40.
            Assert.Equal((3, 40), (Unit(26).PlayerEXP, Unit(26).PlayerProfession));
            Scenes.Run("tap 9", "click SanGuoSelectManager btns Move", "tap 27", "frames 100");
            // 张飞 starts at 27 of 30 exp, as the Info panel showed earlier. The same 3 exp brings
            // him to 30, and class 67 has one next class, so he takes 68 at once, with 120 HP and
            // 0 exp to the next promotion.
            Assert.Equal((30, 68, 120), (Unit(27).PlayerEXP, Unit(27).PlayerProfession, Unit(27).PlayerHP));
            Assert.Equal(0, Unit(27).PlayerNextEXP);
        }

        [Fact]
        public void ALossOnTheEnemysTurnShowsTheResultAndTheNextMapStartsWithThePlayer()
        {
            Map();
            // Only 刘备 is left, at 1 HP, so the enemy turn after his move ends the stage in a loss.
            M.PlayerQuit(8, SanGuoStruct.PlayerType.Player);
            M.PlayerQuit(9, SanGuoStruct.PlayerType.Player);
            Unit(7).PlayerHP = 1;
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Move", "tap 20", "frames 300");
            Assert.True(M.playerGameResultManager.ResultLosePlane.activeInHierarchy);
            Assert.Equal(SanGuoManager.TurnState.Enemy, M.GameTurnType);
            // After the loss, the stage picker starts stage 1 again; the fresh map must begin on
            // turn 0 with the player to move and 刘备 back at 90 HP.
            Scenes.Run("click PlayerGameResultManager btns loseconfirm_btn", "click SanGuoGameProgess selectgame selectgame_0",
                "click SanGuoGameProgess btns hard1", "frames 700");
            Assert.Equal((0, SanGuoManager.TurnState.Player), (M.turn, M.GameTurnType));
            Assert.Equal(90, Unit(7).PlayerHP);
        }

        [Fact]
        public void TheHeroPickerStartsEmptyForEachStage()
        {
            Map(saved: () => Roster(7, 1, 8, 40, 9, 67, 10, 1, 22, 40));
            Scenes.Run("click SelectPlayerManager Prefabs Prefabs_0", "click SelectPlayerManager Prefabs Prefabs_1",
                "click SelectPlayerManager Prefabs Prefabs_2", "click SelectPlayerManager Btns close_btn", "frames 100");
            // Three picks built stage 1; CheckPlayerCount reopens the picker, where one click must
            // leave a single entry instead of adding to the earlier picks.
            M.CheckPlayerCount();
            Scenes.Run("click SelectPlayerManager Prefabs Prefabs_4");
            Assert.Equal(new[] { 104 }, M.selectplayermanager.listselect);
        }

        [Fact]
        public void RewardsFollowTheDifficulty()
        {
            Scenes.Load("sanguo");
            Scenes.Run("frames 100");
            var result = M.playerGameResultManager;
            foreach (var (hard, silver, gold) in new[] { (0, 100, 5), (1, 150, 8), (2, 200, 12) })
            {
                // Each hardtype gets a win in turn. The ranges give the base silver and gold for
                // 0, 1 and 2, with up to 20 silver and 2 gold on top.
                M.hardtype = hard;
                result.ShowResultPlane(PlayerGameResultManager.Wintype.Win, 1);
                Scenes.Run("click PlayerGameResultManager btns Closebox");
                Assert.InRange(int.Parse(result.SilverCount.text), silver, silver + 20);
                Assert.InRange(int.Parse(result.GoldCount.text), gold, gold + 2);
            }
            // Three wins at one to three pieces each make 3 to 9 pieces, all from the listed
            // equipment ids.
            Assert.InRange(M.mainCityManager.playerEquipManager.GetPlayerEquipList().Count, 3, 9);
            Assert.All(M.mainCityManager.playerEquipManager.GetPlayerEquipList(), e => Assert.Contains(e.equipid, new[] { 1001, 1002, 2001, 3001, 3002, 4001 }));
        }

        [Fact]
        public void SlotTwoKeepsItsStageAndLoadsTheRoster()
        {
            Scenes.Load("sanguo", () => { PlayerPrefs.SetString("playerlist", Equipped); PlayerPrefs.SetInt("Save2", 2); });
            Scenes.Run("frames 100");
            // The title's second slot label shows the saved stage before anything is clicked.
            Assert.Equal("进度二 第2关", M.loadingManager.Loadingtext[1].text);
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns Loading2", "frames 600");
            Assert.Equal("虎牢关", M.MapNameText.text);
            // The two saved heroes take tiles 7 and 8 and leave 9 empty, and the first keeps item
            // 1001.
            Assert.Equal(new[] { "关羽", "赵云" }, new[] { 7, 8 }.Select(k => Unit(k).PlayerName));
            Assert.Null(Unit(9));
            Assert.Equal(1001, M.playermanager.GetPlayerList()[0].equiplist.Single().equipid);
        }

        /// <summary>Slot 1 keeps the heroes' equipment, and loads the stage's heroes when saved before any roster was stored.</summary>
        [Fact]
        public void SlotOneKeepsTheEquipmentAndLoadsWithoutAStoredRoster()
        {
            Scenes.Load("sanguo", () => { PlayerPrefs.SetString("playerlist", Equipped); PlayerPrefs.SetInt("Save1", 2); });
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns Loading1", "frames 600");
            Assert.Equal(1001, M.playermanager.GetPlayerList()[0].equiplist.Single().equipid);

            // No roster is stored this time, yet stage 2 must still be built with a hero on tile
            // 7.
            Scenes.Load("sanguo", () => PlayerPrefs.SetInt("Save1", 2));
            Scenes.Run("frames 400", "click LoadingManager btns Start", "click LoadingManager btns Loading1", "frames 600");
            Assert.Equal("虎牢关", M.MapNameText.text);
            Assert.NotNull(Unit(7));
        }

        [Fact]
        public void EquipmentGivenAsAListIsKeptWhenItsIdIsAlsoAUniqueId()
        {
            Scenes.Load("sanguo", () => PlayerPrefs.SetString("equiplist", "{\"equipidx\":1001,\"list\":[{\"uid\":1001,\"equipid\":2001}]}"));
            Scenes.Run("frames 100");
            var equips = M.mainCityManager.playerEquipManager;
            // The saved list already has uid 1001 and equipidx 1001; both given equipment ids must
            // be appended after the saved 2001, in order.
            equips.AddEquip(new List<int> { 1001, 3001 });
            Assert.Equal(new[] { 2001, 1001, 3001 }, equips.GetPlayerEquipList().Select(e => e.equipid));
        }
    }
}
