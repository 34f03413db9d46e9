/*
 * Plays the ABSS1 room end to end, one fresh session with 10-second rounds per test. Open logs in
 * a user, enters the room and waits until betting has at least 8 seconds left. Each test then
 * picks a chip, clicks seats and checks in-play, balance, messages, printed tickets or refunds.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// ABC2 (room ABSS1) plays a round from the start (job 7): chips on andar, bahar and a group,
    /// the result, the win and the balance; a ticket on a printer device; a stake past the balance.
    /// </summary>
    public class ABC2Tests
    {
        const string Game = "GameCanvas/GameABC2/";

        /// <summary>
        /// Returns the same session so callers can chain on it.
        /// </summary>
        static Session Open(Session s, string user)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/ABSS1", 15);
            s.Do("click ABSS1");
            // Betting open with time to place chips before the server's stop at 6 s.
            s.WaitText(Game + "txtTimer", t => t.StartsWith("00:") && int.Parse(t.Substring(3)) >= 8, 25);
            return s;
        }

        [Fact]
        public void AndarAndAGroupWinTheRound()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "player");
                // Andar, heart, king: andar (2x) and HEART (4x) win, bahar loses.
                s.Server.ForceResult("ABSS1", "0012");
                // The picked chip stays selected for every following click: three seats at 100
                // make 300 in play and leave 10000 - 300 = 9700.
                s.Do("click " + Game + "chips/chip100");
                s.Do("click " + Game + "round1/0");
                s.Do("click " + Game + "HEART");
                s.Do("click " + Game + "round1/1");
                Assert.Equal("300", s.Text(Game + "txtInPlay"));
                Assert.Equal("9700", s.Text(Game + "balanceTxt"));

                // Worked win: andar 100 x 2 = 200 plus HEART 100 x 4 = 400 gives 600, and 9700 +
                // 600 = 10300. The dialog shows two decimals and winTxt shows none.
                s.WaitText(Game + "winDialog/winTxt", t => t == "600.00", 25);
                s.WaitText(Game + "winTxt", t => t == "600", 10);
                s.WaitText(Game + "balanceTxt", t => t == "10300", 15);
                // The header balance must agree with the game's own balance once the round
                // settles.
                Assert.Equal("10300", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterBetIsSavedAndPrinted()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "printer");
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "round1/1");
                s.Do("click " + Game + "CLUB");
                s.Do("click " + Game + "betBtn");
                s.WaitText(Game + "txtMsg", t => t == "Your bet has been Accepted", 10);
                // Two 50 chips are charged when placed: 10000 - 100 = 9900.
                Assert.Equal("9900", s.Text(Game + "balanceTxt"));
                // The first ticket the session saves is expected to carry id 1001.
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : 1001"), 10, "the printed ticket");
                Assert.Contains(" CLUB  50", s.Printed);
            }
        }

        [Fact]
        public void APrinterStakeNotSentIsRefundedWhenBettingCloses()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "printer");
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "round1/1");
                Assert.Equal("9950", s.Text(Game + "balanceTxt"));
                // With betBtn never pressed, the staged 50 stays unsent, so after betting stops
                // and the next round opens, the header is back to 10000.
                s.WaitText(Game + "txtMsg", t => t == "No More Play", 20);
                s.WaitText(Game + "txtTimer", t => t.StartsWith("00:") && int.Parse(t.Substring(3)) >= 8, 40);
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "poor");
                // The "poor" balance of 50 is below the 100 chip, so the seat click is refused and
                // nothing changes.
                s.Do("click " + Game + "chips/chip100");
                s.Do("click " + Game + "round1/0");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "txtMsg"));
                Assert.Equal("50", s.Text(Game + "balanceTxt"));
                Assert.Equal("0", s.Text(Game + "txtInPlay"));
            }
        }
    }
}
