/*
 * Runs the game against a local GameServer that each test starts on socket port 26000 and a set of
 * HTTP ports. The Online instance owns that server and tears it down in Dispose. Online.Until
 * pumps frames with short sleeps until a condition holds, so that replies arriving on other
 * threads get handled. Logged and Mark read Debug.logs under a lock; Mark lets a test look only at
 * lines logged after a given point. Start is the usual opening: it loads the scene and waits for
 * both the login and the tables.
 */
using System;
using System.Linq;
using System.Threading;
using GameProtocolClient;
using SteamDWDLL;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in on the ports the game names, for one test: Dispose closes the game's
    /// socket, then stops the server, so nothing is left running for the next test.
    /// </summary>
    public sealed class Online : IDisposable
    {
        /// <summary>
        /// Public so that tests can read the server's accounts.
        /// </summary>
        public readonly GameServer server;

        public Online(params int[] http)
        {
            // Passing ports replaces the whole default list. A test can therefore leave out port
            // 80 so that the table served there fails to download.
            server = GameServer.Start(26000, http.Length > 0 ? http : new[] { 20090, 26090, 25090, 80 });
        }

        /// <summary>Runs frames, sleeping for the socket thread between them, until done holds (at most 10 s).</summary>
        public static void Until(Func<bool> done)
        {
            // 500 rounds of 20 ms bound the wait at about 10 seconds. The sleep gives the
            // receiving thread time to queue data before each frame handles it.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Thread.Sleep(20);
                Scenes.Run("frames 1");
            }
            // When the condition never held, this fails the test instead of letting it continue.
            Assert.True(done());
        }

        /// <summary>Whether a log line starting so came after mark.</summary>
        public static bool Logged(int mark, string start)
        {
            // Skip(mark) limits the search to lines logged since Mark, so mark 0 searches the
            // whole log.
            lock (Debug.logs) return Debug.logs.Skip(mark).Any(l => l.StartsWith(start));
        }

        public static int Mark()
        {
            // The current count is the index of the next line, so it works as a mark for Logged.
            lock (Debug.logs) return Debug.logs.Count;
        }

        /// <summary>Loads the start and waits for the login and the tables.</summary>
        public void Start()
        {
            Scenes.Load("sanguo");
            // The login alone sets the nickname, so this also waits for the loading manager to
            // report success.
            Until(() => SanGuoManager.instance.dataMgr.sgDataRole.nickname != null && Logged(0, "LoadingMgr : Loading Success"));
        }

        public void Dispose()
        {
            SanGuoManager.instance.netMgr.Close();
            server.Stop();
        }
    }

    /// <summary>The game against its server stand-in: login, tables, account, gift codes.</summary>
    public class NetworkTests
    {
        [Fact]
        public void TheStartLogsInAndHoldsTheAccountTheServerSent()
        {
            using Online online = new Online();
            online.Start();
            // The server's account is found by this device's id. Its values must match the role
            // the game holds, with silver and gold cast to int.
            GameServer.Account account = online.server.accounts[SanGuoManager.instance.GetDeviceId()];
            SGDataRole role = SanGuoManager.instance.dataMgr.sgDataRole;
            Assert.Equal((account.playerid, account.name, account.silver, account.gold), (role.playerid, role.nickname, (int)role.silver, (int)role.gold));
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void WithoutTheServerTheStartStillReachesTheTitle()
        {
            // No GameServer is running here. The connection is refused, yet the title's first
            // panel shows, the playerid stays 0, and no exception is thrown.
            Scenes.Load("sanguo");
            Scenes.Run("frames 2");
            Assert.Contains(Debug.logs, l => l.Contains("Connection refused"));
            Assert.True(Scenes.Script<LoadingManager>().Panels[0].activeInHierarchy);
            Assert.Equal(0, SanGuoManager.instance.dataMgr.sgDataRole.playerid);
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void TheStartDownloadsTheTablesTheServerListsAndLoadsThem()
        {
            using Online online = new Online();
            online.Start();
            // The downloaded config must match the file the server serves character for character.
            string card = System.IO.File.ReadAllText("GameServerData/Config/card.json");
            Assert.Equal(card, SanGuoManager.instance.resourcesMgr.GetConfig("card"));
            Assert.Equal("炸弹", SanGuoManager.instance.gamedata.getCardInfo(10001).name);
            Assert.True(Online.Logged(0, "LoadingMgr : Loading net success : http://127.0.0.1/bxsg_conf/stage"));
        }

        [Fact]
        public void ATableThatFailsToDownloadIsNotTakenAsLoaded()
        {
            using Online online = new Online(20090, 26090, 25090);
            Scenes.Load("sanguo");
            Scenes.Run("frames 5");
            Assert.True(Online.Logged(0, "LoadingMgr : Loading net fail : http://127.0.0.1/bxsg_conf/activity"));
            Assert.False(Online.Logged(0, "LoadingMgr : Loading Success"));
            Assert.False(PlayerPrefs.HasKey("CONFIG_activity"));
            Assert.Empty(Scenes.Exceptions());
        }

        [Fact]
        public void TheNextStartLoadsTheTablesItKeptWithoutDownloading()
        {
            using Online online = new Online();
            online.Start();
            // The first run's folder is read before the reload, and the copy into the new scene's
            // folder runs in the setup callback. The second start then finds its tables on disk
            // and logs no net loading.
            string kept = Application.persistentDataPath;
            Scenes.Load("sanguo", () => CopyFolder(kept, Application.persistentDataPath));
            Online.Until(() => Online.Logged(0, "LoadingMgr : Loading Success"));
            Assert.False(Online.Logged(0, "LoadingMgr : Loading net"));
            Assert.Equal("炸弹", SanGuoManager.instance.gamedata.getCardInfo(10001).name);
        }

        static void CopyFolder(string from, string to)
        {
            foreach (string file in System.IO.Directory.GetFiles(from, "*", System.IO.SearchOption.AllDirectories))
            {
                // The relative part after the source root is appended to the target root.
                // File.Copy without overwrite throws if the file is already there.
                string target = to + file.Substring(from.Length);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                System.IO.File.Copy(file, target);
            }
        }

        [Fact]
        public void TheStartOpensTheAccountOfItsDevice()
        {
            using Online online = new Online();
            // The log line with the account id appears during the load itself, without waiting for
            // Start. It must match the whole log entry.
            Scenes.Load("sanguo");
            GameServer.Account account = online.server.accounts[SanGuoManager.instance.GetDeviceId()];
            Assert.Contains("{\"result\":0,\"accountid\":" + account.accountid + "}", Debug.logs);
        }

        [Fact]
        public void AGiftCodeAddsItsItemsOnceAndAnUnknownCodeIsRefused()
        {
            using Online online = new Online();
            online.Start();
            PlayerItemManager items = Scenes.Script<PlayerItemManager>();
            AlertManager alert = SanGuoManager.instance.alertManager;
            // Uses the CDKManager input. A valid code adds two of item 10001 and one 1001 piece,
            // and records id 1 in cdklist.
            Scenes.Run("type CDKManager Input SANGUO2020", "click CDKManager btns cdk_btn", "frames 1");
            Assert.Equal("礼包领取成功，奖励已放入仓库。", alert.tip.text);
            Assert.True(items.CheckPlayerItemInfo(10001, 2));
            Assert.Single(Scenes.Script<PlayerEquipManager>().GetPlayerEquipList(), e => e.equipid == 1001);
            Assert.Equal("{\"cdkid\":[1]}", PlayerPrefs.GetString("cdklist"));

            // A repeated code and an unknown code add nothing. The item count stays below 3 and
            // there is still a single piece of equipment.
            Scenes.Run("click CDKManager btns cdk_btn", "frames 1");
            Assert.Equal("该礼包码已经领取过了。", alert.tip.text);
            Scenes.Run("type CDKManager Input NOSUCHCODE", "click CDKManager btns cdk_btn", "frames 1");
            Assert.Equal("礼包码不存在。", alert.tip.text);
            Assert.False(items.CheckPlayerItemInfo(10001, 3));
            Assert.Single(Scenes.Script<PlayerEquipManager>().GetPlayerEquipList());
        }

        [Fact]
        public void WhenTheServerGoesTheGameLearnsTheConnectionIsGone()
        {
            using Online online = new Online();
            online.Start();
            // Stopping the server under a live connection must produce the read-failure log line,
            // with SocketError reset to an empty string.
            online.server.Stop();
            Online.Until(() => Online.Logged(0, "log:Socket receive data failure, Reason:Read failure") && NetService.SocketError == string.Empty);
        }

        [Fact]
        public void DisconnectingAConnectedSocketEndsItsListenThread()
        {
            using Online online = new Online();
            Scenes.Load("sanguo");
            // A separate client socket is connected straight to the server, using the login
            // service for its IANA.
            VALBEZA.ClientSocket socket = new VALBEZA.ClientSocket("127.0.0.1", 26000, System.Net.Sockets.AddressFamily.InterNetwork);
            socket.IANA = NetService.LoginService.CurrentService();
            socket.ConnectToServer();
            Assert.True(socket.IsConnectionSuccessful);
            // DownConnect runs on a task and must return within 5 seconds.
            Assert.True(System.Threading.Tasks.Task.Run(socket.DownConnect).Wait(5000));
        }

        [Fact]
        public void AVideoIsKeptAsCurrentOnlyOnceItPassesTheSizeCheckAndACurrentOneLoadsFromDisk()
        {
            using Online online = new Online();
            online.Start();
            LoadingMgr loading = SanGuoManager.instance.loadingMgr;
            // With the size check on and a check function that always rejects, the video download
            // counts as failed and the video is not saved as current.
            loading.SetIsCheckSize(true);
            loading.checkVideoSizeFun = (name, size) => false;
            loading.AddLoadingInfo(new LoadingInfo(string.Empty, "card", 7, LoadingDef.TYPE_VIDEO));
            int mark = Online.Mark();
            loading.StartLoading();
            Online.Until(() => Online.Logged(mark, "LoadingMgr : Loading net fail : http://127.0.0.1/bxsg_conf/card"));
            Assert.False(SanGuoManager.instance.resourcesMgr.version.IsVideoVersion("card", 7));

            loading.Clear();
            // Once the video is marked current, loading it again succeeds without any net line
            // after the new mark.
            SanGuoManager.instance.resourcesMgr.version.SaveVideo("card", 7);
            loading.AddLoadingInfo(new LoadingInfo(string.Empty, "card", 7, LoadingDef.TYPE_VIDEO));
            mark = Online.Mark();
            loading.StartLoading();
            Online.Until(() => Online.Logged(mark, "LoadingMgr : Loading Success"));
            Assert.False(Online.Logged(mark, "LoadingMgr : Loading net"));
        }

        [Fact]
        public void AStageListInTheQueueDoesNotHoldUpTheRepliesAfterIt()
        {
            using Online online = new Online();
            online.Start();
            // An empty stage-list frame is fed in directly. Joining a room afterwards must still
            // get its RtJoinRoom reply.
            NetService.LoginService.CurrentService().AnalySisData(ProtocolTests.Frame(VALBEZA.Protocol.SC_PLAYERSTAGELIST, s => { s.WriteInt(0); s.WriteShort(0); }));
            Scenes.Run("click MainCityGamePlayerManager btns btn_hard1", "click BoomCardWaitMgr btns joinroom_btn");
            Online.Until(() => Online.Logged(0, "RtJoinRoom 0"));
        }
    }
}
