namespace SC1
{
    /// <summary>
    /// The chip row: the same as HR1's BetChipController_TZ.
    /// </summary>
    public class BetChipController_SC : HR1.BetChipController_TZ
    {
    }
}
