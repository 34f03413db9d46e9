// Stand-in for the game server's rule of room RT5.
// RT5 (game RT1, American roulette): a pocket number 0-37, 37 standing for 00 (the seat named "37",
// RT1/BetButton.cs). Unsure of the exact text the wheel expects for 00: kept as "37".
// Payout: the default (a seat equal to the result pays its section's prize times the stake).
using System;

namespace GameServer.Rules
{
    public class RT5Rule : RoomRule
    {
        public override string Room { get { return "RT5"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 37);
        }
    }
}
