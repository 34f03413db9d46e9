namespace FC1
{
  /// <summary>
  /// The win popup: the same as RK1's Windialog_RK.
  /// </summary>
  public class Windialog_FC : RK1.Windialog_RK
  {
  }
}
