// Stand-in for the game server's rule of room SC1.
// SC1 (game SC1, 16 cards): two characters, rank 0-3 (A/J/Q/K) then suit 0-3 (H/S/D/C), as
// InfoPanel.cs decodes SC1 results.
// Payout: the seat equal to the result pays CardPrize times the stake. Every seat is one kind of bet
// (section 1), so its win is in single_bet_won, the figure the win dialog shows beside the total. The
// client sends a row or column group bet as its seats ("SC_GRP1" lines; an "SC_GRP"+n element is one
// line a seat too), so a group wins through its seat that holds the card. The prize is not in the
// client: taken as one less than the number of cards.
// Stop betting: at 6 seconds left. A normal device sends its board when "stop_betting" comes, and
// at its own 5 (its timer set up to a second ahead by the lag correction) it clears the board, so
// the message must come before that.
using System;

namespace GameServer.Rules
{
    public class SC1Rule : RoomRule
    {
        public override string Room { get { return "SC1"; } }

        protected virtual int Ranks { get { return 4; } }

        protected int CardPrize { get { return Ranks * 4 - 1; } }

        public override string Draw(Random rng)
        {
            return Number(rng, 0, Ranks - 1) + Number(rng, 0, 3);
        }

        public override int[] Prizes { get { return new[] { CardPrize }; } }

        public override int Section(BetLine line)
        {
            return 1;
        }

        public override string RulesText
        {
            get { return Room + ": the card drawn pays " + CardPrize + " times the stake on its seat."; }
        }
    }
}
