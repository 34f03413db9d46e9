/*
 * Drives a group bet button that covers several linked seats, whose names are listed in
 * ConnectButtons. A left click asks the parent GameLCT to send a group bet request. A right click
 * builds an SFSArray of seat and bet pairs and sends an undo request. The replies come back
 * through valueUpdates and OnUndo, which redraw the chip and keep betHistory and lastBet in step.
 * Clear resets the button and turns the play buttons off once neither seatBetDict nor groupBetDict
 * holds entries. Start registers the button in the shared static GameLCT.groupBtn list, and
 * OnDestroy removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System.Linq;
using GameUtil;

namespace LCT
{
    public class GroupBtnLCT : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Overwritten with the GameObject name in Start, so any inspector value is lost.
        /// </summary>
        public string seat;
        public GroupType _groupType;
        /// <summary>
        /// Names of the linked seats, used both as GameObject names and as seatBetDict keys.
        /// hasAllConnectbuttons reads indices 0 to 2 when row is true and 0 to 3 otherwise, so the
        /// array needs at least that many entries.
        /// </summary>
        public string[] ConnectButtons;
        /// <summary>
        /// Running chip total for this button: valueUpdates stores each new step as chip minus
        /// lastBet, and OnUndo subtracts the popped step.
        /// </summary>
        private int lastBet;
        public bool row;
        public int tab;
        public bool isGroupbet = false;
        /// <summary>
        /// One counter per linked seat, sized in Start. Undo lowers each counter by one but never
        /// below zero.
        /// </summary>
        public int[] childBetValue;
        public Sprite betSprite, normalSprtie;
        /// <summary>
        /// Chip values per group bet. Undo pops the last one and GetTotalWinAmt sums them all.
        /// </summary>
        public List<int> chipValueHistory = new List<int>();
        public int GroupbetCount;
        int[] betValues;
        public int temp;
        public int totalWinAmt = 0;

        public enum GroupType
        {
            R1, R2, R3
        }
        /// <summary>
        /// Looked up through GetComponentInParent on every access, so the button must sit under a
        /// GameLCT.
        /// </summary>
        GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }

        public int ChipValue { get; set; }

        /// <summary>
        /// Must be assigned before valueUpdates gets a positive chip, because that path uses it
        /// without a check. Clear skips the chip visuals when it is unset.
        /// </summary>
        public GameObject valueChipG { get; set; }  //value chip object

        // bet history used for undo
        public LinkedList<int> betHistory { get; set; }

        /// <summary>
        /// childBetValue is sized from ConnectButtons, so ConnectButtons has to be filled in before
        /// Start runs.
        /// </summary>
        void Start()
        {
            childBetValue = new int[ConnectButtons.Length];
            GroupbetCount = 0;
            chipValueHistory.Clear(); 
            seat = this.name;
            betHistory = new LinkedList<int>();
            GameLCT.groupBtn.Add(this);
        }

        /// <summary>
        /// Right button undoes and left button bets; other buttons do nothing.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                Undo();
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                ClickBtn();
                gameS.PlayMusic(GameUtil.Music.BUTTON);
            }
        }

        void ClickBtn()
        {
            // Records the currently selected chip before the request goes out, and any failure is
            // reported through OnError.
            lastBet = gameS.betChipsController.curSelectedChip;
            gameS.SendBetArrayRequest(2, row, tab, _groupType.ToString(), OnError);
        }

        /// <summary>
        /// Only the two known exception types give a message. Any other exception sends an empty
        /// string to UpdateStatusMsg.
        /// </summary>
        void OnError(Exception e)
        {
            string msg = string.Empty;
            if (e is NotEnoughCoinsException)
            {
                msg = Constants_LCT.NOT_ENOUGH_POINTS;
            }
            else if (e is MaxLimitReachedException)
            {
                msg = Constants_LCT.MAX_LIMIT_REACHED;
            }
            gameS.UpdateStatusMsg(msg);
        }

        /// <summary>
        /// Builds one undo entry for each linked seat that currently has a seat bet. Seats missing
        /// from seatBetDict are skipped, and each seat that has a ButtonLCT gets its groupBetCount
        /// lowered by one.
        /// </summary>
        void Undo()
        {
            gameS.PlayMusic(GameUtil.Music.UNDO);

            SFSArray betArray = new SFSArray();
            // GroupbetCount never goes below zero.
            if (GroupbetCount > 0)
                GroupbetCount--;
            
            for (int i = 0; i < childBetValue.Length; i++)
            {
                if (childBetValue[i] > 0)
                    childBetValue[i]--;
            }
            // If chip history exists, every included seat gets the same value, the last history
            // entry. For example, with history [10, 50] and seats 1 and 3 present, the entries are
            // {1, 50} and {3, 50}, and the history becomes [10].
            if (chipValueHistory.Count > 0)
            {
                string NameOfChildBtns = null;
                foreach (string connectButton in ConnectButtons)
                {
                    NameOfChildBtns = null;
                    NameOfChildBtns = connectButton;
                    if (gameS.seatBetDict.ContainsKey(NameOfChildBtns))
                    {
                        ButtonLCT connectedButtonSettings = null;
                        if (GameObject.Find(NameOfChildBtns).GetComponent<ButtonLCT>())
                        {
                            connectedButtonSettings = GameObject.Find(NameOfChildBtns).GetComponent<ButtonLCT>();
                            connectedButtonSettings.groupBetCount--;
                            UpdateTotalAmount();
                        }

                        int valueOfClickedBtn = chipValueHistory[chipValueHistory.Count - 1];

                        ISFSObject newObj = new SFSObject();
                        newObj.PutText("seat", NameOfChildBtns);
                        newObj.PutInt("bet", valueOfClickedBtn);
                        betArray.AddSFSObject(newObj);
                    }
                }

                // The entry is removed once after the loop, not once per seat.
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
            }
            else
            {
                string NameOfChildBtns = null;
                foreach (string connectButton in ConnectButtons)
                {
                    NameOfChildBtns = null;
                    NameOfChildBtns = connectButton;
                    if (gameS.seatBetDict.ContainsKey(NameOfChildBtns))
                    {
                        ButtonLCT connectedButtonSettings = null;
                        if (GameObject.Find(NameOfChildBtns).GetComponent<ButtonLCT>())
                        {
                            connectedButtonSettings = GameObject.Find(NameOfChildBtns).GetComponent<ButtonLCT>();
                            connectedButtonSettings.groupBetCount--;
                            UpdateTotalAmount();
                        }

                        // Without group chip history, the seat's own last bet is used;
                        // LastOrDefault gives 0 when that history is empty.
                        int valueOfClickedBtn = connectedButtonSettings != null ? connectedButtonSettings.betHistory.LastOrDefault() : 0;

                        ISFSObject newObj = new SFSObject();
                        newObj.PutText("seat", NameOfChildBtns);
                        newObj.PutInt("bet", valueOfClickedBtn);
                        betArray.AddSFSObject(newObj);
                    }
                }
            }

            isGroupbet = false;

            // The request is sent even when no seat qualified and the array is empty.
            gameS.SendUndoGroupBetRequest(betArray);

        }

        // clear the data while desable
        public void Clear()
        {
            // Restores the unbet look and removes this button's entry from groupBetDict.
            transform.GetChild(0).GetComponent<Image>().sprite = normalSprtie;
            gameS.groupBetDict.Remove(name);
            if (valueChipG)
            {
                valueChipG.GetComponent<Image>().enabled = false;
                valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
            ChipValue = 0;
            betHistory.Clear();
            lastBet = 0;
            // The play buttons are turned off only when no seat or group bet is left on the table.
            // REPEAT stays available only if a previous seat bet or group bet exists.
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
                if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
                }
                else
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                }
            }
        }

        // when undo is clicked for button (group only)
        public void OnUndo(int chip)
        {
            // Needs at least one betHistory entry, because LinkedList.RemoveLast throws on an
            // empty list. For example, with history [10, 20], lastBet 30 and chip 10, the step 20
            // is removed and lastBet becomes 10. The redraw then passes undo=true so no new step
            // is recorded.
            int last = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= last;
            valueUpdates(chip, true);

            // Undoing the last step clears the button completely.
            if (betHistory.Count <= 0)
            {
                Clear();
                gameS.groupBetDict.Remove(gameObject.name);
            }
        }

        // update for normal and group bet both
        public void valueUpdates(int chip, bool undo = false)
        {
            // A chip of zero or less takes the Clear path instead of drawing a chip.
            ChipValue = chip;
            if (chip > 0)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = betSprite;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                valueChipG.GetComponent<Image>().enabled = true;
                valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.black;
                // The fourth child shows a second copy of the chip amount.
                transform.GetChild(3).GetComponent<Image>().enabled = true;
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();
                betButtonChipUpdate();
                // maintaining last bet integer value to use in history and undo
                if (!undo)
                {
                    // Stores only the increase. For example, with lastBet 10 and chip 30, the step
                    // 20 is added and lastBet becomes 30.
                    int last = chip - lastBet;
                    betHistory.AddLast(last);
                    lastBet = chip;
                }
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// Resets the per-seat counters and chip history. GroupbetCount and betHistory are left
        /// unchanged.
        /// </summary>
        public void clearV()
        {
            for (int j = 0; j < childBetValue.Length; j++)
            {
                childBetValue[j] = 0;
            }
            chipValueHistory.Clear();
        }

        public void clearPlay(bool enable)
        {
            // The label is blanked only when it reads "Play" and enable is true.
            if (valueChipG.transform.GetChild(0).GetComponent<Text>().text == "Play" && enable)
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }

        /// <summary>
        /// Every chip whose value does not exceed ChipValue overwrites the sprite, so the last
        /// match wins. If betChips is in ascending order, a value of 70 with chips 10, 50 and 100
        /// shows the 50 sprite. If nothing matches, the sprite stays as it was.
        /// </summary>
        void betButtonChipUpdate()
        {
            int chip = ChipValue;
            for (int i = 0; i < gameS.betChipsController.betChips.Length; i++)
            {
                if (chip >= gameS.betChipsController.betChips[i].chipValue)
                {
                    valueChipG.GetComponent<Image>().sprite = gameS.betChipsController.betChips[i].GetComponent<Image>().sprite;
                }
            }
        }

        public void UpdateTotalAmount()
        {
            // Was empty; as in its twin GroupBtnLC, the bet look follows the group total, so an
            // undone or cleared row loses it.
            bool hasBet = GetTotalWinAmt() > 0;
            transform.GetChild(0).GetComponent<Image>().sprite = hasBet ? betSprite : normalSprtie;
            transform.GetChild(0).GetChild(0).GetComponent<Text>().color = hasBet ? Color.black : Color.white;
        }

        /// <summary>
        /// Returns the sum of chipValueHistory only when all linked seats hold positive bets and
        /// GroupbetCount is above zero; otherwise it returns 0. For example, history [10, 20]
        /// returns 30.
        /// </summary>
        public int GetTotalWinAmt()
        {
            totalWinAmt = 0;
            betValues = this.childBetValue;
            temp = betValues[0];
            for (int i = 0; i < betValues.Length; i++)
            {
                if (betValues[i] < temp)
                {
                    temp = betValues[i];
                }
            }
            if (hasAllConnectbuttons())
            {
                if (GroupbetCount > 0)
                {
                    foreach (int numbers in chipValueHistory)
                    {
                        totalWinAmt += numbers;
                    }
                }
                else
                {
                    totalWinAmt = 0;
                }
            }
            else
            {
                totalWinAmt = 0;
            }           
            return totalWinAmt;
        }

        /// <summary>
        /// A row group checks the first three linked seats and any other group checks the first
        /// four. Each seat must be a seatBetDict key with a value above zero.
        /// </summary>
        bool hasAllConnectbuttons()
        {
            bool tr=false;
            if (row)
            {
                int tempAmt1;
                gameS.seatBetDict.TryGetValue(ConnectButtons[0], out tempAmt1);
                int tempAmt2;
                gameS.seatBetDict.TryGetValue(ConnectButtons[1], out tempAmt2);
                int tempAmt3;
                gameS.seatBetDict.TryGetValue(ConnectButtons[2], out tempAmt3);

                if(gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]))
                {
                    if (tempAmt1 > 0 && tempAmt2 > 0 && tempAmt3 > 0)
                    {
                        tr = true;
                    }
                    else
                    {
                        tr = false;
                    }
                }
                else
                {
                    tr = false;
                }                
            }
            else
            {
                int tempAmt1;
                gameS.seatBetDict.TryGetValue(ConnectButtons[0], out tempAmt1);
                int tempAmt2;
                gameS.seatBetDict.TryGetValue(ConnectButtons[1], out tempAmt2);
                int tempAmt3;
                gameS.seatBetDict.TryGetValue(ConnectButtons[2], out tempAmt3);
                int tempAmt4;
                gameS.seatBetDict.TryGetValue(ConnectButtons[3], out tempAmt4);

                if(gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]) && gameS.seatBetDict.ContainsKey(ConnectButtons[3]))
                {
                    if (tempAmt1 > 0 && tempAmt2 > 0 && tempAmt3 > 0 && tempAmt4 > 0)
                    {
                        tr = true;
                    }
                    else
                    {
                        tr = false;
                    }
                }
                else
                {
                    tr = false;
                }
            }
            return tr;
        }

        /// <summary>
        /// Removes this button from the shared static list so the list keeps no destroyed buttons.
        /// </summary>
        void OnDestroy()
        {
            if (betHistory != null)
                betHistory.Clear();
            GameLCT.groupBtn.Remove(this);
        }
    }
}
