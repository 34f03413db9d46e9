using System;
using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    /// <summary>
    /// The countdown text of GameTez.
    /// </summary>
    public class Timer_TZ : MonoBehaviour
    {
        public Text timerText;

        public void UpdateTimer(string text, bool hide)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
