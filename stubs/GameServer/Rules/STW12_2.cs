// Stand-in for the game server's rule of room STW12_2.
// STW12_2 (game LC12_2, RK1): a 1-based number 1-12 (RK1 Highlight_RK/Wheel_RK index n-1).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class STW12_2Rule : RoomRule
    {
        public override string Room { get { return "STW12_2"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 12);
        }
    }
}
