// Stand-in for the game server's rule of room RT6.
// RT6 (game RT2, European roulette): a pocket number 0-36.
// Bets (EuropeanRoulette2/GameR.cs SendAllBetRequest) come as RT5's do: GRP<n> with the n numbers a
// cell or group bet covers and one stake; each is one line paying 36/n times the stake when it
// covers the result (RT5's payout).
using System;

namespace GameServer.Rules
{
    public class RT6Rule : RT5Rule
    {
        public override string Room { get { return "RT6"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 36);
        }
    }
}
