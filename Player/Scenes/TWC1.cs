/// <summary>
/// The 20-card scene (Game20C): the 16-card board (SC1.cs) over five ranks, A, K, Q, J, 10.
/// </summary>
static partial class Program
{
    static partial void BuildTWC1(TWC1.Game20C game)
    {
        game.gameName = "20 CARDS TIMER";
        CardBoard.Build(game, new[] { "A", "K", "Q", "J", "10" });
    }
}
