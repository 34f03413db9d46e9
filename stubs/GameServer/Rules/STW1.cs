// Stand-in for the game server's rule of room STW1.
// STW1 (game STW1): the result is three digits like TC1's; the client highlights lucky[2]
// (HighlightSTW). Unsure whether the first two digits mean anything here: kept as three random digits.
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class STW1Rule : RoomRule
    {
        public override string Room { get { return "STW1"; } }

        public override string Draw(Random rng)
        {
            return Digits(rng, 3);
        }
    }
}
