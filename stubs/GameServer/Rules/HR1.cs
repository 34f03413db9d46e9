// Stand-in for the game server's rule of room HR1.
// HR1 (game HR1, horse race): a 1-based horse number (HR1/GameTez.cs:723, horselist[n-1]). The field
// size is not in src: kept at 1-10 (the odd/even seats run 0-9).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class HR1Rule : RoomRule
    {
        public override string Room { get { return "HR1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 10);
        }
    }
}
