using UnityEngine;

namespace RK1
{
    /// <summary>
    /// Holds only a count set in the Inspector; this class has no behaviour.
    /// </summary>
    public class RandomButton_RK : MonoBehaviour
    {
        public int totalButtons;
    }
}
