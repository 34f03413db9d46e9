/*
 * Drives the center wheel and the bonus badge: the wheel's Animator is switched between named
 * states to start or stop rotation, two particle effects play for spins and coins, and
 * powerSpinImg is moved, scaled and faded with LeanTween. ShowPowerModeOnSpin brings the badge in
 * and remembers whether the spin was in power mode, ScalePowerModeOnSpin shrinks it aside,
 * ShowPowerModeAfterSpin places the result object, and ShowPowerModeOnReset uses the remembered
 * mode to restart a pulsing display.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using Vectrosity;

namespace TC1
{
    public class Wheel : MonoBehaviour
    {
        public GameObject centerWheel;
        public BonusSprites powerValSprite;
        public Image powerSpinImg;
        public ParticleSystem coinPS;
        public bool firstRun;
        public GameObject xParticles;

        Game gameS
        {
            get { return GetComponentInParent<Game>(); }
        }

        /// <summary>
        /// Cached from xParticles in Awake; PowerSpinParticle plays it.
        /// </summary>
        public ParticleSystem xPS
        {
            get;
            set;
        }

        /// <summary>
        /// Coins and the extra particles stay hidden until ThrowCoins or PowerSpinParticle turns
        /// them on, and the center wheel starts in its TripleChanceTimer state.
        /// </summary>
        void Awake()
        {
            firstRun = true;
            Animator animator = centerWheel.GetComponent<Animator>();

            coinPS.gameObject.SetActive(false);
            animator.Play("TripleChanceTimer");
            xPS = xParticles.GetComponent<ParticleSystem>();
            xParticles.SetActive(false);
        }

        public void PowerSpinParticle()
        {
            xParticles.SetActive(true);
            xPS.Play();
        }
        /// <summary>
        /// A zero-length CrossFade jumps straight to the named state. The wheel's first child is
        /// recoloured and the spin particles play on every start.
        /// </summary>
        public void StartCenterWheelRotation(string clip)
        {
            PowerSpinParticle();
            firstRun = false;
            centerWheel.transform.GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 255);
            Animator animator = centerWheel.GetComponent<Animator>();
            animator.CrossFade(clip, 0);
        }
        public void StopCenterWheelRotation(string clip)
        {
            Animator animator = centerWheel.GetComponent<Animator>();
            animator.CrossFade(clip, 0);
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Hides the badge and stops any tween on the center wheel's first child.
        /// </summary>
        public void CancelTweens()
        {
            powerSpinImg.gameObject.SetActive(false);
            var getWheelT = centerWheel.transform.GetChild(0).GetComponent<Image>();
            LeanTween.cancel(getWheelT.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Plays through the shared AudioManager, not the AudioManager_TZ component.
        /// </summary>
        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
        }

        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
        }
        /// <summary>
        /// Shows the result object and places it by GameController.playerBonus alone: y 12 with the
        /// badge visible, y 14 with it hidden. Tweens on both are cancelled first so they cannot
        /// move it afterwards.
        /// </summary>
        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {
            var getYouWonT = powerSpinImg.GetComponent<RectTransform>();
            var getResultT = gameS.Result;

            LeanTween.cancel(getYouWonT);
            LeanTween.cancel(getResultT.gameObject);

            getResultT.gameObject.SetActive(true);
            if (Aptitude.GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
                getResultT.transform.localPosition = new Vector3(-4.2f, 12f, 0f);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
                getResultT.transform.localPosition = new Vector3(-4.2f, 14f, 0f);
            }
        }

        /// <summary>
        /// Written by ShowPowerModeOnSpin; ShowPowerModeOnReset only restarts the pulse when the
        /// last spin was in power mode.
        /// </summary>
        bool prevSpinMode;
        int prevSpinValue;
        public void ShowPowerModeOnReset()
        {
            if (prevSpinMode)
            {
                // Badge and result are stacked at the same point, the badge made transparent.
                powerSpinImg.transform.localPosition = new Vector3(-4.2f, 7.5f, 0);
                gameS.Result.transform.localPosition = new Vector3(-4.2f, 7.5f, 0);
                powerSpinImg.color = new Color(255, 255, 255, 0);
                powerSpinImg.transform.localScale = new Vector3(1f, 1f, 1f);
               
                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                LeanTween.cancel(gameS.Result.gameObject);

                // The result shrinks to nothing and back while the badge fades in and out;
                // int.MaxValue loops keep both going until cancelled.
                LeanTween.scale(gameS.Result.gameObject, new Vector3(0f, 0f, 0f), 1f).setLoopPingPong(int.MaxValue);
                LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1f, 1f).setLoopPingPong(int.MaxValue);
            }
        }

        /// <summary>
        /// Stops the inner wheel animation and hides its image, then brings the badge in over 0.1 s
        /// to scale 1, y 7.5 and full alpha, showing it only when playerBonus is set. In power mode
        /// value n shows bonusSprites[n - 1] with 0 mapped to 0, so 3 gives index 2; otherwise
        /// index 0 is used.
        /// </summary>
        public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            gameS.wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
            centerWheel.transform.GetChild(0).gameObject.SetActive(false);

            Vector3 diffpos = new Vector3(-4.2f, 7.5f, 0);

            prevSpinMode = powerSpinMode;
            prevSpinValue = powerSpinValue;

            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.color = new Color32(255, 255, 255, 255);
            if (powerSpinMode)
                powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue == 0) ? 0 : powerSpinValue - 1];
            else
                powerSpinImg.sprite = powerValSprite.bonusSprites[0];

            LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
            LeanTween.moveLocalY(powerSpinImg.gameObject, diffpos.y, 0.1f);
            LeanTween.alpha(powerSpinImg.gameObject, 1, 0.1f);

            if (Aptitude.GameController.Instance.playerBonus)
                powerSpinImg.gameObject.SetActive(true);
            else
                powerSpinImg.gameObject.SetActive(false);
        }
        /// <summary>
        /// Uses the same sprite choice, then shrinks the badge to 0.45 and moves it to (-4.2, -21)
        /// over 0.3 s. Cancelling first keeps earlier badge tweens from fighting the new ones.
        /// </summary>
        public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            LeanTween.cancel(powerSpinImg.rectTransform);
            if (powerSpinMode)
                powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue == 0) ? 0 : powerSpinValue - 1];
            else
                powerSpinImg.sprite = powerValSprite.bonusSprites[0];

            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.color = new Color(255, 255, 255, 255);

            LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.45f, 0.45f, 0.45f), 0.3f);
            LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(-4.2f, -21.0f, 0f), 0.3f);
        }
        /// <summary>
        /// The coin particle object is destroyed along with the wheel.
        /// </summary>
        void OnDestroy()
        {
            if (coinPS != null)
            {
                Destroy(coinPS.gameObject);
            }
        }
    }
}
