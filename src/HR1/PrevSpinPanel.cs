using System;
using UnityEngine;

namespace HR1
{
    /// <summary>
    /// Shows the previous round's winning horse.
    /// </summary>
    public class PrevSpinPanel : MonoBehaviour
    {
        public void UpdateMsg(HorseData winner)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
