namespace FC1
{
  /// <summary>
  /// The texts GameFC shows: the same strings as Constants.
  /// </summary>
  public class Constants_FC : Constants
  {
  }
}
