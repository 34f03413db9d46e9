/*
 * Drives RASHI TIMER rounds end to end through Session: each test starts a session with a round
 * length, logs in as a user whose starting balance the numbers rely on (player and printer 10000,
 * poor 50), opens room STW12_2 once the status reads Place your chips, and stakes seats through
 * Bet. ForceResult fixes the drawn seat before betting so payouts are exact, and SetLag shifts the
 * client's countdown against the server. On a normal device stakes leave the balance as typed; on
 * a printer device they wait on the board until betBtn sends them as a ticket, or are given back
 * when the round ends.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A round of LC12_2 (RASHI TIMER, room STW12_2, scene RK1) from the start against the server
    /// stand-in: seats are bet by typing an amount into their field (the terminal's keyboard input).
    /// </summary>
    public class LC12_2Tests
    {
        /// <summary>
        /// Scene path with no trailing slash, so every lookup below appends its own "/...".
        /// </summary>
        const string Game = "GameCanvas/RK1";

        /// <summary>
        /// Logs in first, then waits up to 20 s for the room tile and 15 s for the betting status,
        /// so a test begins with the board open; PrinterDeviceShowsAndPrintsTheTicket repeats these
        /// steps inline.
        /// </summary>
        static void OpenRoom(Session s, string user)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/STW12_2", 20);
            s.Do("click STW12_2");
            s.WaitText(Game + "/statusMsgTxt", t => t == "Place your chips", 15);
        }

        /// <summary>
        /// Clicks the seat before typing so the field belongs to a selected seat; typing commits
        /// the stake, and a second Bet on the same seat replaces its amount (see
        /// TheSeatLimitCoversEverySeatAndATypedStakeOnce).
        /// </summary>
        static void Bet(Session s, string seat, int amount)
        {
            s.Do("click " + Game + "/seats/" + seat);
            s.Do("type " + Game + "/seats/" + seat + "/inputField " + amount);
        }

        [Fact]
        public void WinningSeatIsPaidOnANormalDevice()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "player");
                // Set before any bet so seat 3 is drawn and the payout can be checked exactly.
                s.Server.ForceResult("STW12_2", "3");
                Bet(s, "3", 20);
                Bet(s, "7", 30);
                // 20 + 30 = 50 in play, and 10000 - 50 = 9950 shows a normal device takes each
                // stake from the balance as it is typed.
                Assert.Equal("50", s.Text(Game + "/inplayTxt"));
                Assert.Equal("9950", s.Text("UIManager/header/balChipTxt"));

                // Seat 3 pays 11 times its 20, doubled in a power-spin round; the board of 50 was
                // taken when betting stopped.
                string win = s.WaitText(Game + "/winDialog/winTxt", t => t == "220" || t == "440", 25);
                // Only seat 3 won, so the single-win field matches the total.
                Assert.Equal(win, s.Text(Game + "/winDialog/winSingleTxt"));
                s.WaitText("UIManager/header/balChipTxt", t => t == (9950 + int.Parse(win)).ToString(), 5);
                s.WaitText(Game + "/statusMsgTxt", t => t == "Place your chips", 5);
                // Once the next round opens the board is cleared, so seat 3 shows empty text, not
                // 0.
                Assert.Equal("", s.Text(Game + "/seats/3/valueTxt"));
            }
        }

        [Fact]
        public void PrinterDeviceShowsAndPrintsTheTicket()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                s.Login("printer");
                s.WaitActive("UIManager/lobby/tab1/STW12_2", 20);
                s.Do("click STW12_2");
                s.WaitText(Game + "/statusMsgTxt", t => t == "Place your chips", 15);
                Bet(s, "5", 20);
                Bet(s, "12", 10);
                s.Do("click " + Game + "/betBtn");
                string saved = s.WaitText(Game + "/statusMsgTxt", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                // The ticket ID is whatever follows the fixed prefix in the status text.
                string ticket = saved.Substring("YOUR BET HAS BEEN ACCEPTED WITH ID: ".Length);
                // Seat 5 at 20 and seat 12 at 10 take 30, leaving 9970; in-play drops to 0 because
                // the board went out as a ticket.
                Assert.Equal("9970", s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("0", s.Text(Game + "/inplayTxt"));
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 5, "the ticket printed");
                Assert.Contains("Game : RASHI TIMER", s.Printed);
                // The printed line pairs seat 12 with its stake of 10.
                Assert.Contains("12  10", s.Printed);
            }
        }

        [Fact]
        public void RandomBetThatFitsTheBalanceIsPlacedWhole()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "poor");
                // rand4 with a balance of 50 places 40, leaving 10, and since it fits raises no
                // not-enough-points message.
                s.Do("click " + Game + "/rand4");
                Assert.Equal("40", s.Text(Game + "/inplayTxt"));
                Assert.Equal("10", s.Text("UIManager/header/balChipTxt"));
                Assert.NotEqual("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "/statusMsgTxt"));
            }
        }

        [Fact]
        public void BoardLeavesWithItsStakeWhenBettingCloses()
        {
            using (Session s = new Session(roundSeconds: 16).Start())
            {
                // A pong 2.5 s late puts the countdown 3 s ahead of the server, so betting closes
                // here before stop_betting comes.
                s.Server.SetLag(2500);
                OpenRoom(s, "player");
                s.Server.ForceResult("STW12_2", "3");
                Bet(s, "3", 20);
                s.WaitText(Game + "/statusMsgTxt", t => t == "No More Play", 20);
                // Still 9980 after the local close: the board was not refunded, and the win that
                // follows shows it was sent with its stake.
                Assert.Equal("9980", s.Text("UIManager/header/balChipTxt"));
                s.WaitText(Game + "/winDialog/winTxt", t => t == "220" || t == "440", 25);
            }
        }

        [Fact]
        public void UnsentBoardIsRefundedWhenTheRoundEnds()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "printer");
                // On a printer device the typed stake leaves the balance at once (9980) but is not
                // sent without betBtn, so when the round ends it is given back and the balance
                // returns to 10000.
                Bet(s, "3", 20);
                Assert.Equal("9980", s.Text("UIManager/header/balChipTxt"));
                s.WaitText(Game + "/statusMsgTxt", t => t == "No More Play", 15);
                s.WaitText(Game + "/statusMsgTxt", t => t == "Place your chips", 20);
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void ClaimOfTheDaysTicketsPrintsThem()
        {
            // A 20 s round leaves time to save the ticket, see the draw and open the info panel
            // before the next round.
            using (Session s = new Session(roundSeconds: 20).Start())
            {
                OpenRoom(s, "printer");
                s.Server.ForceResult("STW12_2", "3");
                Bet(s, "3", 20);
                s.Do("click " + Game + "/betBtn");
                string saved = s.WaitText(Game + "/statusMsgTxt", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                string ticket = saved.Substring("YOUR BET HAS BEEN ACCEPTED WITH ID: ".Length);
                s.WaitText(Game + "/winDialog/winTxt", t => t == "220" || t == "440", 25);
                s.Do("click " + Game + "/infoBtn");
                // The saved winning ticket is first in the history with claim status PENDING
                // before TicketRoom claims the day's tickets and checks the print.
                s.WaitText(TicketRoom.Printer + "gameHistoryCont/0/0/gameHistoryPrefab(Clone)/ClaimTxt", t => t == "PENDING", 10);
                TicketRoom.ClaimTodayAndSeeItPrinted(s, ticket);
            }
        }

        [Fact]
        public void StakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "poor");
                // 100 is past the balance of 50: nothing goes in play and the balance stays at 50.
                Bet(s, "3", 100);
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "/statusMsgTxt"));
                Assert.Equal("0", s.Text(Game + "/inplayTxt"));
                Assert.Equal("50", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void TheSeatLimitCoversEverySeatAndATypedStakeOnce()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "player");
                // 6000 on one seat is over the limit and refused whole, leaving 0 in play.
                Bet(s, "12", 6000);
                Assert.Equal("Maximum bet limit reached", s.Text(Game + "/statusMsgTxt"));
                Assert.Equal("0", s.Text(Game + "/inplayTxt"));
                // A seat typed again is held to the limit by its new amount alone.
                Bet(s, "5", 3000);
                // 3000 then 4000 typed on seat 5 gives 4000 in play, not 7000.
                Bet(s, "5", 4000);
                Assert.Equal("4000", s.Text(Game + "/inplayTxt"));
            }
        }
    }
}
