// Stand-in for the game server's rule of room RT5.
// RT5 (game RT1, American roulette): a pocket number 0-37, 37 standing for 00 (the seat named "37",
// RT1/BetButton.cs; the game shows it as "00").
// Bets (RT1/GameR.cs SendAllBetRequest): a single seat comes as group GRP1 with one seat, a group
// bet (split, street, corner, top line, line, dozen or column, even-money) as GRP<n> with its n
// numbers and one stake for the whole group. Each becomes one line, the group's seats joined with
// '-'. A line pays when it covers the result: 36/n times the stake, which is the odds the table
// shows (ButtonSplits: 35:1 straight up, 17:1 split, 11:1 street, 8:1 corner, 5:1 line, 2:1 dozen,
// 1:1 even-money) plus the stake back; the top line (5 numbers) pays 6:1 plus the stake.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Rules
{
    public class RT5Rule : RoomRule
    {
        public override string Room { get { return "RT5"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 37);
        }

        public override float BetLimit(int section)
        {
            return 10000f;
        }

        public override IEnumerable<BetLine> Lines(string group, IList<string> seats, int bet)
        {
            return new[] { new BetLine(string.Join("-", seats), group, bet) };
        }

        public override int Section(BetLine line)
        {
            return line.Seat.Contains("-") ? 2 : 1;
        }

        public override double Payout(BetLine line, string result)
        {
            string[] numbers = line.Seat.Split('-');
            if (!numbers.Contains(result)) return 0;
            return (numbers.Length == 5 ? 7 : 36.0 / numbers.Length) * line.Chips;
        }

        public override int[] Prizes { get { return new[] { 36, 18 }; } }

        public override string RulesText
        {
            get { return Room + ": a bet covering n numbers pays 36/n times the stake when it covers the result (top line 7)."; }
        }
    }
}
