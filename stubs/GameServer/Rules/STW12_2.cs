// Stand-in for the game server's rule of room STW12_2.
// STW12_2 (game LC12_2, RK1): a 1-based number 1-12 (RK1 Highlight_RK/Wheel_RK index n-1).
// Seats are "1" to "12" (GameRK.InitSingleButtons), all single seats: "10" to "12" are section 1
// too, so their win is a single win (the win dialog's winSingleTxt). Even and odd are sent as
// single seats. Payout: a seat equal to the result pays 11 times the stake.
// stop_betting comes at 7 s: on normal devices GameRK sends the board when stop_betting arrives
// but refunds and empties it at its own 5 s, and its timer runs up to a second ahead (the ping lag
// is rounded up to whole seconds, GameController.OnPingPong), so a stop at 5 s would find the
// board already empty.
using System;

namespace GameServer.Rules
{
    public class STW12_2Rule : RoomRule
    {
        public override string Room { get { return "STW12_2"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 12);
        }

        public override int[] Prizes { get { return new[] { 11 }; } }

        public override int Section(BetLine line)
        {
            return 1;
        }
    }
}
