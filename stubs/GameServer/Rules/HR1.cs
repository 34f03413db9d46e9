// Stand-in for the game server's rule of room HR1.
// HR1 (game HR1, horse race): the result is the winning horse's number, 1-based ("1".."10";
// HR1/GameTez.cs horselist[n-1]). The field size is not in src: kept at ten horses, whose seats
// are the odd/even seats "0".."9" that GameTez.SendBetArrayRequest bets on: a seat is the horse
// number's last digit ("0" for horse 10), so the odd and even bets are the odd and even horses.
// Payout: the winning horse's seat pays the one-character prize (9) times the stake.
using System;

namespace GameServer.Rules
{
    public class HR1Rule : RoomRule
    {
        public override string Room { get { return "HR1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 1, 10);
        }

        public override double Payout(BetLine line, string result)
        {
            return line.Seat == (int.Parse(result) % 10).ToString() ? Prize(1) * (double)line.Chips : 0;
        }

        public override string RulesText
        {
            get { return Room + ": ten horses; the winning horse's seat (its number's last digit) pays " + Prize(1) + " times the stake."; }
        }
    }
}
