namespace GameUtil
{
    /// <summary>
    /// Stands in for the missing bonus-spin kind of a history row; AB1 passes NONE for a blank row.
    /// </summary>
    public enum BonusSpin
    {
        NONE
    }
}
