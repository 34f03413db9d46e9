namespace SC1
{
    /// <summary>
    /// The texts GameSC shows: the same strings as Constants.
    /// </summary>
    public class Constants_SC : Constants
    {
    }
}
