using UnityEngine;
using UnityEngine.UI;
namespace DC1
{
    /// <summary>
    /// Shows the outer, mid and inner win highlights and drives the centre wheel animator between
    /// its win clip, its normal clip and its first-run clip.
    /// </summary>
    public class HighLightDC : MonoBehaviour
    {

        public GameObject outerHighlight;
        public GameObject midHighlight;
        public GameObject innerHighlight;
        public GameObject frame;

        private Animator animator;
        public Sprite frameImage;

        public GameObject HighLightBG;

        GameDC gameS
        {
            get
            {
                return UIManager.Instance.game.GetComponent<GameDC>();
            }
        }
        // Use this for initialization
        void Start()
        {
            // This only lasts until StopHighlightAnim, which points animator at the centre wheel.
            // After that, Reset hides the centre wheel rather than the frame.
            animator = frame.GetComponent<Animator>();

            StopHighlightAnim();
        }

        public void Reset()
        {
            outerHighlight.SetActive(false);
            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            midHighlight.SetActive(false);
            midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            innerHighlight.SetActive(false);
            innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

            frame.SetActive(false);
            gameObject.SetActive(false);
            // The check only matters if Reset runs before Start.
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }
        public void PlayHighlightAnim()
        {
            // Looked up on every call so it follows the wheel the game holds now. Speed is forced
            // to 1 so the clip runs at normal rate.
            animator = gameS.wheel.GetComponent<WheelDC>().centerWheel.GetComponent<Animator>();
            animator.speed = 1;
            // A fade time of 0 jumps straight to the state.
            animator.CrossFade("WinAnim", 0);
            GetComponent<Animator>().CrossFade("HighLightAnim", 0);
        }
        public void StopHighlightAnim()
        {
            animator = gameS.wheel.GetComponent<WheelDC>().centerWheel.GetComponent<Animator>();
            animator.speed = 1;
            // firstRun stays true until the wheel's first StartCenterWheelRotation. Until then the
            // idle clip is "DoubleChance".
            if (!gameS.wheel.GetComponent<WheelDC>().firstRun)
                animator.CrossFade("centreWheelAnim", 0);
            else
                animator.CrossFade("DoubleChance", 0);
        }
    }
}
