using System;
using UnityEngine;

namespace ABC2
{
    /// <summary>
    /// GameAB's own info panel, on its infoPanel object.
    /// </summary>
    public class InfoPanelAB : MonoBehaviour
    {
        public void OnCloseInfoDialog()
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }

        public void GHClicked(string id)
        {
            throw new NotImplementedException("Game ABC2 (\"ANDAR BAHAR CLASSIC TIMER\", room ABSS1) plays its rounds from the start");
        }
    }
}
