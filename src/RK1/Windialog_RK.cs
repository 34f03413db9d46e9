using UnityEngine;
using UnityEngine.UI;

namespace RK1
{
    public class Windialog_RK : MonoBehaviour
    {
        public Text winTxt;
        public Text winSingleTxt;


        /// <summary>
        /// Opens at scale zero; 1 s later it grows to 1.1 in 0.65 s, settles to 1, then closes
        /// after 3 s.
        /// </summary>
        public void SetWinData(float winChips, GameUtil.TotalWinAmount totalWin)
        {
            gameObject.SetActive(true);
            transform.localScale = new Vector3(0, 0, 0);
            winTxt.text = winChips.ToString();
            winSingleTxt.text = totalWin.singleWin.ToString();
            // Invoked by method name, so renaming ShowPanel or DisablePanel breaks this without a
            // compile error.
            Invoke("ShowPanel", 1);
        }

        void ShowPanel()
        {
            LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.65f).setOnComplete(() => {
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
                Invoke("DisablePanel", 3f);
            });
        }

        internal void DisablePanel()
        {
            LeanTween.scale(gameObject, new Vector3(0f, 0f, 0f), 0.5f).setOnComplete(() => {
                gameObject.SetActive(false);
            });
        }
    }
}
