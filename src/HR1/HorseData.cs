using System;
using UnityEngine;

namespace HR1
{
    /// <summary>
    /// A horse as set in the inspector; lucky number n is GameTez.horselist[n - 1].
    /// </summary>
    [Serializable]
    public class HorseData
    {
        public string horseName;
        public Sprite horseSprite;
    }
}
