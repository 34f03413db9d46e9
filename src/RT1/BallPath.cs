/*
 * Holds one inspector-assigned integer array, availablePoints, and defines no methods.
 */
using UnityEngine;

namespace RT1 {
    public class BallPath : MonoBehaviour {
        public int[] availablePoints;

    }
}
