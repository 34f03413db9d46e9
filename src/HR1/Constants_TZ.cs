namespace HR1
{
    /// <summary>
    /// The texts GameTez shows: the same strings as Constants.
    /// </summary>
    public class Constants_TZ : Constants
    {
    }
}
