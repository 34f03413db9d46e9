using UnityEngine;

namespace TC1
{
    /// <summary>
    /// Stands in for the missing TC1 row/column group-bet button.
    /// </summary>
    public class GroupBtnScript : MonoBehaviour
    {
        public static void RefreshInfoUI()
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }
    }
}
