/*
 * Drives the centre wheel's animations, its particle effects and the power spin image that sits
 * with GameJoker.Result. Awake caches the Animator and hides the coin, power image and X particles
 * until they are needed. ScalePowerModeOnSpin records the mode and value, places Result and
 * shrinks the power image; ShowPowerModeOnReset later starts a pulsing loop if that recorded mode
 * was on. ShowPowerModeOnSpin, reached through InnerJJ, scales Result back to 1 and returns the
 * image to y 50. CancelTweens stops tweens on both objects and restores their default colour,
 * position and scale.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class WheelJJ : MonoBehaviour
{
    public ParticleSystem centreWheelHit { get; set; }

    private GameJoker gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameJoker>(); }
    }

    public BonusSprites powerValSprite;
    public GameObject centerWheel;
    bool firstRun;

    public ParticleSystem coinPS;

    public Image powerSpinImg;
    public Animator animator;

    public ParticleSystem xPS { get; set; }
    public GameObject xParticles;

    /// <summary>
    /// Written by ScalePowerModeOnSpin; ShowPowerModeOnReset reads the mode to decide whether to
    /// start its pulse.
    /// </summary>
    bool prevSpinMode;
    int prevSpinValue;

    /// <summary>
    /// centerWheel, coinPS, powerSpinImg and xParticles must be assigned before this runs, since
    /// each is used here without a null check.
    /// </summary>
    void Awake()
    {
        animator = centerWheel.GetComponent<Animator>();
        firstRun = true;
        coinPS.gameObject.SetActive(false);
        powerSpinImg.gameObject.SetActive(false);
        animator.Play("idle");
        xPS = xParticles.GetComponent<ParticleSystem>();
        xParticles.SetActive(false);
    }

    public void StartCenterWheelRotation(string clip)
    {
        // Starts the X particles first, then switches to the clip with no transition time.
        PowerSpinParticle();
        animator.CrossFade(clip, 0.0f);
    }

    public void StopCenterWheelRotation(string clip)
    {
        animator.Play(clip);
    }

    public void CancelTweens()
    {
        LeanTween.cancel(gameS.Result.gameObject);
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        powerSpinImg.gameObject.SetActive(false);
        powerSpinImg.color = new Color(255, 255, 255, 255);
        powerSpinImg.transform.localPosition = new Vector3(5.5f, 50);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        // Result's first two children must carry Image components.
        Image centreDiamond = gameS.Result.GetChild(0).GetComponent<Image>();
        Image centreWin = gameS.Result.GetChild(1).GetComponent<Image>();
        centreDiamond.color = new Color(255, 255, 255, 255);
        centreWin.color = new Color(255, 255, 255, 255);
    }

    public void PowerSpinParticle()
    {
        xParticles.SetActive(true);
        xPS.Play();
    }

    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeOnReset()
    {
        // Runs only when the player has a bonus, and starts the pulse only when the last recorded
        // spin had power mode on.
        if (GameController.Instance.playerBonus)
        {
            coinPS.gameObject.SetActive(false);
            if (prevSpinMode)
            {
                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                LeanTween.cancel(gameS.Result.gameObject);
                powerSpinImg.color = new Color(255, 255, 255, 0);
                // The image starts transparent and fades to opaque over one second, ping-ponging
                // for int.MaxValue loops, so it pulses until a cancel.
                LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1.0f, 1.0f).setLoopPingPong(int.MaxValue);
                powerSpinImg.transform.localPosition = new Vector3(5.5f, 50);
                powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
                if (GameController.Instance.playerBonus)
                {
                    gameS.Result.localPosition = new Vector3(5.5f, 50);
                }
                else
                {
                    gameS.Result.localPosition = new Vector3(5.5f, 50);
                }
                gameS.Result.localScale = new Vector3(1, 1, 1);
                // Result scales between 1 and 0 on the same looping ping-pong.
                LeanTween.scale(gameS.Result.gameObject, new Vector3(0, 0, 0), 1.0f).setLoopPingPong(int.MaxValue);
            }
        }
    }

    public void ShowPowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.color = new Color32(255, 255, 255, 255);
        if (powerSpinMode)
        {
            // Values 0 and 1 both pick the first sprite and any higher value n picks
            // bonusSprites[n - 1]; for example 3 picks bonusSprites[2]. The sprite list must hold
            // at least that many entries.
            powerSpinImg.sprite = powerValSprite.bonusSprites[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite.bonusSprites[0];
        }
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        powerSpinImg.color = new Color(255, 255, 255, 255);
        LeanTween.scale(gameS.Result.gameObject, new Vector3(1, 1, 1), 0.1f);
        // The image is hidden, moved to y 50 over 0.1 seconds, and shown at the end only when the
        // player has a bonus.
        powerSpinImg.gameObject.SetActive(false);
        LeanTween.moveLocalY(powerSpinImg.gameObject, 50.0f, 0.1f).setOnComplete(() =>
        {
            // Shows the image only when the player has a bonus, matching the check below.
            powerSpinImg.gameObject.SetActive(GameController.Instance.playerBonus);
        });
        LeanTween.alpha(powerSpinImg.gameObject, 1.0f, 0.1f);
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
        // Stored so that ShowPowerModeOnReset can replay the pulse for this spin's mode.
        prevSpinMode = powerSpinMode;
        prevSpinValue = powerSpinValue;
        LeanTween.cancel(powerSpinImg.rectTransform);
        LeanTween.cancel(gameS.Result.gameObject);
        if (powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite.bonusSprites[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
            // Every branch puts Result at (2.5, 50), so its position does not depend on mode or
            // bonus.
            gameS.Result.localPosition = new Vector3(2.5f, 50);
        }
        else
        {
            powerSpinImg.sprite = powerValSprite.bonusSprites[0];
            gameS.Result.localPosition = new Vector3(2.5f, 50);
        }
        if (GameController.Instance.playerBonus)
        {
            powerSpinImg.gameObject.SetActive(true);
            gameS.Result.localPosition = new Vector3(2.5f, 50);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            gameS.Result.localPosition = new Vector3(2.5f, 50);
        }
        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.color = new Color(255, 255, 255, 255);
        // Over 0.3 seconds the image shrinks to 0.4 scale and moves to (5.5, -16).
        LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.4f, 0.4f, 0.4f), 0.3f);
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(5.5f, -16, 0), 0.3f);
    }

    void OnDestroy()
    {
        // Also destroys the coin particle object; the null check skips a coinPS that is unassigned
        // or already destroyed.
        if (coinPS != null)
            Destroy(coinPS.gameObject);
    }
}

}
