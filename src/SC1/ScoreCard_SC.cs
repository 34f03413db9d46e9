using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;

namespace SC1
{
    /// <summary>
    /// Shows the last results of the card wheel (codes are rank digit, then suit digit), newest
    /// first: in each slot the card's name (child 0) and its draw time (child 1), with the card's
    /// picture when one of that name is given. The rank names are the board's: A, J, Q, K for 16 cards.
    /// </summary>
    public class ScoreCard_SC : MonoBehaviour
    {
        public Transform[] gamehistoryObjs;
        public string[] rankNames = { "A", "J", "Q", "K" };
        public string[] suitNames = { "H", "S", "D", "C" };
        public Sprite[] cards;

        public void Reset()
        {
            foreach (Transform t in gamehistoryObjs)
            {
                t.GetChild(0).GetComponent<Text>().text = string.Empty;
                t.GetChild(1).GetComponent<Text>().text = string.Empty;
            }
        }

        /// <summary>
        /// Keys run from 0 in the server's order; slots past the history stay as they are.
        /// </summary>
        public void ShowSpinHistory(Dictionary<int, SpinHistory> history)
        {
            for (int i = 0; i < gamehistoryObjs.Length && history.ContainsKey(i); i++)
            {
                string card = CardName(history[i].luckyNo);
                gamehistoryObjs[i].GetChild(0).GetComponent<Text>().text = card;
                gamehistoryObjs[i].GetChild(1).GetComponent<Text>().text = history[i].drawTime;
                foreach (Sprite sp in cards)
                {
                    if (sp.name == card)
                    {
                        gamehistoryObjs[i].GetComponent<Image>().sprite = sp;
                    }
                }
            }
        }

        /// <summary>
        /// "21" is the third rank of spades: QS here.
        /// </summary>
        string CardName(string code)
        {
            return rankNames[int.Parse(code.Substring(0, 1))] + suitNames[int.Parse(code.Substring(1, 1))];
        }
    }
}
