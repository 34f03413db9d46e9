using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// FC1 ("52 CARDS TIMER"): a round from the start against the server stand-in, a printed ticket
    /// on a printer device, a stake past the balance, and a random bet within it.
    /// </summary>
    public class FC1Tests
    {
        const string Game = "GameCanvas/GameFC/";
        const string Seats = Game + "betBtnContainer/";

        static void OpenRoom(Session s, string user)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/FC1", 15);
            s.Do("click FC1");
            s.WaitText(Game + "instructionPanel/msgTxt", t => t == "Place your chips", 20);
        }

        static void Stake(Session s, string seat, int chips)
        {
            s.Do("click " + Seats + seat);
            s.Do("type " + Seats + seat + "/inputField " + chips);
        }

        [Fact]
        public void TheDrawnCardIsPaid()
        {
            using (Session s = new Session(12).Start())
            {
                OpenRoom(s, "player");
                // The king of hearts and the ten of clubs.
                Stake(s, "012", 50);
                Stake(s, "39", 100);
                Assert.Equal("150", s.Text(Game + "inplayTxt"));
                s.Do("click " + Game + "doubleBtn");
                Assert.Equal("300", s.Text(Game + "inplayTxt"));
                Assert.Equal("9700", s.Text(Game + "balanceTxt"));
                s.Server.ForceResult("FC1", "012");

                string win = s.WaitText(Game + "winDialog/winTxt", t => t != "", 40);
                int bonus = win == "10000" ? 2 : 1;
                Assert.Equal((5000 * bonus).ToString(), win);
                Assert.Equal("HK", s.Text(Game + "wheelController/resultTxt"));
                string balance = (10000 - 300 + 5000 * bonus).ToString();
                Assert.Equal(balance, s.Text(Game + "balanceTxt"));
                Assert.Equal(balance, s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterSavesAndPrintsTheTicket()
        {
            // The result shows after the 5-s spin, and the next round's stop of betting, 5 s
            // before its end, closes the info panel: a 20-s round leaves time to claim in between.
            using (Session s = new Session(20).Start())
            {
                OpenRoom(s, "printer");
                Stake(s, "00", 30);
                Stake(s, "310", 70);
                s.Do("click " + Game + "betBtn");

                string msg = s.WaitText(Game + "instructionPanel/msgTxt", t => t.Contains("ID: "), 10);
                string ticket = msg.Substring(msg.IndexOf("ID: ") + 4);
                Assert.Equal("9900", s.Text(Game + "balanceTxt"));
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 10, "the printed ticket");
                Assert.Contains("Game : 52 CARDS TIMER", s.Printed);
                Assert.Contains("FC_GRP1 310  70", s.Printed);

                // Once the card is drawn, a claim of the day's tickets prints the winning one.
                s.Server.ForceResult("FC1", "00");
                s.WaitText(Game + "winDialog/winTxt", t => t != "", 40);
                s.Do("click " + Game + "infoBtn");
                TicketRoom.ClaimTodayAndSeeItPrinted(s, ticket);
            }
        }

        [Fact]
        public void APrinterStakeNotSentIsRefundedWhenBettingCloses()
        {
            using (Session s = new Session(12).Start())
            {
                OpenRoom(s, "printer");
                Stake(s, "00", 30);
                Assert.Equal("9970", s.Text(Game + "balanceTxt"));
                s.WaitText(Game + "instructionPanel/msgTxt", t => t == "No More Play", 20);
                s.WaitText(Game + "instructionPanel/msgTxt", t => t == "Place your chips", 30);
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(12).Start())
            {
                OpenRoom(s, "poor");
                // The typed 80 is refused; the field drops its last digit, as a typist's last key.
                Stake(s, "25", 80);
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "instructionPanel/msgTxt"));
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text("UIManager/alertDialog/messageTxt"));
                Assert.Equal("42", s.Text(Game + "balanceTxt"));
                // Typed again, the seat takes the new amount, since the balance covers what it adds.
                Stake(s, "25", 45);
                Assert.Equal("5", s.Text(Game + "balanceTxt"));
            }
        }

        [Fact]
        public void ARandomBetTheBalanceCoversIsPlacedWithoutAWarning()
        {
            using (Session s = new Session(12).Start())
            {
                OpenRoom(s, "poor");
                // Five seats of 10 take the whole balance of 50.
                s.Do("click " + Game + "rand5");
                Assert.Equal("50", s.Text(Game + "inplayTxt"));
                Assert.Equal("0", s.Text(Game + "balanceTxt"));
                Assert.Null(s.Text("UIManager/alertDialog/messageTxt"));
            }
        }
    }
}
