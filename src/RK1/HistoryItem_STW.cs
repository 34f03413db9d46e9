using UnityEngine;
using UnityEngine.UI;

namespace RK1
{
   public class HistoryItem_STW : MonoBehaviour
    {
        public Text sNoTxt, gameIDTxt, playTxt, winTxt;     
        /// <summary>
        /// Fills one row; sNo is the 1-based row number the caller passes, not a field of the
        /// history entry.
        /// </summary>
        public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy)
        {
            sNoTxt.text = sNo.ToString();
            gameIDTxt.text = gameHistroy.gameId;
            playTxt.text = gameHistroy.playedChips.ToString();
            winTxt.text = gameHistroy.winChips.ToString();
        }    
    }
}
