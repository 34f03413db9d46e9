using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game SC1 (16 cards, rooms SC1 and JJ2) from the start: a round on a normal device, a ticket on a
    /// printer device, a group stake taken back, a stake past the balance and a random bet within it.
    /// </summary>
    public class SC1Tests
    {
        const string Game = "GameCanvas/GameSC/";

        internal static void OpenRoom(Session s, string room, string scene, string user = "player")
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/" + room, 15);
            s.Do("click " + room);
            // The room's first round starts with this spawn, so betting opens at once.
            s.WaitUntil(() => s.IsActive("GameCanvas/" + scene + "/timerTxt") && !s.IsActive("GameCanvas/" + scene + "/buttonBlocker"), 20, "betting open in " + room);
        }

        [Fact]
        public void ARoundPaysTheSeatOfTheCardDrawn()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "SC1", "GameSC");
                s.Do("click 00");
                s.Do("click 31");
                s.Do("click AQ");
                Assert.Equal("60", s.Text(Game + "inplayTxt"));
                Assert.Equal("9940", s.Text("UIManager/header/balChipTxt"));

                // The queen of hearts: seat 20, which the AQ column holds at 10, pays 15 times (twice
                // that in a power spin round).
                s.Server.ForceResult("SC1", "20");
                string win = s.WaitText(Game + "winDialog/winTxt", t => t == "150" || t == "300", 30);
                Assert.Equal(win, s.Text(Game + "winDialog/winSingleTxt"));
                Assert.Equal((9940 + int.Parse(win)).ToString(), s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("QH", s.Text(Game + "scoreCard/slot0/0"));
            }
        }

        [Fact]
        public void APrinterDeviceSavesAndPrintsTheTicket()
        {
            // The result shows after the 4-s spin, and the next round's stop of betting, 5 s
            // before its end, closes the info panel: a 20-s round leaves time to claim in between.
            using (Session s = new Session(roundSeconds: 20).Start())
            {
                OpenRoom(s, "JJ2", "GameSC", "printer");
                s.Do("click 12");
                s.Do("click AS");
                s.Do("click " + Game + "betBtn");
                string msg = s.WaitText(Game + "instructionPanel/msgTxt", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 10);
                string ticket = msg.Substring(msg.LastIndexOf(' ') + 1);
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 10, "the printed ticket");
                Assert.Contains("SC_GRP1 12  10", s.Printed);
                Assert.Equal("9950", s.Text("UIManager/header/balChipTxt"));

                // Once the draw is made, a claim of the day's tickets prints the winning one.
                s.Server.ForceResult("JJ2", "12");
                s.WaitText(Game + "winDialog/winTxt", t => t != "", 40);
                s.Do("click " + Game + "infoBtn");
                TicketRoom.ClaimTodayAndSeeItPrinted(s, ticket);
            }
        }

        [Fact]
        public void APrinterBoardNotSentIsRefundedWhenBettingCloses()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "SC1", "GameSC", "printer");
                s.Do("click 12");
                Assert.Equal("9990", s.Text("UIManager/header/balChipTxt"));
                s.WaitText(Game + "instructionPanel/msgTxt", t => t == "No More Play", 20);
                s.WaitText(Game + "instructionPanel/msgTxt", t => t == "Place your chips", 30);
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("0", s.Text(Game + "inplayTxt"));
            }
        }

        [Fact]
        public void ARightClickTakesTheLastGroupStakeBack()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "SC1", "GameSC");
                s.Do("click AQ");
                s.Do("click " + Game + "betChipsController/chip20");
                s.Do("click AQ");
                s.Do("rclick AQ");
                Assert.Equal("40", s.Text(Game + "inplayTxt"));
                Assert.Equal("9960", s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("10", s.Text(Game + "betBtnContainer/20/chipVPrefab(Clone)/0"));
                // A group with no stake has nothing to take back.
                s.Do("rclick AK");
                Assert.Equal("40", s.Text(Game + "inplayTxt"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "SC1", "GameSC", "poor");
                s.Do("click " + Game + "betChipsController/chip20");
                s.Do("click 00");
                s.Do("click AH");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "instructionPanel/msgTxt"));
                Assert.Equal("20", s.Text(Game + "inplayTxt"));
                Assert.Equal("30", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void ARandomBetTheBalanceCoversIsPlacedWithoutAWarning()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                OpenRoom(s, "SC1", "GameSC", "poor");
                s.Do("click " + Game + "rand4");
                Assert.Equal("40", s.Text(Game + "inplayTxt"));
                Assert.Null(s.Text("UIManager/alertDialog/messageTxt"));
            }
        }
    }
}
