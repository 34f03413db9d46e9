namespace TFC1
{
    /// <summary>
    /// The 24-card timer (room TFC1, scene "GameTFC1"): GameSC with six ranks (A, K, Q, J, 10, 9)
    /// over the four suits, the same rank-first seat codes and the same row and column group bets.
    /// The group id prefix is not in the client; it follows GameSC's "SC_GRP" and GameFC's "FC_GRP".
    /// </summary>
    public class GameTFC : SC1.GameSC
    {
        protected override int rankCount { get { return 6; } }
        protected override string groupPrefix { get { return "TFC_GRP"; } }
    }
}
