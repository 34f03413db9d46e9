using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game TWC1 (20 cards, room TWC1) from the start: GameSC over five ranks.
    /// </summary>
    public class TWC1Tests
    {
        const string Game = "GameCanvas/Game20C/";

        [Fact]
        public void ARoundPaysTheSeatOfTheCardDrawn()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                SC1Tests.OpenRoom(s, "TWC1", "Game20C");
                s.Do("click 03");
                s.Do("click 12");
                s.Do("click A10");
                // The column of tens: 40 to 43.
                Assert.Equal("60", s.Text(Game + "inplayTxt"));

                // The ten of diamonds: seat 42 holds 10 and pays 19 times (twice that in a power spin).
                s.Server.ForceResult("TWC1", "42");
                string win = s.WaitText(Game + "winDialog/winTxt", t => t == "190" || t == "380", 30);
                Assert.Equal((9940 + int.Parse(win)).ToString(), s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("10D", s.Text(Game + "scoreCard/slot0/0"));
            }
        }
    }
}
