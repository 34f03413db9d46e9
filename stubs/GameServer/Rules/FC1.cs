// Stand-in for the game server's rule of room FC1.
// FC1 (game FC1, 52 cards): suit digit 0-3 (H/S/D/C) then rank 1-13 with 1 = A, as InfoPanel.cs
// ResultProcess52CTxt decodes it. Unsure whether FC1 counts ranks from 0 or 1: kept at 1-13.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class FC1Rule : RoomRule
    {
        public override string Room { get { return "FC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 3) + Number(rng, 1, 13);
        }
    }
}
