// Stand-in for the game server's rule of room TWC1.
// TWC1 (game TWC1, 20 cards): two characters, rank 0-4 (A/K/Q/J/10) then suit 0-3 (H/S/D/C)
// (InfoPanel.cs ResultProcess24C; the 20-card deck is inferred). Payout, groups and stop betting as
// in SC1 (see SC1.cs): the card's seat pays 19 times the stake.
namespace GameServer.Rules
{
    public class TWC1Rule : SC1Rule
    {
        public override string Room { get { return "TWC1"; } }

        protected override int Ranks { get { return 5; } }
    }
}
