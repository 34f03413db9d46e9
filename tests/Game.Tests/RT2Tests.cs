using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// RT2 (European roulette, room RT6) plays its rounds from the start (job 7): chips on two
    /// numbers and a split, the result forced onto one of them, the win and the balance shown; a
    /// ticket on a printer device; a stake past the balance refused.
    /// </summary>
    public class RT2Tests
    {
        const string Game = "GameCanvas/GameR6/";

        static Session OpenTable(string user)
        {
            Session s = new Session(roundSeconds: 10).Start();
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/RT6", 15);
            s.Do("click RT6");
            // The room starts its first round when the table joins, so betting is open at once.
            s.WaitText(Game + "statusMsgTxt", t => t == "Place your chips", 20);
            Assert.True(int.Parse(s.Text(Game + "timerTxt").Substring(3)) > 6);
            return s;
        }

        [Fact]
        public void ARoundPaysTheNumberAndTheSplitThatCoverTheResult()
        {
            using (Session s = OpenTable("player"))
            {
                s.Do("click " + Game + "betChipsController/chip50");
                s.Do("click " + Game + "table/17");
                s.Do("click " + Game + "betChipsController/chip10");
                s.Do("click " + Game + "table/5");
                s.Do("click " + Game + "table/5");
                s.Do("click \"" + Game + "groups/split 17-20\"");
                s.WaitText(Game + "inplayTxt", t => t == "80", 5);
                Assert.Equal("9920", s.Text(Game + "balanceTxt"));
                Assert.Equal("20", s.Text(Game + "table/5/betHighlightPrefab(Clone)/value"));
                s.Server.ForceResult("RT6", "17");

                // 50 on 17 pays 36 times, 10 on the split 17-20 pays 18 times; 20 on 5 is lost. A
                // power spin (one round in ten) doubles it.
                string won = s.WaitText(Game + "winDialog/winTxt", t => t == "1980" || t == "3960", 25);
                Assert.Equal("17", s.Text(Game + "resultTxt"));
                Assert.Equal(won, s.Text(Game + "winTxt"));
                Assert.Equal((9920 + int.Parse(won)).ToString(), s.Text(Game + "balanceTxt"));
                Assert.Equal((9920 + int.Parse(won)).ToString(), s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterDeviceSavesAndPrintsTheTicket()
        {
            using (Session s = OpenTable("printer"))
            {
                s.Do("click " + Game + "betChipsController/chip20");
                s.Do("click " + Game + "table/0");
                s.Do("click \"" + Game + "groups/corner 1-2-4-5\"");
                s.WaitText(Game + "inplayTxt", t => t == "40", 5);
                s.Do("click " + Game + "betBtn");
                string msg = s.WaitText(Game + "statusMsgTxt", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 10);
                string ticket = msg.Substring(msg.LastIndexOf(' ') + 1);
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 5, "the ticket printed");
                Assert.Contains("GRP4 1-2-4-5  20", s.Printed);
                Assert.Contains("Total Play : 40", s.Printed);
                Assert.Equal("0", s.Text(Game + "inplayTxt"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = OpenTable("poor"))
            {
                s.Do("click " + Game + "betChipsController/chip100");
                s.Do("click " + Game + "groups/red");
                s.WaitText(Game + "statusMsgTxt", t => t == "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", 5);
                Assert.Equal("0", s.Text(Game + "inplayTxt"));
                Assert.Equal("50", s.Text(Game + "balanceTxt"));
            }
        }
    }
}
