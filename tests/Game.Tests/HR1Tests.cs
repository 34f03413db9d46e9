using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// HR1 ("HORSE RACE TIMER"): a round from the start against the server stand-in, a printed
    /// ticket on a printer device, and a stake past the balance.
    /// </summary>
    public class HR1Tests
    {
        const string Game = "GameCanvas/GameTez/";
        const string Seats = Game + "bettingSection/";

        static void OpenRoom(Session s, string user)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/HR1", 15);
            s.Do("click HR1");
            s.WaitText(Game + "statusMsgTxt", t => t == "Place your chips", 20);
        }

        static void Stake(Session s, string seat, int chips)
        {
            s.Do("click " + Seats + seat);
            s.Do("type " + Seats + seat + "/inputField " + chips);
        }

        [Fact]
        public void AHorseWinsAndItsSeatIsPaid()
        {
            using (Session s = new Session(12).Start())
            {
                OpenRoom(s, "player");
                Stake(s, "3", 50);
                Stake(s, "0", 100);
                Assert.Equal("150", s.Text(Game + "inplayTxt"));
                Assert.Equal("9850", s.Text(Game + "balanceTxt"));
                s.Server.ForceResult("HR1", "3");

                string win = s.WaitText(Game + "winDialog/winTxt", t => t != "", 40);
                int bonus = win == "900" ? 2 : 1;
                Assert.Equal((450 * bonus).ToString(), win);
                Assert.Equal("HORSE 3", s.Text(Game + "winDialog/horseTxt"));
                Assert.Equal("HORSE 3", s.Text(Game + "trackSection/resultTxt"));
                string balance = (10000 - 150 + 450 * bonus).ToString();
                Assert.Equal(balance, s.Text(Game + "balanceTxt"));
                Assert.Equal(balance, s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterSavesAndPrintsTheTicket()
        {
            // The result shows after the 6-s race, and the next round's stop of betting, 5 s
            // before its end, closes the info panel: a 20-s round leaves time to claim in between.
            using (Session s = new Session(20).Start())
            {
                OpenRoom(s, "printer");
                Stake(s, "1", 30);
                Stake(s, "8", 70);
                s.Do("click " + Game + "betBtn");

                string msg = s.WaitText(Game + "statusMsgTxt", t => t.Contains("ID: "), 10);
                string ticket = msg.Substring(msg.IndexOf("ID: ") + 4);
                Assert.Equal("9900", s.Text(Game + "balanceTxt"));
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 10, "the printed ticket");
                Assert.Contains("Game : HORSE RACE TIMER", s.Printed);
                Assert.Contains("Total Play : 100", s.Printed);

                // Once the draw is made, a claim of the day's tickets prints the winning one.
                s.Server.ForceResult("HR1", "1");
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
                Stake(s, "1", 30);
                Assert.Equal("9970", s.Text(Game + "balanceTxt"));
                s.WaitText(Game + "statusMsgTxt", t => t == "No More Play", 20);
                s.WaitText(Game + "statusMsgTxt", t => t == "Place your chips", 40);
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
                Stake(s, "4", 80);
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "statusMsgTxt"));
                Assert.Equal("8", s.Text(Seats + "4/valueTxt"));
                Assert.Equal("42", s.Text(Game + "balanceTxt"));
                // Typed again, the seat takes the new amount, since the balance covers what it adds.
                Stake(s, "4", 45);
                Assert.Equal("5", s.Text(Game + "balanceTxt"));
            }
        }
    }
}
