namespace TWC1
{
    /// <summary>
    /// The 20-card timer (room TWC1, scene "Game20C"): GameSC with five ranks (A, K, Q, J, 10)
    /// over the four suits, the same rank-first seat codes and the same row and column group bets.
    /// The group id prefix is not in the client; it follows GameSC's "SC_GRP" and GameFC's "FC_GRP".
    /// </summary>
    public class Game20C : SC1.GameSC
    {
        protected override int rankCount { get { return 5; } }
        protected override string groupPrefix { get { return "TWC_GRP"; } }
    }
}
