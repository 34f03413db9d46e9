using UnityEngine;

namespace HR1
{
    /// <summary>
    /// One horse on the track, showing the HorseData GameTez gives it.
    /// </summary>
    public class Horse : MonoBehaviour
    {
        public HorseData horseData;
    }
}
