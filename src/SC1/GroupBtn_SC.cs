using System;
using System.Collections.Generic;
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// A row or column group button of GameSC: one bet over the seats named in ConnectButtons;
    /// it lists itself in GameSC.grpBetButtons.
    /// </summary>
    public class GroupBtn_SC : MonoBehaviour
    {
        public string[] ConnectButtons;
        public GameObject valueChipG { get; set; }
        public int GroupbetCount;
        public List<int> chipValueHistory = new List<int>();
        public int[] childBetValue;

        public void UpdateTotalAmount()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ValueUpdates(int chipTotal, bool undo)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ClearPlay(bool enable)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void clearV()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
