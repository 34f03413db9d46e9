namespace SC1
{
    /// <summary>
    /// The sounds of GameSC: the same as AudioManager_TZ (its own name for the RequireComponent on GameSC).
    /// </summary>
    public class AudioManager_SC : AudioManager_TZ
    {
    }
}
