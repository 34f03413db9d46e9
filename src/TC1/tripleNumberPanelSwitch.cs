using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// Switches the ten triple-number panels ("RightPanel"): its children "000Pan".."900Pan" hold
    /// the seats of each hundred, "Panel/tab000".."Panel/tab900" the tabs that open them. One panel
    /// is shown at a time; its index is the game's tripleBetTabIndex.
    /// </summary>
    public class tripleNumberPanelSwitch : MonoBehaviour
    {
        public enum TabState { NORMAL, SELECTED, BET }

        public Sprite highlightedSprite;
        public Sprite disableSprite;

        Game gameS
        {
            get { return GetComponentInParent<Game>(); }
        }

        Tab GetTab(int tabNo)
        {
            return transform.Find("Panel/tab" + (tabNo * 100).ToString("D3")).GetComponent<Tab>();
        }

        /// <summary>
        /// What a tab button does: opens its panel.
        /// </summary>
        public void panSwitcher(int tabIndex)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
            Switch(tabIndex);
        }

        public GameObject GetTabById(int firstDigit)
        {
            return transform.Find((firstDigit * 100).ToString("D3") + "Pan").gameObject;
        }

        /// <summary>
        /// Shows the panel of the tab and hides the others. Tabs holding a bet keep their bet
        /// sprite.
        /// </summary>
        public void Switch(int tab)
        {
            for (int index = 0; index < 10; index++)
            {
                GetTabById(index).SetActive(index == tab);
                Tab t = GetTab(index);
                t.isSelected = index == tab;
                if (t.isSelected)
                    t.GetComponent<Image>().sprite = highlightedSprite;
                else if (!t.isBet)
                    t.GetComponent<Image>().sprite = disableSprite;
            }
            gameS.tripleBetTabIndex = tab;
        }

        /// <summary>
        /// No tab holds a bet any more.
        /// </summary>
        public void ResetTabs()
        {
            for (int index = 0; index < 10; index++)
            {
                Tab t = GetTab(index);
                t.tabState = TabState.NORMAL;
                t.isBet = false;
                t.GetComponent<Image>().sprite = t.isSelected ? highlightedSprite : disableSprite;
            }
        }

        /// <summary>
        /// A new round: no tab holds a bet, and the first panel is open.
        /// </summary>
        public void Reset()
        {
            ResetTabs();
            Switch(0);
        }

        public void ChangeTabSprite(int tabNo, TabState state)
        {
            Tab t = GetTab(tabNo);
            t.isBet = state == TabState.BET;
            t.GetComponent<Image>().sprite = t.isBet || t.isSelected ? highlightedSprite : disableSprite;
        }
    }
}
