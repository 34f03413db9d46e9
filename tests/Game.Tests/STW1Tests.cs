using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// STW1 ("SPIN2WIN TIMER", job 7): a round from the lobby tile on a normal device, a saved and
    /// printed ticket on a printer device, and a stake past the balance refused.
    /// </summary>
    public class STW1Tests
    {
        const string Game = "GameCanvas/GameSTW/";

        /// <summary>
        /// Opens the room and waits for a round whose board still leaves on this round's stop of
        /// betting, 7 s before its end: the timer may run up to a second behind the server's.
        /// </summary>
        static void OpenSTW1(Session s)
        {
            s.WaitActive("UIManager/lobby/tab1/STW1", 30);
            s.Do("click STW1");
            s.WaitText(Game + "txtTimer", t => t.Length == 5 && int.Parse(t.Substring(3)) >= 10, 30);
        }

        static void Stake(Session s, string seat, int chips)
        {
            s.Do("click GameSTW/singleBetContainer/" + seat);
            s.Do("type GameSTW/singleBetContainer/" + seat + "/input " + chips);
        }

        [Fact]
        public void ARoundPaysTheSeatOfTheResultsThirdDigit()
        {
            // The win shows 5 s after the draw; the next round's stop (5 s before its end) replaces
            // its message, so the round is longer than that.
            using (Session s = new Session(15).Start())
            {
                s.Login();
                OpenSTW1(s);
                Stake(s, "7", 20);
                Stake(s, "2", 30);
                s.Do("click GameSTW/doubleUpBtn");
                Assert.Equal("100", s.Text(Game + "txtInPlay"));
                s.Do("click GameSTW/removeBtn");
                Assert.Equal("30", s.Text(Game + "singleBetContainer/2/stake/value"));
                Assert.Equal("40", s.Text(Game + "singleBetContainer/7/stake/value"));
                Assert.Equal("70", s.Text(Game + "txtInPlay"));
                Assert.Equal("9930", s.Text("UIManager/header/balChipTxt"));
                s.Server.ForceResult("STW1", "127");

                // 7 pays 40 x 9, times the round's power spin (1 to 5).
                int win = int.Parse(s.WaitText(Game + "winTxt", t => t.Length > 0, 25));
                Assert.True(win % 360 == 0 && win / 360 >= 1 && win / 360 <= 5, "win " + win);
                Assert.Equal("YOU WIN", s.Text(Game + "txtMsg"));
                Assert.Equal("7", s.Text(Game + "result"));
                Assert.Equal("7", s.Text(Game + "his0"));
                Assert.Equal((9930 + win).ToString(), s.Text("UIManager/header/balChipTxt"));
                // The plain dialog, or the power spin one (the multiplier the game holds then).
                s.WaitUntil(() => s.Text(Game + "winDialog/winTxt") == win.ToString("F")
                    || s.Text(Game + "winDialog/totalWinAmout") == win.ToString("F"), 5, "the win dialog");
            }
        }

        [Fact]
        public void APrinterDeviceSavesAndPrintsTheTicket()
        {
            using (Session s = new Session().Start())
            {
                s.Login("printer");
                OpenSTW1(s);
                Stake(s, "4", 50);
                Stake(s, "9", 20);
                s.Do("click GameSTW/betBtn");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 10);
                string id = msg.Substring("YOUR BET HAS BEEN ACCEPTED WITH ID: ".Length);
                Assert.Equal("9930", s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("0", s.Text(Game + "txtInPlay"));
                Assert.Contains("Ticket ID : " + id, s.Printed);
                Assert.Contains("Total Play : 70", s.Printed);
            }
        }

        [Fact]
        public void AStakePastTheBalanceIsRefused()
        {
            using (Session s = new Session().Start())
            {
                s.Login("poor");
                OpenSTW1(s);
                s.Do("click GameSTW/singleBetContainer/4");
                s.Do("type GameSTW/singleBetContainer/4/input 80");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "txtMsg"));
                // The refused last digit is dropped from the field, which leaves a stake of 8.
                Assert.Equal("8", s.Text(Game + "singleBetContainer/4/stake/value"));
                Assert.Equal("42", s.Text("UIManager/header/balChipTxt"));
            }
        }
    }
}
