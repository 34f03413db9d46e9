using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// LC12_1 ("DUS KA DUM TIMER", room STW12) plays a round from the start (job 7), on a normal
    /// and on a printer device (job 8), and refuses a stake past the balance; its info panel lists a
    /// round not drawn yet (job 9).
    /// </summary>
    public class LC12_1Tests
    {
        const string Game = "GameCanvas/GameLC12_1/";

        /// <summary>Logs in, opens the room and waits for a round with time left to bet.</summary>
        static Session Open(string user)
        {
            Session s = new Session(roundSeconds: 10).Start();
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/STW12", 15);
            s.Do("click STW12");
            s.WaitText(Game + "txtTimer", t => int.TryParse(t, out int sec) && sec >= 8, 25);
            return s;
        }

        [Fact]
        public void ChipsOnSeatsAndARowWinOnTheNumberDrawn()
        {
            using (Session s = Open("player"))
            {
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "seats/03");
                s.Do("click " + Game + "seats/07");
                s.Do("click " + Game + "chips/chip10");
                s.Do("click " + Game + "rowButtonPanel/R2");
                Assert.Equal("140", s.Text(Game + "txtInPlay"));
                Assert.Equal("9860.00", s.Text(Game + "Balance"));
                Assert.Equal("60", s.Text(Game + "seats/07/valueTxt"));
                s.Server.ForceResult("STW12", "07");

                // 07 holds 50 and 10 from row R2: it pays 10 times, twice that on a power spin, and
                // the server balance is shown.
                string win = s.WaitText(Game + "winDialog/winDialogTxt", t => t == "600" || t == "1200", 25);
                Assert.Equal("07", s.Text(Game + "resultTxt"));
                Assert.Equal(win + ".00", s.Text(Game + "winTxt"));
                s.WaitText(Game + "Balance", t => t == (win == "600" ? "10460.00" : "11060.00"), 5);
            }
        }

        [Fact]
        public void APrinterSavesTheBetAsAPrintedTicket()
        {
            using (Session s = Open("printer"))
            {
                s.Do("click " + Game + "chips/chip10");
                s.Do("click " + Game + "rowButtonPanel/R3");
                s.Do("click " + Game + "betButton");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith(Constants.TICKET_SAVED), 10);
                string ticket = msg.Substring(msg.LastIndexOf(' ') + 1);
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 10, "the printed ticket");
                Assert.Contains("Total Play : 40", s.Printed);
                Assert.Equal("9960.00", s.Text(Game + "Balance"));
            }
        }

        [Fact]
        public void TheHistoryListsABetOfTheRoundNotDrawnYet()
        {
            using (Session s = Open("printer"))
            {
                s.Do("click " + Game + "chips/chip10");
                s.Do("click " + Game + "seats/03");
                s.Do("click " + Game + "betButton");
                s.WaitText(Game + "txtMsg", t => t.StartsWith(Constants.TICKET_SAVED), 10);
                s.Do("call " + Game + " GameLC12.InfoBtnPressed");
                s.WaitUntil(() => !s.IsActive(Game + "infoPanel/historyloadingpanel"), 10, "the history");
                Assert.Equal("10", s.Text(Game + "infoPanel/playTotalT"));
            }
        }

        [Fact]
        public void ARowPastTheBalanceIsRefused()
        {
            using (Session s = Open("poor"))
            {
                s.Do("click " + Game + "chips/chip50");
                s.Do("click " + Game + "rowButtonPanel/R1");
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, s.Text(Game + "txtMsg"));
                Assert.Equal("50.00", s.Text(Game + "Balance"));
                Assert.Equal("Play", s.Text(Game + "seats/01/valueTxt"));
            }
        }
    }
}
