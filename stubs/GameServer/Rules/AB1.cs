// Stand-in for the game server's rule of room AB1.
// AB1 (game AB1, double chance with andar and bahar): the result is two digits, the first on the mid
// wheel, the second on the inner one (AB1/GameAB.cs:1461-1468).
// Payout, as GameAB.HighlightWonNumber marks the winners: the double seat equal to the result pays
// the double prize; andar "A"+d pays the single prize when d is the second digit, bahar "B"+d when d
// is the first. Andar and bahar seats are single-prize seats (section 1) in the andhar/bahar keys.
using System;

namespace GameServer.Rules
{
    public class AB1Rule : RoomRule
    {
        public override string Room { get { return "AB1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 2);
        }

        public override bool AndarBahar { get { return true; } }

        public override int Section(BetLine line)
        {
            return line.Seat.StartsWith("A") || line.Seat.StartsWith("B") ? 1 : base.Section(line);
        }

        public override double Payout(BetLine line, string result)
        {
            string won = line.Seat.StartsWith("A") ? "A" + result[1] : line.Seat.StartsWith("B") ? "B" + result[0] : result;
            return line.Seat == won ? Prize(Section(line)) * (double)line.Chips : 0;
        }

        public override WinBucket Bucket(BetLine line)
        {
            return line.Seat.StartsWith("A") ? WinBucket.Andar : line.Seat.StartsWith("B") ? WinBucket.Bahar : base.Bucket(line);
        }
    }
}
