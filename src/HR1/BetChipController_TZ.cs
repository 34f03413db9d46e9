/*
 * Holds the row of bet chips and the value of the chosen one: a chip writes its chipValue into
 * curSelectedChip when picked, and showHighlight decides whether chipHighlight marks that chip or
 * the chip scales itself up.
 */
using UnityEngine;

namespace HR1
{
    public class BetChipController_TZ : MonoBehaviour
    {
        public BetChip_TZ[] betChips;

        [Space]
        public int curSelectedChip;
        public Transform chipHighlight;
        [Space]
        public bool showHighlight;

        /// <summary>
        /// Matches the highlight's visibility to showHighlight once, at load.
        /// </summary>
        void Awake()
        {
            if (!showHighlight)
            {
                chipHighlight.gameObject.SetActive(false);
            }
            else
            {
                chipHighlight.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// index must lie within betChips.
        /// </summary>
        public void SelectChip(int index)
        {
            betChips[index].SelectChip();
        }

        internal void ResetChips()
        {
            foreach (BetChip_TZ item in betChips)
            {
                item.ResetChip();
            }
        }

        /// <summary>
        /// enable is passed straight through, so true shows each chip's enabled sprite.
        /// </summary>
        internal void DisableChips(bool enable)
        {
            foreach (BetChip_TZ item in betChips)
            {
                item.EnableButton(enable);
            }
        }
    }

}
