namespace TFC1
{
    /// <summary>
    /// The 24-card timer (room TFC1, scene "GameTFC1"): GameSC with six ranks (A, K, Q, J, 10, 9)
    /// over the four suits, the same rank-first seat codes and the same row and column group bets.
    /// </summary>
    public class GameTFC : SC1.GameSC
    {
    }
}
