using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// Marks the wheel's result: cleared before each spin, shown with the win amount after it.
    /// </summary>
    public class Highlight_SC : MonoBehaviour
    {
        public GameObject highlightFrame;
        public Text winAmountTxt;

        public void ResetResult()
        {
            gameObject.SetActive(false);
            highlightFrame.SetActive(false);
            winAmountTxt.text = string.Empty;
        }

        /// <summary>
        /// wheelIndex names the wheel the frame marks (the card wheel is the only one); a win of 0 shows
        /// the frame without an amount.
        /// </summary>
        public void ShowResult(int wheelIndex, float totalWinAmount)
        {
            gameObject.SetActive(true);
            highlightFrame.SetActive(true);
            winAmountTxt.text = totalWinAmount > 0 ? totalWinAmount.ToString() : string.Empty;
        }
    }
}
