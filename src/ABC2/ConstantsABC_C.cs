namespace ABC2
{
    /// <summary>
    /// The texts GameAB shows: the same strings as Constants.
    /// </summary>
    public class ConstantsABC_C : Constants
    {
    }
}
