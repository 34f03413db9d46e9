namespace RK1
{
    /// <summary>
    /// The sounds of the RK1 table. It is the RT2 audio manager under the RK1 name: the same
    /// StartWheelSpin, StopWheelSpin, PlayMusic (with the UNDO sound RK1 plays) and inverted Mute.
    /// </summary>
    public class AudioManager_RK : EuropeanRoulette2.AudioManager_RT
    {
    }
}
