// Stand-in for the game server's rule of room ABC1.
// ABC1 (game ABC1, andar bahar with 52 cards): side digit (0 andar, 1 bahar), suit digit 0-3, then rank
// 1-13 with 1 = A (InfoPanel.cs ABCResultProcess / ResultProcess52CTxt).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class ABC1Rule : RoomRule
    {
        public override string Room { get { return "ABC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 1) + Number(rng, 0, 3) + Number(rng, 1, 13);
        }

        public override bool AndarBahar { get { return true; } }
    }
}
