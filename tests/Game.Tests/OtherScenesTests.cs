/*
 * Loads the remaining scenes one at a time, drives each through Scenes commands (tap, click, gui,
 * key, type, frames), and checks component state, Debug.logs and files on disk. The merchant tests
 * read the save gamedata.xml afresh through Save after each change. Tests that write into the
 * project's Resources copy the original bytes first and restore them in finally; the editor tests
 * also clear MapEditorManager.instance there. Private reads instance fields that are not public by
 * reflection. The SocketHelper test listens on a fixed port, and the HTTP test binds to a free
 * one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ProgressBar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The merchant game, the map editor, the demo scripts, SocketHelper and the Cmd layer.</summary>
    public class OtherScenesTests
    {
        /// <summary>
        /// Matches a whole log line, not a substring.
        /// </summary>
        static bool Logged(string text) { lock (Debug.logs) return Debug.logs.Contains(text); }
        /// <summary>
        /// The file is read on every access, so each check sees the latest write.
        /// </summary>
        static string Save => File.ReadAllText(Path.Combine(Application.persistentDataPath, "gamedata.xml"));

        [Fact]
        public void MerchantStartCopiesTheSaveDrawsTheDailyTasksAndGrantsTheTimedReward()
        {
            // Starting merchant draws three daily tasks and writes rankLastTime 900 both to memory
            // and to the save.
            Scenes.Load("merchant");
            Assert.Equal(3, GameManager.instance.daytask.listtaskitem.Count);
            Assert.Equal(1000, GameManager.instance.gamedata.playerMoney);
            Assert.Equal(900, GameManager.instance.gamedata.rankLastTime);
            Assert.Contains("rankLastTime=\"900\"", Save);
        }

        [Fact]
        public void FindMapQueuesAtMostThreeFightersRemovesOneAndMarchesThem()
        {
            Scenes.Load("merchant");
            FindMapManager map = Scenes.Script<FindMapManager>();
            // The fourth AddFight is ignored because the queue holds at most three. All fight
            // slots show.
            Scenes.Run("gui AddFight", "gui AddFight", "gui AddFight", "gui AddFight");
            Assert.Equal(3, map.Fighterlist.Count);
            Assert.All(map.fight, f => Assert.True(f.activeSelf));
            // RemoveFight is repeated, up to 200 times, until the queue drops to two. The third
            // slot is then hidden.
            for (int i = 0; i < 200 && map.Fighterlist.Count == 3; i++) Scenes.Run("gui RemoveFight");
            Assert.Equal(2, map.Fighterlist.Count);
            Assert.False(map.fight[2].activeSelf);
            // After marching for 120 frames, both fighters and the player are hidden.
            Scenes.Run("gui MoveTo", "frames 120");
            Assert.False(map.fight[0].activeSelf || map.fight[1].activeSelf || map.Player.activeSelf);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void FightRecordsTheBossHpAndTheTreasureFoundInTheSave()
        {
            Scenes.Load("merchant");
            // 1200 frames let the fight end in either result. The boss hp, now below 9000, is kept
            // in map 1 and in the save, and the treasure grows the item list past four entries.
            Scenes.Run("frames 1200");
            Assert.True(Logged("win") || Logged("lose"));
            int hp = GameManager.instance.gamedata.listmap[1].hprecord;
            Assert.True(hp < 9000);
            Assert.Contains("hprecord=\"" + hp + "\"", Save);
            Assert.True(GameManager.instance.gamedata.listitem.Count > 4);
        }

        [Fact]
        public void CustomerWalksTheRouteFromItsFirstSpot()
        {
            Scenes.Load("merchant");
            PlayerMove customer = Scenes.Script<PlayerMove>();
            Scenes.Run("frames 30");
            // After 30 frames the customer is walking left. After 60 it is either In or at Start2,
            // showing an Npc_ sprite.
            Assert.Equal(PlayerMove.MoveStatus.left, customer.movestatus);
            Scenes.Run("frames 30");
            Assert.Contains(customer.playerstatus, new[] { PlayerMove.PostionStatus.In, PlayerMove.PostionStatus.Start2 });
            Assert.StartsWith("Npc_", customer.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void ABuyAddsTheItemsPriceMovesOneUnitToSoldAndCountsTowardItsTask()
        {
            Scenes.Load("merchant");
            GameDataManager data = GameManager.instance.gamedata;
            int money = data.playerMoney, count = data.listitem[1].count;
            // BuyItem(0) acts on listitem[1]. Money rises by 20, one unit leaves the stock, the
            // new money is saved, and task 1 counts one sale.
            Scenes.Script<PlayerMove>().BuyItem(0);
            Assert.Equal(money + 20, data.playerMoney);
            Assert.Equal(count - 1, data.listitem[1].count);
            Assert.Contains("playerMoney=\"" + (money + 20) + "\"", Save);
            Assert.Equal(1, GameManager.instance.daytask.listtaskitem[1].sellcount);
        }

        [Fact]
        public void DailyTasksReadACsvEndingInALineBreakAndANewRoundReplacesTheLast()
        {
            string csv = Path.Combine(Application.dataPath, "Resources/item.txt");
            byte[] shipped = File.ReadAllBytes(csv);
            try
            {
                // A trailing CRLF is appended to item.txt. Still drawing three tasks shows the
                // empty last line is not read as a task.
                File.WriteAllBytes(csv, shipped.Concat(Encoding.UTF8.GetBytes("\r\n")).ToArray());
                Scenes.Load("merchant");
                DayTaskManager tasks = GameManager.instance.daytask;
                Assert.Equal(3, tasks.listtaskitem.Count);
                // One sale and a reward start a new round. It again holds three tasks, each at
                // sellcount 0.
                tasks.AddItemCount(tasks.listtaskitem.Keys.First());
                tasks.AddReward();
                Assert.Equal(3, tasks.listtaskitem.Count);
                Assert.All(tasks.listtaskitem.Values, t => Assert.Equal(0, t.sellcount));
            }
            finally { File.WriteAllBytes(csv, shipped); }
        }

        [Fact]
        public void TitlesLoadedOrAddedSaveTheirFinishAndSaveWritesCopiedXml()
        {
            string seed = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "gamedata.xml"));
            // The seed's empty titleinfo is swapped for a title 4 entry before the scene reads the
            // save.
            Scenes.Load("merchant", () => File.WriteAllText(Path.Combine(Application.persistentDataPath, "gamedata.xml"),
                seed.Replace("<object type=\"titleinfo\" />", "<object type=\"titleinfo\"><title id=\"4\" finish=\"0\" /></object>")));
            GameDataManager data = GameManager.instance.gamedata;
            // Title 5 is added at run time. Updating titles 4 and 5 saves finish 1 for each.
            data.AddTitleInfo(5);
            data.UpdateTitleInfo(4, false, false);
            data.UpdateTitleInfo(5, false, false);
            Assert.Contains("<title id=\"4\" finish=\"1\" />", Save);
            Assert.Contains("<title id=\"5\" finish=\"1\" />", Save);
            // Saving the seed text to copy.xml writes its rankLastTime 0 unchanged.
            Scenes.Script<UniyXmlUtil>().Save("/copy.xml", seed);
            Assert.Contains("rankLastTime=\"0\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "copy.xml")));
        }

        [Fact]
        public void EditorLoadsPaintsPlacesAndRemovesUnitsAndSavesAStageTheGameReadsBack()
        {
            string stage = Path.Combine(Application.dataPath, "Resources/Config/stage.xml");
            byte[] shipped = File.ReadAllBytes(stage);
            try
            {
                Scenes.Load("editor");
                // Opening the editor must not rewrite stage.xml.
                Assert.Equal(shipped, File.ReadAllBytes(stage));
                // This sequence leaves a unit on tile 41 and removes the one on tile 32. Saved map
                // 1, the text before the first </map>, holds 41 but not 32.
                Scenes.Run("type MapEditorManager inputtext 1", "click MapEditorManager Buttons load", "frames 1",
                    "tap CreatePlayer", "tap SelectPlayer", "tap RemovePlayer", "tap 3", "tap 40",
                    "tap CreatePlayer", "tap 41", "tap CreatePlayer", "tap RemovePlayer", "tap 32",
                    "click MapEditorManager Buttons save");
                string saved = File.ReadAllText(stage).Split("</map>")[0];
                Assert.Contains("<playerinfo key=\"41\"", saved);
                Assert.DoesNotContain("<playerinfo key=\"32\"", saved);
                Scenes.Load("sanguo");
                Scenes.Run("frames 2");
                // The game reloads the saved stage, and tile 40 holds index 3.
                Assert.Equal(3, SanGuoManager.instance.gamedata.LoadMap(1)[40].index);
            }
            finally
            {
                File.WriteAllBytes(stage, shipped);
                MapEditorManager.instance = null;
            }
        }

        [Fact]
        public void EditorNewGridAndDataLoadReplaceTheShownMapAndANewMapKeepsItsUnits()
        {
            string stage = Path.Combine(Application.dataPath, "Resources/Config/stage.xml");
            byte[] shipped = File.ReadAllBytes(stage);
            try
            {
                Scenes.Load("editor");
                MapEditorManager editor = MapEditorManager.instance;
                Scenes.Run("type MapEditorManager inputtext 1", "click MapEditorManager Buttons load", "tap 40",
                    "click MapEditorManager Buttons create", "frames 1");
                // Create replaces the loaded map with a 96-tile grid and no units.
                Assert.Equal(96, editor.Position.childCount);
                Assert.Equal(0, editor.PlayerPosition.childCount);
                // A unit placed on the new grid is saved under map id 300.
                Scenes.Run("tap 41", "type MapEditorManager inputtext 300", "click MapEditorManager Buttons save");
                Assert.Contains("<playerinfo key=\"41\"", File.ReadAllText(stage).Split("mapid=\"300\"")[1]);
                editor.DataInfo.text = "3;0;1\n2;1;1\n";
                // The two-line data is applied twice, and there are still two tiles, so each apply
                // replaces the grid rather than adding to it.
                Scenes.Run("click MapEditorManager Buttons data", "click MapEditorManager Buttons data", "frames 1");
                Assert.Equal(2, editor.Position.childCount);
                Assert.Empty(Scenes.Exceptions());
            }
            finally
            {
                File.WriteAllBytes(stage, shipped);
                MapEditorManager.instance = null;
            }
        }

        [Fact]
        public void AStarFindsTheShortestPathAroundTheWallShowsCostsAndClears()
        {
            Scenes.Load("AStarManager");
            AStarManager a = Scenes.Script<AStarManager>();
            // Counts the tiles painted green as road.
            int Roads() => a.GameFloor.Cast<GameObject>().Count(g => g.GetComponent<APathFloor>().Floor.color == Color.green);
            Scenes.Run("tap 5_3", "key F");
            // After the target at 5_3 and F, the path has 8 green tiles and tile [2,3] shows
            // yellow. Q then shows cost 8 on [0,0], and R clears every road.
            Assert.Equal(8, Roads());
            Assert.Equal(Color.yellow, a.GameFloor[2, 3].GetComponent<APathFloor>().Floor.color);
            Scenes.Run("key Q");
            Assert.Equal("8", a.GameFloor[0, 0].GetComponent<APathFloor>().MoveStep.text);
            Scenes.Run("key R");
            Assert.Equal(0, Roads());
        }

        [Fact]
        public void FloorCreateSelectsAUnitLightsItsRangeAndMovesItOncePerRound()
        {
            Scenes.Load("FloorCreateManager");
            // floors is private, so it is read through Private.
            FloorManager[,] tiles = Private<FloorManager[,]>(Scenes.Script<FloorCreateManager>(), "floors");
            // Selecting the unit at 5,5 lights [3,5] as in range (Type 1) and leaves [0,5] at 0.
            Scenes.Run("tap 5 5");
            Assert.Equal(1, tiles[3, 5].Type);
            Assert.Equal(0, tiles[0, 5].Type);
            // The second tap moves the unit from 5,5 to 3,5.
            Scenes.Run("tap 3 5");
            Assert.NotNull(tiles[3, 5].playerinfo);
            Assert.Null(tiles[5, 5].playerinfo);
            // A second move in the same round is refused, so the unit stays on 3,5.
            Scenes.Run("tap 3 5", "tap 1 5");
            Assert.NotNull(tiles[3, 5].playerinfo);
            Assert.Null(tiles[1, 5].playerinfo);
        }

        [Fact]
        public void UIFirstFillsAThousandRowsThroughTheCallback()
        {
            Scenes.Load("UIFirst");
            Transform content = Scenes.Script<UIComUnList>().m_content;
            // The callback fills 1000 rows, and the last one shows index 999 with five-digit
            // padding.
            Assert.Equal(1000, content.childCount);
            Assert.Equal(" Item： 999 数据：00999", content.GetChild(999).Find("Text").GetComponent<Text>().text);
        }

        [Fact]
        public void UIMainMovesOnUnscaledTimeWhileTheScaledFadeWaits()
        {
            Scenes.Load("UIMain");
            // After 40 frames the move on unscaled time has finished, while the fade on scaled
            // time has not.
            Scenes.Run("frames 40");
            Assert.True(Logged("移动完毕事件"));
            Assert.False(Logged("褪色完毕事件"));
        }

        [Fact]
        public void ButtonTestSwitchesTheHandlerAndTheBarsFollowTheCount()
        {
            Scenes.Load("ButtonTest");
            // The switched handler logs test1, and one count step moves both bars to 0.1.
            Scenes.Run("click ButtonTest button1", "click ButtonTest buttonTest", "frames 5");
            Assert.True(Logged("test1"));
            ButtonTest b = Scenes.Script<ButtonTest>();
            Assert.Equal(0.1f, b.radial[0].TransitoryValue);
            Assert.Equal(0.1f, b.bar[0].TransitoryValue);
        }

        [Fact]
        public void ScrollListDrawerAddsAnItemThatScrollsIntoView()
        {
            Scenes.Load("ScrollListDrawer");
            Scenes.Run("gui Add one item");
            ((RectTransform)Scenes.Script<ScrollListDrawer>().transform).anchoredPosition = new Vector2(0, 4000);
            Assert.Contains("ScrollListDrawer/4/Text: 100", Scenes.Run("frames 1", "show"));
        }

        [Fact]
        public void UCScrollVerticalShowsEachRowsValueRecyclesTheTopRowAndStopsAtTheFirst()
        {
            Scenes.Load("UC_ScrollVertical");
            UC_ScrollVertical s = Scenes.Script<UC_ScrollVertical>();
            string Row(int i) => s.itemArray[i].Find("Text").GetComponent<Text>().text;
            // Row 1 starts with data 2.
            Assert.Equal(" Item： itemArray_1 数据：2", Row(1));
            // Moving the content up by 100 recycles the top row, so some row now shows data 6.
            s.content.localPosition = new Vector3(0, 100, 0);
            Scenes.Run("frames 1");
            Assert.Contains(Enumerable.Range(0, 5), i => Row(i).EndsWith("数据：6"));
            // After Init(5, 0), moving to 50 must not throw at the first row.
            s.Init(5, 0);
            s.content.localPosition = new Vector3(0, 50, 0);
            Scenes.Run("frames 1");
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void MoveByFillShowsTheWeaponAndItsFillFollows()
        {
            Scenes.Load("MoveByFill");
            Scenes.Run("gui WeaponShow", "frames 40");
            Image weapon = Scenes.Script<MoveByFill>().weapon;
            // After 40 frames the weapon rests at (0, -110, 0) with its fill at 0.
            Assert.Equal(new Vector3(0, -110, 0), weapon.transform.localPosition);
            Assert.Equal(0f, weapon.fillAmount);
        }

        [Fact]
        public void MoveTestTurnsOnUnscaledTimeThenMovesThroughItsPositionsUntilItStands()
        {
            Scenes.Load("MoveTest");
            MoveTest m = Scenes.Script<MoveTest>();
            Scenes.Run("frames 10");
            // After 10 frames it has turned. Within 600 frames it passes all its positions and
            // logs standing.
            Assert.NotEqual(0f, m.transform.localEulerAngles.z);
            Scenes.Run("frames 600");
            Assert.True(Logged("Player Stand"));
        }

        [Fact]
        public void MoveStartsItsDragWhenTouched()
        {
            Scenes.Load("Move");
            Scenes.Run("tap Move");
            // A tap on Move starts the drag and logs down.
            Assert.True(Logged("down"));
        }

        [Fact]
        public void JsonScriptsRoundTripThroughJsonUtility()
        {
            Scenes.Load("JsonTest");
            // JsonTest logs its serialized object, and JsonAnsys logs 2.
            Assert.True(Logged("json =- > {\"level\":1,\"timeElapsed\":47.5,\"playerName\":\"Test Player\"}"));
            Scenes.Load("JsonAnsys");
            Assert.True(Logged("2"));
        }

        [Fact]
        public void HttpTestPostsTheMailToTheAddressSetting()
        {
            // Binding to port 0 and stopping again yields a free port for the HttpListener.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // The task takes one request, answers "mail sent", and returns its path followed by
            // the form body.
            Task<string> post = Task.Run(() =>
            {
                HttpListenerContext ctx = http.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes("mail sent"));
                ctx.Response.Close();
                return ctx.Request.Url.AbsolutePath + "?" + body;
            });
            Scenes.Load("HttpTest");
            // The port is set after the load and before the gui call that sends the request.
            Scenes.Script<HttpTest>().port = port;
            Scenes.Run("gui WeaponShow", "frames 1");
            // Blocks until the request arrives. Both the path and the body must match exactly.
            Assert.Equal("/send_mail/houtai/qwdqwdqwdqwd?to_user_id=0&from_user_id=0", post.Result);
            Assert.True(Logged("mail sent"));
        }

        [Fact]
        public void LoadXmlReadsTheItemTableAndTheTaskXml()
        {
            Scenes.Load("LoadXML");
            // Both the item table and the task XML are read and logged.
            Assert.True(Logged("常见的草药"));
            Assert.True(Logged("rewardjudge"));
        }

        [Fact]
        public void CustomEditorTestTurnsToFaceItsTarget()
        {
            Scenes.Load("CustomEditorTest");
            CustomEditorTest c = Scenes.Script<CustomEditorTest>();
            // With the target straight above, after one frame the z angle must lie within 0.1 of
            // 0. Adding 0.1 before the modulo maps 359.9–0.1 onto 0–0.2.
            c.target.transform.localPosition = new Vector3(0, 100, 0);
            Scenes.Run("frames 1");
            Assert.InRange((c.transform.eulerAngles.z + 0.1f) % 360, 0f, 0.2f);
        }

        [Fact]
        public void ScreenShakeJittersTheCameraForTwoSecondsThenRestoresIt()
        {
            Scenes.Load("ScreenShake");
            ScreenShake s = Scenes.Script<ScreenShake>();
            Scenes.Run("frames 10");
            // Mid-shake the camera rect is offset. After 70 frames the shake is over and the rect
            // is back to full screen.
            Assert.NotEqual(0f, s.cam.rect.x);
            Scenes.Run("frames 60");
            Assert.False(s.isshakeCamera);
            Assert.Equal(new Rect(0, 0, 1, 1), s.cam.rect);
        }

        /// <summary>
        /// GetField returns null when no such private instance field exists, so GetValue then
        /// throws NullReferenceException.
        /// </summary>
        static T Private<T>(object o, string field) =>
            (T)o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);

        [Fact]
        public void SkillFXSizesOneFrameOfTheSheetAndSteps()
        {
            Scenes.Load("SkillFXManager");
            SkillFXManager s = Scenes.Script<SkillFXManager>();
            // One frame of the sheet is 66×100, and 8 frames advance the private index to 3.
            Assert.Equal(new Vector2(66, 100), s.skill.rectTransform.sizeDelta);
            Scenes.Run("frames 8");
            Assert.Equal(3, Private<int>(s, "achievementIndex"));
        }

        [Fact]
        public void BowMoveFlipsEveryStep()
        {
            Scenes.Load("BowMove");
            Scenes.Run("frames 1");
            // The private flag is set after one frame and cleared again five frames later.
            Assert.True(Private<bool>(Scenes.Script<BowMove>(), "change"));
            Scenes.Run("frames 5");
            Assert.False(Private<bool>(Scenes.Script<BowMove>(), "change"));
        }

        [Fact]
        public void SocketHelperSendsItsOwnFramesAndTheGamesToPort22000()
        {
            // The server address is set before GetInstance, which connects to port 22000, where
            // the listener is already waiting.
            Environment.SetEnvironmentVariable("GAME_SERVER_IP", "127.0.0.1");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 22000);
            listener.Start();
            try
            {
                SocketHelper helper = SocketHelper.GetInstance();
                using TcpClient peer = listener.AcceptTcpClient();
                helper.SendMessage(helper.send(0, 1, "ab"));
                helper.SendCmd(new GameProtocolClient.CS_PlayPullDown { boomidx = 7 });
                byte[] got = new byte[18];
                // Read may return fewer bytes than asked for, so the loop keeps going until all 18
                // have arrived.
                for (int n = 0; n < got.Length;) n += peer.GetStream().Read(got, n, got.Length - n);
                // The helper's own frame comes first, then the game's command frame, in the order
                // they were sent.
                Assert.Equal(new byte[] { 0, 8, 0, 1, 0, 2, 97, 98, 0, 0, 0, 10, 1, 54, 0, 0, 0, 7 }, got);
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void CmdMgrRoutesOnlyUserCommandsToCmdLoginByName()
        {
            Scenes.Load("CmdMgr");
            CmdMgr mgr = Scenes.Script<CmdMgr>();
            // Init comes before any Analytical call.
            mgr.Init();
            // A type other than TYPE_USER is ignored, and so is a TYPE_USER name that is not
            // found.
            mgr.Analytical(2, "Destroy", new object[] { 1 });
            mgr.Analytical((int)CMDType.TYPE_USER, "Nothing", null);
            // A TYPE_USER name that is found is invoked by reflection. One argument for Destroy
            // throws TargetParameterCountException.
            Assert.Throws<TargetParameterCountException>(() => mgr.Analytical((int)CMDType.TYPE_USER, "Destroy", new object[] { 1 }));
        }
    }
}
