using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game TFC1 (24 cards, room TFC1) from the start: GameSC over six ranks.
    /// </summary>
    public class TFC1Tests
    {
        const string Game = "GameCanvas/GameTFC1/";

        [Fact]
        public void ARoundPaysTheSeatOfTheCardDrawn()
        {
            using (Session s = new Session(roundSeconds: 12).Start())
            {
                SC1Tests.OpenRoom(s, "TFC1", "GameTFC1");
                s.Do("click 50");
                s.Do("click 41");
                s.Do("click AH");
                // The hearts row spans the six ranks: 00 to 50.
                Assert.Equal("80", s.Text(Game + "inplayTxt"));

                // The nine of hearts: seat 50 holds 20 and pays 23 times (twice that in a power spin).
                s.Server.ForceResult("TFC1", "50");
                string win = s.WaitText(Game + "winDialog/winTxt", t => t == "460" || t == "920", 30);
                Assert.Equal((9920 + int.Parse(win)).ToString(), s.Text("UIManager/header/balChipTxt"));
                Assert.Equal("9H", s.Text(Game + "scoreCard/slot0/0"));
            }
        }
    }
}
