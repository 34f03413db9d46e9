using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace SC1
{
    /// <summary>
    /// A row or column group button of GameSC: one bet over the seats named in ConnectButtons;
    /// it lists itself in GameSC.grpBetButtons. A row is one suit over every rank (tab = the suit
    /// digit), a column one rank over the four suits (tab = the rank digit). A left click puts the
    /// selected chip on each of its seats through GameSC.SendBetArrayRequest, which spreads the group
    /// into the seats' own bets; a right click takes the last group chip back through
    /// GameSC.SendUndoGroupBetRequest.
    /// </summary>
    public class GroupBtn_SC : MonoBehaviour, IPointerClickHandler
    {
        public string[] ConnectButtons;
        public bool row;
        public int tab;
        public GameObject valueChipG { get; set; }
        public int GroupbetCount;
        public List<int> chipValueHistory = new List<int>();
        /// <summary>
        /// One counter a seat, indexed by the seat's rank digit in a row and by its suit digit in a column.
        /// </summary>
        public int[] childBetValue;

        GameSC gameS
        {
            get { return GetComponentInParent<GameSC>(); }
        }

        /// <summary>
        /// Runs after InitGame has cleared GameSC.grpBetButtons, as GroupBtnLCT registers in Start.
        /// </summary>
        void Start()
        {
            childBetValue = new int[ConnectButtons.Length];
            GroupbetCount = 0;
            chipValueHistory.Clear();
            GameSC.grpBetButtons.Add(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                gameS.PlayMusic(Music.BUTTON);
                gameS.EnableGameButtons(ButtonType.REPEAT, false);
                gameS.SendBetArrayRequest(2, row, tab, name, gameS.OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right && chipValueHistory.Count > 0)
            {
                gameS.PlayMusic(Music.UNDO);
                int chip = chipValueHistory[chipValueHistory.Count - 1];
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
                GroupbetCount--;
                gameS.SendUndoGroupBetRequest(ConnectButtons.Where(s => gameS.seatBetDict.ContainsKey(s) && gameS.seatBetDict[s] >= chip).ToDictionary(s => s, s => chip));
            }
        }

        /// <summary>
        /// Shows the chips this group has put on each of its seats, while every seat still holds a bet;
        /// otherwise the label is blank.
        /// </summary>
        public void UpdateTotalAmount()
        {
            int total = 0;
            bool allSeats = GroupbetCount > 0;
            foreach (string seat in ConnectButtons)
            {
                int chips;
                if (!gameS.seatBetDict.TryGetValue(seat, out chips) || chips <= 0)
                    allSeats = false;
            }
            if (allSeats)
            {
                foreach (int chip in chipValueHistory)
                    total += chip;
            }
            ValueUpdates(total, true);
        }

        public void ValueUpdates(int chipTotal, bool undo)
        {
            if (!valueChipG)
                return;
            valueChipG.GetComponent<Image>().enabled = chipTotal > 0;
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chipTotal > 0 ? chipTotal.ToString() : string.Empty;
        }

        /// <summary>
        /// Blanks an idle "Play" label once betting has stopped.
        /// </summary>
        public void ClearPlay(bool enable)
        {
            Text label = valueChipG.transform.GetChild(0).GetComponent<Text>();
            if (enable && label.text == "Play")
            {
                label.text = string.Empty;
            }
        }

        /// <summary>
        /// GameSC.Clear: the counters and chip history go, and so does the shown total.
        /// </summary>
        public void clearV()
        {
            for (int j = 0; j < childBetValue.Length; j++)
            {
                childBetValue[j] = 0;
            }
            chipValueHistory.Clear();
            GroupbetCount = 0;
            ValueUpdates(0, true);
        }

        void OnDestroy()
        {
            GameSC.grpBetButtons.Remove(this);
        }
    }
}
