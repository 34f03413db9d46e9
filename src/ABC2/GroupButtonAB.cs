/*
 * A group-bet button on the betting board. It adds itself to GameAB's static grpBetButtons list,
 * sends a group bet request named after its GameObject on left click, and takes back its whole
 * stake on right click. valueUpdates records each raise of the button's total in betHistory and
 * shows the total on its label. Undo and OnUndo unwind that history, and Clear drops the button
 * from GameAB.groupBetDict, disabling the play buttons once no seat or group bet remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ABC2;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace ABC2
{
    public class GroupButtonAB : MonoBehaviour, IPointerClickHandler
    {
        public enum GroupBetType
        {           
            SINGLE,
            FH,
            SEVEN,
            SH,
            SPADE,
            HEART,
            DIAMOND,
            CLUB,
            RED,
            BLACK
        }
        [Header("Buttons")]
        public string[] connectButtons;
        public GroupBetType _groupBetTypes;
        public int chipValue { get; set; }
        /// <summary>
        /// The total shown by the last forward valueUpdates call; betHistory stores the differences
        /// between successive totals.
        /// </summary>
        int lastBet;
        public string seat;

        GameAB gameS { get { return GetComponentInParent<GameAB>(); } }

        public LinkedList<int> betHistory { get; set; }
        /// <summary>
        /// betHistory is created here, so it is null until Start runs, which OnDestroy checks for.
        /// </summary>
        private void Start()
        {
            GameAB.grpBetButtons.Add(this);
            seat = this.name;
            betHistory = new LinkedList<int>();

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                Undo();
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                ClickButton();
            }
        }

        void ClickButton()
        {
            gameS.SendGroupBetRequest(gameObject.name, gameObject.name, OnError);
        }

        public void Clear()
        {
            gameS.groupBetDict.Remove(this.name);
            chipValue = 0;
            transform.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            // Play buttons are disabled only when neither seat bets nor group bets remain in
            // GameAB's dictionaries.
            if(gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.TAKE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
            }
            betHistory.Clear();
            lastBet = 0;
        }

        /// <summary>
        /// Returns the whole stake: with betHistory holding 10 and 20, 30 goes back to balance and
        /// out of inPlay, and Clear then blanks the label and resets lastBet.
        /// </summary>
        public void Undo()
        {
            int last = 0;
            foreach (var item in betHistory)
            {
                last += item;
            }
            lastBet -= last;
            valueUpdates(last, true);
            Clear();
            gameS.inPlay -= last;
            gameS.balance += last;
            gameS.UpdateBalance(gameS.balance);
            gameS.UpdateInPlayChips(gameS.inPlay);
        }

        /// <summary>
        /// Removes only the last increment, and the label shows the chip value the caller passes;
        /// betHistory must not be empty, since RemoveLast on an empty LinkedList throws
        /// InvalidOperationException.
        /// </summary>
        public void OnUndo(int chip)
        {
            int last = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= last;
            valueUpdates(chip, true);
            if(betHistory.Count <= 0)
            {
                Clear();
                gameS.groupBetDict.Remove(this.gameObject.name);
            }
        }


        /// <summary>
        /// chip is the button's new total. Example: with lastBet 10, a chip of 30 records 20 and
        /// sets lastBet to 30. undo skips recording, initBet skips enabling play buttons, and a
        /// chip of 0 or less clears the button.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false, bool initBet = false)
        {            
            if(chip > 0)
            {
                if (!undo)
                {
                    int current = chip - lastBet;
                    betHistory.AddLast(current);
                    lastBet = chip;
                }
                transform.GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
                if (!initBet)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                    gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
                }

            }
            else
            {
                Clear();
            }
        }

        void OnDestroy()
        {
            if(betHistory != null)
            betHistory.Clear();
            // Removing the entry keeps the static list from holding destroyed buttons.
            GameAB.grpBetButtons.Remove(this);
        }

        /// <summary>
        /// Exception types other than these two give an empty status message.
        /// </summary>
        private void OnError(Exception e)
        {
            string message = string.Empty;
            if (e is NotEnoughCoinsException)
            {
                message = Constants.NOT_ENOUGH_POINTS;
            }
            else if (e is MaxLimitReachedException)
            {
                message = Constants.MAX_LIMIT_REACHED;
            }
            gameS.UpdateStatusMsg(message);
        }
    }

}
