namespace FC1
{
  /// <summary>
  /// The sounds of GameFC: the same as AudioManager_TZ (its own name for the RequireComponent on GameFC).
  /// </summary>
  public class AudioManager_FC : AudioManager_TZ
  {
  }
}
