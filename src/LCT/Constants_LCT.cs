namespace LCT
{
    /// <summary>
    /// The shared texts under the name this folder uses; it repeats Constants and adds nothing.
    /// </summary>
    public class Constants_LCT : Constants
    {
    }
}
