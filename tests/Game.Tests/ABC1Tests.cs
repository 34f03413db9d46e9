using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// ABC1 (room ABC1) plays a round from the start (job 7): ANDAR, BAHAR and a rank as group bets,
    /// the result, the win and the balance; a ticket on a printer device; a stake past the balance.
    /// </summary>
    public class ABC1Tests
    {
        const string Game = "GameCanvas/GameABC/";

        static Session Open(Session s, string user)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/ABC1", 15);
            s.Do("click ABC1");
            // Betting open with time to place chips before the server's stop at 6 s.
            s.WaitText(Game + "txtTimer", t => t.StartsWith("00:") && int.Parse(t.Substring(3)) >= 8, 25);
            return s;
        }

        [Fact]
        public void AndarAndARankWinTheRound()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "player");
                // Andar, club, king: ANDAR (2x) and the rank 13 (13x) win, BAHAR loses.
                s.Server.ForceResult("ABC1", "0313");
                s.Do("click " + Game + "chips/chip100");
                s.Do("click " + Game + "ANDAR");
                s.Do("click " + Game + "13");
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "BAHAR");
                Assert.Equal("250", s.Text(Game + "txtInPlay"));
                Assert.Equal("9750", s.Text(Game + "balanceTxt"));
                Assert.Equal("50", s.Text(Game + "BAHAR/label/chip/amount"));
                Assert.True(s.IsActive(Game + "BAHAR/label/chip"));

                s.WaitText(Game + "winDialog/winTxt", t => t == "1500.00", 25);
                s.WaitText(Game + "winTxt", t => t == "1500", 10);
                s.WaitText(Game + "balanceTxt", t => t == "11250", 15);
            }
        }

        [Fact]
        public void APrinterBetIsSavedWithItsGroups()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "printer");
                s.Do("click " + Game + "chips/chip100");
                s.Do("click " + Game + "BAHAR");
                s.Do("click " + Game + "7");
                s.Do("click " + Game + "betBtn");
                s.WaitText(Game + "txtMsg", t => t == "Your bet has been Accepted", 10);
                Assert.Equal("9800", s.Text(Game + "balanceTxt"));
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : 1001"), 10, "the printed ticket");
                Assert.Contains("AB_GRP4 07,17,27,37  100", s.Printed);
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                Open(s, "poor");
                s.Do("click " + Game + "chips/chip100");
                s.Do("click " + Game + "ANDAR");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "txtMsg"));
                Assert.Equal("50", s.Text(Game + "balanceTxt"));
            }
        }
    }
}
