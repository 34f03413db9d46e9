// Stand-in for the game server's rule of room DC1.
// DC1 (game DC1, double chance): the result is two digits; the first drives the outer and mid wheels,
// the second the inner one (DC1/GameDC.cs:855-859).
// Payout: the double seat equal to the result pays the double prize, and the single seat equal to its
// second digit the single prize, as the game highlights them (GameDC.HighlightWonNumber).
// History: six past draws, the most GameDC.ShowSpinHistory lays out (entry i and i + 6 of 12 texts).
using System;

namespace GameServer.Rules
{
    public class DC1Rule : RoomRule
    {
        public override string Room { get { return "DC1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 2);
        }

        public override double Payout(BetLine line, string result)
        {
            string won = line.Seat.Length == 1 ? result.Substring(1, 1) : result;
            return line.Seat == won ? Prize(Section(line)) * (double)line.Chips : 0;
        }

        public override int HistorySize { get { return 6; } }
    }
}
