// Stand-in for the game server's rule of room JJ2.
// JJ2 (game SC1, 16 cards): the same game as room SC1 (see SC1.cs).
namespace GameServer.Rules
{
    public class JJ2Rule : SC1Rule
    {
        public override string Room { get { return "JJ2"; } }
    }
}
