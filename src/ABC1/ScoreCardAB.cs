/*
 * Holds inspector-assigned transforms for game play history and has no behaviour.
 */
namespace ABC1
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ScoreCardAB : MonoBehaviour
    {
        public Transform[] gamePlayHis;
    }
}
