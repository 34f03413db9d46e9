using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// Shows the status message GameSC.UpdateStatusMsg writes; EnablePanel runs as its coroutine.
    /// </summary>
    public class InstructionPanel_SC : MonoBehaviour
    {
        public Text msgTxt;

        public IEnumerator EnablePanel()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
