using UnityEngine;
namespace GameUtil
{
    /// <summary>
    /// Win totals per category for a round. Any total not assigned stays 0.
    /// </summary>
    [System.Serializable]
    public class TotalWinAmount
    {
        public float singleWin;
        public float doubleWin;
        public float tripleWin;
        public float andarWin;
        public float baharWin;
    }
}
