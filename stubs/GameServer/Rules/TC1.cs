// Stand-in for the game server's rule of room TC1.
// TC1 (game TC1, Triple Chance): three wheels of 0-9. The result is three digits: outer, mid and inner
// wheel (TC1/Game.cs:528-538).
// Payout: a seat pays its section's prize times the stake when it equals the result's last one, two or
// three digits, as Game.HighlightWonNumber marks the winners ("473" wins "3", "73" and "473").
using System;

namespace GameServer.Rules
{
    public class TC1Rule : RoomRule
    {
        public override string Room { get { return "TC1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 3);
        }

        public override double Payout(BetLine line, string result)
        {
            return result.EndsWith(line.Seat) ? Prize(Section(line)) * (double)line.Chips : 0;
        }
    }
}
