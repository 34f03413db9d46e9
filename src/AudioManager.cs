using System.Collections;
using UnityEngine;

/// <summary>
/// Plays every game's sounds. Effects go to effectsAudioSource and Music to musicAudioSource, so
/// each group can be silenced on its own.
/// </summary>
public class AudioManager : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// A separate source from the two below. Mute stops it but never restarts it.
    /// </summary>
    public AudioSource wheelSpinSound;
    
    public AudioClip wheel1Clip;
    public AudioClip wheel2Clip;

    public AudioClip chipClip;
    public AudioClip finalChanceClip, winClip;
    public AudioClip undoClip;
    public AudioClip buttonClip;
    public AudioClip coinClip;
    public AudioClip noMoreBetClip;
    public AudioClip placeYourBet;
    
    [Header("Triple Chance")]
    public AudioClip wheelSpinClipTC;
    
    [Header("Jeeto Joker")]
    public AudioClip wheelSpinClipJJ;
    public AudioClip winJJ;

    [Header("Spin2Win")]
    public AudioClip wheelSpinClipSTW;
    public AudioClip afterSpinClip;
    public AudioClip buttonSTW;
    public AudioClip betSTW;

    [Header("Roulette")]
    public AudioClip betR;
    public AudioClip buttonClipR;
    public AudioClip wheelR;
    /// <summary>
    /// Indexed directly by PlayNumberSounds, so the array must hold a clip for every index a caller
    /// passes.
    /// </summary>
    public AudioClip[] numberClips;
    public AudioClip red, black, green;
    public AudioClip winClipR;
    public AudioClip noWinClipR;
    
    [Header("Andar Bahar")]
    public AudioClip wheelSoundClipAB;
    public AudioClip buttonClipAB;
    public AudioClip winClipAB;
    public AudioClip chipSoundAB;
    public AudioClip infoBtnAB, undoAB;
    
    
    
    /// <summary>
    /// Each value below has its own case in AudioEffects; adding a value without a case plays
    /// nothing.
    /// </summary>
    public enum Effects
    {
        NO_WIN_R,WIN_R,WHEEL_R,
        AFTER_SPIN_STW, WIN_JJ,
        PLACE_BETS,
        WHEEL1, WHEEL2, FINAL_CHANCE,
        WIN, COIN_ANIMATION, NO_MORE_BET,
        GREEN, RED, BLACK, BET_STW, BUTTON_STW, BET_R, BUTTON_R,WIN_AB
    }

    public enum Music
    {
        CHIPS, BUTTON, UNDO,UNDO_AB,CHIPS_AB,BUTTON_AB,INFO_AB
    }

    public AudioSource effectsAudioSource;
    public AudioSource musicAudioSource;
    
    private static AudioManager audioManager;

    /// <summary>
    /// Looked up lazily and searched again on every access while it is null. It returns null when
    /// no AudioManager is in the scene.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if(audioManager == null)
            {
                audioManager = GameObject.FindObjectOfType <AudioManager>();
            }
            return audioManager;
        }
    }
    #endregion
    
    /// <summary>
    /// The clip starts straight away; the coroutine only ends one frame later. StartCoroutine needs
    /// this GameObject to be active.
    /// </summary>
    public void PlayEffects(Effects effects)
    {
        StartCoroutine(AudioEffects(effects));
    }

    IEnumerator AudioEffects(Effects effects)
    {
        // Uses PlayOneShot, so repeated calls overlap instead of cutting each other off.
        switch(effects)
        {
            case Effects.BET_STW:                
                effectsAudioSource.PlayOneShot(betSTW);
                break;
            case Effects.BUTTON_STW:
                effectsAudioSource.PlayOneShot(buttonSTW);
                break;
            case Effects.BET_R:
                effectsAudioSource.PlayOneShot(betR);
                break;
            case Effects.BUTTON_R:
                effectsAudioSource.PlayOneShot(buttonClipR);
                break;
            case Effects.WHEEL1:
                effectsAudioSource.PlayOneShot(wheel1Clip);

                break;
            case Effects.WHEEL2:
                effectsAudioSource.PlayOneShot(wheel2Clip);
                break;
            case Effects.FINAL_CHANCE:
                effectsAudioSource.PlayOneShot(finalChanceClip);
                break;
            case Effects.WIN:
                effectsAudioSource.PlayOneShot(winClip);
                break;
            case Effects.AFTER_SPIN_STW:
                effectsAudioSource.PlayOneShot(afterSpinClip);
                break;
            case Effects.WIN_JJ:
                effectsAudioSource.PlayOneShot(winJJ);
                break;
            case Effects.COIN_ANIMATION:
                effectsAudioSource.PlayOneShot(coinClip);
                break;
            case Effects.NO_MORE_BET:
                effectsAudioSource.PlayOneShot(noMoreBetClip);
                break;
            case Effects.PLACE_BETS:
                effectsAudioSource.PlayOneShot(placeYourBet);
                break;
            
            case Effects.RED:
                effectsAudioSource.PlayOneShot(red);
                break;
            case Effects.BLACK:
                effectsAudioSource.PlayOneShot(black);
                break;
            case Effects.GREEN:
                effectsAudioSource.PlayOneShot(green);
                break;
            case Effects.WHEEL_R:
                effectsAudioSource.PlayOneShot(wheelR);
                break;
            case Effects.WIN_R:
                effectsAudioSource.PlayOneShot(winClipR);
                break;
            case Effects.NO_WIN_R:
                effectsAudioSource.PlayOneShot(noWinClipR);
                break;
            case Effects.WIN_AB:
                effectsAudioSource.PlayOneShot(winClipAB);
                break;
        }
        yield return null;
    }

    /// <summary>
    /// An index outside numberClips throws IndexOutOfRangeException. The clip plays on the music
    /// source, not the effects source.
    /// </summary>
    public void PlayNumberSounds(int index)
    {
        musicAudioSource.PlayOneShot(numberClips[index]);
    }

    /// <summary>
    /// Music values go to musicAudioSource, so Mute leaves them audible.
    /// </summary>
    public void PlayMusic(Music music)
    {
        switch(music)
        {
            case Music.BUTTON:
                musicAudioSource.PlayOneShot(buttonClip);
                break;
            case Music.CHIPS:
                musicAudioSource.PlayOneShot(chipClip);
                break;
            case Music.UNDO:
                musicAudioSource.PlayOneShot(undoClip);
                break;
            case Music.BUTTON_AB:
                musicAudioSource.PlayOneShot(buttonClipAB);
                break;
            case Music.CHIPS_AB:
                musicAudioSource.PlayOneShot(chipSoundAB);
                break;
            case Music.UNDO_AB:
                musicAudioSource.PlayOneShot(undoAB);
                break;
            case Music.INFO_AB:
                musicAudioSource.PlayOneShot(infoBtnAB);
                break;
        }
    }

    /// <summary>
    /// Sets the effects source's mute to the opposite of the argument. It always stops
    /// wheelSpinSound and never touches musicAudioSource.
    /// </summary>
    public void Mute(bool mute)
    {
        effectsAudioSource.mute = !mute;
        wheelSpinSound.Stop();
    }
}
