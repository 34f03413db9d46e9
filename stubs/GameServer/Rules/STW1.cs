// Stand-in for the game server's rule of room STW1.
// STW1 (game STW1, Spin2Win): one wheel of ten numbers. The result is three digits; the client uses only
// the third (HighlightSTW.ShowHighlightNumber: "127" is 7; GameSpin turns the wheel to it). What the
// first two mean is not shown by the client: kept as random digits.
// Payout: the seat equal to the third digit pays the single prize (9) times the stake.
// Power spin: one round in ten multiplies the wins by 2 to 5, the values WindialogSTW shows.
using System;

namespace GameServer.Rules
{
    public class STW1Rule : RoomRule
    {
        public override string Room { get { return "STW1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 3);
        }

        public override double Payout(BetLine line, string result)
        {
            return line.Seat == result.Substring(2, 1) ? Prize(Section(line)) * (double)line.Chips : 0;
        }

        public override int PowerSpinValue(Random rng)
        {
            return rng.Next(10) == 0 ? rng.Next(2, 6) : 1;
        }
    }
}
