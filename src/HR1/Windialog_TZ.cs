using UnityEngine;
using UnityEngine.UI;
using GameUtil;

namespace HR1
{
    /// <summary>
    /// The result popup of GameTez: the winning horse, the bonus and the win.
    /// </summary>
    public class Windialog_TZ : MonoBehaviour
    {
        public Text winTxt;
        public Text winSingleTxt;
        public Text bonusTxt;
        public Text horseTxt;
        public Image horseImg;

        /// <summary>
        /// Shown after every race, a zero win too. Opens at scale zero; 1 s later it grows to 1.1
        /// in 0.65 s, settles to 1, then closes after 3 s. A bonus of 1 shows no bonus text.
        /// </summary>
        public void SetWinData(float totalWin, int bonusValue, TotalWinAmount winTotal, HorseData winner)
        {
            gameObject.SetActive(true);
            transform.localScale = new Vector3(0, 0, 0);
            winTxt.text = totalWin.ToString();
            winSingleTxt.text = winTotal.singleWin.ToString();
            bonusTxt.text = bonusValue > 1 ? bonusValue + "X" : string.Empty;
            horseTxt.text = winner.horseName;
            horseImg.sprite = winner.horseSprite;
            Invoke("ShowPanel", 1);
        }

        void ShowPanel()
        {
            LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.65f).setOnComplete(() => {
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
                Invoke("DisablePanel", 3f);
            });
        }

        public void DisablePanel()
        {
            LeanTween.scale(gameObject, new Vector3(0f, 0f, 0f), 0.5f).setOnComplete(() => {
                gameObject.SetActive(false);
            });
        }
    }
}
