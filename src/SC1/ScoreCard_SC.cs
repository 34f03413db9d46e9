using System;
using System.Collections.Generic;
using UnityEngine;
using GameUtil;

namespace SC1
{
    /// <summary>
    /// Shows the last results of the 16-card wheel (codes are rank digit, then suit digit).
    /// </summary>
    public class ScoreCard_SC : MonoBehaviour
    {
        public void Reset()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ShowSpinHistory(Dictionary<int, SpinHistory> history)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
