// Stand-in for the game server's rule of room AB1.
// AB1 (game AB1): the result is two digits, one a wheel (AB1/GameAB.cs:1461-1468). Andar/bahar keys
// are sent with lucky; which seats count as andar or bahar is left to this game's rule.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class AB1Rule : RoomRule
    {
        public override string Room { get { return "AB1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 2);
        }

        public override bool AndarBahar { get { return true; } }
    }
}
