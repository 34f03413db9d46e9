using UnityEngine;
using UnityEngine.UI;

namespace RK1
{
    /// <summary>
    /// Drives the outer wheel, result highlight, bonus badge, result text, frame animation and
    /// particles for one spin.
    /// </summary>
    public class WheelController_RK : MonoBehaviour
    {
        public enum BonusType
        {
            NO_BONUS,
            BONUS_1,
            BONUS_2
        }

        public BonusType bonusType;
        [Space()]
        public GameObject centerWheel;
        public GameObject bonusAnim;
        [Space()]

        public BonusSprites bonusValSprite;

        [Space()]
        public Image bonusValueImg;
        public Text resultTxt;

        #region Wheels
        [Space()]
        [Header("Wheels")]
        public Wheel_RK outerWheel;

        #endregion

        #region Highlight
        [Header("Highlights")]
        public Highlight_RK highlight;

        #endregion       
        [Space()]
        public GameObject frame;
        public Sprite defaultFrame;
        bool prevBonusSpin;

        
        /// <summary>
        /// Looked up on every access; a GameRK must be on this object or an ancestor.
        /// </summary>
        GameRK gameS { get { return gameObject.GetComponentInParent<GameRK>(); } }

        public GameObject xParticles;
        public ParticleSystem coinPS;
        public ParticleSystem xPS { get; set; }




        #region public methods

        public void Reset()
        {
            outerWheel.Reset();
            highlight.ResetResult();
            ResetWheelComponents();
        }

        /// <summary>
        /// Each call adds another subscription on top of the one made in Awake, so pair it with
        /// RemoveListeners or the handler runs more than once per spin.
        /// </summary>
        internal void AddListeners()
        {
            outerWheel.OnSpinComplete += OnSpinCompleteOuter;
        }

        internal void RemoveListeners()
        {
            outerWheel.OnSpinComplete -= OnSpinCompleteOuter;
        }

        #endregion
        #region private methods

        void Awake()
        {
            // Dropping any earlier subscribers first leaves exactly one OnSpinCompleteOuter after
            // Awake.
            outerWheel.OnSpinComplete = null;
            outerWheel.OnSpinComplete += OnSpinCompleteOuter;
            ResetWheelComponents();
            coinPS.gameObject.SetActive(false);
            centerWheel.GetComponent<Animator>().Play("Idle");
            frame.GetComponent<Animator>().enabled = false;
            frame.GetComponent<Image>().sprite = defaultFrame;
            // Cached here; PowerSpinParticle reactivates the object and plays this system.
            xPS = xParticles.GetComponent<ParticleSystem>();
            xParticles.SetActive(false);
        }



        public void ThrowCoins()
        {
            // Awake leaves coinPS inactive, so it must be activated before Play.
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            gameS.PlayMusic(GameUtil.Music.COIN_ANIMATION);
        }

        /// <summary>
        /// The Animator stays disabled between highlights; it is re-enabled before the crossfade
        /// restarts the frame animation.
        /// </summary>
        public void PlayHighlightAnim()
        {
            frame.GetComponent<Animator>().enabled = true;
            frame.GetComponent<Animator>().speed = 1;
            frame.GetComponent<Animator>().CrossFade("WheelFrame", 0f);
        }
        public void StopHighlightAnim()
        {
            frame.GetComponent<Animator>().speed = 1;
            frame.GetComponent<Animator>().enabled = false;
            // A disabled Animator keeps its last frame, so the default sprite is put back by hand.
            frame.GetComponent<Image>().sprite = defaultFrame;
        }

        public void PowerSpinParticle()
        {
            xParticles.SetActive(true);
            xPS.Play();

        }
        #endregion

        #region before after spin wheel

        /// <summary>
        /// Snaps the wheel to winNum without raising OnSpinComplete, so no round-end logic runs.
        /// </summary>
        internal void SetWinPos(string winNum)
        {
            ResetWheelComponents();
            outerWheel.StartRotationImmediate(winNum);
        }

        /// <summary>
        /// bonusV is a 1-based index into the bonus sprites, used only when bonusS and the player
        /// bonus are both set. prevBonusSpin is kept for ShowBonusOnReset.
        /// </summary>
        internal void StartSpin(string winNum, bool bonusS, int bonusV)
        {
            ResetWheelComponents();
            gameS.audioManager.StartWheelSpin();
            prevBonusSpin = bonusS;
            outerWheel.StartRotation(winNum);
            PowerSpinParticle();
            if (gameS.playerBonus)
            {
                CentreWheelAnim(bonusType);
                if (bonusS)
                {
                    bonusValueImg.sprite = bonusValSprite.bonusSprites[bonusV - 1];
                }
                else
                    bonusValueImg.sprite = bonusValSprite.bonusSprites[0];
            }
            // The text is set now but shown only when ShowBonusAfterSpin runs at spin end.
            resultTxt.gameObject.SetActive(false);
            resultTxt.text = winNum;
        }

        private void CentreWheelAnim(BonusType bonusT)
        {
            bonusType = bonusT;
            if (bonusT == BonusType.NO_BONUS)
            {
                centerWheel.GetComponent<Animator>().Play("CentreIdle");
                bonusAnim.GetComponent<Animator>().Play("idle");
            }
            else
            {
                centerWheel.GetComponent<Animator>().Play("CentreSpin");
                bonusAnim.GetComponent<Animator>().Play("faceTrans");
            }

        }

        /// <summary>
        /// Tweens are cancelled first so a running tween cannot overwrite the positions and scales
        /// restored below.
        /// </summary>
        public void ResetWheelComponents()
        {
            highlight.ResetResult();
            LeanTween.cancel(bonusValueImg.gameObject);
            LeanTween.cancel(resultTxt.gameObject);
            bonusValueImg.color = new Color(255f, 255f, 255f, 255f);
            bonusValueImg.transform.localPosition = new Vector3(10f, 0f, 0f);
            bonusValueImg.transform.localScale = new Vector3(1f, 1f, 1f);
            bonusValueImg.gameObject.SetActive(false);
            resultTxt.transform.localPosition = Vector3.zero;
            resultTxt.transform.localScale = new Vector3(1f, 1f, 1f);
            resultTxt.gameObject.SetActive(false);
            resultTxt.text = string.Empty;
        }

        public void ShowBonusBeforeSpin()
        {
        }

        /// <summary>
        /// BONUS_2 lifts the result text 10 units; the badge shows only when the player bonus is
        /// on.
        /// </summary>
        public void ShowBonusAfterSpin()
        {
            switch (bonusType)
            {
                case BonusType.BONUS_1:
                    bonusValueImg.gameObject.SetActive(gameS.playerBonus);
                    resultTxt.transform.localPosition = Vector3.zero;
                    break;
                case BonusType.BONUS_2:
                    bonusValueImg.gameObject.SetActive(gameS.playerBonus);
                    resultTxt.transform.localPosition = new Vector3(0f, 10f, 0f);
                    break;
                case BonusType.NO_BONUS:
                    bonusValueImg.gameObject.SetActive(false);
                    resultTxt.transform.localPosition = Vector3.zero;
                    break;

            }
            resultTxt.gameObject.SetActive(true);
        }
        /// <summary>
        /// Called from WheelCentre_RK.OnAnimComplete. Earlier tweens are cancelled so a repeat call
        /// starts from the current state; BONUS_2 halves the badge and moves it to (10, -35) over
        /// 0.3 s.
        /// </summary>
        public void ShowBonusOnSpin()
        {
            if (gameS.playerBonus)
            {
                LeanTween.cancel(bonusValueImg.GetComponent<RectTransform>());
                LeanTween.cancel(resultTxt.gameObject);
                bonusValueImg.gameObject.SetActive(true);
                switch (bonusType)
                {
                    case BonusType.BONUS_1:
                        break;
                    case BonusType.BONUS_2:
                        LeanTween.scale(bonusValueImg.GetComponent<RectTransform>(), new Vector3(.5f, .5f, .5f), 0.3f);
                        LeanTween.moveLocal(bonusValueImg.gameObject, new Vector3(10f, -35f, 0f), 0.3f);
                        break;
                    case BonusType.NO_BONUS:
                        
                        break;

                }
            }
            else
            {
                bonusValueImg.gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// Acts only when the previous spin had a bonus; the badge returns to its resting place
        /// with zero alpha.
        /// </summary>
        public void ShowBonusOnReset()
        {
            switch (bonusType)
            {
                case BonusType.NO_BONUS:
                    break;

                case BonusType.BONUS_1:
                case BonusType.BONUS_2:
                    if (prevBonusSpin)
                    {
                        bonusValueImg.gameObject.SetActive(gameS.playerBonus);
                        bonusValueImg.transform.localPosition = new Vector3(10f, 0f, 0f);
                        resultTxt.transform.localPosition = new Vector3(0f, 0f, 0f);
                        bonusValueImg.color = new Color(255f, 255f, 255f, 0f);
                        bonusValueImg.transform.localScale = new Vector3(1f, 1f, 1f);
                        LeanTween.cancel(bonusValueImg.GetComponent<RectTransform>());
                        LeanTween.cancel(resultTxt.gameObject);
                    }
                    break;
            }
        }

        /// <summary>
        /// Order: highlight the number, notify the game, reveal badge and result, then stop the
        /// spin sound.
        /// </summary>
        public void OnSpinCompleteOuter(string winNumber)
        {
            highlight.ShowResult(0, winNumber);
            gameS.SpinComplete();
            ShowBonusAfterSpin();
            gameS.audioManager.StopWheelSpin();
        }

        #endregion
    }
}
