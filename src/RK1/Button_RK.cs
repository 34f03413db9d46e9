using System;
using UnityEngine;

namespace RK1
{
    /// <summary>
    /// One seat of the RK1 table, in GameRK.betButtonsList. Declared with the members its callers
    /// use; the game's own issue gives the bodies.
    /// </summary>
    public class Button_RK : MonoBehaviour
    {
        public string seat { get; set; }

        public void Reset() { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void InitButton() { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void ValueUpdates(int chip, bool undo) { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void OnUndo(int netChips) { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void Clear() { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void DisableInputField() { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
    }
}
