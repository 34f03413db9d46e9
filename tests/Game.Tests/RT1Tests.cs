using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// RT1 (American roulette, room RT5) plays its rounds from the start (job 7): chips typed on two
    /// seats and a split placed, the result forced onto one of them, the win, the balance and the table's history shown;
    /// a ticket on a printer device; a stake past the balance refused.
    /// </summary>
    public class RT1Tests
    {
        const string Game = "GameCanvas/GameR/";

        static Session OpenTable(string user)
        {
            Session s = new Session(roundSeconds: 10).Start();
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/RT5", 15);
            s.Do("click RT5");
            // The room starts its first round when the table joins, so betting is open at once.
            s.WaitText(Game + "txtMsg", t => t == "Place your chips", 20);
            Assert.True(int.Parse(s.Text(Game + "txtTimer")) > 6);
            return s;
        }

        static void Stake(Session s, int seat, int chips)
        {
            s.Do("click \"" + Game + "table/cell " + seat + "/" + seat + "\"");
            s.Do("type \"" + Game + "table/cell " + seat + "/input\" " + chips);
        }

        [Fact]
        public void ARoundPaysTheSeatAndTheSplitThatCoverTheResult()
        {
            using (Session s = OpenTable("player"))
            {
                Stake(s, 17, 50);
                Stake(s, 5, 20);
                s.Do("click " + Game + "chips/chip10");
                s.Do("call " + Game.TrimEnd('/') + " GameR.OnGroupBetClick 17-20");
                s.WaitText(Game + "txtInPlay", t => t == "80", 5);
                Assert.Equal("9920.00", s.Text(Game + "Balance"));
                Assert.Equal("17-20 : 10", s.Text(Game + "groupBetTxt"));
                s.Server.ForceResult("RT5", "17");

                // 50 on 17 pays 36 times, 10 on the split 17-20 pays 18 times; 20 on 5 is lost. A
                // power spin (one round in ten) doubles it and shows the 2X dialog instead.
                string won = s.WaitText(Game + "winTxt", t => t == "1980.00" || t == "3960.00", 25);
                int win = int.Parse(won.Split('.')[0]);
                Assert.Equal("17", s.Text(Game + "resultTxt"));
                Assert.Equal("17", s.Text(Game + "gamePlayHis/gamePlayHis0"));
                Assert.Equal(win.ToString(), s.Text(Game + (win == 1980 ? "winDialog/winTxt" : "windialog2X/totalWinAmout")));
                Assert.Equal((9920 + win) + ".00", s.Text(Game + "Balance"));
                Assert.Equal((9920 + win).ToString(), s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterDeviceSavesAndPrintsTheTicket()
        {
            using (Session s = OpenTable("printer"))
            {
                Stake(s, 0, 30);
                s.Do("click " + Game + "chips/chip20");
                s.Do("call " + Game.TrimEnd('/') + " GameR.OnGroupBetClick 1-2-3");
                s.WaitText(Game + "txtInPlay", t => t == "50", 5);
                s.Do("click " + Game + "betButton");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 10);
                string ticket = msg.Substring(msg.LastIndexOf(' ') + 1);
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 5, "the ticket printed");
                Assert.Contains("GRP3 1-2-3  20", s.Printed);
                Assert.Contains("Total Play : 50", s.Printed);
                Assert.Equal("0", s.Text(Game + "txtInPlay"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = OpenTable("poor"))
            {
                s.Do("click " + Game + "chips/chip100");
                s.Do("call " + Game.TrimEnd('/') + " GameR.OnGroupBetClick 1-2");
                s.WaitText(Game + "txtMsg", t => t == "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", 5);
                Assert.Equal("0", s.Text(Game + "txtInPlay"));
                Assert.Equal("50.00", s.Text(Game + "Balance"));
            }
        }
    }
}
