/*
 * Fills one row of the game history list from a GameUtil.GameHistory record: serial number, game
 * id, chips played and won, the result sprite, and a label that joins the lucky number with either
 * an N marker or the bonus multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LCT
{
    // this script is used to update the game history
    public class HistoryItem_LCT : MonoBehaviour
    {
        public Text sNoTxt;
        public Text gameIDTxt, playTxt, winTxt;
        public Transform resultImg;

        public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy, Sprite result)
        {
            sNoTxt.text = sNo.ToString();
            gameIDTxt.text = gameHistroy.gameId;
            playTxt.text = gameHistroy.playedChips.ToString();
            winTxt.text = gameHistroy.winChips.ToString();
            resultImg.GetChild(0).GetComponent<Image>().sprite = result;
            // Parsing removes leading zeros, so "07" becomes "7". An empty value stays empty, and
            // non-numeric text makes int.Parse throw.
            string luckyNumber = gameHistroy.luckyNo == string.Empty ? string.Empty : int.Parse(gameHistroy.luckyNo).ToString();
            // A value of 1 gives a label like "7 -N"; any other value, such as 3, gives "7 -3X".
            if (gameHistroy.bonusSpinVal == 1)  //to get if it is lucky number or bonus multiplier
            {
                resultImg.GetChild(1).GetComponent<Text>().text = luckyNumber + " -N";
            }
            else
            {
                resultImg.GetChild(1).GetComponent<Text>().text = luckyNumber + " -" + gameHistroy.bonusSpinVal + "X";
            }
        }
    }
}
