/*
 * Plays the roulette sounds through two AudioSources. wheelSpinSound carries the wheel clip, which
 * StartWheelSpin starts and StopWheelSpin stops. effectsAudioSource layers one-shot clips, chosen
 * either by a GameUtil.Music value or by a number index. Mute acts on both sources.
 */
using UnityEngine;
using EuropeanRoulette2;

namespace EuropeanRoulette2{
	public class AudioManager_RT : MonoBehaviour {
		public AudioSource wheelSpinSound;
		[Space(10)]
		public AudioClip chipClip;
		public AudioClip lastChanceClip;		
		public AudioClip winClip;
		public AudioClip undoClip;
		public AudioClip buttonClip;
		public AudioClip coinClip, noMoreBetClip, placeYourBet;

		[Space (10)]
		
		public AudioSource effectsAudioSource;
		public AudioClip wheelR;
		public AudioClip[] numberClips;
		public AudioClip red, black, green;

		public AudioClip winClipR, noWinClipR;
		
		

		public void StartWheelSpin(){
			wheelSpinSound.clip = wheelR;
			wheelSpinSound.Play();
		}

		public void StopWheelSpin(){
			wheelSpinSound.Stop();
		}

		public void PlayMusic(GameUtil.Music music){
			// A Music value without a case plays nothing.
			switch(music){
				case GameUtil.Music.BUTTON:
					effectsAudioSource.PlayOneShot (buttonClip);
					break;
					
				case GameUtil.Music.CHIPS:
					effectsAudioSource.PlayOneShot (chipClip);
					break;
					
				case GameUtil.Music.UNDO:
					effectsAudioSource.PlayOneShot (undoClip);
					break;
				
				case GameUtil.Music.WHEEL_SPIN:
					// This plays the wheel clip as a one-shot on the effects source, separate from
					// the stoppable clip on wheelSpinSound.
					effectsAudioSource.PlayOneShot (wheelR);
					break;	

					case GameUtil.Music.FINAL_CHANCE:
					effectsAudioSource.PlayOneShot (lastChanceClip);
					break;
					
				case GameUtil.Music.WIN:
					// WIN and NO_WIN play winClipR and noWinClipR, not winClip.
					effectsAudioSource.PlayOneShot (winClipR);
					break;

				case GameUtil.Music.NO_WIN:
					effectsAudioSource.PlayOneShot (noWinClipR);
					break;
					
				case GameUtil.Music.COIN_ANIMATION:
					effectsAudioSource.PlayOneShot (coinClip);
					break;

				case GameUtil.Music.NO_MORE_BET:
					effectsAudioSource.PlayOneShot (noMoreBetClip);
					break;

				case GameUtil.Music.PLACE_BETS:
					effectsAudioSource.PlayOneShot (placeYourBet);
					break;

				case GameUtil.Music.RED:
					effectsAudioSource.PlayOneShot(red);
				break;

				case GameUtil.Music.BLACK:
					effectsAudioSource.PlayOneShot(black);
				break;

				case GameUtil.Music.GREEN:
					effectsAudioSource.PlayOneShot(green);
				break;
			}
			
		}

		public void PlayNumberSounds(int index){
			// The index goes straight into numberClips, so a value outside the array throws
			// IndexOutOfRangeException.
			effectsAudioSource.PlayOneShot(numberClips[index]);
		}

		public void Mute(bool mute){
			// The flag means sound on: true clears mute on both sources and false sets it. The
			// wheel sound is stopped either way and must be restarted with StartWheelSpin.
			effectsAudioSource.mute = !mute;
			wheelSpinSound.mute = !mute;
			wheelSpinSound.Stop();
		}
	}
}
