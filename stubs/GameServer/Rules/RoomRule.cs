// Stand-in for the game server's per-game rules (the part of the server extension that draws a
// result and pays the bets). Shared base of the rule files beside it.
//
// The rule interface
// ------------------
// Every room has one rule: a class deriving RoomRule, in its own file Rules/<ROOM>.cs. The table of
// rules keyed by room name (RoomRule.All) is built by reflection from every such class, so a new or
// changed rule needs no registration anywhere else. The engine (GameRoom) is generic and asks the
// rule only this:
// - Room: the room name the client joins ("TC1", "STW12_2", ...).
// - Draw(rng): a random result, in the string format the client's game parses (lucky/tc,
//   lucky_no in the history, luckyNo over HTTP).
// - Prizes: the prize per section (index 0 = section 1 = one-character seats, 1 = two, 2 = three),
//   sent as prize_chips and used by the default Payout. PaySlip rows come from them too.
// - BetLimit(section): the most one seat of that section may hold in one round (the
//   single/double/triple_bet_limit keys); enforced on bet and PRINTER_BET.
// - Lines(group, seats, bet): how one bet element becomes seat lines. A flat element {seat, bet}
//   comes with group null and one seat; a grouped one {group_id, seats[], bet} with its group id
//   and seats. Default: one line per seat, each staking `bet`.
// - Section(line): 1, 2 or 3 (default: the seat's length, capped to 1..3).
// - Payout(line, result): the chips one line wins for a result, before the power-spin multiplier.
//   Default: a seat equal to the result pays its section's prize times the stake.
// - Bucket(line): which lucky key a line's win is added to (single/double/triple_bet_won, or
//   andhar/bahar_bet_won); default by section. AndarBahar: whether lucky carries the andhar/bahar
//   keys at all.
// - PowerSpinValue(rng): the round's multiplier (psv), 1 for none; default 2 one round in ten.
// - RoundCard(rng, lastResult): the lucky_no sent with init and reset (ABSS1 deals its house card
//   from it); default the last result.
// - RulesText: the "rules" text of init and reset.
// - StopBettingAt: the seconds left when "stop_betting" is sent (default GameRoom.StopBettingAt).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Rules
{
    public enum WinBucket { Single, Double, Triple, Andar, Bahar }

    /// <summary>One seat's stake in a bet; Win is filled when the round is drawn.</summary>
    public class BetLine
    {
        public string Seat;
        public string Group;   // null for a flat {seat, bet} element
        public int Chips;
        public double Win;

        public BetLine(string seat, string group, int chips)
        {
            Seat = seat;
            Group = group;
            Chips = chips;
        }
    }

    public abstract class RoomRule
    {
        public abstract string Room { get; }

        public abstract string Draw(Random rng);

        public virtual int[] Prizes { get { return new[] { 9, 90, 900 }; } }

        public virtual float BetLimit(int section)
        {
            return 5000f;
        }

        public virtual IEnumerable<BetLine> Lines(string group, IList<string> seats, int bet)
        {
            return seats.Select(s => new BetLine(s, group, bet));
        }

        public virtual int Section(BetLine line)
        {
            return Math.Max(1, Math.Min(3, line.Seat.Length));
        }

        public virtual double Payout(BetLine line, string result)
        {
            return line.Seat == result ? Prize(Section(line)) * (double)line.Chips : 0;
        }

        public virtual WinBucket Bucket(BetLine line)
        {
            return (WinBucket)(Section(line) - 1);
        }

        public virtual bool AndarBahar { get { return false; } }

        public virtual int PowerSpinValue(Random rng)
        {
            return rng.Next(10) == 0 ? 2 : 1;
        }

        public virtual string RoundCard(Random rng, string lastResult)
        {
            return lastResult ?? string.Empty;
        }

        public virtual int StopBettingAt { get { return GameRoom.StopBettingAt; } }

        public virtual string RulesText
        {
            get { return Room + ": a seat equal to the result pays " + string.Join("/", Prizes) + " times the stake for one/two/three-character seats."; }
        }

        /// <summary>The prize of a section (1..3); 0 past the table.</summary>
        public int Prize(int section)
        {
            int[] p = Prizes;
            return section >= 1 && section <= p.Length ? p[section - 1] : 0;
        }

        // Helpers for the result formats.

        /// <summary>n random decimal digits, e.g. "072".</summary>
        protected static string Digits(Random rng, int n)
        {
            char[] c = new char[n];
            for (int i = 0; i < n; i++) c[i] = (char)('0' + rng.Next(10));
            return new string(c);
        }

        /// <summary>A random whole number from min to max (both included), as text.</summary>
        protected static string Number(Random rng, int min, int max)
        {
            return rng.Next(min, max + 1).ToString();
        }

        private static readonly Dictionary<string, RoomRule> all = Build();

        /// <summary>Every rule, keyed by room name.</summary>
        public static IReadOnlyDictionary<string, RoomRule> All { get { return all; } }

        private static Dictionary<string, RoomRule> Build()
        {
            Dictionary<string, RoomRule> d = new Dictionary<string, RoomRule>();
            foreach (Type t in typeof(RoomRule).Assembly.GetTypes())
            {
                if (t.IsAbstract || !typeof(RoomRule).IsAssignableFrom(t)) continue;
                RoomRule r = (RoomRule)Activator.CreateInstance(t);
                d.Add(r.Room, r);
            }
            return d;
        }
    }
}
