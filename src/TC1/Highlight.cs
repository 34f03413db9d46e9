using UnityEngine;

namespace TC1
{
    /// <summary>
    /// Stands in for the missing TC1 win highlight: the outer, mid and inner digit highlights and
    /// their frame.
    /// </summary>
    public class Highlight : MonoBehaviour
    {
        public GameObject outerHighlight;
        public GameObject midHighlight;
        public GameObject innerHighlight;
        public GameObject frame;

        public void Reset()
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public void StopHighlightAnim()
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }
    }
}
