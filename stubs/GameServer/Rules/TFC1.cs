// Stand-in for the game server's rule of room TFC1.
// TFC1 (game TFC1, 24 cards): two characters, rank 0-5 (A/K/Q/J/10/9) then suit 0-3 (H/S/D/C)
// (InfoPanel.cs ResultProcess24C). Payout, groups and stop betting as in SC1 (see SC1.cs): the
// card's seat pays 23 times the stake.
namespace GameServer.Rules
{
    public class TFC1Rule : SC1Rule
    {
        public override string Room { get { return "TFC1"; } }

        protected override int Ranks { get { return 6; } }
    }
}
