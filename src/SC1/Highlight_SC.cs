using System;
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// Marks the wheel's result: cleared before each spin, shown with the win amount after it.
    /// </summary>
    public class Highlight_SC : MonoBehaviour
    {
        public void ResetResult()
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }

        public void ShowResult(int wheelIndex, float totalWinAmount)
        {
            throw new NotImplementedException("Game SC1 (\"16 CARDS TIMER\", room SC1 and JJ2) plays its rounds from the start");
        }
    }
}
