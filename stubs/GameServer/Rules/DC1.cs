// Stand-in for the game server's rule of room DC1.
// DC1 (game DC1, double chance): the result is two digits; the first drives the outer and mid wheels,
// the second the inner one (DC1/GameDC.cs:855-859).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class DC1Rule : RoomRule
    {
        public override string Room { get { return "DC1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 2);
        }
    }
}
