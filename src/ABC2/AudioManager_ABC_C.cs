/*
 * Plays the game's sound effects. PlayMusic maps each GameUtil.Music value to one clip and fires
 * it with PlayOneShot on the shared effects source, so overlapping effects play together rather
 * than cutting each other off. The wheel-spin sound uses its own AudioSource, which StartWheelSpin
 * and StopWheelSpin start and stop independently of the effects. Mute acts on both sources at
 * once.
 */
namespace ABC2
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AudioManager_ABC_C : MonoBehaviour {

		//Attach the Music Files Here
		public AudioClip button;
        public AudioClip undo;
        public AudioClip chips;
        public AudioClip houseCard;
        public AudioClip andar;
        public AudioClip bahar;
        public AudioClip win;
        public AudioClip lastChanceClip;
        public AudioClip noMoreBetClip;
        public AudioClip placeYourBet;
        public AudioSource wheelSpinSound;
        public AudioSource effectsAudioSource;
        public AudioClip coinClip;

        public void StartWheelSpin()
        {
            wheelSpinSound.Play();
        }

        /// <summary>
        /// A Music value without a case here plays nothing, and each clip a case uses must be
        /// assigned in the inspector.
        /// </summary>
        public void PlayMusic(GameUtil.Music music)
        {
            switch(music)
            {
                case GameUtil.Music.COIN_ANIMATION:
                    effectsAudioSource.PlayOneShot(coinClip);
                    break;
                case GameUtil.Music.UNDO:
                    effectsAudioSource.PlayOneShot(undo);
                    break;
                case GameUtil.Music.WIN:
                    effectsAudioSource.PlayOneShot(win);
                    break;

                case GameUtil.Music.BUTTON:
                    effectsAudioSource.PlayOneShot(button);
                    break;
                case GameUtil.Music.CHIPS:
                    effectsAudioSource.PlayOneShot(chips);
                    break;
                case GameUtil.Music.HOUSE_CARD:
                    effectsAudioSource.PlayOneShot(houseCard);
                    break;
                case GameUtil.Music.ANDAR:
                    effectsAudioSource.PlayOneShot(andar);
                    break;
                case GameUtil.Music.BAHAR:
                    effectsAudioSource.PlayOneShot(bahar);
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
            }
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }


        /// <summary>
        /// Besides setting the mute flag on both sources, this stops the wheel-spin sound whatever
        /// the argument.
        /// </summary>
        public void Mute(bool mute)
        {
            effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            wheelSpinSound.Stop();
        }
    }
}
