using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    /// <summary>
    /// Shows the previous round's winning horse.
    /// </summary>
    public class PrevSpinPanel : MonoBehaviour
    {
        public Text horseTxt;
        public Image horseImg;

        public void UpdateMsg(HorseData winner)
        {
            horseTxt.text = winner.horseName;
            horseImg.sprite = winner.horseSprite;
        }
    }
}
