using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The TC1 score card: 18 history slots (0-5 the full number with its draw time, 6-11 the last
    /// two digits, 12-17 the last digit). Each slot is a number text; the first six also have a
    /// time text.
    /// </summary>
    public class ScoreCard_TC : MonoBehaviour
    {
        public Text[] gamePlayHis;
        public Text[] spinTime;

        /// <summary>
        /// A blank time leaves the slot's time text as it was.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string text, string drawTime)
        {
            gamePlayHis[index].text = text;
            if (drawTime != null && drawTime.Trim().Length != 0)
            {
                spinTime[index].text = drawTime;
            }
        }
    }
}
