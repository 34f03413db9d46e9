// Stand-in for the game server's rule of room STW10.
// STW10 (game LC10_1, LCT): a 1-based number 1-10 (GameLCT and InfoPanel_LCT read numberIcons[n-1]).
// Seats are "1" to "10", all single seats: "10" is section 1 too, so its win is a single win. A row
// bet (R1, R2, R3) reaches the server spread into its seats, so a row pays through the seat that
// equals the result. Payout: a seat equal to the result pays 9 times the stake.
// stop_betting comes at 7 s: on normal devices GameLCT sends the board when stop_betting arrives
// but refunds and empties it at its own 5 s, and its timer runs up to a second ahead (the ping lag
// is rounded up to whole seconds, GameController.OnPingPong), so a stop at 5 s would find the
// board already empty.
using System;

namespace GameServer.Rules
{
    public class STW10Rule : RoomRule
    {
        public override string Room { get { return "STW10"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 10);
        }

        public override int[] Prizes { get { return new[] { 9 }; } }

        public override int Section(BetLine line)
        {
            return 1;
        }
    }
}
