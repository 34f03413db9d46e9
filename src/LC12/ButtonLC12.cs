using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace LC12
{
    /// <summary>
    /// One seat of the LC12 table, named by its seat ("01" to "12"). A left click puts the selected
    /// chip on it, a right click takes the last chip back. It joins GameLC12.betButtons in Start.
    /// </summary>
    public class ButtonLC12 : MonoBehaviour, IPointerClickHandler
    {
        private GameLC12 gameS { get { return GetComponentInParent<GameLC12>(); } }

        [HideInInspector]
        public string seat;
        public Text valueTxt;
        public int chipValue { get; set; }
        public LinkedList<int> betHistory { get; set; }
        public int groupBetCount;
        private int lastBet;

        void Start()
        {
            seat = name;
            betHistory = new LinkedList<int>();
            GameLC12.betButtons.Add(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                gameS.PlayMusic(Music.UNDO);
                if (betHistory.Count > 0)
                {
                    gameS.SendClearSingleBetRequest(betHistory.Last.Value, seat);
                }
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                gameS.PlayMusic(Music.BUTTON);
                gameS.SendBetRequest(seat, gameS.OnError);
            }
        }

        /// <summary>
        /// chip is the seat's new total. betHistory keeps the increments, so a stake built as 10
        /// then 20 holds {10, 10}. Zero or less clears the seat.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            if (chip > 0)
            {
                chipValue = chip;
                valueTxt.text = chip.ToString();
                if (!undo)
                {
                    betHistory.AddLast(chip - lastBet);
                    lastBet = chip;
                }
                gameS.EnablePlayButton(ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(ButtonType.CLEAR, true);
                gameS.EnablePlayButton(ButtonType.BET, true);
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Pops the last increment and shows the remaining total.
        /// </summary>
        public void OnUndo(int chip)
        {
            if (betHistory.Count > 0)
            {
                lastBet -= betHistory.Last.Value;
                betHistory.RemoveLast();
            }
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                gameS.seatBetDict.Remove(seat);
                clear();
            }
        }

        /// <summary>
        /// When time is over, the label is blanked instead of showing "Play".
        /// </summary>
        public void clear(bool timeOver = false)
        {
            chipValue = 0;
            groupBetCount = 0;
            lastBet = 0;
            if (betHistory != null)
            {
                betHistory.Clear();
            }
            valueTxt.text = timeOver ? string.Empty : "Play";
        }

        public void clearPlay(bool enable)
        {
            if (valueTxt.text == "Play" && enable)
            {
                valueTxt.text = string.Empty;
            }
        }

        void OnDestroy()
        {
            GameLC12.betButtons.Remove(this);
        }
    }
}
