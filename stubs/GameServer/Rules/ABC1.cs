// Stand-in for the game server's rule of room ABC1.
// ABC1 (game ABC1, andar bahar with 52 cards): side digit (0 andar, 1 bahar), suit digit 0-3, then rank
// 1-13 with 1 = A (InfoPanel.cs ABCResultProcess / ResultProcess52CTxt). The house card (init/reset
// lucky_no) is a card of its own, suit digit then rank 1-13 (ABC1/GameAB.cs).
// Every bet is a group {group_id "AB_GRP"+n or "AB_GRPP", seats, bet} (ABC1/GameAB.cs SendAllBetRequest):
// one line staking bet, its seat the comma-joined list, as tickets carry it (InfoPanel.cs
// ABCResultProcessC). ANDAR ("0") and BAHAR ("1") win on the side and pay 2; a group of cards (suit
// digit then rank, e.g. a rank's four cards 07,17,27,37) wins on the result card and pays 52 over its
// card count (13 for a rank). The prizes are this stand-in's own (src does not show them).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Rules
{
    public class ABC1Rule : RoomRule
    {
        public override string Room { get { return "ABC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 1) + Number(rng, 0, 3) + Number(rng, 1, 13);
        }

        public override int[] Prizes { get { return new[] { 2, 13, 13 }; } }

        public override IEnumerable<BetLine> Lines(string group, IList<string> seats, int bet)
        {
            return new[] { new BetLine(string.Join(",", seats), group, bet) };
        }

        public override double Payout(BetLine line, string result)
        {
            string[] seats = line.Seat.Split(',');
            if (seats.Length == 1 && seats[0].Length == 1)
                return seats[0] == result.Substring(0, 1) ? 2 * (double)line.Chips : 0;
            return seats.Contains(result.Substring(1)) ? 52 / seats.Length * (double)line.Chips : 0;
        }

        public override WinBucket Bucket(BetLine line)
        {
            return line.Seat == "0" ? WinBucket.Andar : line.Seat == "1" ? WinBucket.Bahar : WinBucket.Single;
        }

        public override bool AndarBahar { get { return true; } }

        public override string RoundCard(Random rng, string lastResult)
        {
            return Number(rng, 0, 3) + Number(rng, 1, 13);
        }

        public override string RulesText
        {
            get { return "ABC1: andar or bahar pays 2, a rank 13 times the stake."; }
        }
    }
}
