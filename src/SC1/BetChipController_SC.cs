namespace SC1
{
    /// <summary>
    /// The chip row: the same as HR1's BetChipController_TZ. Its chips are BetChip_SC, which select
    /// themselves through GameSC instead of GameTez.
    /// </summary>
    public class BetChipController_SC : HR1.BetChipController_TZ
    {
        /// <summary>
        /// index must be within betChips, or the array access throws.
        /// </summary>
        new public void SelectChip(int index)
        {
            ((BetChip_SC)betChips[index]).SelectChip();
        }
    }
}
