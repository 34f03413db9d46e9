// Stand-in for the game server's rule of room STW12.
// STW12 (game LC12_1): a 1-based number 1-12 (LC12/InfoPanel_LC.cs, numberIcons[n-1]).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class STW12Rule : RoomRule
    {
        public override string Room { get { return "STW12"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 12);
        }
    }
}
