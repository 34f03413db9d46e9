// Stand-in for the game server's rule of room JJ1.
// JJ1 (game JJ1, 12 cards): two characters, rank 0-2 (J/Q/K) then suit 0-3 (H/S/D/C)
// (JJ1/GameJoker.cs:558-564, Report.cs:91-125).
// Seats: the twelve cards, all two characters (section 2). The rank and suit rows of the board are
// sent as their cards, one GRP1 line each (JJ1/GameJoker.cs SendBetArrayRequest, SendAllBetRequest).
// Payout: the default, a card equal to the result pays 10 times its stake (one card in twelve).
using System;

namespace GameServer.Rules
{
    public class JJ1Rule : RoomRule
    {
        public override string Room { get { return "JJ1"; } }

        public override int[] Prizes { get { return new[] { 0, 10, 0 }; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 2) + Number(rng, 0, 3);
        }
    }
}
