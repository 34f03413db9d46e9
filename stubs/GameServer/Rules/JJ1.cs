// Stand-in for the game server's rule of room JJ1.
// JJ1 (game JJ1, 12 cards): two characters, rank 0-2 (J/Q/K) then suit 0-3 (H/S/D/C)
// (JJ1/GameJoker.cs:558-564, Report.cs:91-125).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class JJ1Rule : RoomRule
    {
        public override string Room { get { return "JJ1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 2) + Number(rng, 0, 3);
        }
    }
}
