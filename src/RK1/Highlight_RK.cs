using UnityEngine;
using UnityEngine.UI;

namespace RK1
{
    public class Highlight_RK : MonoBehaviour
    {
        public GameObject highlightFrame;
        public GameObject HighLightBG;
        public Image iconImg;
        public Sprite[] numbers;


        public void ResetResult()
        {
            gameObject.SetActive(false);
            highlightFrame.SetActive(false);
        }

        /// <summary>
        /// winNum is a 1-based number string: "3" shows numbers[2]; a non-numeric string throws in
        /// int.Parse.
        /// </summary>
        internal void ShowResult(int wheelIndex, string winNum)
        {
            gameObject.SetActive(true);
            iconImg.sprite = numbers[int.Parse(winNum) - 1];
            highlightFrame.SetActive(true);
        }
    }
}
