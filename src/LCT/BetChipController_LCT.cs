using UnityEngine;

namespace LCT
{
    /// <summary>
    /// The chip tray of the LCT table (GameLCT.betChipsController): the selected chip and the chips
    /// in ascending order. Declared with the members its callers use; the game's own issue gives
    /// it behaviour.
    /// </summary>
    public class BetChipController_LCT : MonoBehaviour
    {
        public BetChip_LCT[] betChips;
        public int curSelectedChip;
    }
}
