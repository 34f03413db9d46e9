// Stand-in for the game server's rule of room STW12.
// STW12 (game LC12_1): a number 1-12 written with two digits, "01" to "12", as the game's seats
// are named (LC12/GameLC12.cs) and as its history reads it (int.Parse, LC12/HistoryItem_LC.cs;
// numberIcons[n-1], LC12/InfoPanel_LC.cs).
// Seats: the twelve numbers (section 2). A row's group button (R1 = 01-04, R2 = 05-08,
// R3 = 09-12) stakes the chip on each of its seats, sent as those seats.
// Payout: the default, a seat equal to the result pays 10 times its stake (one number in twelve).
using System;

namespace GameServer.Rules
{
    public class STW12Rule : RoomRule
    {
        public override string Room { get { return "STW12"; } }

        public override int[] Prizes { get { return new[] { 0, 10, 0 }; } }

        public override string Draw(Random rng)
        {
            return rng.Next(1, 13).ToString("00");
        }
    }
}
