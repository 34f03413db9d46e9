using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LC12
{
    /// <summary>
    /// A chip in the LC12 chip tray (GameLC12.selectedChip); a click makes it the chip bets use.
    /// The chips are siblings, and only the selected one shows its highlight image.
    /// </summary>
    public class BetChip_LC : MonoBehaviour, IPointerClickHandler
    {
        GameLC12 gameS { get { return GetComponentInParent<GameLC12>(); } }

        public bool selected;
        public int chips;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip();
            }
        }

        public void SelectChip()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            foreach (GameObject chip in gameS.selectedChip)
            {
                chip.GetComponent<BetChip_LC>().selected = false;
                chip.GetComponent<Image>().enabled = false;
            }
            GetComponent<Image>().enabled = true;
            selected = true;
            gameS.curChip = chips;
        }
    }
}
