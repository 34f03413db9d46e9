// Stand-in for the game server's rule of room TWC1.
// TWC1 (game TWC1, 20 cards): two characters, rank 0-4 (A/K/Q/J/10) then suit 0-3 (H/S/D/C)
// (InfoPanel.cs ResultProcess24C; the 20-card deck is inferred).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class TWC1Rule : RoomRule
    {
        public override string Room { get { return "TWC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 4) + Number(rng, 0, 3);
        }
    }
}
