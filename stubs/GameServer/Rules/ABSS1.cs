// Stand-in for the game server's rule of room ABSS1.
// ABSS1 (game ABC2, andar bahar): side digit (0 andar, 1 bahar), suit digit 0-3 (H, S, D, C), then
// rank 0-12 with 0 = A (ABC2/GameAB_C.cs StartWheelRotation reads side, suit, rank; InfoPanel.cs
// ABC2ResultProcess). The house card (init/reset lucky_no) is a card of its own, suit digit then
// rank 0-12 (ABC2/CardDealer.cs DealHouseCard).
// Seats: "0" andar and "1" bahar (RoundPanel), and the group spots, sent under their names
// (ABC2/GroupButtonAB.cs GroupBetType): a suit, a colour, FH, SEVEN, SH (8-K). The prizes are
// this stand-in's own (src does not show them): a side or a colour 2, a half 2, a suit 4, SEVEN 12
// times the stake.
using System;

namespace GameServer.Rules
{
    public class ABSS1Rule : RoomRule
    {
        public override string Room { get { return "ABSS1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 1) + Number(rng, 0, 3) + Number(rng, 0, 12);
        }

        public override int[] Prizes { get { return new[] { 2, 2, 4 }; } }

        public override double Payout(BetLine line, string result)
        {
            string side = result.Substring(0, 1);
            int suit = int.Parse(result.Substring(1, 1));
            int rank = int.Parse(result.Substring(2));
            bool won;
            int prize;
            switch (line.Seat)
            {
                case "0": case "1": won = line.Seat == side; prize = 2; break;
                case "HEART": won = suit == 0; prize = 4; break;
                case "SPADE": won = suit == 1; prize = 4; break;
                case "DIAMOND": won = suit == 2; prize = 4; break;
                case "CLUB": won = suit == 3; prize = 4; break;
                case "RED": won = suit == 0 || suit == 2; prize = 2; break;
                case "BLACK": won = suit == 1 || suit == 3; prize = 2; break;
                case "FH": won = rank <= 5; prize = 2; break;
                case "SEVEN": won = rank == 6; prize = 12; break;
                case "SH": won = rank >= 7; prize = 2; break;
                default: won = false; prize = 0; break;
            }
            return won ? prize * (double)line.Chips : 0;
        }

        public override WinBucket Bucket(BetLine line)
        {
            return line.Seat == "0" ? WinBucket.Andar : line.Seat == "1" ? WinBucket.Bahar : WinBucket.Single;
        }

        public override bool AndarBahar { get { return true; } }

        public override string RoundCard(Random rng, string lastResult)
        {
            return Number(rng, 0, 3) + Number(rng, 0, 12);
        }

        public override string RulesText
        {
            get { return "ABSS1: andar or bahar pays 2, a suit 4, a colour 2, A-6 or 8-K 2, a seven 12 times the stake."; }
        }
    }
}
