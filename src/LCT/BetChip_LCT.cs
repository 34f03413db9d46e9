using UnityEngine;

namespace LCT
{
    /// <summary>
    /// A chip in the LCT chip tray; its Image gives the group button its chip sprite. Declared with
    /// the members its callers use; the game's own issue gives it behaviour.
    /// </summary>
    public class BetChip_LCT : MonoBehaviour
    {
        public int chipValue;
    }
}
