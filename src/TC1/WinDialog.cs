/*
 * Popup showing the amounts won: SetWinData writes only the text fields the current game type
 * uses, and the dialog is shown or hidden by toggling its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    public class WinDialog : MonoBehaviour
    {
        public Text winTxt;
        public Text winSingleTxt;
        public Text winDoubleTxt;
        public Text winTripleTxt;

        /// <summary>
        /// TC1 fills all four texts, DC1 all but triple, STW1 only single, JJ1 and SC1 only the
        /// total; any other game type changes nothing, and fields not written keep their previous
        /// text.
        /// </summary>
        public void SetWinData(string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    winTxt.text = winChips;
                    winSingleTxt.text = singleWinChips;
                    winDoubleTxt.text = doubleWinChips;
                    winTripleTxt.text = tripleWinChips;
                    break;
                case UIManager.GameType.DC1:
                    winTxt.text = winChips;
                    winSingleTxt.text = singleWinChips;
                    winDoubleTxt.text = doubleWinChips;
                    break;
                case UIManager.GameType.STW1:
                    winSingleTxt.text = singleWinChips;
                    break;
                case UIManager.GameType.JJ1:
                    winTxt.text = winChips;
                    break;
                case UIManager.GameType.SC1:
                    winTxt.text = winChips;
                    break;
            }

        }

        /// <summary>
        /// Scale is set back to 1 after hiding, so a scale changed while shown does not carry into
        /// the next showing.
        /// </summary>
        public void DisableDia()
        {
            gameObject.SetActive(false);
            Resize();
        }

        public void EnableDialog(bool enable)
        {
            gameObject.SetActive(enable);
        }

        public void Resize()
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1, 1.0f);
        }
    }

}
