using UnityEngine;

namespace SC1
{
    /// <summary>
    /// GameSC's own info panel, used when its infoPanelType is UNIQUE (otherwise the shared info panel
    /// of UIManager opens): it shows or hides, and opens on its history view.
    /// </summary>
    public class InfoPanel_SC : MonoBehaviour
    {
        public GameObject gameHistoryCont;

        public void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
        }

        /// <summary>
        /// useData: the view is being refreshed after a claim or a cancel, not opened by a click.
        /// </summary>
        public void OnHistoryClicked(bool useData)
        {
            gameObject.SetActive(true);
            gameHistoryCont.SetActive(true);
        }
    }
}
