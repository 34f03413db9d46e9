using System.Collections.Generic;
using UnityEngine;

namespace LCT
{
    /// <summary>
    /// One seat of the LCT table, named by its seat. Declared with the members its callers use;
    /// the game's own issue gives it behaviour.
    /// </summary>
    public class ButtonLCT : MonoBehaviour
    {
        public LinkedList<int> betHistory { get; set; }
        public int groupBetCount;
    }
}
