using System;
using UnityEngine;

namespace RK1
{
    /// <summary>
    /// The chip tray of the RK1 table: the chip every bet uses. Declared with the members its
    /// callers use; the game's own issue gives the bodies.
    /// </summary>
    public class BetChipController_RK : MonoBehaviour
    {
        public int curSelectedChip;

        public void SelectChip(int index) { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
        public void ResetChips() { throw new NotImplementedException("Game LC12_2 (\"RASHI TIMER\", room STW12_2) plays its rounds from the start"); }
    }
}
