// Stand-in for the game server (SmartFoxServer 2X running the project's extension) and, through
// HttpApi, the REST services. It speaks the wire format of stubs/Sfs2X (described at the top of
// stubs/Sfs2X/SmartFox.cs) on 127.0.0.1 only. Every answer is computed from what it was sent and
// what it has recorded.
//
// Use: new Server(options).Start(); ... Stop(). Port and HttpPort give the ports in use (useful
// with port 0). SetLag(ms) delays each pong, DropConnections() closes every client socket,
// ForceResult(room, result) fixes a room's next draw; AddTickets(records) adds earlier tickets.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using GameServer.Rules;
using Sfs2X.Bitswarm;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Server : IDisposable
    {
        /// <summary>The rooms the client knows, in this order (their ids are 1..18).</summary>
        public static readonly string[] RoomNames =
        {
            "TC1", "STW1", "DC1", "JJ1", "JJ2", "RT5", "RT6", "AB1", "ABC1", "ABSS1",
            "FC1", "SC1", "TFC1", "TWC1", "STW12", "STW10", "HR1", "STW12_2"
        };

        public const double SignUpBalance = 10000;

        // One lock guards users, rooms and records: sessions, the round ticker and HTTP take it.
        internal readonly object Gate = new object();
        internal readonly Random Rng;
        internal readonly Ledger Ledger = new Ledger();
        internal readonly UserStore Users;
        internal readonly Dictionary<string, GameRoom> Rooms = new Dictionary<string, GameRoom>();
        private readonly List<Session> sessions = new List<Session>();
        private readonly HttpApi http;
        private TcpListener listener;
        private Thread acceptThread, tickThread;
        private volatile bool running;
        private volatile int lagMs;

        public ServerOptions Options { get; private set; }
        public int Port { get; private set; }
        public int HttpPort { get { return http.Port; } }

        public Server(ServerOptions options)
        {
            Options = options;
            Rng = options.Seed.HasValue ? new Random(options.Seed.Value) : new Random();
            Users = UserStore.Load(options.UsersFile);
            DateTime now = DateTime.Now;
            for (int i = 0; i < RoomNames.Length; i++)
            {
                GameRoom room = new GameRoom(this, RoomRule.All[RoomNames[i]], i + 1);
                room.Seed(GameRoom.HistorySize, now);
                Rooms.Add(room.Name, room);
            }
            http = new HttpApi(this);
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Options.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            http.Start(Options.HttpPort);
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "accept" };
            acceptThread.Start();
            tickThread = new Thread(TickLoop) { IsBackground = true, Name = "rounds" };
            tickThread.Start();
            Log("listening on 127.0.0.1:" + Port + ", http on 127.0.0.1:" + HttpPort + ", rounds of " + Options.RoundSeconds + " s");
        }

        public void Stop()
        {
            if (!running) return;
            running = false;
            listener.Stop();
            http.Stop();
            DropConnections();
            tickThread.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Delays each pong by ms from now on (0: none).</summary>
        public void SetLag(int ms)
        {
            lagMs = Math.Max(0, ms);
            Log("lag " + lagMs + " ms");
        }

        /// <summary>Closes every client connection, as a lost network would.</summary>
        public void DropConnections()
        {
            List<Session> all;
            lock (Gate) all = sessions.ToList();
            foreach (Session s in all) s.Close();
            Log("dropped " + all.Count + " connection(s)");
        }

        /// <summary>Makes a room's next draw give this result.</summary>
        public void ForceResult(string room, string result)
        {
            lock (Gate) Rooms[room].ForcedResult = result;
            Log("next result of " + room + ": " + result);
        }

        /// <summary>Adds tickets as if played before (long lists, past days), as its database would hold them.</summary>
        public void AddTickets(IEnumerable<TicketRecord> tickets)
        {
            lock (Gate) Ledger.Tickets.AddRange(tickets);
        }

        internal void Log(string text)
        {
            if (Options.Log != null) Options.Log.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + text);
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient c;
                try
                {
                    c = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                c.NoDelay = true;
                Session s = new Session(this, c);
                lock (Gate) sessions.Add(s);
                s.Start();
                Log("connection from " + c.Client.RemoteEndPoint);
            }
        }

        // Ticks every room once a second, on the second after Start.
        private void TickLoop()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long next = 1000;
            while (running)
            {
                long wait = next - clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep((int)Math.Min(wait, 200));
                    continue;
                }
                next += 1000;
                lock (Gate)
                {
                    DateTime now = DateTime.Now;
                    foreach (GameRoom room in Rooms.Values)
                    {
                        try
                        {
                            room.Tick(now);
                        }
                        catch (Exception e)
                        {
                            Log("round error in " + room.Name + ": " + e);
                        }
                    }
                }
            }
        }

        internal void Closed(Session s)
        {
            lock (Gate)
            {
                if (s.Room != null) Leave(s, false);
                s.User = null;
                sessions.Remove(s);
            }
            Log("connection closed");
        }

        internal void Handle(Session s, JsonObject msg)
        {
            string op = WireCodec.Str(msg, "op");
            if (op == "ping")
            {
                JsonObject pong = new JsonObject { ["ev"] = "pong" };
                // Unlike SmartFoxServer 2X, which answers a lag-monitor ping as soon as it is
                // handled, this stub can hold each pong back by the milliseconds set with SetLag.
                // The delayed send runs on a task and takes no lock on Gate.
                int lag = lagMs;
                if (lag == 0) s.Send(pong);
                else Task.Delay(lag).ContinueWith(_ => s.Send(pong));
                return;
            }
            lock (Gate)
            {
                try
                {
                    switch (op)
                    {
                        case "login": Login(s, msg); break;
                        case "logout": Logout(s); break;
                        case "join": Join(s, WireCodec.Str(msg, "room"), false); break;
                        case "ext":
                            Extension(s, WireCodec.Str(msg, "cmd"), WireCodec.ToSFSObject(msg["params"] as JsonObject));
                            break;
                        default: Log("unknown op " + op); break;
                    }
                }
                catch (Exception e)
                {
                    Log("error handling " + msg.ToJsonString() + ": " + e);
                }
            }
        }

        private void Login(Session s, JsonObject msg)
        {
            string name = WireCodec.Str(msg, "user");
            string pass = WireCodec.Str(msg, "pass");
            ISFSObject p = WireCodec.ToSFSObject(msg["params"] as JsonObject);
            if (s.User != null) Logout(s, false);

            if (p.ContainsKey("signup") && p.GetBool("signup"))
            {
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass))
                {
                    LoginError(s, 207, "User name and password are required.");
                    return;
                }
                if (Users.Find(name) != null)
                {
                    LoginError(s, 206, "User name already exists.");
                    return;
                }
                Users.Add(name, pass, SignUpBalance, string.Join(",", RoomNames), "D", 2, false);
                Log("signed up " + name + " (" + p.GetText("email") + ", " + p.GetText("dob") + ")");
            }

            UserAccount u = Users.Find(name);
            if (u == null)
            {
                LoginError(s, 202, "Invalid user name or password.");
                return;
            }
            if (p.ContainsKey("new_password"))
            {
                // The expired-password dialog: pass is the old password.
                if (u.Password != pass)
                {
                    LoginError(s, 209, "Incorrect old password.");
                    return;
                }
                u.Password = p.GetText("new_password");
                u.Expired = false;
                LoginError(s, 210, "Password Changed");
                return;
            }
            if (u.Password != pass)
            {
                LoginError(s, 202, "Invalid user name or password.");
                return;
            }
            if (u.Expired)
            {
                LoginError(s, 208, "Password expired");
                return;
            }

            s.User = u;
            SFSObject data = new SFSObject();
            data.PutText("name", u.Name);
            data.PutFloat("balance", (float)u.Balance);
            data.PutText("rooms", string.Join(",", u.Rooms));
            data.PutText("device_type", u.Device);
            data.PutText("spin_type", u.Timer.ToString());
            s.Send(new JsonObject
            {
                ["ev"] = "login",
                ["user"] = UserJson(u),
                ["data"] = WireCodec.ToJson(data)
            });
            Log(u.Name + " logged in");
        }

        private void LoginError(Session s, int code, string message)
        {
            s.Send(new JsonObject { ["ev"] = "loginError", ["message"] = message, ["code"] = code });
        }

        private void Logout(Session s, bool reply = true)
        {
            if (s.Room != null) Leave(s, false);
            if (s.User != null) Log(s.User.Name + " logged out");
            s.User = null;
            if (reply) s.Send(new JsonObject { ["ev"] = "logout" });
        }

        private void Join(Session s, string roomName, bool viaExtension)
        {
            GameRoom room;
            if (s.User == null || roomName == null || !Rooms.TryGetValue(roomName, out room) || !s.User.Rooms.Contains(roomName))
            {
                if (viaExtension)
                {
                    SFSObject e = new SFSObject();
                    e.PutLong("error_code", 20);
                    s.SendExt("join_room", e);
                }
                else
                {
                    s.Send(new JsonObject { ["ev"] = "roomJoinError", ["message"] = "Not authorized to join " + roomName, ["code"] = 20 });
                }
                return;
            }
            if (s.Room != null) Leave(s, false);
            s.Room = room;
            room.Members.Add(s);
            s.Send(new JsonObject { ["ev"] = "roomJoin", ["room"] = RoomJson(room) });
            Log(s.User.Name + " joined " + room.Name);
        }

        private void Leave(Session s, bool notify)
        {
            GameRoom room = s.Room;
            room.Members.Remove(s);
            s.Room = null;
            if (notify)
                s.Send(new JsonObject { ["ev"] = "userExitRoom", ["room"] = RoomJson(room), ["user"] = UserJson(s.User) });
        }

        private static JsonObject UserJson(UserAccount u)
        {
            return new JsonObject { ["id"] = u.Id, ["name"] = u.Name };
        }

        private static JsonObject RoomJson(GameRoom r)
        {
            return new JsonObject { ["id"] = r.Id, ["name"] = r.Name };
        }

        private void Extension(Session s, string cmd, ISFSObject p)
        {
            UserAccount u = s.User;
            if (u == null)
            {
                Log("ext " + cmd + " before login");
                return;
            }
            GameRoom room = s.Room;
            DateTime now = DateTime.Now;
            switch (cmd)
            {
                case "join_room":
                    if (p.ContainsKey("timer")) s.Timer = p.GetInt("timer");
                    Join(s, p.GetText("room"), true);
                    break;
                case "close_game":
                    if (room != null) Leave(s, true);
                    break;
                case "change_password":
                    if (u.Password == p.GetText("old_password") && !string.IsNullOrEmpty(p.GetText("new_password")))
                    {
                        u.Password = p.GetText("new_password");
                        s.SendExt("password_change_success", new SFSObject());
                    }
                    else
                    {
                        s.SendExt("password_change_invalid", new SFSObject());
                    }
                    break;
                case "cst":
                case "cgt":
                    if (p.ContainsKey("stype")) u.Timer = p.GetInt("stype");
                    if (p.GetText("dtype") != null) u.Device = p.GetText("dtype");
                    break;
                case "PRINTER_AUTO_CLAIM":
                case "auto_claim":
                    {
                        u.AutoClaim = p.GetBool("auto_claim");
                        SFSObject r = new SFSObject();
                        r.PutBool("auto_claim", u.AutoClaim);
                        s.SendExt("auto_claim", r);
                        break;
                    }
                case "PRINTER_CLAIM_TICKET":
                case "claim_ticket":
                    ClaimTicket(s, p.GetLong("ticket_id"), now);
                    break;
                case "PRINTER_CLAIM_TODAY_TICKETS":
                case "claim_today_tickets":
                    ClaimToday(s, p.GetLong("from_date"), p.GetLong("to_date"), now);
                    break;
                case "PRINTER_DELETE":
                case "delete":
                    CancelTicket(s, p.GetLong("ticket_id"));
                    break;
                case "PRINTER_SPAWN_ME":
                    if (room == null) break;
                    if (!room.Running) room.StartRound(now);
                    s.SendExt("init", room.InitData(u));
                    break;
                case "current_time":
                    if (room == null) break;
                    {
                        SFSObject r = new SFSObject();
                        r.PutInt("sec", room.Sec);
                        s.SendExt("current_time", r);
                    }
                    break;
                case "paySlip":
                    if (room != null) s.SendExt("paySlip", room.PaySlip());
                    break;
                case "bet":
                    NormalBet(s, p, now);
                    break;
                case "PRINTER_BET":
                    PrinterBet(s, p, now);
                    break;
                default:
                    Log("ext " + cmd + " not handled");
                    break;
            }
        }

        // A normal device's board, sent at stop_betting; taken until the draw.
        private void NormalBet(Session s, ISFSObject p, DateTime now)
        {
            UserAccount u = s.User;
            GameRoom room = s.Room;
            string why = null;
            if (room == null || !room.Running || room.Sec < 1) why = "no open round";
            else if (p.ContainsKey("game_id") && p.GetLong("game_id") != room.GameId) why = "not the current round";
            List<BetLine> lines = room == null ? null : room.ReadBets(p.GetSFSArray("bets"));
            if (why == null) why = room.Refusal(u, lines);

            SFSObject r = new SFSObject();
            if (why != null)
            {
                Log(u.Name + " bet refused: " + why);
                r.PutFloat("balance", (float)u.Balance);
                r.PutInt("inplay", 0);
            }
            else
            {
                room.Place(u, lines, "D", s.Timer, now);
                r.PutFloat("balance", (float)u.Balance);
                r.PutInt("inplay", room.InPlay(u));
            }
            s.SendExt("bet", r);
        }

        // A printer's ticket, taken until betting stops. DC1 sends its board so from every device, so the
        // ticket is of the user's device: a normal device's win is credited at the draw.
        private void PrinterBet(Session s, ISFSObject p, DateTime now)
        {
            UserAccount u = s.User;
            GameRoom room = s.Room;
            if (room == null || !room.Running)
            {
                s.SendExt("bet_not_saved", new SFSObject());
                return;
            }
            string why = null;
            if (room.Sec < GameRoom.StopBettingAt) why = "betting closed";
            else if (p.ContainsKey("game_id") && p.GetLong("game_id") != room.GameId) why = "not the current round";
            List<BetLine> lines = room.ReadBets(p.GetSFSArray("bets"));
            if (why == null) why = room.Refusal(u, lines);

            TicketRecord t = null;
            if (why != null) Log(u.Name + " ticket refused: " + why);
            else t = room.Place(u, lines, u.Device, s.Timer, now);

            SFSObject data = new SFSObject();
            data.PutInt("game_id", room.GameId);
            data.PutLong("ticket_id", t == null ? 0 : t.TicketId);
            data.PutText("next_spin", Clock.Short(room.DrawTime));
            data.PutText("ticket_time", Clock.Full(now));
            SFSArray seats = new SFSArray();
            if (t != null)
            {
                foreach (BetLine l in t.Lines)
                {
                    SFSObject seat = new SFSObject();
                    seat.PutText("seat", l.Seat);
                    seat.PutFloat("chips", l.Chips);
                    seat.PutText("groupId", l.Group ?? string.Empty);
                    seats.AddSFSObject(seat);
                }
            }
            data.PutSFSArray("seats", seats);

            SFSObject r = new SFSObject();
            r.PutSFSObject("bet_data", data);
            r.PutFloat("balance", (float)u.Balance);
            r.PutLong("ticket_id", t == null ? 0 : t.TicketId);
            r.PutText("next_spin", Clock.Short(room.DrawTime));
            s.SendExt("bet_saved", r);
        }

        private static bool Claimable(TicketRecord t, UserAccount u)
        {
            return t != null && t.User == u.Name && t.Drawn && !t.Cancelled && !t.Claimed && t.WinChips > 0;
        }

        // Credits one won, unclaimed ticket; ticket_id 0 for any other.
        private void ClaimTicket(Session s, long id, DateTime now)
        {
            UserAccount u = s.User;
            TicketRecord t = Ledger.Ticket((int)id);
            bool ok = Claimable(t, u);
            if (ok)
            {
                u.Balance += t.WinChips;
                t.Claimed = true;
                t.ClaimedAt = now;
            }
            SFSObject r = new SFSObject();
            r.PutLong("ticket_id", ok ? id : 0);
            r.PutFloat("balance", (float)u.Balance);
            s.SendExt("claim_ticket", r);
        }

        // Credits every won, unclaimed ticket of the user bought in [from_date, to_date + 1 day).
        private void ClaimToday(Session s, long fromMs, long toMs, DateTime now)
        {
            UserAccount u = s.User;
            DateTime from = Clock.FromEpochMs(fromMs), to = Clock.FromEpochMs(toMs).AddDays(1);
            foreach (TicketRecord t in Ledger.Tickets.Where(t => Claimable(t, u) && t.TicketTime >= from && t.TicketTime < to))
            {
                u.Balance += t.WinChips;
                t.Claimed = true;
                t.ClaimedAt = now;
            }
            SFSObject r = new SFSObject();
            r.PutFloat("balance", (float)u.Balance);
            s.SendExt("claim_today_tickets", r);
        }

        // Cancels a ticket of a round not drawn yet and refunds it; ticket_id 0 otherwise.
        private void CancelTicket(Session s, long id)
        {
            UserAccount u = s.User;
            TicketRecord t = Ledger.Ticket((int)id);
            bool ok = t != null && t.User == u.Name && !t.Drawn && !t.Cancelled && Rooms[t.Room].GameId == t.GameId;
            if (ok)
            {
                t.Cancelled = true;
                u.Balance += t.PlayedChips;
                t.EndChips = u.Balance;
            }
            SFSObject r = new SFSObject();
            r.PutLong("ticket_id", ok ? id : 0);
            r.PutFloat("balance", (float)u.Balance);
            s.SendExt("delete", r);
        }
    }
}
