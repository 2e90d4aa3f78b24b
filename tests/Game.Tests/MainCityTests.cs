/*
 * Drives the main city and the title's side panels through Scenes commands and checks the live
 * state held by SanGuoManager.instance's managers. Nearly every test starts with Load. Load seeds
 * PlayerPrefs with money, a fixed three-hero roster and optional equipment and item stores, then
 * waits until the tables are readable. It then fixes the random seed and clicks into the city. The
 * static shortcuts below read those managers on each call, so a check made after a Scenes.Run sees
 * the state that run left behind. The gift-code test opens an Online instead of using Load, so it
 * runs against the local GameServer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main city (shops, warehouse, items, ads) and the title's side panels.</summary>
    public class MainCityTests
    {
        /// <summary>
        /// The hero uuids and profession ids are what later checks key on. Hero 100 (profession 2)
        /// is reset to profession 1 by item 10003. Hero 101 (41) is the only one item 10004 lists,
        /// and it is reset to 40. Hero 102 (67) is listed by neither.
        /// </summary>
        const string Roster = "{\"list\":[{\"uuid\":100,\"InfoId\":7,\"ProfessionID\":2,\"exp\":12},{\"uuid\":101,\"InfoId\":8,\"ProfessionID\":41,\"exp\":5},{\"uuid\":102,\"InfoId\":9,\"ProfessionID\":67,\"exp\":27}]}";

        /// <summary>Loads the title with what an earlier run kept: money, the roster, stores of equipment and items.</summary>
        static void Load(int silver = 0, int gold = 0, string equips = null, string items = null)
        {
            // The callback writes the prefs the scene reads on start, so the city opens as if an
            // earlier run had saved them.
            Scenes.Load("sanguo", () =>
            {
                PlayerPrefs.SetInt("Silver", silver);
                PlayerPrefs.SetInt("Gold", gold);
                PlayerPrefs.SetString("playerlist", Roster);
                // A null argument leaves the key unset. Otherwise the given JSON objects are
                // wrapped into the list that goes with a fixed equipidx.
                if (equips != null) PlayerPrefs.SetString("equiplist", "{\"equipidx\":9,\"list\":[" + equips + "]}");
                if (items != null) PlayerPrefs.SetString("itemlist", "{\"list\":[" + items + "]}");
            });
            // The tables come from the files, or over more frames from a server stand-in when one answers.
            for (int i = 0; i < 300 && SanGuoManager.instance.gamedata.getPlayerBaseInfo(7).name == null; i++) Scenes.Run("frames 1");
            // Seeding just before the city opens makes shop refreshes and ad rewards draw the same
            // values on every run.
            Random.InitState(8);
            // Every test that calls Load begins inside the city from this click.
            Scenes.Run("click LoadingManager btns MainCity");
        }

        /// <summary>
        /// Each shortcut resolves through SanGuoManager.instance when read, so it follows the
        /// instance of the most recently loaded scene.
        /// </summary>
        static MainCityManager City => SanGuoManager.instance.mainCityManager;
        static PlayerMoneyManager Money => SanGuoManager.instance.playerMoneyManager;
        static SanGuoStruct.PlayerInfo Hero(int uuid) => SanGuoManager.instance.playermanager.GetPlayerInfo(uuid);
        static ItemPrefabManager[] Tiles() => Scenes.Script<ShopManager>().prefabpostion.GetComponentsInChildren<ItemPrefabManager>();
        /// <summary>
        /// Equipment ids come back sorted, so store checks do not depend on list order. Duplicate
        /// ids stay in the array.
        /// </summary>
        static int[] Store() => City.playerEquipManager.GetPlayerEquipList().Select(e => e.equipid).OrderBy(i => i).ToArray();
        /// <summary>
        /// Reads itemcount from the player's item info for that id.
        /// </summary>
        static int Count(int itemid) => City.playerItemManager.GetPlayerItemInfo(itemid).itemcount;

        /// <summary>
        /// A refresh costs 10 silver, so 500 silver becomes 490. Buying the first tile then takes
        /// its price from silver when moneytype is 1, or from gold when it is 2.
        /// </summary>
        [Fact]
        public void ItemShopRefreshesEightTilesForTenSilverAndSellsTheInspectedOne()
        {
            Load(500, 50);
            Scenes.Run("click MainCityManager btns item_btn", "click ShopManager btns refresh_btn");
            ItemPrefabManager[] tiles = Tiles();
            Assert.Equal(8, tiles.Length);
            // Each freshly drawn tile shows a count of "1" and a visible price.
            Assert.All(tiles, t => Assert.True(t.Count.isActiveAndEnabled && t.ItemPrice.isActiveAndEnabled && t.Count.text == "1"));
            Assert.Equal(490, Money.Silver);

            Scenes.Run("tap prefab(Clone)", "click ShopManager btns buy_btn", "click ShopManager btns help_btn");
            SanGuoStruct.ItemInfo info = SanGuoManager.instance.gamedata.getItemInfo(tiles[0].itemid);
            Assert.Equal(info.name, Scenes.Script<ShopManager>().Name.text);
            Assert.Equal(1, Count(info.id));
            // Worked case: a moneytype-1 item priced 30 expects (460, 50). A moneytype-2 item
            // priced 5 expects (490, 45).
            Assert.Equal((490 - (info.moneytype == 1 ? info.price : 0), 50 - (info.moneytype == 2 ? info.price : 0)), (Money.Silver, Money.Gold));
            // A bought tile keeps its place but is flagged as sold and shows its Sell mark.
            Assert.True(tiles[0].issell && tiles[0].Sell.isActiveAndEnabled);
            // Only the end of the help text is compared.
            Assert.EndsWith("道具店每次刷新花费10银两，随机出售8件道具，道具可在仓库中使用。", Scenes.Script<ShopManager>().help.tip.text);
            Assert.Empty(Scenes.Exceptions());
        }

        /// <summary>
        /// Lottery(1001) draws only from items 10001–10004. Lottery(2001) draws only from the six
        /// listed equipment ids, and it returns 8 of them.
        /// </summary>
        [Fact]
        public void ShopsDrawEightFromTheirOwnPools()
        {
            Load();
            Assert.All(City.Lottery(1001), id => Assert.InRange(id, 10001, 10004));
            int[] equips = { 1001, 1002, 2001, 3001, 3002, 4001 };
            Assert.All(City.Lottery(2001), id => Assert.Contains(id, equips));
            Assert.Equal(8, City.Lottery(2001).Count);

            // The chance list skips sub-table 401, which no main table names, and is the same when built again.
            City.rollInfoManager.rollgailv();
            // The list is built twice. The 0.03 chance for 10001 must still hold, so a rebuild
            // must not add to what the first build left.
            City.rollInfoManager.rollgailv();
            Assert.Equal(0.03, City.rollInfoManager.getlist()[10001], 4);
        }

        [Fact]
        public void TooLittleMoneyAlertsAndBuysNothing()
        {
            // 9 silver is one short of the 10-silver refresh, so no tiles are drawn and the silver
            // alert shows.
            Load(9, 0);
            Scenes.Run("click MainCityManager btns equip_btn", "click ShopManager btns refresh_btn");
            Assert.Empty(Tiles());
            Assert.Equal("银币不足", SanGuoManager.instance.alertManager.tip.text);

            // Loading again restarts the scene with exactly 10 silver, which the refresh spends
            // completely.
            Load(10, 0);
            Scenes.Run("click MainCityManager btns equip_btn", "click ShopManager btns refresh_btn", "tap prefab(Clone)", "click ShopManager btns buy_btn");
            ItemPrefabManager tile = Tiles()[0];
            int moneytype = SanGuoManager.instance.gamedata.getEquipItemInfo(tile.itemid).moneytype;
            // With both purses at 0 after the refresh, the buy fails on whichever currency the
            // tile's moneytype names.
            Assert.Equal(moneytype == 1 ? "银币不足" : "金币不足", SanGuoManager.instance.alertManager.tip.text);
            Assert.Empty(Store());
            // The failed buy leaves the store empty and the money at zero. The tile stays unsold
            // with its price still shown.
            Assert.Equal((0, 0), (Money.Silver, Money.Gold));
            Assert.False(tile.issell);
            Assert.True(tile.ItemPrice.isActiveAndEnabled);
        }

        [Fact]
        public void WarehouseEquipsUnequipsAndSellsAHerosPiece()
        {
            Load(0, 0, "{\"uid\":1,\"equipid\":1001},{\"uid\":2,\"equipid\":1002},{\"uid\":3,\"equipid\":2001}");
            // After the hero is tapped and then its slot 1, store tile 0 is the 2001 piece.
            // Setting it up moves that piece from the store onto the hero's slot 1.
            Scenes.Run("click MainCityManager btns warehouse_btn", "tap prefab(Clone)", "tap playerequiplist_1", "tap equiplist_0", "click AlertManager btns setup_btn");
            Assert.Equal(new[] { 2001 }, Hero(100).equiplist.Select(e => e.equipid));
            Assert.Equal(2001, Scenes.Script<WareHouseManager>().playerequiplist[1].itemid);
            Assert.Equal(new[] { 1001, 1002 }, Store());

            // Unloading slot 1 empties the hero and returns 2001 to the store.
            Scenes.Run("tap playerequiplist_1", "click AlertManager btns unload_btn");
            Assert.Empty(Hero(100).equiplist);
            Assert.Equal(new[] { 1001, 1002, 2001 }, Store());

            // With slot 0 tapped, store tile 0 is 1002. Selling it removes that piece and pays 12
            // gold.
            Scenes.Run("tap playerequiplist_0", "tap equiplist_0", "click AlertManager btns sell_btn");
            Assert.Equal(new[] { 1001, 2001 }, Store());
            Assert.Equal(12, Money.Gold);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void AHeroTakesOnePiecePerPartAndSellingPaysFortyPercentRoundedUp()
        {
            Load(0, 0, "{\"uid\":1,\"equipid\":1001},{\"uid\":2,\"equipid\":1002},{\"uid\":3,\"equipid\":3002},{\"uid\":4,\"equipid\":3001}");
            // Two set-ups from tile 0 leave the hero with only 1002, and 1001 back in the store.
            // The second piece for the same part replaces the first one and returns it to the
            // store.
            Scenes.Run("click MainCityManager btns warehouse_btn", "tap prefab(Clone)", "tap equiplist_0", "click AlertManager btns setup_btn",
                "tap equiplist_0", "click AlertManager btns setup_btn");
            Assert.Equal(new[] { 1002 }, Hero(100).equiplist.Select(e => e.equipid));
            Assert.Equal(new[] { 1001, 3001, 3002 }, Store());

            // Selling tile 0 twice, with slot 2 tapped, sells 3001 and 3002. Their two prices at
            // 40% rounded up total 48 silver and 10 gold.
            Scenes.Run("tap playerequiplist_2", "tap equiplist_0", "click AlertManager btns sell_btn", "tap equiplist_0", "click AlertManager btns sell_btn");
            Assert.Equal((48, 10), (Money.Silver, Money.Gold));
            Assert.Equal(new[] { 1001 }, Store());
        }

        [Fact]
        public void ItemsBoostTheTimersAndResetAHerosProfession()
        {
            Load(0, 0, null, "{\"itemid\":10001,\"itemcount\":1},{\"itemid\":10002,\"itemcount\":2},{\"itemid\":10003,\"itemcount\":1}");
            // The 5-second margin in the range checks allows for the time the clicks take after
            // now is read.
            long now = Util.GetTimeStampSecond();
            // Using 10001 sets MoneyTime 1800 seconds ahead. Its only unit is spent.
            Scenes.Run("click MainCityManager btns warehouse_btn", "click WareHouseManager btns item_btn", "tap itemlist_0", "click AlertManager btns use_btn");
            Assert.InRange(Money.MoneyTime, now + 1800, now + 1805);
            Assert.Equal(0, Count(10001));

            // With 10001 gone, tile 0 is now 10002. Using it sets EXPTime 1800 seconds ahead and
            // leaves one of its two units.
            Scenes.Run("tap itemlist_0", "click AlertManager btns use_btn");
            Assert.InRange(Money.EXPTime, now + 1800, now + 1805);
            Assert.Equal(1, Count(10002));

            // Tile 1 is now 10003. Using it on the first listed hero resets hero 100 to profession
            // 1 with 0 exp, updates the shown exp, and hides the emptied tile.
            Scenes.Run("tap itemlist_1", "tap playerherolist_0", "click AlertManager btns use_btn");
            Assert.Equal((1, 0), (Hero(100).ProfessionID, Hero(100).exp));
            Assert.Equal("0", Scenes.Script<WareHouseItemManager>().playerherolist[0].Exp.text);
            Assert.Equal(0, Count(10003));
            Assert.False(Scenes.Script<WareHouseItemManager>().itemlist[1].gameObject.activeSelf);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void BoostsRestartWhenRunOutAndExtendWhileRunning()
        {
            Load();
            long now = Util.GetTimeStampSecond();
            // Each unit adds 60 seconds. Two calls of 10 extend the running boost to now+1200
            // rather than restarting it at now+600.
            Money.AddMoneyTime(10);
            Money.AddMoneyTime(10);
            Assert.InRange(Money.MoneyTime, now + 1200, now + 1205);
            // An EXPTime already in the past restarts from now. Adding 30 gives now+1800, not
            // now-100+1800.
            Money.EXPTime = now - 100;
            Money.AddEXPTime(30);
            Assert.InRange(Money.EXPTime, now + 1800, now + 1805);
            // The new end time is also written to PlayerPrefs as a string.
            Assert.Equal(Money.EXPTime.ToString(), PlayerPrefs.GetString("EXPTime"));
        }

        [Fact]
        public void ProfessionResetListsOnlyHeroesOfItsBaseProfession()
        {
            Load(0, 0, null, "{\"itemid\":10004,\"itemcount\":1}");
            Scenes.Run("click MainCityManager btns warehouse_btn", "click WareHouseManager btns item_btn", "tap itemlist_0");
            PlayerSelectPrefab[] heroes = Scenes.Script<WareHouseItemManager>().playerherolist;
            // Only hero 101 (profession 41) is shown for item 10004. Heroes 100 and 102 are
            // hidden.
            Assert.Equal(new[] { 101 }, heroes.Where(h => h.gameObject.activeSelf).Select(h => h.uuid));
            Scenes.Run("tap playerherolist_0", "click AlertManager btns use_btn");
            Assert.Equal((40, 0), (Hero(101).ProfessionID, Hero(101).exp));
        }

        [Fact]
        public void AdsGoToTheBridgeInTurnAndRewardOnlyOnTheServicesCallback()
        {
            Load();
            // Four clicks call the platform bridge in the order splash, full, reward, and then
            // splash again. No money is paid on the click itself.
            Scenes.Run("click MainCityManager btns reward_btn", "click MainCityManager btns reward_btn", "click MainCityManager btns reward_btn", "click MainCityManager btns reward_btn");
            Assert.Equal(new[] { "OpenSplashAD", "OpenFullAD", "OpenRewardAD", "OpenSplashAD" },
                AndroidJavaObject.calls.Where(c => c.Contains("AD(")).Select(c => c.Split('.').Last().TrimEnd('(', ')')));
            Assert.Equal((0, 0), (Money.Silver, Money.Gold));

            // A close callback pays nothing. Only the reward callback pays, adding 50–150 silver,
            // 0–5 gold and at least one piece of equipment.
            SanGuoManager.instance.SetADReward("ad|onClose");
            Assert.Equal((0, 0), (Money.Silver, Money.Gold));
            SanGuoManager.instance.SetADReward("ad|onReward");
            Assert.InRange(Money.Silver, 50, 150);
            Assert.InRange(Money.Gold, 0, 5);
            Assert.NotEmpty(Store());
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void WorldAlertsAndExitReturnsToTheTitle()
        {
            Load();
            Scenes.Run("click MainCityManager btns world_btn");
            // The world button only raises an alert.
            Assert.EndsWith("天下一统版本正在制作中。", SanGuoManager.instance.alertManager.tip.text);
            // Exit hides the city and shows the title's panel 2.
            Scenes.Run("click MainCityManager btns exit_btn");
            Assert.False(City.gameObject.activeSelf);
            Assert.True(SanGuoManager.instance.loadingManager.Panels[2].activeInHierarchy);
        }

        [Fact]
        public void ConfirmedGroupsAreKeptOverARestart()
        {
            Load();
            // Tapping groups 1 and 3 only changes what is shown. Nothing is confirmed yet.
            Scenes.Run("click GroupSelectManager btns group_btn_1", "click GroupSelectManager btns group_btn_3");
            GroupSelectManager groups = Scenes.Script<GroupSelectManager>();
            Assert.Equal("程志远", groups.PlayerInfo[2].playername.text);
            // Confirming group 2 hides its button, which is btns[1].
            Scenes.Run("click GroupSelectManager btns group_btn_2", "click GroupSelectManager btns confirm_btn");
            Assert.Equal("曹操", groups.PlayerInfo[0].playername.text);
            Assert.False(groups.btns[1].activeSelf);

            string kept = PlayerPrefs.GetString("groupselectlist");
            // Only groupselectlist is carried into the fresh scene. After the reload, group 2
            // reads as confirmed and group 1 does not, and group 2's button stays hidden.
            Scenes.Load("sanguo", () => PlayerPrefs.SetString("groupselectlist", kept));
            groups = Scenes.Script<GroupSelectManager>();
            Assert.True(groups.CheckGroup(2) && !groups.CheckGroup(1));
            Assert.False(groups.btns[1].activeSelf);
        }

        [Fact]
        public void ProfessionTreeOpensFromTheTitleAndUnfoldsAClass()
        {
            Load();
            // Exit, open the profession tree, then tap the first class. That class unfolds into
            // two entries and its first line shows.
            Scenes.Run("click MainCityManager btns exit_btn", "click LoadingManager btns open", "tap ProfessionIntroducePrefab");
            Assert.True(Scenes.Script<ProfessionIntroduceManager>().gameObject.activeSelf);
            Assert.Equal(new[] { "军师1", "谋士1" }, Scenes.Script<ProfessionIntroduceManager>().PrefabPostion.GetComponentsInChildren<ProfessionIntroducePrefab>().Select(p => p.name.text));
            Assert.True(Scenes.Script<ProfessionIntroduceManager>().Lines[0].activeSelf);
        }

        [Fact]
        public void PlayerInfoKeepsItsTogglesOpensItsPanelsAndQuits()
        {
            Load();
            // loginout sets this flag, so it is cleared first and again after the check, so that
            // no quit is left set for the next test.
            Application.quit = false;
            MainUIPlayerInfo info = Scenes.Script<MainUIPlayerInfo>();
            // Music starts switched off.
            Assert.Equal("关", info.MusciText.text);
            // The fight toggle and the three panels are all driven from the bar's buttons.
            Scenes.Run("click MainUIPlayerInfo btns info_btn", "click MainUIPlayerInfo btns fight_btn", "click MainUIPlayerInfo btns applykey_btn", "click MainUIPlayerInfo btns changename_btn");
            Assert.True(info.SettingPlane.activeSelf && info.CDKPlane.activeSelf && info.ChangeNamePlane.activeSelf);
            Scenes.Run("click MainUIPlayerInfo btns Icon_btn");
            // The icon button fills the selection list with three entries.
            Assert.Equal(3, info.SelectConent.GetComponentsInChildren<EnchantPrefabInfo>().Length);
            Scenes.Run("click MainUIPlayerInfo btns cdkcancel_btn", "click MainUIPlayerInfo btns changecancel_btn", "click MainUIPlayerInfo btns loginout_btn");
            Assert.False(info.CDKPlane.activeSelf || info.ChangeNamePlane.activeSelf);
            Assert.True(Application.quit);
            Application.quit = false;

            // Only the fight pref is carried over. FightText showing "开" after the reload proves
            // the earlier click was saved.
            int kept = PlayerPrefs.GetInt("fight");
            Scenes.Load("sanguo", () => PlayerPrefs.SetInt("fight", kept));
            Assert.Equal("开", Scenes.Script<MainUIPlayerInfo>().FightText.text);
        }

        [Fact]
        public void TheBarShowsThePlayerAndARenameKeepsTheName()
        {
            Load(500, 50);
            MainUIPlayerInfo info = Scenes.Script<MainUIPlayerInfo>();
            SanGuoManager m = SanGuoManager.instance;
            // The bar's name and id come from SanGuoManager's quick account, and the money labels
            // show the loaded 500 and 50.
            Assert.Equal((m.GetQuickName(), m.GetQuick(), "500", "50"), (info.PlayerName.text, info.PlayerIDText.text, info.PlayerSliver.text, info.PlayerGold.text));
            // The typed name replaces both the label and the quick name, and confirming closes the
            // rename panel.
            Scenes.Run("click MainUIPlayerInfo btns changename_btn", "type MainUIPlayerInfo NameInput 关云长", "click MainUIPlayerInfo btns changeconfirm_btn");
            Assert.Equal(("关云长", "关云长"), (info.PlayerName.text, m.GetQuickName()));
            Assert.False(info.ChangeNamePlane.activeSelf);
        }

        [Fact]
        public void ThePanelsGiftCodeIsRedeemedOnceAndAnUnknownCodeIsRefused()
        {
            using Online online = new Online();
            online.Start();
            AlertManager alert = SanGuoManager.instance.alertManager;
            // One frame after confirming lets the server's reply be handled before the alert is
            // read. A valid code puts two of item 10001 into the store.
            Scenes.Run("type MainUIPlayerInfo CDKInpu SANGUO2020", "click MainUIPlayerInfo btns cdkconfirm_btn", "frames 1");
            Assert.Equal("礼包领取成功，奖励已放入仓库。", alert.tip.text);
            Assert.True(Scenes.Script<PlayerItemManager>().CheckPlayerItemInfo(10001, 2));
            // The same code sent again is refused as already claimed, and an unknown code is
            // refused as missing.
            Scenes.Run("click MainUIPlayerInfo btns cdkconfirm_btn", "frames 1");
            Assert.Equal("该礼包码已经领取过了。", alert.tip.text);
            Scenes.Run("type MainUIPlayerInfo CDKInpu NOSUCHCODE", "click MainUIPlayerInfo btns cdkconfirm_btn", "frames 1");
            Assert.Equal("礼包码不存在。", alert.tip.text);
            Assert.Empty(Scenes.Exceptions());
        }
    }
}
