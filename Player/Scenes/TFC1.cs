/// <summary>
/// The 24-card scene (GameTFC1): the 16-card board (SC1.cs) over six ranks, A, K, Q, J, 10, 9.
/// </summary>
static partial class Program
{
    static partial void BuildTFC1(TFC1.GameTFC game)
    {
        game.gameName = "24 CARDS TIMER";
        CardBoard.Build(game, new[] { "A", "K", "Q", "J", "10", "9" });
    }
}
