using UnityEngine;
using System.Collections.Generic;
using SFSLitJson;
using Spine;
using Spine.Unity;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Sfs2X.Entities;
using LitJson;
using System.Linq;
using GameUtil;
using Sfs2X.Entities.Variables;

namespace LC12
{
    /// <summary>
    /// Group bet button for one row or column of seats named in ConnectButtons. It joins
    /// GameLC12.grpBetButtons in Start and leaves it in OnDestroy.
    /// </summary>
    public class GroupBtnLC : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// This is looked up on every access, so the button must stay under a GameLC12 in the
        /// hierarchy.
        /// </summary>
        private GameLC12 gameS { get { return GetComponentInParent<GameLC12>(); } }
        public string seat;
        public GroupType _groupType;
        public string[] ConnectButtons;

        public int ChipValue { get; set; }
        public GameObject valueChipG { get; set; }
        public List<int> chipValueHistory = new List<int>();
        private int lastBet;
        public LinkedList<int> betHistory { get; set; }
        public bool row;
        public int tab;

        public bool isGroupbet;
        public int[] childBetValue;
        public Sprite betSprite;
        public Sprite normalSprtie;

        public int GroupbetCount = 0;

        int[] a;
        public int temp;

        public enum GroupType
        {
            R1,
            R2,
            R3

        }
        // Use this for initialization
        void Start()
        {
            // There is one counter per connected seat, so the array length follows ConnectButtons
            // as set in the inspector.
            childBetValue = new int[ConnectButtons.Length];
            GroupbetCount = 0;
            chipValueHistory.Clear();
            // The seat key is the GameObject name, so renaming the object changes the seat this
            // button reports.
            seat = name;

            betHistory = new LinkedList<int>();
            // Added here and removed in OnDestroy, so each live button is in the shared list once
            // per Start.
            GameLC12.grpBetButtons.Add(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // On right click
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                // Undo last chip added
                Undo();
            }
            // On left click
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                ClickBtn();
                // Play music on bet chip add
                gameS.PlayMusic(GameUtil.Music.BUTTON);
            }
        }

        void ClickBtn()
        {
            // lastBet is set to the current total before the request. valueUpdates later subtracts
            // lastBet from the new total to get the history entry.
            lastBet = ChipValue;
            // The failure callback only maps known exceptions to status text. The bet display
            // changes when valueUpdates is called.
            gameS.SendBetArrayRequest(2, row, tab, _groupType.ToString(), OnError);
        }

        private void OnError(Exception e)
        {
            // Any other exception type leaves msg empty, so the status line is cleared rather than
            // left as it was.
            string msg = string.Empty;

            if (e is NotEnoughCoinsException)
                msg = Constants_LC.NOT_ENOUGH_POINTS;
            else if (e is MaxLimitReachedException)
                msg = Constants_LC.MAX_LIMIT_REACHED;

            gameS.UpdateStatusMsg(msg);
        }

        /// <summary>
        /// Lowers the local counters, then sends one request listing each connected seat that has
        /// an entry in seatBetDict, with the amount to remove.
        /// </summary>
        private void Undo()
        {
            // Play music on Undo
            gameS.PlayMusic(GameUtil.Music.UNDO);

            ISFSArray groupRemoveData = new SFSArray();
         
            
            // Counters never drop below zero, so undo with nothing placed leaves them at zero.
            if (GroupbetCount > 0)
            {
                GroupbetCount--;
            }

            for (int i = 0; i < childBetValue.Length; i++)
            {
                if (childBetValue[i] > 0)
                {
                    childBetValue[i]--;
                }
            }
            // With group history, every seat gets the same amount, the last group chip value,
            // which is popped only after the loop. Without it, each seat uses the last entry in
            // its own bet history.
            if (chipValueHistory.Count > 0)
            {

                string seatNumber = null;
                foreach (string item in ConnectButtons)
                {
                    seatNumber = null;
                    seatNumber = item; 
                    // Seats with no entry in seatBetDict are left out of the request.
                    if (gameS.seatBetDict.ContainsKey(seatNumber))
                    {
                        ButtonLC12 bLC = null;
                        // GameObject.Find matches by name and returns null for a missing or
                        // inactive object, so each seat object must exist and be active.
                        if (GameObject.Find(seatNumber).GetComponent<ButtonLC12>())
                        { 
                            bLC = GameObject.Find(seatNumber).GetComponent<ButtonLC12>();
                            bLC.groupBetCount--;
                            UpdateTotalAmount();
                        }
                        int groupBetValue = chipValueHistory[chipValueHistory.Count - 1];

                        ISFSObject _obj = new SFSObject();
                        _obj.PutText("seat", seatNumber);
                        _obj.PutInt("bet", groupBetValue);
                        groupRemoveData.AddSFSObject(_obj);                       
                        
                    }
                }
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
            }
            else
            {
                string seatNumber = null;
                foreach (string item in ConnectButtons)
                {
                    seatNumber = null;
                    seatNumber = item;
                    if (gameS.seatBetDict.ContainsKey(seatNumber))
                    {
                        ButtonLC12 bLC = null;
                        if (GameObject.Find(seatNumber).GetComponent<ButtonLC12>())
                        {
                            bLC = GameObject.Find(seatNumber).GetComponent<ButtonLC12>();
                            bLC.groupBetCount--;
                            UpdateTotalAmount();
                        }
                        // LastOrDefault gives 0 when the seat's history is empty.
                        int groupBetValue = bLC.betHistory.LastOrDefault();

                        ISFSObject _obj = new SFSObject();
                        _obj.PutText("seat", seatNumber);
                        _obj.PutInt("bet", groupBetValue);
                        groupRemoveData.AddSFSObject(_obj);
                    }
                }
            }
            isGroupbet = false;
            // The request is sent even when groupRemoveData holds no seats.
            gameS.SendUndoGroupBetRequest(groupRemoveData);
        }
        /// <summary>
        /// Resets visuals and this button's own bet state. timeOver shows blank labels instead of
        /// "Play".
        /// </summary>
        public void clear(bool timeOver = false)
        {
            transform.GetChild(0).GetComponent<Image>().sprite = normalSprtie;
            valueChipG.GetComponent<Image>().enabled = false;
            valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            transform.GetChild(3).GetComponent<Image>().enabled = false;

            if (timeOver)
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
            }
            ChipValue = 0;
            betHistory.Clear();
            lastBet = 0;

            // The play buttons are reset only when no seat bet remains. REPEAT stays enabled only
            // if a previous bet exists.
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
                if (gameS.previousBet.Count > 0)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
                }
                else
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            }
        }

        /// <summary>
        /// Pops the last history delta and subtracts it from lastBet, so the next delta stays
        /// relative to the reduced total. betHistory must not be empty, since RemoveLast throws
        /// InvalidOperationException on an empty list.
        /// </summary>
        public void OnUndo(int chip)
        {
            int lastBet = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            this.lastBet -= lastBet;

            valueUpdates(chip, true);

            if (betHistory.Count <= 0)
                clear();
        }

        /// <summary>
        /// chip is the new total, not an increment. On a normal update, history records the
        /// difference from lastBet: lastBet 10 and chip 25 records 15. A chip of zero or less
        /// clears the button.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            ChipValue = chip;

            if (chip > 0)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = betSprite;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                valueChipG.GetComponent<Image>().enabled = true;
                valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.black;

                transform.GetChild(3).GetComponent<Image>().enabled = true;
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();

                betButtonChipUpdate();

                if (!undo)
                {
                    int data = chip - lastBet;
                    betHistory.AddLast(data);
                    lastBet = chip;
                }

                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
            }
            else
                clear();
        }

        /// <summary>
        /// Resets group counters and chip history only. Visuals and betHistory are left as they
        /// are.
        /// </summary>
        public void clearV()
        {
            for (int i = 0; i < childBetValue.Length; i++)
            {
                childBetValue[i] = 0;
            }
            chipValueHistory.Clear();
        }

        /// <summary>
        /// Blanks only the "Play" placeholder. A chip number already shown is kept.
        /// </summary>
        public void clearPlay(bool enable)
        {
            if (valueChipG.transform.GetChild(0).GetComponent<Text>().text == "Play")
            {
                if (enable)
                    valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }

        /// <summary>
        /// Picks the chip sprite by comparing the stake shown (ChipValue) with the selected chip
        /// values, each tier from its chip up to the next. selectedChip and chipSprite need at
        /// least five entries.
        /// </summary>
        void betButtonChipUpdate()
        {
            // View curent chip on bet button
            int amt = ChipValue;

            if (amt >= gameS.selectedChip[0].GetComponent<BetChip_LC>().chips && amt < gameS.selectedChip[1].GetComponent<BetChip_LC>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[0];
                amt -= gameS.selectedChip[0].GetComponent<BetChip_LC>().chips;
            }

            else if (amt >= gameS.selectedChip[1].GetComponent<BetChip_LC>().chips && amt < gameS.selectedChip[2].GetComponent<BetChip_LC>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[1];
                amt -= gameS.selectedChip[1].GetComponent<BetChip_LC>().chips;
            }
            else if (amt >= gameS.selectedChip[2].GetComponent<BetChip_LC>().chips && amt < gameS.selectedChip[3].GetComponent<BetChip_LC>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[2];
                amt -= gameS.selectedChip[2].GetComponent<BetChip_LC>().chips;
            }
            else if (amt >= gameS.selectedChip[3].GetComponent<BetChip_LC>().chips && amt < gameS.selectedChip[4].GetComponent<BetChip_LC>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[3];
                amt -= gameS.selectedChip[3].GetComponent<BetChip_LC>().chips;
            }
            else if (amt >= gameS.selectedChip[4].GetComponent<BetChip_LC>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[4];
                amt -= gameS.selectedChip[4].GetComponent<BetChip_LC>().chips;
            }
        }

        /// <summary>
        /// The sprite and label colour follow whether the group total is above zero.
        /// </summary>
        public void UpdateTotalAmount()
        {
            if (GetTotalWinAmt() > 0)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = betSprite;
                transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.black;
            }

            else
            {
                transform.GetChild(0).GetComponent<Image>().sprite = normalSprtie;
                transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.white;
            }
        }

        public int totalWinAmt;
        /// <summary>
        /// Returns the sum of chipValueHistory only if GroupbetCount is above zero and every
        /// connected seat holds a positive bet; otherwise it returns 0. For example, history {10,
        /// 20} gives 30. childBetValue must be non-empty, because a[0] is read first.
        /// </summary>
        public int GetTotalWinAmt()
        {
            totalWinAmt = 0;

            a = childBetValue;
            temp = a[0];
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] < temp)
                {
                    temp = a[i];
                }
            }

            if (hasAllConnectbuttons())
            {
                if (GroupbetCount > 0)
                {
                    foreach (int item in chipValueHistory)
                    {
                        totalWinAmt += item;
                    }
                }
                else
                    totalWinAmt = 0;
            }
            else
                totalWinAmt = 0;

            return totalWinAmt;
        }
        /// <summary>
        /// A row checks the first three ConnectButtons and a column the first four, so
        /// ConnectButtons needs at least that many entries. Any extra entries are ignored.
        /// </summary>
        private bool hasAllConnectbuttons()
        {
            bool allConnectButtons = false;

            if (row)
            {
                int _Data1;
                gameS.seatBetDict.TryGetValue(ConnectButtons[0], out _Data1);
                int _Data2;
                gameS.seatBetDict.TryGetValue(ConnectButtons[1], out _Data2);
                int _Data3;
                gameS.seatBetDict.TryGetValue(ConnectButtons[2], out _Data3);

                // TryGetValue leaves 0 for a missing key, so a seat counts only if it is present
                // and above zero.
                if (gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]))
                {
                    if (_Data1 > 0 && _Data2 > 0 && _Data3 > 0)
                    {
                        allConnectButtons = true;
                    }
                    else
                    {
                        allConnectButtons = false;
                    }
                }
                else
                {
                    allConnectButtons = false;
                }
            }
            else
            {
                int _Data1;
                gameS.seatBetDict.TryGetValue(ConnectButtons[0], out _Data1);
                int _Data2;
                gameS.seatBetDict.TryGetValue(ConnectButtons[1], out _Data2);
                int _Data3;
                gameS.seatBetDict.TryGetValue(ConnectButtons[2], out _Data3);
                int _Data4;
                gameS.seatBetDict.TryGetValue(ConnectButtons[3], out _Data4);
                if (gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]) && gameS.seatBetDict.ContainsKey(ConnectButtons[3]))
                {
                    if (_Data1 > 0 && _Data2 > 0 && _Data3 > 0 && _Data4 > 0)
                    {
                        allConnectButtons = true;
                    }
                    else
                    {
                        allConnectButtons = false;
                    }
                }
                else
                {
                    allConnectButtons = false;
                }
            }

            return allConnectButtons;
        }
        void OnDestroy()
        {
            // betHistory is created in Start, so it can still be null if the object is destroyed
            // before Start runs.
            if (betHistory != null)
                betHistory.Clear();
            GameLC12.grpBetButtons.Remove(this);
        }
    }
}
