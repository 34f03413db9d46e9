// Stand-in for the game server's rule of room FC1.
// FC1 (game FC1, 52 cards): the result is a seat code of FC1/GameFC.cs, suit digit 0-3 (H/S/D/C)
// then rank 0-12 with 0 = A and 12 = K ("00".."012", .., "30".."312"): GameFC finds the winning
// seat by that name, and InfoPanel.cs ResultProcess52C draws it the same way.
// Payout: every card is one bet type (section 1, bucket single, which Windialog_FC shows): the card
// equal to the result pays 50 times the stake.
using System;

namespace GameServer.Rules
{
    public class FC1Rule : RoomRule
    {
        public override string Room { get { return "FC1"; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, 3) + Number(rng, 0, 12);
        }

        public override int[] Prizes { get { return new[] { 50 }; } }

        public override int Section(BetLine line)
        {
            return 1;
        }

        public override string RulesText
        {
            get { return Room + ": 52 cards; the card equal to the result pays " + Prize(1) + " times the stake."; }
        }
    }
}
