using UnityEngine;
using UnityEngine.UI;

namespace LC12
{
    public class HistoryItem_LC : MonoBehaviour
    {

        public Text sNoTxt, gameIDTxt, playTxt, winTxt;
        public Transform resultImg;

        public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy, Sprite result)
        {
            sNoTxt.text = sNo.ToString();
            gameIDTxt.text = gameHistroy.gameId;
            playTxt.text = gameHistroy.playedChips.ToString();
            winTxt.text = gameHistroy.winChips.ToString();

            resultImg.GetChild(0).GetComponent<Image>().sprite = result;
			// An empty lucky number stays empty. Otherwise int.Parse drops leading zeros, so "07"
			// becomes "7". Non-numeric text throws FormatException.
			string luckNum = gameHistroy.luckyNo==string.Empty?string.Empty:int.Parse(gameHistroy.luckyNo).ToString();
			// A bonus value of 1 shows "-N"; other values show as a multiplier, so 3 gives "7
			// -3X".
			if (gameHistroy.bonusSpinVal == 1) {
				resultImg.GetChild (1).GetComponent<Text> ().text = luckNum+" -N";
			}else
				resultImg.GetChild(1).GetComponent<Text>().text = luckNum + " -" + gameHistroy.bonusSpinVal + "X";


        }
    }
}
