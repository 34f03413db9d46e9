using System;
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// GameSC's own info panel: history, claims and cancels.
    /// </summary>
    public class InfoPanel_SC : MonoBehaviour
    {
        public GameObject gameHistoryCont;

        public void EnablePanel(bool enable)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void OnHistoryClicked(bool useData)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
