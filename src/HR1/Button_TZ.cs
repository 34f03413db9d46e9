using System;
using UnityEngine;

namespace HR1
{
    /// <summary>
    /// One horse seat of GameTez, named by its seat; InitButton lists it in GameTez.betButtons.
    /// </summary>
    public class Button_TZ : MonoBehaviour
    {
        public string seat;

        public void Reset()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void InitButton()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void DisableInputField()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void ValueUpdates(int chipTotal, bool undo)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void OnUndo(int netChips)
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }

        public void Clear()
        {
            throw new NotImplementedException("Game HR1 (\"HORSE RACE TIMER\", room HR1) plays its rounds from the start");
        }
    }
}
