/*
 * Builds each receipt as plain text in one StringBuilder and hands the finished string to
 * Printing.ReceiptPrinter.Print. CreateData lays out a ticket in a fixed order: the heading, a
 * title picked by Title from the print type, the game and ticket details, the bet lines from
 * AppendBets, then a result block and a status line that both depend on the type and on the
 * ticket's flags. CreateReportData prints text that is already laid out, unchanged. No state is
 * kept between calls.
 */
using System.Text;
using UnityEngine;
using GameUtil;

namespace PrinterComponents
{
    /// <summary>
    /// Lays out the receipts of the ticket printer and hands them to the receipt printer: the bet
    /// slip when a bet is saved, the claim, cancel, reprint and auto-claim slips, and the sale
    /// report.
    /// </summary>
    public class PrinterJob : MonoBehaviour
    {
        /// <summary>
        /// The leading spaces are part of the printed text, so changing them moves the heading on
        /// every receipt.
        /// </summary>
        const string Heading = "      For Amusement Only\n          GAME CENTRE\n";

        /// <summary>
        /// index numbers the tickets of one batch (claim of today's tickets, auto claim); it is 0
        /// for a single ticket.
        /// </summary>
        public void CreateData(GameHistory ticket, PrintType type, int index = 0)
        {
            StringBuilder receipt = new StringBuilder(Heading);
            receipt.Append(Title(type));
            if (type == PrintType.ALL_CLAIM || type == PrintType.AUTO_CLAIM)
            {
                // Batch slips are numbered from 1: an ALL_CLAIM slip with index 2 prints "CLAIM
                // RECEIPT 3", an AUTO_CLAIM slip with index 0 prints "AUTO CLAIM RECEIPT 1".
                receipt.Append(" ").Append(index + 1);
            }
            receipt.Append("\n");
            receipt.Append("Game : ").Append(UIManager.Instance.gameName).Append("\n");
            receipt.Append("Game ID : ").Append(ticket.gameId).Append("\n");
            receipt.Append("Ticket ID : ").Append(ticket.ticketId).Append("\n");
            receipt.Append("Draw Time : ").Append(ticket.DrawTime).Append("\n");
            receipt.Append("Ticket Time : ").Append(ticket.ticketTime).Append("\n");
            AppendBets(receipt, ticket);
            receipt.Append("Total Play : ").Append(ticket.playedChips).Append("\n");
            // Bet and cancel slips are the only types that leave out the Result and Win lines.
            if (type != PrintType.BETSAVED && type != PrintType.CANCEL)
            {
                receipt.Append("Result : ").Append(ticket.luckyNo).Append("\n");
                receipt.Append("Win : ").Append(ticket.winChips).Append("\n");
            }
            // A cancel outranks a claim, so a cancelled ticket never prints CLAIMED. The claim
            // types print CLAIMED even when the ticket's own claimed flag is not yet set.
            if (ticket.cancelled || type == PrintType.CANCEL)
            {
                receipt.Append("CANCELLED\n");
            }
            else if (ticket.claimed || type == PrintType.CLAIM || type == PrintType.ALL_CLAIM || type == PrintType.AUTO_CLAIM)
            {
                receipt.Append("CLAIMED\n");
            }
            Printing.ReceiptPrinter.Print(receipt.ToString());
        }

        public void CreateReportData(string receiptText)
        {
            Printing.ReceiptPrinter.Print(receiptText);
        }

        static string Title(PrintType type)
        {
            switch (type)
            {
                case PrintType.BETSAVED: return "BET RECEIPT";
                case PrintType.CLAIM: return "CLAIM RECEIPT";
                case PrintType.CANCEL: return "CANCEL RECEIPT";
                case PrintType.REPRINT: return "REPRINT";
                case PrintType.AUTO_CLAIM: return "AUTO CLAIM RECEIPT";
                // ALL_CLAIM has no case of its own and falls through to here, as does any type not
                // listed.
                default: return "CLAIM RECEIPT";
            }
        }

        static void AppendBets(StringBuilder receipt, GameHistory ticket)
        {
            receipt.Append("Seat  Chips\n");
            // BetS, BetD and BetT are printed in that order, one line per bet with the seat and
            // then the chips. A null list is skipped.
            foreach (System.Collections.Generic.List<Bets> bets in new[] { ticket.BetS, ticket.BetD, ticket.BetT })
            {
                if (bets == null) continue;
                foreach (Bets bet in bets)
                {
                    receipt.Append(bet.seatNo).Append("  ").Append(bet.chips).Append("\n");
                }
            }
            if (ticket.GroupBs != null)
            {
                foreach (GroupBets bet in ticket.GroupBs)
                {
                    // Group bets put the group ID in front of the seat. Group "G1", seat 5 and 20
                    // chips print as "G1 5  20".
                    receipt.Append(bet.groupID).Append(" ").Append(bet.seatNo).Append("  ").Append(bet.chips).Append("\n");
                }
            }
        }
    }
}
