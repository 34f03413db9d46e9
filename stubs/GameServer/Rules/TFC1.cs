// Stand-in for the game server's rule of room TFC1.
// TFC1 (game TFC1, 24 cards): two characters, rank 0-5 (A/K/Q/J/10/9) then suit 0-3 (H/S/D/C)
// (InfoPanel.cs ResultProcess24C).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class TFC1Rule : RoomRule
    {
        public override string Room { get { return "TFC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 5) + Number(rng, 0, 3);
        }
    }
}
