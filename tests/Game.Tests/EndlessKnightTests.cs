/*
 * Tests endless mode and knight mode in the sanguo scene by mixing UI commands with direct changes
 * to SanGuoManager state, such as the turn, hero action states and upgrade points, and then
 * calling its methods. Units scans every tile of M.Nodelist, so counts reflect what is on the map
 * at that moment. Endless loads the scene and builds stage 1 for most endless tests. Lose and
 * Arrivals set M.turn before acting, so a loss or an enemy arrival is handled for that turn.
 * Knight tests only load the scene, fire bullets through the attack button and call the bullet's
 * private trigger handler through Hit.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SanGuoStruct;

namespace Game.Tests
{
    /// <summary>
    /// The endless mode (the title's ForeverGame) and the knight mode of the sanguo scene. Stage 1
    /// (DATA.md): heroes on tiles 7, 8, 9, three enemies; walls at 18, 19, 22, 23, 54, 55, 57-59, 77,
    /// 83, 89, 95. Equipment 1001, 1002, 2001, 3001, 3002, 4001.
    /// </summary>
    public class EndlessKnightTests
    {
        static SanGuoManager M => SanGuoManager.instance;
        static SanGuoEndLessManager Menu => M.loadingManager.sanGuoEndLessManager;
        static SanguoOptionManager Option => M.sanguoOptionManager;
        static KnightManager K => M.knightManager;
        /// <summary>
        /// Nodelist is a 2D array of tiles. Tiles with no unit have a null playerinfo and are
        /// skipped.
        /// </summary>
        static PlayerInfo[] Units(PlayerType type) =>
            M.Nodelist.Cast<FloorManager>().Select(t => t.playerinfo).Where(p => p != null && p.PlayerMoveType == type).ToArray();
        /// <summary>
        /// The raw JSON of the saved equipment pieces.
        /// </summary>
        static string SavedEquip => PlayerPrefs.GetString("playerequipinfolist");

        /// <summary>Title, Start, ForeverGame, stage 1 at the first difficulty: the endless map is built.</summary>
        static void Endless()
        {
            Scenes.Load("sanguo");
            Scenes.Run("frames 10", "click LoadingManager btns Start", "click LoadingManager btns ForeverGame", "frames 5");
            // After ForeverGame, panel 2 and menu button 2 must not be showing.
            Assert.False(M.loadingManager.Panels[2].activeSelf || Menu.Btns[2].activeSelf);
            // selectgame_0 is stage 1 and hard1 is the first difficulty. The 100 frames let the
            // map build.
            Scenes.Run("click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
        }

        /// <summary>At that turn every hero leaves the field (as one that dies or flees does).</summary>
        static void Lose(int turn)
        {
            M.turn = turn;
            // Once every hero has left through PlayerQuit, the game is lost. The 30 frames let the
            // loss be handled.
            foreach (var p in Units(PlayerType.Player)) M.PlayerQuit(p.KeyID, PlayerType.Player);
            Scenes.Run("frames 30");
        }

        /// <summary>At that turn every hero has acted: the player's turn ends.</summary>
        static int Arrivals(int turn)
        {
            // Returns how many enemies were added, measured from the count before the turn ended.
            int before = Units(PlayerType.Enemy).Length;
            M.turn = turn;
            foreach (var p in Units(PlayerType.Player)) p.PlayerActionState = PlayerState.End;
            // CheckPlayer sees every hero at End and ends the player's turn, which is when enemies
            // arrive.
            M.CheckPlayer();
            return Units(PlayerType.Enemy).Length - before;
        }

        [Fact]
        public void EndlessGameFromTheTitleBringsEnemiesEachTurnSpendsPointsAndItsLossReopensTheMenu()
        {
            Endless();
            Assert.Equal((SanGuoManager.GameType.EndLess, 1, "黄巾之乱"), (M.gameType, M.mapid, M.MapNameText.text));
            Assert.Equal(3, Units(PlayerType.Enemy).Length);
            // Each hero on tiles 7, 8 and 9 rests. Once all three have acted, the turn ends and
            // one enemy arrives, taking the count from 3 to 4.
            Scenes.Run("tap 7", "click SanGuoSelectManager btns Rest", "frames 60", "tap 8", "click SanGuoSelectManager btns Rest",
                "frames 60", "tap 9", "click SanGuoSelectManager btns Rest", "frames 60");
            Assert.Equal(4, Units(PlayerType.Enemy).Length);

            Option.AddPoint(15);
            Scenes.Run("click SanguoOptionManager btns EndlessOption", "click SanguoOptionManager btns Atk",
                "click SanguoOptionManager btns Def", "click SanguoOptionManager btns Recover");
            // The 15 points pay for one Atk, one Def and one Recover at 5 each, so 0 remain.
            Assert.Equal(("0", "攻击1", "防御1"), (Option.pointtext.text, Option.atktext.text, Option.deftext.text));

            // Losing at turn 1 reopens the endless menu and its stage list and hides M.Panels[1].
            Lose(1);
            Assert.True(Menu.gameObject.activeInHierarchy && Menu.sanGuoGameProgess.gameObject.activeInHierarchy);
            Assert.False(M.Panels[1].activeSelf);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void TheLostGamesScoreReachesTheServerAndTheRankListShowsItSortedAndRenamed()
        {
            using Online online = new Online();
            // A score under another key is ranked alongside the player's.
            online.server.scores["SG-other"] = ("张三", 500);
            online.Start();
            Scenes.Run("click LoadingManager btns Start", "click LoadingManager btns ForeverGame",
                "click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
            // toppoint is the score sent when the game is lost.
            Option.toppoint = 120;
            Lose(60);
            Assert.Equal((M.GetQuickName(), 120), online.server.scores[M.GetQuick()]);

            RankListManager ranks = Menu.rankListManager;
            // Each active row becomes "rank name points" for comparison.
            string[] Rows() => ranks.listitemlist.Where(r => r.activeSelf).Select(r => r.GetComponent<RankListInfo>())
                .Select(r => r.ranktext.text + " " + r.nametext.text + " " + r.pointtext.text).ToArray();
            Scenes.Run("click SanGuoEndLessManager Btns ranklist", "click RankListManager Btns refresh_btn", "frames 2");
            // Rows are sorted by points, highest first.
            Assert.Equal(new[] { "1 张三 500", "2 " + M.GetQuickName() + " 120" }, Rows());

            Scenes.Run("click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
            // A second loss at turn 1 leaves the stored 120 in place, as the rows below show.
            Lose(1);
            // Renaming updates both the rank panel and M.GetQuickName(), and the refreshed row
            // carries the new name.
            Scenes.Run("click RankListManager Btns change_btn", "type RankListManager nameinput 关云长",
                "click RankListManager Btns confirm_btn", "frames 2", "click RankListManager Btns refresh_btn", "frames 2");
            Assert.Equal(("关云长", "关云长"), (ranks.Name.text, M.GetQuickName()));
            Assert.Equal(new[] { "1 张三 500", "2 关云长 120" }, Rows());
            // Once the other score is removed, the player ranks first alone.
            online.server.scores.Remove("SG-other");
            Scenes.Run("click RankListManager Btns refresh_btn", "frames 2");
            Assert.Equal(new[] { "1 关云长 120" }, Rows());
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void TheTreasurePanelShowsThePiecesKeptInTheSavesAndTheyStrengthenTheHeroes()
        {
            // The saves are written in the callback passed to Scenes.Load, before the test's first
            // commands run.
            Scenes.Load("sanguo", () =>
            {
                PlayerPrefs.SetString("playerequipinfolist", "{\"list\":[{\"equipid\":1002,\"num\":2},{\"equipid\":3002,\"num\":1}]}");
                PlayerPrefs.SetString("hardlist", "{\"list\":[{\"gameid\":1,\"hardtype\":1},{\"gameid\":2,\"hardtype\":2}]}");
            });
            Scenes.Run("frames 10", "click LoadingManager btns Start", "click LoadingManager btns ForeverGame",
                "click SanGuoEndLessManager Btns open", "frames 5");
            Assert.True(Menu.treasureManager.gameObject.activeInHierarchy);
            var tiles = Menu.treasureManager.listequipitem.Select(t => t.GetComponent<TreasureItemInfo>()).ToArray();
            // All six pieces are listed in a fixed order. Pieces missing from the save show a
            // count of 0.
            Assert.Equal(new[] { 1001, 1002, 2001, 3001, 3002, 4001 }, tiles.Select(t => t._itemid));
            Assert.Equal(new[] { "0", "2", "0", "0", "1", "0" }, tiles.Select(t => t.ItemCount.text));
            Assert.Equal("equip_1002", tiles[1].Icon.sprite.name);
            Assert.Contains("\"equipid\":1002,\"num\":2", SavedEquip);
            Menu.sanGuoGameProgess.GetDifficulty();
            // The hardlist save read back through GetDifficulty gives difficulty 1 for stage 1 and
            // 2 for stage 2.
            Assert.Equal((1, 2), (Menu.sanGuoGameProgess.GetDifficultyType(1).hardtype, Menu.sanGuoGameProgess.GetDifficultyType(2).hardtype));

            Scenes.Run("click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
            Assert.All(Units(PlayerType.Player), h =>
            {
                var pro = M.gamedata.getprofession(h.PlayerProfession);
                // With two 1002 pieces and one 3002 saved, each hero gains 60 hp, 50 attack and 12
                // defence over its profession's base.
                Assert.Equal((pro.hp + 60, pro.atk + 50, pro.def + 12), (h.PlayerHPMax, h.PlayerATK, h.PlayerDEF));
            });
        }

        [Fact]
        public void EachTurnEndBringsOneEnemyMorePerFiftyTurnsStrengthenedByTheTurn()
        {
            Endless();
            // One enemy more for each fifty turns: turn 0 brings 1, turn 50 brings 2 and turn 100
            // brings 3.
            Assert.Equal(1, Arrivals(0));
            Assert.Equal(2, Arrivals(50));
            Assert.Equal(3, Arrivals(100));
            // Enemies with PlayerId 2 carry the turn bonus asserted here over their profession's
            // base.
            Assert.All(Units(PlayerType.Enemy).Where(e => e.PlayerId == 2), e =>
            {
                var pro = M.gamedata.getprofession(e.PlayerProfession);
                Assert.Equal((pro.hp + 202, pro.hp + 202, pro.atk + 101, pro.def + 51), (e.PlayerHPMax, e.PlayerHP, e.PlayerATK, e.PlayerDEF));
            });
            PlayerInfo hurt = Units(PlayerType.Enemy)[0];
            // The enemy is set to a third of its max hp, and per keeps that fraction as a float.
            float per = (hurt.PlayerHP = hurt.PlayerHPMax / 3) * 1.0f / hurt.PlayerHPMax;
            Arrivals(400);
            Assert.All(Units(PlayerType.Enemy).Where(e => e != hurt), e => Assert.Equal((800, 800), (e.PlayerHPMax, e.PlayerHP)));
            // At turn 400 every other enemy has 800 of 800 hp, and the hurt enemy keeps its
            // fraction rounded up. For example, 100 of 300 becomes ceil(800 × 0.333…) = 267.
            Assert.Equal(Mathf.CeilToInt(800 * per), hurt.PlayerHP);
        }

        [Fact]
        public void UpgradesCostFivePointsMoreEveryTenLevelsRecoverFiveAndTheyRaiseTheHeroes()
        {
            Endless();
            PlayerInfo hero = Units(PlayerType.Player)[0];
            int atk = hero.PlayerATK, def = hero.PlayerDEF;
            // With no points, Atk changes nothing and shows the tip.
            Scenes.Run("click SanguoOptionManager btns EndlessOption", "click SanguoOptionManager btns Atk");
            Assert.Equal((0, 0), (Option.point, Option.atklevel));
            Assert.True(Option._tip.activeSelf);

            Option.AddPoint(30);
            Option.atklevel = 10;
            // At atklevel 10 an Atk costs 10 and a Def at level 0 costs 5, so 30 − 15 = 15 points
            // remain.
            Scenes.Run("click SanguoOptionManager btns Atk", "click SanguoOptionManager btns Def");
            Assert.Equal((15, 11, 1), (Option.point, Option.atklevel, Option.deflevel));
            // One level raises attack by 5 and defence by 2, whatever level was set directly.
            Assert.Equal((atk + 5, def + 2), (hero.PlayerATK, hero.PlayerDEF));
            hero.PlayerHP = 10;
            Scenes.Run("click SanguoOptionManager btns Recover");
            // Recover costs 5 points. toppoint stays at the 30 added and is not reduced by
            // spending.
            Assert.Equal((10, 30), (Option.point, Option.toppoint));
            // The heal is 12% of max hp, rounded up and added to the current 10.
            Assert.Equal(10 + Mathf.CeilToInt(hero.PlayerHPMax * 0.12f), hero.PlayerHP);
        }

        [Fact]
        public void AHerosHitAndAnEnemySkillTakeHpInEndlessModeLessWithDefBought()
        {
            Endless();
            PlayerInfo hero = Units(PlayerType.Player)[0];
            (int, int) Harm()
            {
                // hp is restored to max before each measurement, so both hits start from the same
                // value.
                int hp = hero.PlayerHP = hero.PlayerHPMax;
                hero.DEF(80, 0);
                int hit = hp - hero.PlayerHP;
                hero.PlayerHP = hp;
                hero.SkillEffect(-90, 0);
                return (hit, hp - hero.PlayerHP);
            }
            var (hit, skill) = Harm();
            Option.AddPoint(5);
            Scenes.Run("click SanguoOptionManager btns EndlessOption", "click SanguoOptionManager btns Def");
            var (defended, defendedskill) = Harm();
            // One Def level lowers the damage from both the hit and the skill, but each still
            // takes more than 1.
            Assert.True(hit > defended && defended > 1 && skill > defendedskill && defendedskill > 1, $"{hit} {defended} {skill} {defendedskill}");
        }

        [Fact]
        public void ALossGrantsATreasurePieceForEachFiftyTurnsPastFiftyAndANewGameStartsAfresh()
        {
            Endless();
            Lose(50);
            // A loss at turn 50 grants no piece and rewrites the save with an empty list.
            Assert.Equal("{\"equipidx\":0,\"list\":[]}", SavedEquip);

            Scenes.Run("click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
            // A new game starts again at turn 0 with three heroes and three enemies.
            Assert.Equal((0, 3, 3), (M.turn, Units(PlayerType.Player).Length, Units(PlayerType.Enemy).Length));
            Lose(120);
            var pieces = JsonUtility.FromJson<PlayerEquipList>(SavedEquip).list;
            // A loss at turn 120 grants two pieces in total, whichever ids they are.
            Assert.Equal(2, pieces.Sum(p => p.num));
            Assert.All(pieces, p => Assert.Equal(p.num + "", Menu.treasureManager.listequipitem
                .Select(t => t.GetComponent<TreasureItemInfo>()).Single(t => t._itemid == p.equipid).ItemCount.text));
            Scenes.Run("click SanGuoGameEndlessProgess selectgame selectgame_0", "click SanGuoGameEndlessProgess btns hard1", "frames 100");
            Lose(3000);
            // A loss at turn 3000 grants a 4001 among its pieces.
            Assert.Contains(JsonUtility.FromJson<PlayerEquipList>(SavedEquip).list, p => p.equipid == 4001);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void ACampaignStagePickedAfterAnEndlessGameBuildsInNormalModeWithTheHeroesEquipment()
        {
            // The hero with InfoId 7 is saved wearing piece 1002.
            Scenes.Load("sanguo", () => PlayerPrefs.SetString("playerlist", JsonUtility.ToJson(new PlayerInfoList { list = new[] {
                new SanGuoStruct.PlayerInfo { InfoId = 7, ProfessionID = 2, equiplist = new[] { new PlayerEquipInfo { equipid = 1002 } } },
                new SanGuoStruct.PlayerInfo { InfoId = 8, ProfessionID = 41 }, new SanGuoStruct.PlayerInfo { InfoId = 9, ProfessionID = 68 } } })));
            Scenes.Run("frames 10");
            // The manager is left in endless mode before the campaign path is taken through the
            // open button.
            M.gameType = SanGuoManager.GameType.EndLess;
            M.SaveStoryid(1);
            Scenes.Run("click LoadingManager btns Start", "click LoadingManager btns open", "click ProfessionIntroduceManager btns btn_close",
                "click SanGuoGameProgess selectgame selectgame_0", "click SanGuoGameProgess btns hard1", "frames 100");
            // The unit on tile [1,4] is built with campaign data, and its attack of 50 includes 25
            // from its equipped piece.
            Assert.Equal(("刘备", 50 + 25), (M.Nodelist[1, 4].playerinfo.PlayerName, M.Nodelist[1, 4].playerinfo.PlayerATK));
        }

        static void Knight()
        {
            Scenes.Load("sanguo");
            // Loading the scene and waiting 10 frames is enough to build the knight map.
            Scenes.Run("frames 10");
        }

        /// <summary>The engine's part: the bullet's trigger enters the collider of that object.</summary>
        static void Hit(BulletManager bullet, GameObject other)
        {
            // The private trigger handler is called through reflection and given the object's
            // BoxCollider2D, bypassing Unity's physics.
            typeof(BulletManager).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(bullet, new object[] { other.GetComponent<BoxCollider2D>() });
        }

        static BulletManager Fire()
        {
            // GetComponentsInChildren skips inactive objects, so a pooled bullet that is fired
            // again also counts as new. Single asserts that exactly one bullet became active.
            var before = K.GetComponentsInChildren<BulletManager>();
            Scenes.Run("click RockManager btns atk_btn");
            return K.GetComponentsInChildren<BulletManager>().Except(before).Single();
        }

        [Fact]
        public void TheKnightMapIsBuiltFromStageOneWithWallsAsSolidTiles()
        {
            Knight();
            var tiles = K.Position.GetComponentsInChildren<BoxCollider2D>();
            // There are 96 tiles. Walls are solid colliders named "<index>_wall" in index order,
            // and roads are triggers.
            Assert.Equal(96, tiles.Length);
            Assert.Equal(new[] { 18, 19, 22, 23, 54, 55, 57, 58, 59, 77, 83, 89, 95 }.Select(k => k + "_wall"),
                tiles.Where(t => !t.isTrigger).Select(t => t.gameObject.name));
            Assert.All(tiles.Where(t => t.isTrigger), t => Assert.EndsWith("_road", t.gameObject.name));
            // Tiles are 40 units apart: 23_wall lies three tiles right of MapStartPos at the same
            // y.
            Assert.Equal(new Vector3(K.MapStartPos.x + 3 * 40, K.MapStartPos.y, 0), K.Position.Find("23_wall").localPosition);
        }

        [Fact]
        public void DraggingTheJoystickMovesTheKnightUntilItIsReleased()
        {
            Knight();
            Transform knight = K.playerManager.transform;
            Scenes.Run("drag Rock_btn 30 40");
            Vector3 moved = knight.position;
            // A drag of (30, 40) moves the knight in that direction, since 30 / 40 = 0.75.
            Assert.Equal(0.75, moved.x / moved.y, 3);
            Assert.InRange(moved.magnitude, 0.6, 0.71);
            Scenes.Run("frames 30");
            // After release the knight stays where it was.
            Assert.Equal(moved, knight.position);
        }

        [Fact]
        public void TheAttackButtonAndKeyJFirePooledBulletsThatFlyAtTheEnemy()
        {
            Knight();
            // The enemy is placed straight above, so bullets fly along +y only.
            K.playerManager.Enemy.transform.position = new Vector3(0, 100, 0);
            BulletManager bullet = Fire();
            Scenes.Run("key J");
            Assert.Equal(2, K.GetComponentsInChildren<BulletManager>().Length);
            Assert.Equal("Bullet", bullet.gameObject.name);
            Vector3 at = bullet.transform.position;
            Scenes.Run("frames 30");
            Assert.Equal(0, bullet.transform.position.x - at.x, 3);
            // Over 30 frames the bullet climbs 150 units and does not drift sideways.
            Assert.Equal(150, bullet.transform.position.y - at.y, 1);

            K.playerManager.Enemy = null;
            Scenes.Run("key J", "click RockManager btns atk_btn", "frames 2");
            // With no enemy, neither the key nor the button fires, so only the two earlier bullets
            // exist, active or not.
            Assert.Equal(2, K.GetComponentsInChildren<BulletManager>(true).Length);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void ABulletThatHitsAWallOrAnEnemyReturnsToThePoolAndIsFiredAgain()
        {
            Knight();
            BulletManager bullet = Fire();
            Hit(bullet, K.Position.Find("18_wall").gameObject);
            Scenes.Run("frames 1");
            // A wall hit deactivates the bullet by the next frame, and the next Fire reuses the
            // same instance.
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Same(bullet, Fire());
            Assert.True(bullet.gameObject.activeSelf);

            Hit(bullet, K.playerManager.Enemy.gameObject);
            Scenes.Run("frames 1");
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Same(bullet, Fire());
        }

        [Fact]
        public void ThePoolMakesANewBulletWhileAllAreOutAndTheBorderRecyclesOneASecondLater()
        {
            Knight();
            BulletManager first = Fire(), second = Fire();
            // While the first bullet is still out, a new one is made.
            Assert.NotSame(first, second);
            Hit(first, new GameObject("Border"));
            // Hitting an "Item" does not recycle the second bullet.
            Hit(second, new GameObject("Item"));
            Scenes.Run("frames 20");
            // A Border hit takes the first bullet back only after a delay: it is still active
            // after 20 frames and inactive after 35.
            Assert.True(first.gameObject.activeSelf);
            Scenes.Run("frames 15");
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf);
            Assert.Same(first, Fire());
        }
    }
}
