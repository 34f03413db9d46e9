namespace ABC1
{
    /// <summary>
    /// The texts GroupButtonAB shows: the same strings as Constants.
    /// </summary>
    public class Constants_AB : Constants
    {
    }
}
