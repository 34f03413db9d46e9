using System;
using UnityEngine;
using GameUtil;

namespace HR1
{
    /// <summary>
    /// The result popup of GameTez: the winning horse, the bonus and the win.
    /// </summary>
    public class Windialog_TZ : MonoBehaviour
    {
        public void DisablePanel()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void SetWinData(float totalWin, int bonusValue, TotalWinAmount winTotal, HorseData winner)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
