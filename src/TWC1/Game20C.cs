namespace TWC1
{
    /// <summary>
    /// The 20-card timer (room TWC1, scene "Game20C"): GameSC with five ranks (A, K, Q, J, 10)
    /// over the four suits, the same rank-first seat codes and the same row and column group bets.
    /// </summary>
    public class Game20C : SC1.GameSC
    {
    }
}
