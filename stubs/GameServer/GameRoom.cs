// Stand-in for the game server's room extension: one room's round cycle in real time. Each round
// lasts RoundSeconds; "sec" counts the seconds left. At bonusAt seconds left "bonus" tells the
// round's power spin, at 5 "stop_betting", at 0 the result is drawn, the round's bets are settled,
// each player in the room gets "lucky", and "reset" starts the next round. A room runs from the
// first spawn in it and stops at a round's end when nobody is left in it.
// Every method runs under Server.Gate.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Rules;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class GameRoom
    {
        public const int StopBettingAt = 5;
        public const int HistorySize = 10;

        private readonly Server server;
        private int nextGameId = 10001;

        public readonly RoomRule Rule;
        public readonly int Id;
        public readonly List<Session> Members = new List<Session>();
        public bool Running;
        public int GameId;
        public int LastGameId;
        public int Sec;
        public int Psv = 1;
        public DateTime DrawTime;
        public string Card = string.Empty;
        public string ForcedResult;

        public GameRoom(Server server, RoomRule rule, int id)
        {
            this.server = server;
            Rule = rule;
            Id = id;
        }

        public string Name { get { return Rule.Room; } }
        private int RoundSeconds { get { return server.Options.RoundSeconds; } }
        private int BonusAt { get { return Math.Min(10, RoundSeconds - 1); } }

        /// <summary>Past draws, one round length apart, so that a new room has a history.</summary>
        public void Seed(int count, DateTime now)
        {
            for (int i = count; i >= 1; i--)
            {
                int psv = Rule.PowerSpinValue(server.Rng);
                server.Ledger.Draws.Add(new DrawRecord { Room = Name, GameId = nextGameId++, LuckyNo = Rule.Draw(server.Rng), Psv = psv, Time = now.AddSeconds(-i * RoundSeconds) });
            }
            LastGameId = nextGameId - 1;
            Card = Rule.RoundCard(server.Rng, LastResult);
        }

        public string LastResult
        {
            get
            {
                List<DrawRecord> d = server.Ledger.LastDraws(Name, 1);
                return d.Count > 0 ? d[0].LuckyNo : string.Empty;
            }
        }

        public void StartRound(DateTime now)
        {
            GameId = nextGameId++;
            Sec = RoundSeconds;
            Psv = Rule.PowerSpinValue(server.Rng);
            DrawTime = now.AddSeconds(RoundSeconds);
            Card = Rule.RoundCard(server.Rng, LastResult);
            Running = true;
        }

        /// <summary>Called once a second.</summary>
        public void Tick(DateTime now)
        {
            if (!Running) return;
            Sec--;
            if (Sec == BonusAt && Sec > 0)
            {
                SFSObject b = new SFSObject();
                b.PutBool("power_spin_mode", Psv > 1);
                b.PutInt("power_spin_value", Psv);
                Broadcast("bonus", b);
            }
            if (Sec == Rule.StopBettingAt)
                Broadcast("stop_betting", new SFSObject());
            if (Sec > 0) return;

            Draw(now);
            if (Members.Count > 0)
            {
                StartRound(now);
                Broadcast("reset", ResetData());
            }
            else
            {
                Running = false;
            }
        }

        private void Draw(DateTime now)
        {
            string result = ForcedResult ?? Rule.Draw(server.Rng);
            ForcedResult = null;
            server.Ledger.Draws.Add(new DrawRecord { Room = Name, GameId = GameId, LuckyNo = result, Psv = Psv, Time = now });
            LastGameId = GameId;

            foreach (TicketRecord t in server.Ledger.Tickets.Where(t => t.Room == Name && t.GameId == GameId && !t.Cancelled && !t.Drawn))
            {
                foreach (BetLine l in t.Lines)
                    l.Win = Rule.Payout(l, result) * Psv;
                t.WinChips = t.Lines.Sum(l => l.Win);
                t.Drawn = true;
                t.LuckyNo = result;
                t.BonusSpinVal = Psv;
                t.SpinTime = now;
                UserAccount u = server.Users.Find(t.User);
                // A normal device's win is credited at once; a printer's when claimed, or now with
                // auto claim on.
                if (t.Device != "P" || (u.AutoClaim && t.WinChips > 0))
                {
                    u.Balance += t.WinChips;
                    t.Claimed = true;
                    t.ClaimedAt = now;
                }
                t.EndChips = u.Balance;
            }

            foreach (Session s in Members.ToList())
                s.SendExt("lucky", LuckyData(s.User, result));
        }

        private SFSObject LuckyData(UserAccount user, string result)
        {
            SFSObject o = new SFSObject();
            o.PutText("tc", result);
            o.PutBool("psa", Psv > 1);
            List<TicketRecord> mine = server.Ledger.Round(user.Name, Name, GameId);
            if (mine.Count > 0)
            {
                List<BetLine> lines = mine.SelectMany(t => t.Lines).ToList();
                o.PutFloat("win", (float)lines.Sum(l => l.Win));
                o.PutFloat("single_bet_won", Won(lines, WinBucket.Single));
                o.PutFloat("double_bet_won", Won(lines, WinBucket.Double));
                o.PutFloat("triple_bet_won", Won(lines, WinBucket.Triple));
                if (Rule.AndarBahar)
                {
                    o.PutFloat("andhar_bet_won", Won(lines, WinBucket.Andar));
                    o.PutFloat("bahar_bet_won", Won(lines, WinBucket.Bahar));
                }
                o.PutFloat("balance", (float)user.Balance);
            }
            o.PutInt("gid", GameId);
            o.PutSFSArray("lucky_nos", History());
            o.PutInt("psv", Psv);
            o.PutFloat("bet", mine.Sum(t => t.PlayedChips));
            return o;
        }

        private float Won(List<BetLine> lines, WinBucket bucket)
        {
            return (float)lines.Where(l => Rule.Bucket(l) == bucket).Sum(l => l.Win);
        }

        /// <summary>The reply to PRINTER_SPAWN_ME.</summary>
        public SFSObject InitData(UserAccount user)
        {
            SFSObject o = new SFSObject();
            List<TicketRecord> mine = server.Ledger.Round(user.Name, Name, GameId);
            o.PutInt("id", user.Id);
            o.PutBool("psa", Psv > 1);
            o.PutFloat("balance", (float)user.Balance);
            o.PutInt("inPlay", mine.Sum(t => t.PlayedChips));
            o.PutInt("spin_no", SpinNo());
            o.PutInt("sec", Sec);
            o.PutInt("game_time", RoundSeconds);
            o.PutSFSArray("result", History());
            PutRulesAndLimits(o);
            o.PutBool("power_spin_mode", Psv > 1);
            o.PutInt("power_spin_value", Psv);
            SFSArray prizes = new SFSArray();
            for (int section = 1; section <= Rule.Prizes.Length; section++)
            {
                SFSObject p = new SFSObject();
                p.PutInt("prize", Rule.Prize(section));
                p.PutInt("section", section);
                prizes.AddSFSObject(p);
            }
            o.PutSFSArray("prize_chips", prizes);
            o.PutBool("started", Running);

            // The last drawn round's wins that wait for a claim.
            List<TicketRecord> last = server.Ledger.Round(user.Name, Name, LastGameId).Where(t => t.Drawn && t.WinChips > 0 && !t.Claimed).ToList();
            o.PutBool("claimed", last.Count == 0);
            o.PutFloat("un_claimed_chips", (float)last.Sum(t => t.WinChips));
            SFSArray bets = new SFSArray();
            foreach (BetLine l in mine.SelectMany(t => t.Lines))
            {
                SFSObject b = new SFSObject();
                if (l.Group != null) b.PutText("grp_id", l.Group);
                b.PutText("seats", l.Seat);
                b.PutInt("chips", l.Chips);
                bets.AddSFSObject(b);
            }
            o.PutSFSArray("bets", bets);
            o.PutLong("game_id", GameId);
            o.PutLong("last_game_id", LastGameId);
            o.PutText("next_spin", Clock.Short(DrawTime));
            o.PutBool("auto_claim", user.AutoClaim);
            o.PutText("lucky_no", Card);
            return o;
        }

        private SFSObject ResetData()
        {
            SFSObject o = new SFSObject();
            PutRulesAndLimits(o);
            o.PutInt("spin_no", SpinNo());
            o.PutInt("sec", Sec);
            o.PutLong("game_id", GameId);
            o.PutText("next_spin", Clock.Short(DrawTime));
            o.PutText("lucky_no", Card);
            return o;
        }

        private void PutRulesAndLimits(SFSObject o)
        {
            o.PutText("rules", Rule.RulesText);
            o.PutFloat("single_bet_limit", Rule.BetLimit(1));
            o.PutFloat("double_bet_limit", Rule.BetLimit(2));
            o.PutFloat("triple_bet_limit", Rule.BetLimit(3));
        }

        /// <summary>The round's number within today.</summary>
        private int SpinNo()
        {
            DateTime today = DateTime.Now.Date;
            return server.Ledger.Draws.Count(d => d.Room == Name && d.Time >= today) + 1;
        }

        /// <summary>Up to ten past draws, newest first: {time, lucky_no, bonus}.</summary>
        private SFSArray History()
        {
            SFSArray a = new SFSArray();
            foreach (DrawRecord d in server.Ledger.LastDraws(Name, HistorySize))
            {
                SFSObject h = new SFSObject();
                h.PutText("time", Clock.Short(d.Time));
                h.PutText("lucky_no", d.LuckyNo);
                h.PutInt("bonus", d.Psv);
                a.AddSFSObject(h);
            }
            return a;
        }

        /// <summary>The pay slip: one row a section, from the prizes.</summary>
        public SFSObject PaySlip()
        {
            SFSObject o = new SFSObject();
            string[] keys = { "sb_pay_slip", "db_pay_slip", "tb_pay_slip" };
            for (int section = 1; section <= 3; section++)
            {
                SFSArray a = new SFSArray();
                SFSObject row = new SFSObject();
                row.PutInt("section", section);
                row.PutInt("prize", Rule.Prize(section));
                row.PutFloat("limit", Rule.BetLimit(section));
                a.AddSFSObject(row);
                o.PutSFSArray(keys[section - 1], a);
            }
            return o;
        }

        /// <summary>
        /// Reads a bet request's elements into seat lines: flat {seat, bet} or grouped
        /// {group_id, seats[{seat}], bet}. Null if an element is malformed.
        /// </summary>
        public List<BetLine> ReadBets(ISFSArray bets)
        {
            List<BetLine> lines = new List<BetLine>();
            if (bets == null) return lines;
            try
            {
                foreach (object e in bets)
                {
                    ISFSObject b = (ISFSObject)e;
                    int bet = b.GetInt("bet");
                    ISFSArray seats = b.GetSFSArray("seats");
                    if (seats != null)
                    {
                        List<string> names = new List<string>();
                        foreach (object s in seats) names.Add(((ISFSObject)s).GetText("seat"));
                        lines.AddRange(Rule.Lines(b.GetText("group_id"), names, bet));
                    }
                    else
                    {
                        lines.AddRange(Rule.Lines(null, new List<string> { b.GetText("seat") }, bet));
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return lines;
        }

        /// <summary>
        /// Why a bet can't be taken (null if it can): nothing staked, a bad line, past the balance,
        /// or a seat past its section's limit counting what it already holds this round.
        /// </summary>
        public string Refusal(UserAccount user, List<BetLine> lines)
        {
            if (lines == null || lines.Count == 0) return "no bets";
            if (lines.Any(l => string.IsNullOrEmpty(l.Seat) || l.Chips <= 0)) return "bad bet";
            if (lines.Sum(l => (double)l.Chips) > user.Balance) return "past the balance";
            List<BetLine> held = server.Ledger.Round(user.Name, Name, GameId).SelectMany(t => t.Lines).ToList();
            foreach (var seat in lines.GroupBy(l => l.Seat))
            {
                int section = Rule.Section(seat.First());
                int total = seat.Sum(l => l.Chips) + held.Where(l => l.Seat == seat.Key).Sum(l => l.Chips);
                if (total > Rule.BetLimit(section)) return "past the limit of seat " + seat.Key;
            }
            return null;
        }

        /// <summary>Takes the stake and records the bet.</summary>
        public TicketRecord Place(UserAccount user, List<BetLine> lines, string device, int timer, DateTime now)
        {
            TicketRecord t = new TicketRecord
            {
                TicketId = server.Ledger.NextTicketId(),
                User = user.Name,
                Room = Name,
                GameId = GameId,
                Device = device,
                Timer = timer,
                TicketTime = now,
                SpinTime = DrawTime,
                Lines = lines,
                StartChips = user.Balance
            };
            user.Balance -= t.PlayedChips;
            t.EndChips = user.Balance;
            server.Ledger.Tickets.Add(t);
            return t;
        }

        public int InPlay(UserAccount user)
        {
            return server.Ledger.Round(user.Name, Name, GameId).Sum(t => t.PlayedChips);
        }

        private void Broadcast(string cmd, SFSObject data)
        {
            foreach (Session s in Members.ToList())
                s.SendExt(cmd, data);
        }
    }
}
