namespace SC1
{
    /// <summary>
    /// The win popup: the same as RK1's Windialog_RK.
    /// </summary>
    public class Windialog_SC : RK1.Windialog_RK
    {
    }
}
