// Stand-in for the game server's rule of room RT6.
// RT6 (game RT2, European roulette): a pocket number 0-36.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class RT6Rule : RoomRule
    {
        public override string Room { get { return "RT6"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 36);
        }
    }
}
