// Stand-in for the game server's database: tickets (printer bets), normal-device bets and draws,
// kept in memory for the round cycle and the REST replies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameServer.Rules;

namespace GameServer
{
    /// <summary>One bet request: a printer ticket (Device "P") or a normal-device bet ("D").</summary>
    public class TicketRecord
    {
        public int TicketId;
        public string User;
        public string Room;
        public int GameId;
        public string Device;
        public int Timer;
        public DateTime TicketTime;
        public DateTime SpinTime;        // the round's draw time
        public List<BetLine> Lines = new List<BetLine>();
        public bool Drawn;
        public string LuckyNo = string.Empty;
        public int BonusSpinVal = 1;     // the round's multiplier; 1 is no bonus
        public double WinChips;
        public bool Claimed;
        public DateTime? ClaimedAt;
        public bool Cancelled;
        public double StartChips;        // balance before the stake
        public double EndChips;          // balance after the stake, then after the draw's credit

        public int PlayedChips { get { return Lines.Sum(l => l.Chips); } }
    }

    public class DrawRecord
    {
        public string Room;
        public int GameId;
        public string LuckyNo;
        public int Psv;
        public DateTime Time;
    }

    public class Ledger
    {
        public readonly List<TicketRecord> Tickets = new List<TicketRecord>();
        public readonly List<DrawRecord> Draws = new List<DrawRecord>();
        private int nextTicketId = 1001;

        public int NextTicketId()
        {
            return nextTicketId++;
        }

        public TicketRecord Ticket(int id)
        {
            return Tickets.FirstOrDefault(t => t.TicketId == id);
        }

        /// <summary>A user's records of one round in one room, cancelled ones left out.</summary>
        public List<TicketRecord> Round(string user, string room, int gameId)
        {
            return Tickets.Where(t => t.User == user && t.Room == room && t.GameId == gameId && !t.Cancelled).ToList();
        }

        /// <summary>The newest draws of a room, newest first.</summary>
        public List<DrawRecord> LastDraws(string room, int count)
        {
            List<DrawRecord> d = new List<DrawRecord>();
            for (int i = Draws.Count - 1; i >= 0 && d.Count < count; i--)
                if (Draws[i].Room == room) d.Add(Draws[i]);
            return d;
        }
    }

    /// <summary>Dates and times as the client sends and shows them.</summary>
    public static class Clock
    {
        /// <summary>
        /// The client sends days as the ms from 1970-01-01 to local midnight, counted on the local
        /// clock (no zone shift), so the same reading gives back the local date.
        /// </summary>
        public static DateTime FromEpochMs(long ms)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(ms);
        }

        public static long ToEpochMs(DateTime localDay)
        {
            return (long)(localDay.Date - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>"10:35 AM", the draw-time text (next_spin, history times).</summary>
        public static string Short(DateTime t)
        {
            return t.ToString("hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>"2024-01-02 10:35:00", ticket and spin times over HTTP and in bet_saved.</summary>
        public static string Full(DateTime t)
        {
            return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
