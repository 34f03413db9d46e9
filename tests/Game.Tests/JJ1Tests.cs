using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// JJ1 ("LUCKY CARD TIMER", room JJ1) plays a round from the start (job 7), on a normal and on a
    /// printer device (job 8), refuses a stake past the balance and doubles the seats within the limit.
    /// </summary>
    public class JJ1Tests
    {
        const string Game = "GameCanvas/GameJJ/";

        /// <summary>Logs in, opens the room and waits for a round with time left to bet.</summary>
        static Session Open(string user)
        {
            Session s = new Session(roundSeconds: 10).Start();
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/JJ1", 15);
            s.Do("click JJ1");
            s.WaitText(Game + "txtTimer", t => int.TryParse(t, out int sec) && sec >= 8, 25);
            return s;
        }

        [Fact]
        public void ChipsOnSeatsAndARankColumnWinOnTheDrawnCard()
        {
            using (Session s = Open("player"))
            {
                s.Do("click " + Game + "chips/chip10");
                s.Do("click " + Game + "columnButtonPanel/AQ");
                s.Do("call " + Game + "betButtonContainer/00 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/00/2/0 50");
                // Enter saves a ticket on a printer only; here the board stays for the stop of betting.
                s.Do("key Return");
                Assert.Equal("90", s.Text(Game + "txtInPlay"));
                Assert.Equal("9910.00", s.Text(Game + "Balance"));
                s.Server.ForceResult("JJ1", "12");

                // QD holds 10 from the Q column: it pays 10 times, twice that on a power spin
                // (whose dialog is the 2X one), and the server balance is shown.
                s.WaitText(Game + "txtMsg", t => t == Constants.YOU_WIN, 25);
                string win = s.Text(Game + "winTxt");
                Assert.Contains(win, new[] { "100.00", "200.00" });
                if (win == "100.00") s.WaitText(Game + "betSlotInfoLayer/winDialogPrefab(Clone)/winTxt", t => t == "100", 10);
                else s.WaitText(Game + "windialog2X/totalWinAmout", t => t == "200", 10);
                s.WaitText(Game + "Balance", t => t == (win == "100.00" ? "10010.00" : "10110.00"), 10);
            }
        }

        [Fact]
        public void APrinterSavesTheBetAsAPrintedTicket()
        {
            using (Session s = Open("printer"))
            {
                s.Do("call " + Game + "betButtonContainer/21 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/21/2/0 40");
                s.Do("click " + Game + "betButton");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith(Constants.TICKET_SAVED), 10);
                string ticket = msg.Substring(msg.LastIndexOf(' ') + 1);
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 10, "the printed ticket");
                Assert.Contains("21  40", s.Printed);
                Assert.Equal("9960.00", s.Text(Game + "Balance"));
            }
        }

        [Fact]
        public void DoubleChargesTheSeatsItDoublesWhenALaterSeatWouldPassTheLimit()
        {
            using (Session s = Open("player"))
            {
                // A won round takes the balance past what two stakes of over 5000 need.
                s.Do("call " + Game + "betButtonContainer/13 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/13/2/0 1000");
                s.Server.ForceResult("JJ1", "13");
                s.WaitText(Game + "txtMsg", t => t == Constants.YOU_WIN, 30);
                s.WaitText(Game + "txtTimer", t => int.TryParse(t, out int sec) && sec <= 4, 25);
                s.WaitText(Game + "txtTimer", t => int.TryParse(t, out int sec) && sec >= 8, 25);

                s.Do("call " + Game + "betButtonContainer/00 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/00/2/0 10");
                s.Do("call " + Game + "betButtonContainer/21 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/21/2/0 6000");
                double balance = double.Parse(s.Text(Game + "Balance"));
                s.Do("call " + Game + " GameJoker.DoubleBtnPressed");
                Assert.Equal(Constants.MAX_LIMIT_REACHED, s.Text(Game + "txtMsg"));
                Assert.Equal("6020", s.Text(Game + "txtInPlay"));
                Assert.Equal((balance - 10).ToString("F"), s.Text(Game + "Balance"));
            }
        }

        [Fact]
        public void AGroupPastTheBalanceIsRefused()
        {
            using (Session s = Open("poor"))
            {
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "rowButtonPanel/AH");
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, s.Text(Game + "txtMsg"));
                Assert.Equal("50.00", s.Text(Game + "Balance"));
                Assert.Equal("0", s.Text(Game + "txtInPlay"));
                // A seat typed again takes the new amount, since the balance covers what it adds.
                s.Do("call " + Game + "betButtonContainer/00 ButtonJJ.numberSelection");
                s.Do("type " + Game + "betButtonContainer/00/2/0 30");
                s.Do("type " + Game + "betButtonContainer/00/2/0 40");
                Assert.Equal("40", s.Text(Game + "txtInPlay"));
            }
        }

        [Fact]
        public void ARandomBetTheBalanceCoversIsPlacedWithoutAWarning()
        {
            using (Session s = Open("poor"))
            {
                s.Do("click " + Game + "chips/chip10");
                s.Do("click " + Game + "rand4");
                Assert.Equal("40", s.Text(Game + "txtInPlay"));
                Assert.NotEqual(Constants.NOT_ENOUGH_POINTS, s.Text(Game + "txtMsg"));
            }
        }
    }
}
