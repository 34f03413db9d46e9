/*
 * GameAB's own info panel, on its infoPanel object. Closing hides the panel; a history row click
 * shows that ticket in the history panel's ticket tab, as the shared InfoPanel does with GHClicked.
 */
namespace ABC2
{
    using UnityEngine;
    using Aptitude;

    public class InfoPanelAB : MonoBehaviour
    {
        GameAB gameS
        {
            get
            {
                return GetComponentInParent<GameAB>();
            }
        }

        public void OnCloseInfoDialog()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// id is the ticket id the row carries; a ticket missing from the loaded history shows
        /// nothing.
        /// </summary>
        public void GHClicked(string id)
        {
            foreach (GameUtil.GameHistory gh in GameController.Instance.gameHistory)
            {
                if (gh.ticketId.ToString() == id)
                {
                    gameS.gameHistoryPanel.ticketDataTab.UpdateTicketData(gh);
                }
            }
        }
    }
}
