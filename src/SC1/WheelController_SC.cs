using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The card wheel of GameSC: spins to the lucky card, then calls GameSC.SpinComplete. The wheel has
    /// one segment per seat, in the order of GameSC.section1Slots, so a code is found by its index
    /// there (as WheelController_RK turns its wheel to a number, with the spin's sound, bonus badge and
    /// coins).
    /// </summary>
    public class WheelController_SC : MonoBehaviour
    {
        public Highlight_SC highlight;
        public Transform wheel;
        public Text bonusTxt;
        public ParticleSystem coinPS;
        [Space]
        public float spinTime = 4f;
        public int turns = 3;

        GameSC gameS { get { return GetComponentInParent<GameSC>(); } }

        public void Reset()
        {
            LeanTween.cancel(wheel.gameObject);
            wheel.eulerAngles = Vector3.zero;
            highlight.ResetResult();
            ResetWheelComponents();
        }

        public void ResetWheelComponents()
        {
            highlight.ResetResult();
            coinPS.gameObject.SetActive(false);
            bonusTxt.gameObject.SetActive(false);
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            gameS.PlayMusic(GameUtil.Music.COIN_ANIMATION);
        }

        /// <summary>
        /// The badge of a bonus round stays up through the spin and goes when betting reopens.
        /// </summary>
        public void ShowBonusOnReset()
        {
            bonusTxt.gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns the wheel a few whole turns plus the way to winNum's segment over spinTime; the end of
        /// the turn completes the spin. A bonus round shows its multiplier while the wheel turns.
        /// </summary>
        public void StartSpin(string winNum, bool bonusSpin, int bonusValue)
        {
            ResetWheelComponents();
            gameS.audioManager.StartWheelSpin();
            if (bonusSpin && gameS.playerBonus)
            {
                bonusTxt.text = bonusValue + "X";
                bonusTxt.gameObject.SetActive(true);
            }
            float to = SegmentAngle(winNum);
            float add = 360f * turns + (wheel.eulerAngles.z - to + 360f) % 360f;
            LeanTween.cancel(wheel.gameObject);
            LeanTween.rotateAroundLocal(wheel.gameObject, Vector3.back, add, spinTime).setOnComplete(() => {
                wheel.eulerAngles = new Vector3(0f, 0f, to);
                gameS.audioManager.StopWheelSpin();
                gameS.SpinComplete();
            });
        }

        /// <summary>
        /// Rests the wheel on a card without a spin (the last result, on init).
        /// </summary>
        public void SetWinPos(string luckyNo)
        {
            wheel.eulerAngles = new Vector3(0f, 0f, SegmentAngle(luckyNo));
        }

        public void RemoveListeners()
        {
            LeanTween.cancel(wheel.gameObject);
        }

        /// <summary>
        /// Segment i of n sits at 360 - i * 360 / n degrees, so with 16 seats code "01" (index 1) is at
        /// 337.5; an unknown code rests at 0.
        /// </summary>
        float SegmentAngle(string code)
        {
            int i = gameS.section1Slots.IndexOf(code);
            return i < 0 ? 0f : (360f - i * 360f / gameS.section1Slots.Count) % 360f;
        }
    }
}
