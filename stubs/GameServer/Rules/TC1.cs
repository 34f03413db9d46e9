// Stand-in for the game server's rule of room TC1.
// TC1 (game TC1, Triple Chance): three wheels of 0-9. The result is three digits: outer, mid and inner
// wheel (TC1/Game.cs:528-538).
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class TC1Rule : RoomRule
    {
        public override string Room { get { return "TC1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 3);
        }
    }
}
