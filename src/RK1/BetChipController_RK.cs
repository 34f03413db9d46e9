using UnityEngine;

namespace RK1
{
    /// <summary>
    /// The chip tray of the RK1 table: curSelectedChip is the chip every bet uses, and only one
    /// chip is selected at a time.
    /// </summary>
    public class BetChipController_RK : MonoBehaviour
    {
        public BetChip_RK[] betChips;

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
            foreach (BetChip_RK item in betChips)
            {
                item.ResetChip();
            }
        }
    }
}
