// Stand-in for the game server's rule of room STW10.
// STW10 (game LC10_1): a 1-based number 1-10, by analogy with STW12. Unsure: kept at 1-10.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class STW10Rule : RoomRule
    {
        public override string Room { get { return "STW10"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 10);
        }
    }
}
