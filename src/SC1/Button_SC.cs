using System;
using System.Collections.Generic;
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// One of the seat buttons of GameSC, named by its seat code; InitButton lists it in GameSC.betButtons.
    /// </summary>
    public class Button_SC : MonoBehaviour
    {
        public string seat;
        public GameObject valueChipG { get; set; }
        public int groupBetCount;
        public List<string> parentName = new List<string>();
        public bool lastbetGroup;

        public void DisableInputField()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void Reset()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void InitButton()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ValueUpdates(int chipTotal, bool undo)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void OnUndo(int netChips)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ClearPlay(bool enable)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void Clear()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
