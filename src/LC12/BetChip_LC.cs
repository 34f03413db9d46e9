using UnityEngine;

namespace LC12
{
    /// <summary>
    /// A chip in the LC12 chip tray (GameLC12.selectedChip). Declared with the members its callers
    /// use; the game's own issue gives it behaviour.
    /// </summary>
    public class BetChip_LC : MonoBehaviour
    {
        public int chips;
    }
}
