using System;
using UnityEngine;

namespace HR1
{
    /// <summary>
    /// The race track of GameTez: counts down, runs the race to the winning horse, then calls
    /// GameTez.SpinComplete.
    /// </summary>
    public class TrackController : MonoBehaviour
    {
        public GameObject resultObj;
        public Horse[] horses;

        public void Reset()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void StartRace(string winNum)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void StartCountDown()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
