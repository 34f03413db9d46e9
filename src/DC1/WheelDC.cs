using UnityEngine;
using UnityEngine.UI;
using Aptitude;
namespace DC1
{
    /// <summary>
    /// Handles one wheel: the centre wheel animator, the power spin multiplier image and the coin
    /// particle burst.
    /// </summary>
    public class WheelDC : MonoBehaviour
    {
        public GameObject centerWheel;

        public BonusSprites powerValSprite;

        public Image powerSpinImg;
        public GameObject coinPSPrefab;
        public bool firstRun;
        bool previousPowerSpin;
        int previousPowerValue;
        Vector3? resultScale;
        public ParticleSystem coinPS { get; set; }
        GameDC gameS
        {
            get
            {
                return GetComponentInParent<GameDC>();
            }
        }
        void Awake()
        {
            // Stays true until StartCenterWheelRotation. HighLightDC and ShowPowerModeOnReset use
            // it to pick the idle clip.
            firstRun = true;
            Animator animator = centerWheel.GetComponent<Animator>();
            // One coin system per wheel, placed under the centre wheel so it moves with it.
            // OnDestroy removes it.
            coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
            coinPS.gameObject.SetActive(false);
            coinPS.transform.SetParent(centerWheel.transform);
            // SetParent keeps the world position by default, so local position and scale are set
            // afterwards to centre it on the wheel.
            coinPS.transform.localPosition = new Vector3(0, 0, 0);
            coinPS.transform.localScale = new Vector3(0.66f, .66f, 0.66f);
            animator.Play("DoubleChance");
        }
        public void StartCenterWheelRotation(string clip)
        {
            firstRun = false;
            centerWheel.SetActive(true);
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

        public void CancelTweens()
        {
            // Running tweens on the first child are cancelled first so the 0.3 s fade to
            // transparent does not compete with a looping tween.
            powerSpinImg.gameObject.SetActive(false);
            Image text = centerWheel.transform.GetChild(0).GetComponent<Image>();
            LeanTween.cancel(text.GetComponent<RectTransform>());
            LeanTween.alpha(text.GetComponent<RectTransform>(), 0, 0.3f);
        }
        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
        }
        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(false);
        }

        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {
            // Stops the endless ping-pong loops started in ShowPowerModeOnReset before Result and
            // the image are placed again.
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
            LeanTween.cancel(gameS.Result.gameObject);
            if (resultScale.HasValue) gameS.Result.transform.localScale = resultScale.Value;
            if (GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
                gameS.Result.gameObject.SetActive(true);
                powerSpinImg.color = new Color32(255, 255, 255, 255);
                // When the bonus is shown, Result is raised 15 units to make room for the
                // multiplier image. Otherwise it sits at the centre.
                gameS.Result.transform.localPosition = new Vector3(0, 15, 0);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
                gameS.Result.transform.localPosition = new Vector3(0, 0, 0);
            }
        }

        public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
        {
            coinPS.gameObject.SetActive(false);
            // Does nothing after a spin unless the previous spin was a power spin.
            if (!firstRun)
            {
                if (previousPowerSpin)
                {
                    powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
                    powerSpinImg.transform.localPosition = new Vector3(0, 0, 0);
                    Animator animator = centerWheel.GetComponent<Animator>();

                    animator.Play("centreWheelAnim");
                    // Alpha starts at 0 so the pulse begins invisible.
                    powerSpinImg.color = new Color32(255, 255, 255, 0);
                    LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                    LeanTween.cancel(gameS.Result.gameObject);
                    if (resultScale.HasValue) gameS.Result.transform.localScale = resultScale.Value;
                    else resultScale = gameS.Result.transform.localScale;
                    // Result pulses between its scale and zero, and the image between transparent
                    // and opaque, 1 s each way. With int.MaxValue loops this lasts until
                    // cancelled.
                    LeanTween.scale(gameS.Result.gameObject, new Vector3(0, 0, 0), 1f)
                    .setLoopPingPong(int.MaxValue);
                    LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1f).setLoopPingPong(int.MaxValue);
                }
            }
            else
            {
                // Before any spin the wheel stays on the "DoubleChance" clip.
                centerWheel.GetComponent<Animator>().Play("DoubleChance");
            }
        }

        public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            // Saved for ShowPowerModeOnReset, which decides from the mode whether to pulse after
            // the next reset.
            previousPowerSpin = powerSpinMode;
            previousPowerValue = powerSpinValue;
            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.gameObject.SetActive(false);
            powerSpinImg.color = new Color32(255, 255, 255, 255);

            LeanTween.cancel(gameS.Result.gameObject);
            if (resultScale.HasValue) gameS.Result.transform.localScale = resultScale.Value;
            if (GameController.Instance.playerBonus)
            {
                gameS.Result.transform.localPosition = new Vector3(0, 15, 0);
            }
            else
            {
                gameS.Result.transform.localPosition = new Vector3(0, 0, 0);
            }
            if (powerSpinMode)
            {
                // Values count from 1, so value 3 uses sprite index 2. Value 0, like non-power
                // mode, uses index 0. A value above the sprite count throws
                // IndexOutOfRangeException.
                powerSpinImg.sprite = powerValSprite.bonusSprites[(powerSpinValue == 0) ? 0 : powerSpinValue - 1];
            }
            else
            {
                powerSpinImg.sprite = powerValSprite.bonusSprites[0];
            }
            // Over 0.1 s this restores full scale, local Y 0 and full opacity, undoing the shrink
            // and drop from ScalePowerModeOnSpin.
            LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1, 1, 1), 0.1f);
            LeanTween.moveLocalY(powerSpinImg.gameObject, 0, 0.1f);
            LeanTween.alpha(powerSpinImg.gameObject, 1, 0.1f);



            // Visibility follows the player's bonus flag. The tweens above still run while the
            // image is hidden.
            if (GameController.Instance.playerBonus)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }

        }
        public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            LeanTween.cancel(powerSpinImg.rectTransform);
            powerSpinImg.color = new Color(255, 255, 255, 255);
            // Shrinks the image to 0.6 and moves it 30 units down over 0.3 s. When done, it
            // cancels any tweens left on the image.
            LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.6f, 0.6f, 0.65f), 0.3f);
            LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0, -30, 0), 0.3f).setOnComplete(() =>
            {
                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
            });
        }
        private void OnDestroy()
        {
            Debug.Log("wheel ps destroyed");
            // The system was created separately in Awake, so it is destroyed here. The Unity null
            // check covers the case where it was already destroyed along with the centre wheel.
            if (coinPS != null)
                Destroy(coinPS.gameObject);
        }
    }
}
