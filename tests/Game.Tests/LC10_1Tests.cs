using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A round of LC10_1 (LUCKY SPIN TIMER, room STW10, scene GameLC10) from the start against the
    /// server stand-in: seats are bet by typing an amount into their field (the terminal's keyboard
    /// input), a row by clicking it with the selected chip.
    /// </summary>
    public class LC10_1Tests
    {
        const string Game = "GameCanvas/GameLC10";
        const string Status = Game + "/instructionPanel/Txt";

        static void OpenRoom(Session s)
        {
            s.WaitActive("UIManager/lobby/tab1/STW10", 20);
            s.Do("click STW10");
            s.WaitText(Status, t => t == "Place your chips", 15);
        }

        static void Bet(Session s, string seat, int amount)
        {
            s.Do("click " + Game + "/seats/" + seat);
            s.Do("type " + Game + "/seats/" + seat + "/inputField " + amount);
        }

        [Fact]
        public void SeatsAndRowArePaidOnANormalDevice()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                s.Login("player");
                OpenRoom(s);
                s.Server.ForceResult("STW10", "3");
                Bet(s, "3", 20);
                Bet(s, "7", 30);
                // Row R1 puts the selected chip, 10, on seats 1, 2 and 3.
                s.Do("click " + Game + "/R1");
                Assert.Equal("30", s.Text(Game + "/seats/3/valueTxt"));
                Assert.Equal("10", s.Text(Game + "/seats/1/valueTxt"));
                Assert.Equal("80", s.Text(Game + "/inplayTxt"));
                Assert.Equal("9920", s.Text("UIManager/header/balChipTxt"));

                // Seat 3 holds 30 and pays 9 times, doubled in a power-spin round; the board of 80
                // was taken when betting stopped.
                string win = s.WaitText(Game + "/winDialog/winDialogTxt", t => t == "270" || t == "540", 25);
                Assert.Equal("3", s.Text(Game + "/resultImg/resultTxt"));
                s.WaitText("UIManager/header/balChipTxt", t => t == (9920 + int.Parse(win)).ToString(), 5);
            }
        }

        [Fact]
        public void PrinterDeviceShowsAndPrintsTheTicket()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                s.Login("printer");
                s.WaitActive("UIManager/lobby/tab1/STW10", 20);
                OpenRoom(s);
                Bet(s, "3", 20);
                s.Do("click " + Game + "/R2");
                s.Do("click " + Game + "/betBtn");
                string saved = s.WaitText(Status, t => t.StartsWith("YOUR BET HAS BEEN ACCEPTED WITH ID: "), 5);
                string ticket = saved.Substring("YOUR BET HAS BEEN ACCEPTED WITH ID: ".Length);
                Assert.Equal("9940", s.Text("UIManager/header/balChipTxt"));
                s.WaitUntil(() => s.Printed.Contains("Ticket ID : " + ticket), 5, "the ticket printed");
                Assert.Contains("Game : LUCKY SPIN TIMER", s.Printed);
                Assert.Contains("7  10", s.Printed);
                Assert.Contains("Total Play : 60", s.Printed);
            }
        }

        [Fact]
        public void PrinterStakeNotSentIsRefundedWhenBettingCloses()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                s.Login("printer");
                OpenRoom(s);
                Bet(s, "3", 20);
                Assert.Equal("9980", s.Text("UIManager/header/balChipTxt"));
                s.WaitText(Status, t => t == "No More Play", 20);
                s.WaitText(Status, t => t == "Place your chips", 30);
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
            }
        }

        [Fact]
        public void StakePastTheBalanceIsRefused()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                s.Login("poor");
                OpenRoom(s);
                s.Do("click " + Game + "/betChipsController/chip20");
                // Row R2 covers four seats: 80 is past the balance of 50.
                s.Do("click " + Game + "/R2");
                Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT", s.Text(Status));
                Assert.Equal("0", s.Text(Game + "/inplayTxt"));
                Assert.Equal("50", s.Text("UIManager/header/balChipTxt"));
            }
        }
    }
}
