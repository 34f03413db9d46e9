// Stand-in for the game server's rule of room SC1.
// SC1 (game SC1, 16 cards): two characters, rank 0-3 (A/J/Q/K) then suit 0-3 (H/S/D/C), as
// InfoPanel.cs decodes SC1 results.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class SC1Rule : RoomRule
    {
        public override string Room { get { return "SC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 3) + Number(rng, 0, 3);
        }
    }
}
