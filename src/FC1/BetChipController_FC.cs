namespace FC1
{
  /// <summary>
  /// The chip row: the same as HR1's BetChipController_TZ.
  /// </summary>
  public class BetChipController_FC : HR1.BetChipController_TZ
  {
  }
}
