/*
 * Drives one bettable seat button on the table. It registers itself in GameJoker's shared static
 * betButtons list and places bets in one of two ways: by click in mouse mode, or from text typed
 * into its own input field in keyboard mode. It then redraws its chip, label and background
 * whenever valueUpdates is given the seat's new total. betHistory stores each bet as an increment,
 * so undo can step back one bet at a time. parentName and groupBetCount record which group button,
 * or "S" for a direct click, each step came from, so a right-click undo can also roll back that
 * group's counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace JJ1
{
    public class ButtonJJ : MonoBehaviour, IPointerClickHandler
    {
        private Aptitude.GameController gameController;
        [HideInInspector]
        public string seat;
        [HideInInspector]
        public int chipValue { get; set; }
        public LinkedList<int> betHistory { get; set; }
        public GameObject valueChipG { get; set; }
        public int groupBetCount;
        public bool lastbetGroup;
        private int lastBet;         
        public List<string> parentName = new List<string>();
        public List<string> parents = new List<string>();

        /// <summary>
        /// Looked up through the parents on every access and never cached, so the button must sit
        /// under a GameJoker for any bet, clear or undo call to work.
        /// </summary>
        private GameJoker gameS
        {
            get { return GetComponentInParent<GameJoker>(); }
        }
        InputField inputField;
        void Start()
        {
            gameController = Aptitude.GameController.Instance;
            // Start adds the button to the shared list and OnDestroy removes it, so the list holds
            // only live buttons.
            GameJoker.betButtons.Add(this);
            seat = this.name;
            betHistory = new LinkedList<int>();
        }

        void OnEnable()
        {
            // Found by fixed hierarchy position. Child 1 is the background, child 2 holds the
            // field, and child 3 is the chip image with its label. Old listeners are removed first
            // so repeated enables do not stack handlers, and a listener is attached only in
            // keyboard mode.
            inputField = transform.GetChild(2).GetChild(0).GetComponent<InputField>();
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                inputField.onValueChanged.AddListener((data) =>
                {
                    SendBetRequest(data);
                });
        }

        /// <summary>
        /// Typed text is ignored while the field is hidden. Empty text means "remove this seat's
        /// bet": the game is asked to clear the amount stored in seatBetDict, or the button just
        /// resets locally if there is none.
        /// </summary>
        void SendBetRequest(string chipData)
        {
            if (inputField.gameObject.activeSelf)
            {
                if (chipData.Length <= 0)
                {
                    if (gameS.seatBetDict.ContainsKey(seat))
                        gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat);
                    else
                        clear();
                }
                else
                {
                    int chips;
                    // Non-numeric input is dropped silently. For example, "25" becomes a request
                    // for 25 chips on the seat named by this object.
                    if (!int.TryParse(chipData, out chips))
                        return;

                    gameS.SendBetRequest(gameObject.name, chips, OnError);
                }
            }
        }

        /// <summary>
        /// Right-click undoes the most recent increment. Nothing is sent when there is no history,
        /// though the undo sound still plays.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                var lastChip = 0;
                if (betHistory.Count > 0)
                {
                    if (parentName.Count > 0 && groupBetCount > 0)
                    {
                        // Pops the newest recorded source. "S" marks a direct click and needs no
                        // group bookkeeping; any other entry is the name of a group button whose
                        // counters must drop.
                        groupBetCount--;
                       
                        if(parentName[groupBetCount] != "S")
                        {
                            var GroupButton = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();

                            if (GroupButton.row)
                            {
                                // Row groups index their child counters by the first character of
                                // this button's name, and other groups by the second. For a button
                                // named "37", a row group uses slot 3 and any other group uses
                                // slot 7.
                                if (GroupButton.childBetValue[int.Parse(gameObject.name.Substring(0, 1))] > 0)
                                {
                                    GroupButton.childBetValue[int.Parse(gameObject.name.Substring(0, 1))]--;

                                    if (GroupButton.chipValueHistory.Count > 0)
                                    {
                                        GroupButton.chipValueHistory.RemoveAt(GroupButton.chipValueHistory.Count - 1);
                                    }
                                }
                                GroupButton.UpdateTotalAmount();
                            }
                            else
                            {
                                if (GroupButton.childBetValue[int.Parse(gameObject.name.Substring(1, 1))] > 0)
                                {
                                    GroupButton.childBetValue[int.Parse(gameObject.name.Substring(1, 1))]--;

                                    if (GroupButton.chipValueHistory.Count > 0)
                                    {
                                        GroupButton.chipValueHistory.RemoveAt(GroupButton.chipValueHistory.Count - 1);
                                    }
                                }
                                GroupButton.UpdateTotalAmount();
                            }
                            UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        }
                        parentName.RemoveAt(groupBetCount);
                    }
                 
                    // Only the last increment is cleared, not the seat's whole amount.
                    lastChip = betHistory.LastOrDefault();
                   
                    gameS.SendClearSingleBetRequest(lastChip, seat);
                }
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
            }
        }

        /// <summary>
        /// Handles a left-click selection. REPEAT is switched off as soon as a new bet starts.
        /// </summary>
        public void numberSelection()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);

            gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);

            if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
            {
                // In mouse mode the bet is requested at once, and "S" is recorded so a later
                // right-click knows no group is involved.
                gameS.SendBetRequest(gameObject.name, OnError);
                groupBetCount++;
                parentName.Add("S");
            }
            else
            {
                // In keyboard mode, all other input fields are closed and this one is opened; the
                // chip label and chip image stay hidden while typing.
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
                valueChipG.transform.GetChild(0).GetComponent<Text>().enabled = false;
                transform.GetChild(3).GetComponent<Image>().enabled = false;
            }
        }

        /// <summary>
        /// Closing the field shows the chip again if a bet exists; otherwise the label returns to
        /// "Play".
        /// </summary>
        public void DisableInputField()
        {
            if (chipValue > 0)
            {
                transform.GetChild(3).GetComponent<Image>().enabled = true;
                valueChipG.transform.GetChild(0).GetComponent<Text>().enabled = true;
            }
            else
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().enabled = true;
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
            }

            if (inputField)
                inputField.gameObject.SetActive(false);
        }
        public void OnError(Exception e)
        {
            // Drops the last typed character so the field moves back toward an accepted amount,
            // for example "1250" becomes "125". A single character is left alone. In keyboard
            // mode, with the field visible, this change passes through onValueChanged and sends
            // the shorter amount again.
            if (inputField != null && inputField.text.Length > 1)
            {
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
            }
            if (e is NotEnoughCoinsException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
        /// <summary>
        /// Resets this seat to having no bet. With timeOver the label becomes empty instead of
        /// "Play".
        /// </summary>
        public void clear(bool timeOver = false)
        {
            inputField.text = string.Empty;
            chipValue = 0;
            groupBetCount = 0;
            parentName.Clear();
            lastbetGroup = false;
            transform.GetChild(3).GetComponent<Image>().enabled = false;
            if (timeOver)
            {
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;

            }
            else
            {
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
            }
            transform.GetChild(1).GetComponent<Image>().sprite = gameS.normalSprite;
            transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.normalSprite;
            transform.GetChild(1).GetComponent<SpriteChangeJJ>().glowPink = false;
            int count = 0;
            // This loop variable hides the parentName field; it walks the names in parents.
            foreach(var parentName in parents)
            {
                var gb= GameObject.Find(parentName).GetComponent<GroupButtonJJ>();
                if (gb.ChipValue > 0) count++;
            }
            // The background stays highlighted while any group containing this seat still holds
            // chips.
            if (count > 0)
            {
                EnableBetBG(true);
            }
            else
            {
                EnableBetBG(false);
            }
            betHistory.Clear();
            lastBet = 0;
            // Table buttons are re-evaluated only when no seat or group bets remain. CLEAR and
            // DOUBLE turn off, and REPEAT turns on only if the previous round left bets to repeat.
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);

                if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
                }
                else
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            }
            gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
        }


        /// <summary>
        /// Removes the seat's whole bet at once. The increments are summed, so a history of 10 then
        /// 20 gives 30. That total is taken off lastBet and off the game's in-play count.
        /// </summary>
        public void Undo()
        {
            var chip = 0;
            foreach (var item in betHistory)
            {
                chip += item;
            }
            lastBet -= chip;
            valueUpdates(chip, true);
            clear();

            gameS.inPlay -= chip;
            gameS.UpdateInPlayChips(gameS.inPlay);
        }
        /// <summary>
        /// chip is the seat's total after the undo, and valueUpdates redraws with it. betHistory
        /// must not be empty, since RemoveLast throws on an empty list. When the last increment
        /// goes, the seat leaves seatBetDict and the button resets.
        /// </summary>
        public void OnUndo(int chip)
        {
            int lastBet = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            this.lastBet -= lastBet;
            // undo is true here because the increment was already removed above; a total of 0
            // makes valueUpdates call clear.
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                gameS.seatBetDict.Remove(seat);
                clear();
            }
        }

        public void EnableBetBG(bool enable)
        {
            if (enable)
            {
                transform.GetChild(1).GetComponent<Image>().sprite = gameS.betSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.betSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().glowPink = true;
            }
            else
            {
                transform.GetChild(1).GetComponent<Image>().sprite = gameS.normalSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.normalSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().glowPink = false;
            }
        }

        /// <summary>
        /// chip is the seat's new total. A total of zero or less resets the button instead.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            if (chip > 0)
            {
                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                {
                    inputField.text = chip.ToString();
                }
                this.chipValue = chip;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                valueChipG.GetComponent<Image>().enabled = true;

                transform.GetChild(3).GetComponent<Image>().enabled = true;

                // Change play Text to bet amount
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();

                betButtonChipUpdate();
                transform.GetChild(1).GetComponent<Image>().enabled = true;

                transform.GetChild(1).GetComponent<Image>().sprite = gameS.betSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.betSprite;
                transform.GetChild(1).GetComponent<SpriteChangeJJ>().glowPink = true;
                // While the player is still typing, the chip stays hidden so it does not cover the
                // field.
                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard && inputField.gameObject.activeInHierarchy)
                {
                    valueChipG.GetComponent<Image>().enabled = false;
                    valueChipG.transform.GetChild(0).GetComponent<Text>().enabled = false;
                }
                // History stores the difference from the previous total. With lastBet 10 and a new
                // total of 25, 15 is added and lastBet becomes 25.
                if (!undo)
                {
                    var chipDiff = chip - lastBet;
                    betHistory.AddLast(chipDiff);
                    lastBet = chip;
                }
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Blanks the "Play" placeholder when asked, but leaves any bet amount shown.
        /// </summary>
        public void clearPlay(bool enable)
        {
            if (gameObject.transform.GetChild(3).GetChild(0).GetComponent<Text>().text == "Play" && enable)
            {
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }
        /// <summary>
        /// Every selectable chip whose value is at or below the seat's amount overwrites the
        /// sprite, so the last one that qualifies in selectedChip order wins. With chips 5, 10 and
        /// 50 and an amount of 30, the 10 chip's sprite is shown. If no chip qualifies, the sprite
        /// is left unchanged.
        /// </summary>
        void betButtonChipUpdate()
        {
            var tempChip = chipValue;
            for (int i = 0; i < gameS.selectedChip.Length; i++)
            {
                if (tempChip >= gameS.selectedChip[i].GetComponent<BetChip>().chips)
                {
                    valueChipG.GetComponent<Image>().sprite = gameS.selectedChip[i].transform.GetChild(0).GetComponent<Image>().sprite;
                    transform.GetChild(3).GetComponent<Image>().sprite = gameS.selectedChip[i].transform.GetChild(0).GetComponent<Image>().sprite;
                }
            }
        }
        void OnDestroy()
        {
            if (betHistory != null)
            {
                betHistory.Clear();
            }
            GameJoker.betButtons.Remove(this);
        }
    }
}
