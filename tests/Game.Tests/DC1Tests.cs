using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game DC1 (room DC1) from the start: a round with typed stakes on a single and a double seat,
    /// the printed ticket on a printer device, and a stake past the balance.
    /// </summary>
    public class DC1Tests
    {
        const string Game = "GameCanvas/GameDC/";

        static void Open(Session s)
        {
            s.WaitActive("UIManager/lobby/tab1/DC1", 30);
            s.Do("click UIManager/lobby/tab1/DC1");
            s.WaitText(Game + "txtTimer", t => t.StartsWith("00:"), 15);
        }

        /// <summary>Keypad mode (the start's input type): select the seat, then type its stake.</summary>
        static void Stake(Session s, string seat, int chips)
        {
            string slot = Game + (seat.Length == 1 ? "singleBetContainer/" : "doubleBetContainer/") + seat;
            s.Do("call " + slot + " BetButtonDC.numberSelection");
            s.Do("type " + slot + "/input " + chips);
        }

        [Fact]
        public void ARoundPaysTheSingleAndDoubleSeatOfTheResult()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                // GameDC spins only once its own countdown is at 0 when the result comes, and takes
                // the next round's reset at once; GameController keeps the countdown ahead of the
                // server by the ping lag rounded up to a second. A loopback pong takes 0 ms, so the
                // pong is delayed as on a network, and the bets go on the first round begun by a
                // reset (the one the game joined may have begun up to a second before its init).
                s.Server.SetLag(50);
                s.Login();
                Open(s);
                string joined = s.Text(Game + "txtRoomID");
                s.WaitText(Game + "txtRoomID", t => t != joined, 15);
                Stake(s, "7", 20);
                Stake(s, "47", 30);
                s.WaitText(Game + "txtInPlay", t => t == "50", 5);
                s.Do("click " + Game + "betBtn");
                s.WaitText(Game + "txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                Assert.Equal("9950", s.Text("UIManager/header/balChipTxt"));
                s.Server.ForceResult("DC1", "47");

                // Single "7" pays 9 x 20, double "47" 90 x 30, times the round's power spin.
                string win = s.WaitText(Game + "winTxt", t => t.Length > 0, 25);
                Assert.True(int.Parse(win) % 2880 == 0, "win " + win);
                s.WaitText("UIManager/header/balChipTxt", t => t == (9950 + int.Parse(win)).ToString(), 10);
                s.WaitText(Game + "Result", t => t == "47", 3);
            }
        }

        [Fact]
        public void APrinterPrintsTheTicketAndAPoorUserIsRefused()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login("printer");
                Open(s);
                Stake(s, "3", 10);
                Stake(s, "58", 40);
                s.Do("click " + Game + "betBtn");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                string id = msg.Split(' ').Last();
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + id), 5, "the ticket printed");
                Assert.Contains("58  40", s.Printed);
            }
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login("poor");
                Open(s);
                Stake(s, "3", 60);
                s.WaitText(Game + "txtMsg", t => t == "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", 5);
                // The refused amount falls back to its first digit, as typed: 6 of the 50 is taken.
                Assert.Equal("6", s.Text(Game + "txtInPlay"));
                Assert.Equal("44", s.Text("UIManager/header/balChipTxt"));
                // Typed again, the seat takes the new amount, since the balance covers what it adds.
                Stake(s, "3", 48);
                Assert.Equal("48", s.Text(Game + "txtInPlay"));
            }
        }

        [Fact]
        public void RandomBetThatFitsTheBalanceIsPlacedWhole()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login("poor");
                Open(s);
                s.Do("click " + Game + "randL5");
                Assert.Equal("50", s.Text(Game + "txtInPlay"));
                Assert.NotEqual("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "txtMsg"));
            }
        }
    }
}
