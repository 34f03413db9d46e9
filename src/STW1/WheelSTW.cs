using UnityEngine;
using UnityEngine.UI;

namespace STW1
{	
	public class WheelSTW : MonoBehaviour {

		public GameObject centerWheel;
		GameSpin gameS{
			get{
				return GetComponentInParent<GameSpin>();
			}
		}
		public BonusSprites powerValSprite;
		public Image powerSpinImg;
		public bool firstRun;

		public GameObject xParticles;
		public ParticleSystem xPS{get;set;}
		public ParticleSystem coinPS;

		/// <summary>
		/// The wheel child, coins and multiplier particles stay hidden until a spin starts them.
		/// </summary>
		void Awake(){
			firstRun = true;
			Animator animator = centerWheel.GetComponent<Animator>();
			coinPS.gameObject.SetActive(false);
			centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
			centerWheel.transform.GetChild(0).gameObject.SetActive(false);

			xPS = xParticles.GetComponent<ParticleSystem>();
			xParticles.SetActive(false);
		}
		bool previousPowerSpin =false;
		int previousPowerValue=0;
		/// <summary>
		/// clip names a state on the child's Animator. A zero crossfade jumps straight to it.
		/// </summary>
		public void StartCenterWheelRotation(string clip){
			firstRun = false;
			// Stops any looping alpha pulse from ShowPowerModeOnReset so the opaque colour below
			// holds.
			LeanTween.cancel(powerSpinImg.gameObject);
			powerSpinImg.color = new Color32(255,255,255,255);
			PowerSpinParticle();
			centerWheel.transform.GetChild(0).gameObject.SetActive(true);
			Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
			animator.enabled = true;
			animator.CrossFade(clip,0.0f);

		}

		public void StopCenterWheelRotation(string clip){
			Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
			animator.enabled = false;
			centerWheel.transform.GetChild(0).gameObject.SetActive(false);
		}

		public void Reset(){
		}

		public void ShowPowerModeBeforeSpin(int powerSpinValue,bool powerSpinMode){
		}

		public void CancelTweens(){
			
			
		}

		public void ThrowCoins(){
            coinPS.gameObject.SetActive(true);
			coinPS.Play();
           AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
		}

		public void PowerSpinParticle(){
			xParticles.SetActive(true);
			xPS.Play();


		}

		public void ShowPowerModeAfterSpin(int powerSpinValue,bool powerSpinMode){

			// Puts the badge small and below centre, the same pose ScalePowerModeOnSpin tweens it
			// to.
			powerSpinImg.transform.localPosition = new Vector3(-4.5f , -42f, 0f);
			powerSpinImg.transform.localScale = new Vector3(0.3f , 0.3f, 0.3f);    

			if(!Aptitude.GameController.Instance.playerBonus){
				powerSpinImg.gameObject.SetActive(false);
				gameS.result.transform.localPosition = new Vector3(-4.5f , 10 , 0f);  
			}
			else
			{
				powerSpinImg.gameObject.SetActive(true);
				gameS.result.transform.localPosition = new Vector3(-4.5f , 10 , 0f);   
			}

			if(!powerSpinMode){
				powerSpinImg.sprite = powerValSprite.bonusSprites[0];
			}
			else
			{
				// Sprites are indexed by multiplier minus one, and 0 and 1 both use index 0. For
				// example, a value of 3 gives bonusSprites[2].
				powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue==0)?0:powerSpinValue-1];             
			}
		}

		public void ShowPowerModeOnReset(){
			// This only replays when the last ShowPowerModeOnSpin had power mode on.
			if(previousPowerSpin){
				powerSpinImg.transform.localPosition = new Vector3(-4.5f , 0f, 0f);
				powerSpinImg.transform.localScale = new Vector3(0.7f , 0.7f, 1f);    
				powerSpinImg.color = new Color(255f,255f,255f,0f);    
				gameS.result.transform.localPosition = new Vector3(-4.5f , 0f , 0f);  

				// Cancelling both first keeps repeated resets from stacking ping-pong loops.
				LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
				LeanTween.cancel(gameS.result.gameObject);

				// The int.MaxValue loop count keeps the result shrinking and regrowing until it is
				// cancelled.
				LeanTween.scale(gameS.result.gameObject,new Vector3(0f,0f,0f),1f).setLoopPingPong(int.MaxValue);
				LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(),1f,1f).setLoopPingPong(int.MaxValue);
			}
		}

		public void ShowPowerModeOnSpin(int powerSpinValue,bool powerSpinMode){
			// Stored so that ShowPowerModeOnReset knows whether to replay the pulse.
			previousPowerSpin = powerSpinMode;
			previousPowerValue = powerSpinValue;
			LeanTween.cancel(powerSpinImg.gameObject);
			powerSpinImg.transform.localPosition = new Vector3(-4.5f , 0f, 0f);
			powerSpinImg.transform.localScale = new Vector3(0.7f , 0.7f, 1f);    
			powerSpinImg.color = new Color32(255,255,255,255);    
			powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue==0)?0:powerSpinValue-1];


			centerWheel.transform.GetChild(0).gameObject.SetActive(false);

			if(Aptitude.GameController.Instance.playerBonus){
				powerSpinImg.gameObject.SetActive(true);
			}
			else
			{
				powerSpinImg.gameObject.SetActive(false);
			}
			powerSpinImg.color = new Color(255f,255f,255f,255f);
			Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
			animator.StopPlayback ();

			gameS.result.gameObject.SetActive(true);
			LeanTween.cancel(gameS.result.gameObject);
			LeanTween.scale(gameS.result.gameObject,new Vector3(0f,0f,0f),1f).setLoopPingPong(int.MaxValue);
			LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(),1f,1f).setLoopPingPong(int.MaxValue);
		}

		public void ScalePowerModeOnSpin(int powerSpinValue,bool powerSpinMode){

			if(!Aptitude.GameController.Instance.playerBonus){
				gameS.result.transform.localPosition = new Vector3(-4.5f , 10 , 0f);
			}
			else
			{
				gameS.result.transform.localPosition = new Vector3(-4.5f , 10 , 0f);
			}

			Image result = centerWheel.transform.GetChild(0).GetComponent<Image>();
			powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue==0)?0:powerSpinValue-1];

			LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
			// Shrinks to 0.3 and slides to (-4.5, -42) over one second, matching the pose
			// ShowPowerModeAfterSpin sets directly.
			LeanTween.scale(powerSpinImg.gameObject,new Vector3(0.3f,0.3f,0.3f),1f);
			LeanTween.moveLocal(powerSpinImg.gameObject,new Vector3(-4.5f , -42f, 0f),1f);

		}

		void OnDestroy(){
		}

	}
}
