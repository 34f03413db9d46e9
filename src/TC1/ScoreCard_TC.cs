using UnityEngine;

namespace TC1
{
    /// <summary>
    /// Stands in for the missing TC1 score card: 18 history slots (0-5 the full number with its
    /// draw time, 6-11 the last two digits, 12-17 the last digit).
    /// </summary>
    public class ScoreCard_TC : MonoBehaviour
    {
        public void UpdateGamePlayHistory(int index, string text, string drawTime)
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }
    }
}
