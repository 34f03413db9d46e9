/*
 * Plays the game's sounds through two AudioSources: wheelSpinSound carries the race clip, which is
 * started and stopped explicitly, while effectsAudioSource fires short clips picked by a
 * GameUtil.Music value. PlayOneShot lets those effects overlap on one source without cutting each
 * other off or replacing its assigned clip.
 */
using UnityEngine;

public class AudioManager_TZ : MonoBehaviour
{

    public AudioClip buttonTez;
    public AudioClip countDownTez;
    public AudioClip winTez;
    public AudioClip raceSoundTez;
    public AudioClip chips;
    public AudioClip lastChanceClip;
    public AudioClip noMoreBetClip;
    public AudioClip placeYourBet;
    public AudioClip coinClip;

    public AudioSource wheelSpinSound;
    public AudioSource effectsAudioSource;

    /// <summary>
    /// The clip is reassigned on every start, so the wheel source plays raceSoundTez whatever clip
    /// it held before.
    /// </summary>
    public void StartWheelSpin()
    {
        wheelSpinSound.clip = raceSoundTez;
        wheelSpinSound.Play();

    }
    /// <summary>
    /// Any GameUtil.Music value without a case here plays nothing.
    /// </summary>
    public void PlayMusic(GameUtil.Music music)
    {
        switch (music)
        {
            case GameUtil.Music.COIN_ANIMATION:
                effectsAudioSource.PlayOneShot(coinClip);
                break;
            case GameUtil.Music.WIN:
                effectsAudioSource.PlayOneShot(winTez);
                break;
            case GameUtil.Music.BUTTON:
                effectsAudioSource.PlayOneShot(buttonTez);
                break;
            case GameUtil.Music.COUNTDOWN:
                effectsAudioSource.PlayOneShot(countDownTez);
                break;
            case GameUtil.Music.CHIPS:
                effectsAudioSource.PlayOneShot(chips);
                break;
            case GameUtil.Music.NO_MORE_BET:
                effectsAudioSource.PlayOneShot(noMoreBetClip);
                break;
            case GameUtil.Music.PLACE_BETS:
                effectsAudioSource.PlayOneShot(placeYourBet);
                break;
            case GameUtil.Music.FINAL_CHANCE:
                effectsAudioSource.PlayOneShot(lastChanceClip);
                break;
            default:
                break;
        }
    }

    public void StopWheelSpin()
    {
        wheelSpinSound.Stop();
    }

    /// <summary>
    /// Both sources end up muted when mute is false and unmuted when it is true; the wheel sound is
    /// stopped either way and needs StartWheelSpin to play again.
    /// </summary>
    public void Mute(bool mute)
    {
        effectsAudioSource.mute = !mute;
        wheelSpinSound.mute = !mute;
        wheelSpinSound.Stop();
    }
}
