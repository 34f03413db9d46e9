using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;

namespace HR1
{
    /// <summary>
    /// Shows the last winning horses, newest first: each slot's child 0 holds the horse number and
    /// child 1 the draw time.
    /// </summary>
    public class ScoreCard_TZ : MonoBehaviour
    {
        public Transform[] gamehistoryObjs;

        public void Reset()
        {
            foreach (Transform t in gamehistoryObjs)
            {
                t.GetChild(0).GetComponent<Text>().text = string.Empty;
                t.GetChild(1).GetComponent<Text>().text = string.Empty;
            }
        }

        /// <summary>
        /// Keys run 0..n-1 in the server's order; slots past the history stay as they are. luckyNo
        /// is the 1-based horse number, shown without leading zeros as the info panel does.
        /// </summary>
        public void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistoryDict)
        {
            for (int i = 0; i < gamehistoryObjs.Length && spinHistoryDict.ContainsKey(i); i++)
            {
                gamehistoryObjs[i].GetChild(0).GetComponent<Text>().text = int.Parse(spinHistoryDict[i].luckyNo).ToString();
                gamehistoryObjs[i].GetChild(1).GetComponent<Text>().text = spinHistoryDict[i].drawTime;
            }
        }
    }
}
