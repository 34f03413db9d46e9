using UnityEngine;

namespace TC1
{
    /// <summary>
    /// Stands in for the missing switch of the triple-number panels ("RightPanel"): its children
    /// "000Pan".."900Pan" hold the seats, "Panel/tab000".."Panel/tab900" the tabs.
    /// </summary>
    public class tripleNumberPanelSwitch : MonoBehaviour
    {
        public enum TabState { NORMAL, BET }

        public Sprite highlightedSprite;
        public Sprite disableSprite;

        public void panSwitcher(int tabIndex)
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public GameObject GetTabById(int firstDigit)
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public void Switch(int tab)
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public void ResetTabs()
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public void Reset()
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }

        public void ChangeTabSprite(int tabNo, TabState state)
        {
            throw new System.NotImplementedException("Game TC1 (\"TRIPLE CHANCE TIMER\", room TC1) plays its rounds from the start");
        }
    }
}
