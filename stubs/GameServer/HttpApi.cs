// Stand-in for the REST services the client calls through Unity's WWW (history, results, reports,
// version, bulletin, updater). The client's WWW stand-in fetches https://HOST/PATH?Q as
// http://127.0.0.1:H/HOST/PATH?Q, so a route is HOST/PATH; the same path has different shapes on
// different hosts. Replies are computed from the server's records of that user, game and day.
// Numbers keep the JSON type each caller casts to: ints without a '.', doubles with one (10.0).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameServer.Rules;
using LitJson;

namespace GameServer
{
    public class HttpApi
    {
        public const int PageSize = 100;

        private readonly Server server;
        private readonly Dictionary<string, Func<NameValueCollection, string>> routes;
        private HttpListener listener;
        private Thread thread;

        public int Port { get; private set; }

        public HttpApi(Server server)
        {
            this.server = server;
            routes = new Dictionary<string, Func<NameValueCollection, string>>(StringComparer.OrdinalIgnoreCase)
            {
                // Bare array of int-chip tickets.
                ["cp.gameserver.example/api/printerGameResultREST/index"] = q => PrinterTickets(q, Style.Int).ToJson(),
                // The same with galrilixPoints for the commission.
                ["cp.gameserver.example/results/printerGameResultREST/index"] = q => PrinterTickets(q, Style.Int, "galrilixPoints").ToJson(),
                // {data} of int-chip tickets.
                ["cp.gameserver.example/psg/printerGameResultREST/index"] = q => Data(PrinterTickets(q, Style.Int)),
                ["history.example/printerGameResultREST/index"] = q => Data(PrinterTickets(q, Style.Int)),
                ["results.gameserver.example/api/printerGameResultREST/index"] = q => Data(PrinterTickets(q, Style.Int)),
                ["results.example/printerGameResultREST/index"] = q => Data(PrinterTickets(q, Style.Int)),
                // {totalCount, data} of double-chip tickets, paged.
                ["cp.tornevan.net/branerex/printerGameResultREST/index"] = q => Page(q, Records(q, true), t => Ticket(t, Style.Dbl)),
                // Summary rows of every device, paged.
                ["cp.tornevan.net/branerex/gameHistoryREST/playerGamesNew"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Dbl)),
                ["cp.gameservice.example/psg/gameHistoryREST/playerGamesNew"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Dbl)),
                // The day's draws of the game.
                ["cp.tornevan.net/branerex/printerGameResultREST/listTodayGames"] = Results,
                ["cp.gameservice.example/psg/printerGameResultREST/listTodayGames"] = Results,
                // Won tickets not claimed yet.
                ["cp.tornevan.net/branerex/printerGameResultREST/unclaimedList"] = q => Page(q, Records(q, true).Where(t => t.Drawn && t.WinChips > 0 && !t.Claimed && !t.Cancelled).ToList(), t => Ticket(t, Style.Dbl)),
                // A normal device's history, double chips.
                ["cp.gameservice.example/psg/gameHistoryREST/index"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Dbl)),
                // History by gameName, int chips.
                ["cp.tornevan.net/branerex/gameHistoryREST/index"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Int)),
                ["history.example/games/gameHistoryREST/index"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Int)),
                ["games.example/api/gameHistoryREST/index"] = q => Page(q, Records(q, false), t => Ticket(t, Style.Int)),
                // History with int prizes.
                ["cp.gamehistory.example/history/index"] = q => Page(q, Records(q, false), t => Ticket(t, Style.IntPrize)),
                // The day report.
                ["cp.reports.example/psg/gameHistoryREST/playerGames"] = Report,
                // Versions.
                ["cp.gameserver.example/games/gameHistoryREST/getversion"] = Version,
                // The bulletin board.
                ["bulletin.example/bulletin"] = Bulletin,
            };
        }

        private enum Style { Int, Dbl, IntPrize }

        public void Start(int port)
        {
            if (port == 0) port = FreePort();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Port = port;
            thread = new Thread(Loop) { IsBackground = true, Name = "http" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            HttpListenerResponse res = ctx.Response;
            try
            {
                string route = ctx.Request.Url.AbsolutePath.Trim('/');
                byte[] body;
                Func<NameValueCollection, string> f;
                if (ctx.Request.HttpMethod != "GET")
                {
                    res.StatusCode = 405;
                    body = new byte[0];
                }
                else if (route.Equals("updates.example/update.exe", StringComparison.OrdinalIgnoreCase))
                {
                    // The updater's download, a small file.
                    res.ContentType = "application/octet-stream";
                    body = UpdateFile();
                }
                else if (routes.TryGetValue(route, out f))
                {
                    string json;
                    lock (server.Gate) json = f(ctx.Request.QueryString);
                    res.ContentType = "application/json; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(json);
                }
                else
                {
                    res.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes("not found: " + route);
                }
                server.Log("GET " + ctx.Request.Url.PathAndQuery + " -> " + res.StatusCode);
                res.ContentLength64 = body.Length;
                res.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                server.Log("http error: " + e);
                try { res.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { res.Close(); } catch (Exception) { }
            }
        }

        // The day range of a query: [fromDate, toDate + 1 day) when given (epoch ms of local
        // midnight), else the day of `time` (epoch ms, or a UTC "yyyy-MM-dd HH:mm:ss.fff"), else today.
        private static void Range(NameValueCollection q, out DateTime from, out DateTime to)
        {
            long f, t;
            DateTime utc;
            if (long.TryParse(q["fromDate"], out f))
            {
                from = Clock.FromEpochMs(f);
                to = (long.TryParse(q["toDate"], out t) ? Clock.FromEpochMs(t) : from).AddDays(1);
                return;
            }
            if (long.TryParse(q["time"], out t))
                from = Clock.FromEpochMs(t).Date;
            else if (DateTime.TryParse(q["time"], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out utc))
                from = utc.Date;
            else
                from = DateTime.Now.Date;
            to = from.AddDays(1);
        }

        /// <summary>
        /// The records of `username` for `game` (or `gameName`) in the query's range, newest
        /// first; printer tickets only if asked. A query without dates gives every day.
        /// </summary>
        private List<TicketRecord> Records(NameValueCollection q, bool printerOnly)
        {
            string user = q["username"];
            string game = q["game"] ?? q["gameName"];
            bool dated = q["fromDate"] != null || q["time"] != null;
            DateTime from, to;
            Range(q, out from, out to);
            return server.Ledger.Tickets
                .Where(t => t.User == user && (game == null || t.Room == game) && (!printerOnly || t.Device == "P"))
                .Where(t => !dated || (t.TicketTime >= from && t.TicketTime < to))
                .OrderByDescending(t => t.TicketId)
                .ToList();
        }

        private JsonData PrinterTickets(NameValueCollection q, Style style, string commissionKey = "stokezPoints")
        {
            JsonData a = Arr();
            foreach (TicketRecord t in Records(q, true)) a.Add(Ticket(t, style, commissionKey));
            return a;
        }

        private static string Data(JsonData list)
        {
            JsonData o = Obj();
            o["totalCount"] = list.Count;
            o["data"] = list;
            return o.ToJson();
        }

        /// <summary>{totalCount, data}: the page of 100 rows from `offset` (a negative offset is 0).</summary>
        private static string Page<T>(NameValueCollection q, List<T> rows, Func<T, JsonData> row)
        {
            int offset;
            int.TryParse(q["offset"], out offset);
            JsonData a = Arr();
            foreach (T r in rows.Skip(Math.Max(0, offset)).Take(PageSize)) a.Add(row(r));
            JsonData o = Obj();
            o["totalCount"] = rows.Count;
            o["data"] = a;
            return o.ToJson();
        }

        /// <summary>
        /// A ticket or bet record with every field any caller reads. Style.Int: winChips,
        /// startChips and endChips are ints; Style.Dbl: doubles; Style.IntPrize: ints, and the
        /// bets' prizes too. A prize is what that seat won.
        /// </summary>
        private static JsonData Ticket(TicketRecord t, Style style, string commissionKey = "stokezPoints")
        {
            bool dbl = style == Style.Dbl;
            JsonData o = Obj();
            o["ticketId"] = t.TicketId;
            o["playedChips"] = t.PlayedChips;
            o["winChips"] = Chips(t.WinChips, dbl);
            o["claimed"] = t.Claimed;
            o["gameId"] = t.GameId;
            o[commissionKey] = 0.0;
            o["luckyNo"] = t.LuckyNo;
            o["bonusSpinVal"] = t.BonusSpinVal;
            o["ticketTime"] = Clock.Full(t.TicketTime);
            // A round not drawn yet has no spin time (the info panel lets such a ticket be cancelled).
            o["spinTime"] = t.Drawn ? Clock.Full(t.SpinTime) : string.Empty;
            o["claimedDate"] = t.ClaimedAt.HasValue ? Clock.Full(t.ClaimedAt.Value) : string.Empty;
            o["cancelled"] = t.Cancelled;
            o["bonusSpin"] = t.BonusSpinVal > 1;
            o["startChips"] = Chips(t.StartChips, dbl);
            o["endChips"] = Chips(t.EndChips, dbl);
            o["deviceType"] = t.Device;
            o["gameType"] = t.Timer;
            o["gameName"] = t.Room;
            JsonData bets = Arr(), groupBets = Arr();
            foreach (BetLine l in t.Lines)
            {
                JsonData b = Obj();
                if (l.Group != null) b["group"] = l.Group;
                b["seatNo"] = l.Seat;
                b["chips"] = l.Chips;
                b["prize"] = style == Style.IntPrize ? new JsonData((int)l.Win) : new JsonData(l.Win);
                (l.Group == null ? bets : groupBets).Add(b);
            }
            o["bets"] = bets;
            o["groupBets"] = groupBets;
            return o;
        }

        private static JsonData Chips(double v, bool dbl)
        {
            return dbl ? new JsonData(v) : new JsonData((int)v);
        }

        // {totalCount, data:[{spinTime, luckyNo, bonusSpinVal}]} of the game's draws that day.
        private string Results(NameValueCollection q)
        {
            string game = q["game"];
            DateTime from, to;
            Range(q, out from, out to);
            List<DrawRecord> draws = server.Ledger.Draws
                .Where(d => d.Room == game && d.Time >= from && d.Time < to)
                .OrderByDescending(d => d.Time).ToList();
            return Page(q, draws, d =>
            {
                JsonData o = Obj();
                o["spinTime"] = Clock.Full(d.Time);
                o["luckyNo"] = d.LuckyNo;
                o["bonusSpinVal"] = d.Psv;
                return o;
            });
        }

        // The user's totals over the range, all games; every value a double. ntp is what
        // the house keeps (played - won - commission).
        private string Report(NameValueCollection q)
        {
            DateTime from, to;
            Range(q, out from, out to);
            List<TicketRecord> all = server.Ledger.Tickets
                .Where(t => t.User == q["username"] && !t.Cancelled && t.TicketTime >= from && t.TicketTime < to)
                .ToList();
            double played = all.Sum(t => (double)t.PlayedChips);
            double won = all.Sum(t => t.WinChips);
            double claimed = all.Where(t => t.Claimed).Sum(t => t.WinChips);
            double commission = 0.0;
            JsonData o = Obj();
            o["playedChips"] = played;
            o["winChips"] = won;
            o["claimedChips"] = claimed;
            o["unClaimedChips"] = won - claimed;
            o["stokezPoints"] = commission;
            o["ntp"] = played - won - commission;
            return o.ToJson();
        }

        // {"P","D","M"}; the client compares D with its own version.
        private string Version(NameValueCollection q)
        {
            JsonData o = Obj();
            o["P"] = server.Options.Version;
            o["D"] = server.Options.Version;
            o["M"] = server.Options.Version;
            return o.ToJson();
        }

        // {"message","active"} from --bulletin and --bulletin-active.
        private string Bulletin(NameValueCollection q)
        {
            JsonData o = Obj();
            o["message"] = server.Options.Bulletin;
            o["active"] = server.Options.BulletinActive;
            return o.ToJson();
        }

        // A small binary file naming the version it stands for.
        private byte[] UpdateFile()
        {
            byte[] text = Encoding.ASCII.GetBytes("Stand-in update, version " + server.Options.Version + "\n");
            byte[] file = new byte[2 + text.Length];
            file[0] = (byte)'M';
            file[1] = (byte)'Z';
            Array.Copy(text, 0, file, 2, text.Length);
            return file;
        }

        private static JsonData Obj()
        {
            JsonData d = new JsonData();
            d.SetJsonType(JsonType.Object);
            return d;
        }

        private static JsonData Arr()
        {
            JsonData d = new JsonData();
            d.SetJsonType(JsonType.Array);
            return d;
        }
    }
}
