using System.Collections.Generic;
using UnityEngine;

namespace LC12
{
    /// <summary>
    /// One seat of the LC12 table, named by its seat. Declared with the members its callers use;
    /// the game's own issue gives it behaviour.
    /// </summary>
    public class ButtonLC12 : MonoBehaviour
    {
        public LinkedList<int> betHistory { get; set; }
        public int groupBetCount;
    }
}
