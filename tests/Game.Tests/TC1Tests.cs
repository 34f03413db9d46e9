using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// TC1 ("TRIPLE CHANCE TIMER", job 7): a round from the lobby tile on a normal device, a saved
    /// and printed ticket with random bets on a printer device, stakes past the balance refused, and a
    /// random bet within it placed.
    /// </summary>
    public class TC1Tests
    {
        /// <summary>
        /// The seconds a round must have left when the room opens, so that its board still leaves
        /// on this round's stop of betting, 7 s before its end: the timer may run up to a second
        /// behind the server's.
        /// </summary>
        const int SecondsLeft = 10;

        [Fact]
        public void ARoundPaysTheSingleDoubleAndTripleSeatsOfTheResult()
        {
            // The result text shows 8 s after the draw; the next round's stop (5 s before its end)
            // blanks it, so the round is longer than that.
            using (Session s = new Session(15).Start())
            {
                TicketRoom.Open(s, "player", SecondsLeft);
                s.Do("call 3 UISetup.numberSelection");
                s.Do("type 3/input 20");
                s.Do("call 73 UISetup.numberSelection");
                s.Do("type 73/input 30");
                s.Do("click chip50");
                s.Do("click col3");
                s.Do("call RightPanel tripleNumberPanelSwitch.panSwitcher 4");
                s.Do("call 473 UISetup.numberSelection");
                s.Do("type 473/input 10");
                s.Server.ForceResult("TC1", "473");
                // 20 on 3, 30 + 50 on 73, 50 on each other seat of column 3, 10 on 473.
                Assert.Equal("560", s.Text("GameCanvas/GameTC/txtInPlay"));
                Assert.Equal("80", s.Text("GameCanvas/GameTC/doubleBetContainer/73/number"));
                Assert.Equal("9440", s.Text("UIManager/header/balChipTxt"));

                // 3 pays 20 x 9, 73 pays 80 x 90, 473 pays 10 x 900; a power spin doubles it.
                int win = int.Parse(s.WaitText("GameCanvas/GameTC/winTxt", t => t.Length > 0, 30));
                Assert.True(win == 16380 || win == 2 * 16380, "win " + win);
                Assert.Equal("YOU WIN", s.Text("GameCanvas/GameTC/txtMsg"));
                Assert.Equal("473", s.Text("GameCanvas/GameTC/scoreCard/his0"));
                s.WaitText("GameCanvas/GameTC/Result", t => t == "473", 5);
                s.WaitText("UIManager/header/balChipTxt", t => t == (9440 + win).ToString(), 10);
                // The dialog follows the multiplier the game holds then (the next round's bonus may
                // already have come in these short rounds): the plain one or the power spin one.
                s.WaitUntil(() => s.Text("GameCanvas/GameTC/betSlotInfoLayer/winDialogPrefab(Clone)/winTxt") == win.ToString()
                    || s.Text("GameCanvas/GameTC/windialog2X/totalWinAmout") == win.ToString(), 5, "the win dialog");
            }
        }

        [Fact]
        public void APrinterDeviceSavesAndPrintsTheTicket()
        {
            using (Session s = new Session().Start())
            {
                TicketRoom.Open(s, "printer", SecondsLeft);
                s.Do("call 8 UISetup.numberSelection");
                s.Do("type 8/input 20");
                s.Do("click chip10");
                s.Do("click row2");
                // Ten random triples of the open tab at the selected chip.
                s.Do("click randR10");
                s.Do("click GameTC/betBtn");
                string msg = s.WaitText("GameCanvas/GameTC/txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 10);
                string id = msg.Substring("YOUR BET HAS BEEN ACCEPTED WITH ID: ".Length);
                Assert.Equal("9780", s.Text("UIManager/header/balChipTxt"));
                Assert.Contains("Ticket ID : " + id, s.Printed);
                Assert.Contains("Total Play : 220", s.Printed);
            }
        }

        [Fact]
        public void AStakeTypedAgainIsHeldToTheLimitByItsNewAmount()
        {
            using (Session s = new Session().Start())
            {
                TicketRoom.Open(s, "player", SecondsLeft);
                TicketRoom.Stake(s, "8", 3000);
                TicketRoom.Stake(s, "8", 4000);
                Assert.Equal("4000", s.Text("GameCanvas/GameTC/txtInPlay"));
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session().Start())
            {
                TicketRoom.Open(s, "poor", SecondsLeft);
                s.Do("click chip10");
                s.Do("click row2");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text("GameCanvas/GameTC/txtMsg"));
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR", s.Text("UIManager/alertDialog/messageTxt"));
                Assert.Equal("0", s.Text("GameCanvas/GameTC/txtInPlay"));
                Assert.Equal("50", s.Text("UIManager/header/balChipTxt"));
                // Ten random doubles: the five that the balance covers are staked, the rest refused.
                s.Do("click randL10");
                Assert.Equal("50", s.Text("GameCanvas/GameTC/txtInPlay"));
                Assert.Equal("0", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void ARandomBetTheBalanceCoversIsPlacedWithoutAWarning()
        {
            using (Session s = new Session().Start())
            {
                TicketRoom.Open(s, "poor", SecondsLeft);
                s.Do("click chip10");
                s.Do("click randL5");
                Assert.Equal("50", s.Text("GameCanvas/GameTC/txtInPlay"));
                Assert.NotEqual("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text("GameCanvas/GameTC/txtMsg"));
            }
        }
    }
}
