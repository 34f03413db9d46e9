using UnityEngine;

namespace LCT
{
    /// <summary>
    /// The chip tray of the LCT table (GameLCT.betChipsController): curSelectedChip is the chip
    /// every bet uses, and betChips are in ascending order, as GroupBtnLCT picks a chip sprite by
    /// the last chip not above an amount.
    /// </summary>
    public class BetChipController_LCT : MonoBehaviour
    {
        public BetChip_LCT[] betChips;

        [Space]
        public int curSelectedChip;

        /// <summary>
        /// index must be within betChips, or the array access throws.
        /// </summary>
        public void SelectChip(int index)
        {
            betChips[index].SelectChip();
        }

        public void ResetChips()
        {
            foreach (BetChip_LCT item in betChips)
            {
                item.ResetChip();
            }
        }
    }
}
