// Stand-in for the game server's rule of room ABSS1.
// ABSS1 (game ABC2, andar bahar): side digit (0 andar, 1 bahar), suit digit 0-3, then rank 0-12 with
// 0 = A (ABC2/GameAB_C.cs:2487-2492 reads outer, third, row; InfoPanel.cs ABC_CResultProcess). The
// house card (init/reset lucky_no) is drawn as a card, suit digit then rank 0-12; unsure (the dealer
// that reads it is not in src).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class ABSS1Rule : RoomRule
    {
        public override string Room { get { return "ABSS1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 1) + Number(rng, 0, 3) + Number(rng, 0, 12);
        }

        public override bool AndarBahar { get { return true; } }

        public override string RoundCard(Random rng, string lastResult)
        {
            return Number(rng, 0, 3) + Number(rng, 0, 12);
        }
    }
}
