using System;
using System.Collections.Generic;
using UnityEngine;
using GameUtil;

namespace HR1
{
    /// <summary>
    /// Shows the last winning horses.
    /// </summary>
    public class ScoreCard_TZ : MonoBehaviour
    {
        public void Reset()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void ShowSpinHistory(Dictionary<int, SpinHistory> history)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
