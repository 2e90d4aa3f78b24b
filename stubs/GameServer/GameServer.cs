// Stand-in for the game's server, which cannot be had and is not rebuilt: a plain server on loopback
// that lets the game's network code run (../shared/DESIGN.md, "Stand-ins"). TCP speaks the protocol
// of 001_GameProtocolClient (frames: int length that counts itself, short id, body; SC_ bodies in the
// order their constructors read, CS_ bodies in the order their write methods write). HTTP answers the
// back-office calls. Accounts, gift codes used, scores and rooms are kept in memory; the card game is
// played plainly from the game's own card table, the other seats acting at once.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using SteamDWDLL;
using VALBEZA;

public class GameServer
{
    public class Account
    {
        public int accountid, playerid, icon, silver = 1000, gold = 100;
        public string name;
    }

    public class Room
    {
        public int id, type, state, seat, turntype, card;  // state 1 change hand, 3 play; card: the card in play
        public List<int> deck = new List<int>();
        public List<int>[] hands = new List<int>[Seats];
        public bool[] finish = new bool[Seats];
        public bool bomb;  // the player drew a bomb and holds a defuse
        public DateTime start = DateTime.Now;
        public Timer timer;
    }

    public class Session
    {
        public TcpClient client;
        public Account account;
        public Room room;

        public void Send(short id, Action<InStream> body)
        {
            InStream o = new InStream();
            o.WriteInt(0);
            o.WriteShort(id);
            body(o);
            o.WriteInt(0, o.GetSize());
            try { client.GetStream().Write(o.GetByteStream()); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }
    }

    const int Seats = 4, ChangeTime = 5, TurnTime = 15;
    const int Bomb = 10001, Defuse = 10002, Predict = 10003, Xray = 10004, Skip = 10008, Shuffle = 10011;
    static readonly int[] icons = { 1, 2, 3, 7, 8, 9, 10, 13, 22 }, bets = { 1, 2, 8, 20 };
    static readonly string folder = Path.Combine(AppContext.BaseDirectory, "GameServerData"), tables = Path.Combine(folder, "Config");

    /// <summary>Accounts by device id; gift codes used, by code, with the device that used them; best scores by account.</summary>
    public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    public readonly Dictionary<string, string> usedcodes = new Dictionary<string, string>();
    public readonly Dictionary<string, (string name, int point)> scores = new Dictionary<string, (string, int)>();
    public readonly List<Session> sessions = new List<Session>();
    public Random random = new Random();
    readonly Dictionary<int, int> cardtypes = new Dictionary<int, int>(), cardnums = new Dictionary<int, int>();
    TcpListener tcp;
    HttpListener http;
    int rooms;

    public static void Main(string[] args)
    {
        Start(26000, 20090, 26090, 25090, 80);
        Console.WriteLine("GameServer on 127.0.0.1: TCP 26000, HTTP 20090 26090 25090 80");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1: the game's protocol on tcpPort, the back-office calls on each HTTP port.</summary>
    public static GameServer Start(int tcpPort, params int[] httpPorts)
    {
        GameServer s = new GameServer();
        foreach (JsonElement c in JsonDocument.Parse(File.ReadAllText(Path.Combine(tables, "card.json"))).RootElement.GetProperty("Data").EnumerateArray())
        {
            s.cardtypes[c.GetProperty("id").GetInt32()] = c.GetProperty("type").GetInt32();
            s.cardnums[c.GetProperty("id").GetInt32()] = c.GetProperty("num").GetInt32();
        }
        s.tcp = new TcpListener(IPAddress.Loopback, tcpPort);
        s.tcp.Start();
        s.http = new HttpListener();
        foreach (int port in httpPorts) s.http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        s.http.Start();
        new Thread(s.Accept) { IsBackground = true }.Start();
        new Thread(s.ServeHttp) { IsBackground = true }.Start();
        return s;
    }

    public void Stop()
    {
        tcp.Stop();
        http.Close();
        lock (sessions) foreach (Session s in sessions) s.client.Close();
    }

    // ---- TCP ----

    void Accept()
    {
        try
        {
            while (true)
            {
                Session s = new Session { client = tcp.AcceptTcpClient() };
                s.client.NoDelay = true;
                lock (sessions) sessions.Add(s);
                new Thread(() => Serve(s)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }

    void Serve(Session s)
    {
        try
        {
            NetworkStream stream = s.client.GetStream();
            byte[] head = new byte[4];
            while (Read(stream, head, 0, 4))
            {
                byte[] frame = new byte[new OutStream(head).ReadInt()];
                head.CopyTo(frame, 0);
                if (!Read(stream, frame, 4, frame.Length - 4)) break;
                OutStream i = new OutStream(frame);
                i.ReadInt();
                short id = i.ReadShort();
                lock (s) Handle(s, id, i);
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        s.client.Close();
    }

    static bool Read(Stream stream, byte[] buffer, int at, int count)
    {
        for (int n; count > 0; at += n, count -= n)
            if ((n = stream.Read(buffer, at, count)) == 0) return false;
        return true;
    }

    Account AccountOf(string deviceid)
    {
        lock (accounts)
        {
            if (!accounts.TryGetValue(deviceid, out Account a))
            {
                int n = accounts.Count + 1;
                accounts[deviceid] = a = new Account { accountid = 10000 + n, playerid = 20000 + n, icon = icons[n % icons.Length], name = "SG" + (10000 + n) };
            }
            return a;
        }
    }

    void Handle(Session s, short id, OutStream i)
    {
        Room r = s.room;
        switch (id)
        {
            case Protocol.CS_SESSION_OPEN:
                sbyte openType = i.ReadSByte();
                string sessionId = i.ReadString();
                s.Send(Protocol.SC_SESSION_OPEN, o => { o.WriteSByte(openType); o.WriteString(string.IsNullOrEmpty(sessionId) ? Guid.NewGuid().ToString("N") : sessionId); o.WriteShort(0); });
                break;
            case Protocol.CS_QUICKLOGIN:
                i.ReadString();
                s.account = AccountOf(i.ReadString());
                s.Send(Protocol.SC_QUICKLOGIN, o => { o.WriteInt(0); o.WriteSByte(0); });
                break;
            case Protocol.CS_PLAYERINFO:
                Account a = s.account;
                s.Send(Protocol.SC_PLAYERINFO, o =>
                {
                    o.WriteInt(a == null ? 1 : 0);
                    o.WriteSByte((sbyte)(a == null ? 0 : 1));
                    if (a == null) return;
                    o.WriteString(a.name);
                    o.WriteInt(a.icon);
                    o.WriteInt(a.accountid);
                    o.WriteInt(a.playerid);
                    o.WriteInt(a.silver);
                    o.WriteInt(a.gold);
                });
                break;
            case Protocol.CS_JOINROOM:
                int type = i.ReadInt();
                if (s.account == null || type < 0 || type >= bets.Length)
                {
                    s.Send(Protocol.SC_JOINROOM, o => { o.WriteInt(1); o.WriteInt(0); o.WriteInt(type); });
                    break;
                }
                s.room = r = new Room { id = ++rooms, type = type, state = 1 };
                foreach (var c in cardnums) r.deck.AddRange(Enumerable.Repeat(c.Key, c.Value));
                Mix(r.deck);
                for (int k = 0; k < Seats; k++) r.hands[k] = Deal(r, 5);
                s.Send(Protocol.SC_JOINROOM, o => { o.WriteInt(0); o.WriteInt(r.id); o.WriteInt(type); });
                s.Send(Protocol.SC_NOTIFYJOINPLAYERINFO, o => { o.WriteInt(r.id); Players(o, s, r); });
                s.Send(Protocol.SC_GAMESTART, o => { o.WriteInt(0); o.WriteInt(r.id); o.WriteInt(ChangeTime); });
                s.Send(Protocol.SC_NOTIFYGAMESTATE, o => { o.WriteInt(r.id); o.WriteInt(1); });
                s.Send(Protocol.SC_NOTIFYGAMESTARTINFO, o => { o.WriteInt(r.id); o.WriteInt(ChangeTime); Players(o, s, r); Cards(o, r.hands[0]); });
                r.timer = new Timer(_ => { lock (s) if (s.room == r && r.state == 1) Play(s, r); }, null, ChangeTime * 1000, Timeout.Infinite);
                break;
            case Protocol.CS_QUITROOM:
                int roomid = i.ReadInt();
                s.Send(Protocol.SC_QUITROOM, o => { o.WriteInt(r == null ? 1 : 0); o.WriteInt(r?.id ?? roomid); o.WriteInt(r?.type ?? 0); });
                s.room = null;
                break;
            case Protocol.CS_CHANGEHANDCARD:
                int idx = i.ReadInt();
                bool change = r != null && (r.state == 1 || r.turntype == 7);
                if (change)
                {
                    r.deck.AddRange(r.hands[0]);
                    Mix(r.deck);
                    r.hands[0] = Deal(r, r.hands[0].Count);
                }
                s.Send(Protocol.SC_CHANGEHANDCARD, o => { o.WriteInt(change ? 0 : 1); o.WriteInt(idx); Cards(o, r?.hands[0] ?? new List<int>()); });
                if (change && r.state == 1) Play(s, r);
                else if (change) Turn(s, r, 0, 0);
                break;
            case Protocol.CS_DRAWCARD:
                bool draw = r != null && r.state == 3 && r.seat == 0 && r.turntype == 0;
                int drawn = draw ? Take(r) : 0;
                s.Send(Protocol.SC_DRAWCARD, o => { o.WriteInt(draw ? 0 : 1); o.WriteInt(drawn); });
                if (!draw) break;
                Remain(s, r);
                if (drawn != Bomb)
                {
                    r.hands[0].Add(drawn);
                    Next(s, r);
                }
                else if (r.hands[0].Contains(Defuse))
                {
                    r.bomb = true;
                    r.card = Bomb;
                    Turn(s, r, 0, cardtypes[Bomb]);
                }
                else
                {
                    r.finish[0] = true;
                    Over(s, r);
                }
                break;
            case Protocol.CS_PLAYCARD:
                int boomidx = i.ReadInt(), card = i.ReadInt();
                bool play = r != null && r.seat == 0 && (r.turntype == 0 || (r.turntype == 1 && card == Defuse)) && r.hands[0].Remove(card);
                s.Send(Protocol.SC_PLAYCARD, o => { o.WriteInt(play ? 0 : 1); o.WriteInt(card); o.WriteInt(boomidx); });
                if (!play) break;
                r.card = card;
                Played(s, r, -1);
                Remain(s, r);
                if (card == Predict) s.Send(Protocol.SC_NOTIFYPLAYRREDICTCARD, o => { o.WriteInt(r.id); o.WriteInt(r.deck.IndexOf(Bomb)); });
                if (card == Xray) s.Send(Protocol.SC_NOTIFYPLAYXRAYCARD, o => { o.WriteInt(r.id); Cards(o, r.hands[NextSeat(r, 0)]); });
                if (card == Shuffle) Mix(r.deck);
                if (card == Skip) Next(s, r);
                else Turn(s, r, 0, cardtypes[card]);
                // No other seat holds the broken turn up, so it passes back at once; the change-hand turn
                // is answered at once as the change phase's request is (the new hand, then the draw turn).
                if (cardtypes[card] == 8) Turn(s, r, 0, 0);
                if (cardtypes[card] == 7) Handle(s, Protocol.CS_CHANGEHANDCARD, new OutStream(new byte[4]));
                break;
            case Protocol.CS_PLAYPULLDOWN:
                int at = i.ReadInt();
                if (r == null || !r.bomb) break;
                r.deck.Insert(Math.Clamp(at, 0, r.deck.Count), Bomb);
                r.bomb = false;
                Remain(s, r);
                Next(s, r);
                break;
            case Protocol.CS_PLAYCARDTARGET:
                int target = i.ReadInt();
                bool aim = Target(r, target, 5, true);
                s.Send(Protocol.SC_PLAYCARDTARGET, o => { o.WriteInt(aim ? 0 : 1); o.WriteInt(r?.card ?? 0); o.WriteInt(0); o.WriteInt(target); });
                if (!aim) break;
                if (target == 0) Turn(s, r, 0, 0);
                else
                {
                    BotDraw(s, r, target);
                    Next(s, r);
                }
                break;
            case Protocol.CS_PLAYASKFORCARD:
                int from = i.ReadInt();
                bool ask = Target(r, from, 2, false);
                int asked = ask && r.hands[from].Count > 0 ? r.hands[from][random.Next(r.hands[from].Count)] : 0;
                s.Send(Protocol.SC_PLAYASKFORCARD, o => { o.WriteInt(asked != 0 ? 0 : 1); o.WriteInt(0); o.WriteInt(asked); o.WriteInt(from); });
                if (!ask) break;
                // A seat with no card left gives nothing, and the turn goes on.
                if (r.hands[from].Remove(asked)) r.hands[0].Add(asked);
                Hand(s, r, from);
                break;
            case Protocol.CS_PLAYGIVECARD:
                int given = i.ReadInt(), cardidx = i.ReadInt();
                bool give = r != null && r.seat == 0 && r.turntype == 3 && r.hands[0].Remove(given);
                s.Send(Protocol.SC_PLAYGIVECARD, o => { o.WriteInt(give ? 0 : 1); o.WriteInt(given); o.WriteInt(cardidx); });
                if (!give) break;
                r.hands[NextSeat(r, 0)].Add(given);
                Hand(s, r, NextSeat(r, 0));
                break;
            case Protocol.CS_PLAYEXCHANGECARD:
                int with = i.ReadInt();
                bool swap = Target(r, with, 6, false);
                s.Send(Protocol.SC_PLAYEXCHANGECARD, o => { o.WriteInt(swap ? 0 : 1); o.WriteInt(with); });
                if (!swap) break;
                (r.hands[0], r.hands[with]) = (r.hands[with], r.hands[0]);
                Hand(s, r, with);
                break;
        }
    }

    /// <summary>The player's turn of that type is on, and the seat may be aimed at (the player's own only when self).</summary>
    static bool Target(Room r, int seat, int turntype, bool self) =>
        r != null && r.seat == 0 && r.turntype == turntype && seat >= 0 && seat < Seats && !r.finish[seat] && (self || seat != 0);

    void Mix(List<int> deck)
    {
        for (int k = deck.Count - 1; k > 0; k--)
        {
            int j = random.Next(k + 1);
            (deck[k], deck[j]) = (deck[j], deck[k]);
        }
    }

    /// <summary>The first cards of the deck that are not bombs.</summary>
    static List<int> Deal(Room r, int count)
    {
        List<int> hand = r.deck.Where(c => c != Bomb).Take(count).ToList();
        foreach (int c in hand) r.deck.Remove(c);
        return hand;
    }

    static int Take(Room r)
    {
        int c = r.deck[0];
        r.deck.RemoveAt(0);
        return c;
    }

    static int NextSeat(Room r, int seat)
    {
        do seat = (seat + 1) % Seats; while (r.finish[seat] && seat != 0);
        return seat;
    }

    static void Cards(InStream o, List<int> cards)
    {
        o.WriteShort((short)cards.Count);
        foreach (int c in cards) o.WriteInt(c);
    }

    static void Players(InStream o, Session s, Room r)
    {
        o.WriteShort(Seats);
        for (int k = 0; k < Seats; k++)
        {
            o.WriteInt(k == 0 ? s.account.playerid : 90000 + k);
            o.WriteString(k == 0 ? s.account.name : "seat" + k);
            o.WriteInt(r.finish[k] ? 1 : 0);
            o.WriteInt(0);
            o.WriteInt(k == 0 ? 0 : 1);
            o.WriteInt(k == 0 ? s.account.icon : icons[k]);
            o.WriteInt(r.hands[k].Count);
            o.WriteInt(k);
        }
    }

    static void Turn(Session s, Room r, int seat, int turntype)
    {
        r.seat = seat;
        r.turntype = turntype;
        s.Send(Protocol.SC_NOTIFYGAMETURN, o => { o.WriteInt(r.id); o.WriteInt(seat); o.WriteInt(0); o.WriteInt(turntype); o.WriteInt(r.card); o.WriteInt(TurnTime); });
    }

    static void Remain(Session s, Room r) =>
        s.Send(Protocol.SC_NOTIFYREMAINCARDINFO, o => { o.WriteInt(r.id); o.WriteInt(r.deck.Count); o.WriteInt(r.card); });

    static void Played(Session s, Room r, int target) =>
        s.Send(Protocol.SC_NOTIFYPLAYCARD, o => { o.WriteInt(r.id); Players(o, s, r); o.WriteInt(r.card); o.WriteInt(target); });

    /// <summary>The player's hand changed with another seat's: the new hand, the seats, and the turn back to drawing.</summary>
    static void Hand(Session s, Room r, int seat)
    {
        s.Send(Protocol.SC_NOTIFYGAMEPLAYERINFO, o => { o.WriteInt(r.id); Cards(o, r.hands[0]); });
        Played(s, r, seat);
        Turn(s, r, 0, 0);
    }

    static void Play(Session s, Room r)
    {
        r.state = 3;
        s.Send(Protocol.SC_NOTIFYGAMESTATE, o => { o.WriteInt(r.id); o.WriteInt(3); });
        Remain(s, r);
        Turn(s, r, 0, 0);
    }

    /// <summary>A seat draws the top card: a bomb is defused and put back at random, or puts the seat out.</summary>
    void BotDraw(Session s, Room r, int seat)
    {
        if (r.deck.Count == 0) return;
        int c = Take(r);
        if (c != Bomb) r.hands[seat].Add(c);
        else if (r.hands[seat].Remove(Defuse))
        {
            r.deck.Insert(random.Next(r.deck.Count + 1), Bomb);
            r.card = Defuse;
        }
        else
        {
            r.finish[seat] = true;
            r.card = Bomb;
        }
        Played(s, r, seat);
        Remain(s, r);
    }

    /// <summary>The player's turn ends: every other seat still in draws, then the turn comes back, or the game is over.</summary>
    void Next(Session s, Room r)
    {
        for (int k = 1; k < Seats; k++)
            if (!r.finish[k] && r.deck.Count > 0)
            {
                Turn(s, r, k, 0);
                BotDraw(s, r, k);
            }
        if (r.deck.Count == 0 || r.finish.Count(f => !f) == 1) Over(s, r);
        else Turn(s, r, 0, 0);
    }

    /// <summary>Rank counts the seats still in when the player is out (0 is first); silver is the stake for each seat outlasted.</summary>
    static void Over(Session s, Room r)
    {
        int rank = r.finish[0] ? r.finish.Count(f => !f) : 0;
        int silver = 12 * bets[r.type] * (Seats - 1 - rank);
        s.account.silver += silver;
        s.Send(Protocol.SC_GAMEOVER, o => { o.WriteInt(0); o.WriteInt(r.id); o.WriteInt((int)(DateTime.Now - r.start).TotalSeconds); o.WriteInt(silver); o.WriteInt(rank); o.WriteInt(1); });
        s.room = null;
    }

    // ---- HTTP ----

    void ServeHttp()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = http.GetContext(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            string[] path = c.Request.Url.AbsolutePath.Trim('/').Split('/');
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
            byte[] body;
            lock (accounts) body = Answer(path, form);
            if (body == null) c.Response.StatusCode = 404;
            else c.Response.OutputStream.Write(body);
            c.Response.Close();
        }
    }

    byte[] Answer(string[] path, NameValueCollection form)
    {
        switch (path[0])
        {
            case "bxsg_conf":
                string file = path.Length > 1 ? Directory.GetFiles(tables).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path[1]) : null;
                return file == null ? null : File.ReadAllBytes(file);
            case "get_gameresource":
                return Json(new { resourceslist = Directory.GetFiles(tables).OrderBy(f => f).Select((f, k) => new { idx = k + 1, name = Path.GetFileNameWithoutExtension(f), type = 1, ver = (int)new DateTimeOffset(File.GetLastWriteTimeUtc(f)).ToUnixTimeSeconds() }) });
            case "account_open":
                string deviceid = form["deviceid"];
                return string.IsNullOrEmpty(deviceid) ? Json(new { result = 5 }) : Json(new { result = 0, accountid = AccountOf(deviceid).accountid });
            case "send_mail":
                string cdk = form["cdk"] ?? "", device = form["deviceid"] ?? "";
                foreach (JsonElement code in JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "cdk.json"))).RootElement.EnumerateArray())
                {
                    if (code.GetProperty("cdk").GetString() != cdk) continue;
                    if (usedcodes.TryGetValue(cdk, out string user) && user != device) return Json(new { result = 3 });
                    usedcodes[cdk] = device;
                    return Json(new { result = 0, keyid = code.GetProperty("keyid").GetInt32(), list = code.GetProperty("list").GetRawText() });
                }
                return Json(new { result = 1 });
            case "rankupdate":
                scores[form["accountid"] ?? ""] = (form["name"], Math.Max(int.TryParse(form["point"], out int point) ? point : 0, scores.GetValueOrDefault(form["accountid"] ?? "").point));
                return Json(new { result = 0 });
            case "ranklist":
                var list = scores.Values.OrderByDescending(v => v.point).Select((v, k) => new { rank = k + 1, v.name, v.point });
                return Json(new { result = 0, list = JsonSerializer.Serialize(new { PlayerRankInfolist = list }) });
        }
        return null;
    }

    static byte[] Json(object o) => Encoding.UTF8.GetBytes(JsonSerializer.Serialize(o));
}
