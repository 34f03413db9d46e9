using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game AB1 (room AB1) from the start: a round with a row group bet and typed stakes on an
    /// andar and a bahar seat, the printed ticket of tripled stakes on a printer device, and the random,
    /// typed and tripled stakes of a poor user.
    /// </summary>
    public class AB1Tests
    {
        const string Game = "GameCanvas/GameAB/";

        static void Open(Session s)
        {
            s.WaitActive("UIManager/lobby/tab1/AB1", 30);
            s.Do("click UIManager/lobby/tab1/AB1");
            s.WaitText(Game + "txtTimer", t => t.Length > 0, 15);
        }

        /// <summary>Keypad mode (the start's input type): select the seat, then type its stake.</summary>
        static void Stake(Session s, string container, string seat, int chips)
        {
            string slot = Game + container + "/" + seat;
            s.Do("call " + slot + " BetButtonAB.numberSelection");
            s.Do("type " + slot + "/input " + chips);
        }

        [Fact]
        public void ARoundPaysTheAndarBaharAndDoubleSeatsOfTheResult()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login();
                Open(s);
                s.Do("click " + Game + "rows/4");
                // A typed stake replaces the seat's old one, so 4000 in place of 3000 keeps to the 5000 limit.
                Stake(s, "andarBetContainer", "A7", 3000);
                Stake(s, "andarBetContainer", "A7", 4000);
                s.WaitText(Game + "txtInPlay", t => t == "4100", 5);
                Stake(s, "andarBetContainer", "A7", 20);
                Stake(s, "baharBetContainer", "B4", 10);
                s.WaitText(Game + "txtInPlay", t => t == "130", 5);
                // Enter saves a ticket on a printer only; here the board stays for the stop of betting.
                s.Do("key Return");
                Assert.Equal("130", s.Text(Game + "txtInPlay"));
                Assert.Equal("10", s.Text(Game + "doubleBetContainer/47/stake"));
                s.Server.ForceResult("AB1", "47");

                // A normal device sends its board when betting stops. Andar "A7" pays 9 x 20, bahar
                // "B4" 9 x 10 and the double "47" from the row 90 x 10, times the power spin.
                string dialog = Game + "betSlotInfoLayer/winDialogPrefab(Clone)/";
                string win = s.WaitText(dialog + "winTxt", t => t.Length > 0, 30);
                Assert.True(int.Parse(win) % 1170 == 0, "win " + win);
                int psv = int.Parse(win) / 1170;
                Assert.Equal((180 * psv).ToString(), s.Text(dialog + "winAndarTxt"));
                Assert.Equal((90 * psv).ToString(), s.Text(dialog + "winBaharTxt"));
                Assert.Equal((900 * psv).ToString(), s.Text(dialog + "winDoubleTxt"));
                Assert.Equal((9870 + int.Parse(win)).ToString(), s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void APrinterPrintsTheTicketAndAPoorUserIsRefused()
        {
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login("printer");
                Open(s);
                s.Do("click " + Game + "columns/7");
                Stake(s, "andarBetContainer", "A7", 20);
                // Triple takes every stake, the typed one too, to three times itself, once.
                s.Do("click " + Game + "tripleUpBtn");
                s.Do("click " + Game + "betBtn");
                string msg = s.WaitText(Game + "txtMsg", t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                string id = msg.Split(' ').Last();
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + id), 5, "the ticket printed");
                Assert.Contains("97  30", s.Printed);
                Assert.Contains("A7  60", s.Printed);
                Assert.Equal("9640", s.Text("UIManager/header/balChipTxt"));
            }
            using (Session s = new Session(roundSeconds: 10).Start())
            {
                s.Login("poor");
                Open(s);
                // Five random doubles of 10 take the whole balance of 50: a full bet, with no warning.
                s.Do("click " + Game + "randL5");
                s.WaitText(Game + "txtInPlay", t => t == "50", 5);
                Assert.NotEqual("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Game + "txtMsg"));
                s.Do("click " + Game + "clearBtn");
                s.WaitText(Game + "txtInPlay", t => t == "0", 5);
                // A row costs ten chips of 10, past the balance of 50.
                s.Do("click " + Game + "rows/2");
                s.WaitText("UIManager/alertDialog/messageTxt", t => t.StartsWith("NOT ENOUGH POINTS"), 5);
                Stake(s, "andarBetContainer", "A3", 60);
                s.WaitText(Game + "txtMsg", t => t == "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", 5);
                // The refused amount falls back to its first digit, as typed: 6 of the 50 is taken.
                Assert.Equal("6", s.Text(Game + "txtInPlay"));
                Assert.Equal("44", s.Text("UIManager/header/balChipTxt"));
                // Tripling 6 and 15 would cost 42 of the 29 left, so only the first seat is tripled.
                Stake(s, "andarBetContainer", "A5", 15);
                s.Do("click " + Game + "tripleUpBtn");
                Assert.Equal("17", s.Text("UIManager/header/balChipTxt"));
            }
        }
    }
}
