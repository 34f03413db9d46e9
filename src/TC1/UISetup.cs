/*
 * Drives one number button, or seat, on the betting board for the TC1 and DC1 game types. Each
 * button adds itself to Game.betButtons and sends bets to the parent Game, on click in mouse input
 * mode or from its own InputField in keyboard mode, with failures coming back through OnError.
 * valueUpdates takes the seat's new total and redraws the label, background and hover info box,
 * which read amounts from Game.seatBetDict and payout multipliers from GameController.betPriceMap
 * keyed by the seat's digit count. betHistory keeps the per-bet increments so a right click can
 * ask the Game to take back the latest one.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using UnityEngine.EventSystems;
using GameUtil;

namespace TC1
{
    public class UISetup : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool redBtn;
        Animator animator;
        /// <summary>
        /// Copied from the GameObject name in Start; its length of 1, 2 or 3 characters picks
        /// fonts, info box side and payout multiplier below.
        /// </summary>
        [HideInInspector]
        public string seat;
        /// <summary>
        /// True between pointer enter and exit; RefreshSuggestionBox only reveals the info box
        /// while it is set.
        /// </summary>
        bool onMouseOver;

        //BetHistory
        int lastBet;
        /// <summary>
        /// Each entry is the rise in this seat's total from one bet, with lastBet holding the
        /// latest total: totals 10 then 25 store 10 and 15 and leave lastBet at 25.
        /// </summary>
        public LinkedList<int> betHistory
        {
            get;
            set;
        }

        /// <summary>
        /// Looked up in the parents on every access.
        /// </summary>
        Game gameS
        {
            get { return GetComponentInParent<Game>(); }
        }
      
        
        public GameObject ChipContainer;
        public GameObject chipImage;
        private InputField inputField;

        [HideInInspector]
        public int chipValue
        {
            get;
            set;
        }

        /// <summary>
        /// Registers in the shared Game.betButtons list, which OnDestroy undoes. Only TC1 and DC1
        /// take the hover Animator from the third child; for other game types it stays null.
        /// </summary>
        void Start()
        {
            Game.betButtons.Add(this);
            seat = name;
            betHistory = new LinkedList<int>();
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    animator = transform.GetChild(2).GetComponent<Animator>();
                    break;
                case UIManager.GameType.DC1:
                    animator = transform.GetChild(2).GetComponent<Animator>();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// On the first enable this runs before Start, while animator is still unset, hence the
        /// null check.
        /// </summary>
        void OnEnable()
        {
            if (animator != null)
                animator.gameObject.SetActive(false);

            inputField = transform.GetChild(3).GetComponent<InputField>();
            // Listeners are cleared before adding so repeated enables do not stack handlers; in
            // mouse input mode the field is left with none.
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                inputField.onValueChanged.AddListener((string data) => { SendBetRequest(data); });
        }

        void OnDisable()
        {
            if (animator != null)
                animator.gameObject.SetActive(false);
        }
        void OnDestroy()
        {
            if (betHistory != null)
                betHistory.Clear();
            Game.betButtons.Remove(this);
        }
        /// <summary>
        /// Reacts to typing only while this seat's field is shown. Text that parses becomes a bet
        /// of that amount; an empty field removes the seat's bet through the Game when seatBetDict
        /// has one, or just resets the button otherwise.
        /// </summary>
        void SendBetRequest(string chipData)
        {
               if(inputField.gameObject.activeSelf)
                {
            if (chipData.Length > 0)
            {
                Debug.Log(chipData);
                // Text that is not a whole number within int range is ignored.
                int amount;
                if (int.TryParse(chipData, out amount))
                    gameS.SendBetRequest(gameObject.name, amount, OnError);
            }
            else
            {
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    // The seat's full stored total is passed here, whereas a right click passes
                    // only the last increment.
                    gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat, false);
                }
                else
                {
                    clear();
                }
            }
                }
        }


        /// <summary>
        /// In mouse mode a click sends a bet with no amount; in keyboard mode it closes every other
        /// seat's field through the Game, then opens and focuses this one for typing. TC1 respects
        /// the header mute flag for the click sound, DC1 plays it regardless.
        /// </summary>
        public void numberSelection()
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    if (!UIManager.Instance.header.muteB)
                    {
                        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                    }

                    if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
                    {
                        gameS.SendBetRequest(gameObject.name, OnError);
                    }
                    else
                    {
                      
                        gameS.DisableInputFields();
                        inputField.gameObject.SetActive(true);
                        inputField.Select();
                    }
                    break;
                case UIManager.GameType.DC1:
                    AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);

                    if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
                    {
                        gameS.SendBetRequest(gameObject.name, OnError);
                    }
                    else
                    {
                        gameS.DisableInputFields();
                        inputField.gameObject.SetActive(true);
                        inputField.Select();
                    }
                    break;
                default:
                    break;
            }
        }
        public void DisableInputField()
        {
            if (inputField)
            {
                inputField.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A rejected typed amount loses its last character, e.g. 250 goes back to 25, while a
        /// single character stays. Setting text raises onValueChanged, so in keyboard mode the
        /// shortened value reaches SendBetRequest again.
        /// </summary>
        public void OnError(Exception e)
        {
            if (inputField != null && inputField.text.Length > 1)
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);

            // Exceptions other than these two leave the message empty, but the box below is still
            // shown.
            string msg = String.Empty;
            if (e is NotEnoughCoinsException)
            {
                msg = "INSUFFICIENT BALANCE";
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                msg = "LIMIT EXCEEDED";
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }

            GameObject suggestionBoxR = gameS.betSlotInfoUI;
            GameObject suggestionBoxL = gameS.insuffBalanceBox;
            Vector3 offset = new Vector3(0.5f, 0.7f, 0);
            // Three-character seats place their boxes to the left and use the R variants; all
            // others place them to the right.
            if (seat.Length == 3)
            {
                offset = new Vector3(-0.5f, 0.7f, 0);
                suggestionBoxL = gameS.insuffBalanceBoxR;
                suggestionBoxR = gameS.betSlotInfoRUI;
            }

            suggestionBoxL.transform.position = transform.position + offset;
            suggestionBoxL.SetActive(true);
            suggestionBoxL.transform.GetChild(0).GetComponent<Text>().text = msg;
            // The error box takes the place of the info box on the same side.
            suggestionBoxR.SetActive(false);
        }

        /// <summary>
        /// chip is the seat's new total. A positive total redraws the button as bet on, enables the
        /// double, clear and bet buttons, and unless undo is set records the increase in
        /// betHistory; zero or less resets the seat through clear.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            // 25 and 18 remain for names of any other length.
            int fontSize = 25;
            int betFontSize = 18;
            if (seat.Length == 3)
            {
                fontSize = 16;
                betFontSize = 15;
            }
            else if (seat.Length == 2)
            {
                fontSize = 16;
                betFontSize = 15;
            }
            else if (seat.Length == 1)
            {
                fontSize = 20;
                betFontSize = 18;
            }
            // Child 0 shows the amount at the bottom, child 1 the seat name in bold white.
            gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = fontSize;
            gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.LowerCenter;
            string value = chip.ToString();
            gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(114, 62, 8, 255);
            gameObject.transform.GetChild(0).GetComponent<Text>().text = value;
            gameObject.transform.GetChild(1).GetComponent<Text>().text = name;

            gameObject.transform.GetChild(1).GetComponent<Text>().fontSize = betFontSize;
            gameObject.transform.GetChild(1).GetComponent<Text>().fontStyle = FontStyle.Bold;
            gameObject.transform.GetChild(1).GetComponent<Text>().color = Color.white;

            chipValue = chip;
            if (chip > 0)
            {
                // Keyboard mode mirrors the total into this seat's field.
                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                    inputField.text = chip.ToString();

                if (name.Length == 3)
                {
                    // Three-character names must be numeric; the hundreds digit picks the tab,
                    // e.g. seat 347 gives 3 and the path Panel/tab300, which is then marked BET.
                    int tripleNo = Convert.ToInt32(name) / 100;
                    var panelLocalScript = UIManager.Instance.game.GetComponent<Game>().tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
                    Tab tabisActive = panelLocalScript.gameObject.transform.Find("Panel/tab" + (tripleNo * 100).ToString("D3")).GetComponent<Tab>();
                    tabisActive.tabState = tripleNumberPanelSwitch.TabState.BET;
                    panelLocalScript.ChangeTabSprite(tripleNo, tripleNumberPanelSwitch.TabState.BET);
                }
                changeBtnBG();
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                gameS.SwitchDoubleBtn(true);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);

                // The undo path skips this so taking back a bet is not recorded as a new one.
                if (!undo)
                {
                    // With lastBet 10 and a new total of 25, 15 is stored and lastBet becomes 25.
                    int value1 = chip - lastBet;
                    betHistory.AddLast(value1);

                    lastBet = chip;
                }
            }
            else
            {
                clear();
            }
            // Runs in both branches so the info box shows the updated amount and payout.
            RefreshSuggestionBox();
        }

        public void changeBtnBG()
        {
            UIManager ui = UIManager.Instance;
            if (!redBtn)
            {
                GetComponent<Image>().sprite = gameS.greenSelectedImg;
            }
            else
            {
                GetComponent<Image>().sprite = gameS.redSelectedImg;
            }
        }
        /// <summary>
        /// Returns the button to its unbet look, drops the seat from seatBetDict, wipes its
        /// history, and once no seat holds a bet disables clear, double and bet. A seat without an
        /// entry is fine here, as Dictionary.Remove ignores missing keys.
        /// </summary>
        public void clear()
        {
            inputField.text = string.Empty;
            int fontSize = 25;
            if (gameObject.name.Length == 3)
            {
                fontSize = 18;
            }
            else if (gameObject.name.Length == 2)
            {
                fontSize = 18;
            }
            else if (gameObject.name.Length == 1)
            {
                fontSize = 25;
            }
            gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = fontSize;
            gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            gameObject.transform.GetChild(0).GetComponent<Text>().text = name;
            gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(0, 0, 0, 255);

            gameObject.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
            if (redBtn)
            {
                GetComponent<Image>().sprite = gameS.redImg;
            }
            else
            {
                GetComponent<Image>().sprite = gameS.greenImg;
            }

            // Removed before RefreshSuggestionBox so the box reads a zero amount.
            gameS.seatBetDict.Remove(seat);
            RefreshSuggestionBox();

            betHistory.Clear();
            lastBet = 0;

            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.SwitchDoubleBtn(false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
            }
        }
        /// <summary>
        /// chip is the total after the undo. With history 10, 15 and lastBet 25, the 15 is popped,
        /// lastBet drops to 10 and the button redraws with chip. betHistory must not be empty, as
        /// LinkedList.RemoveLast throws on an empty list.
        /// </summary>
        public void OnUndo(int chip)
        {
            int lastBetAmount = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= lastBetAmount;
            valueUpdates(chip, true);
            // Once the last increment is gone the seat returns to its unbet look.
            if (betHistory.Count <= 0)
            {
                clear();
                gameS.seatBetDict.Remove(seat);
            }
        }
        /// <summary>
        /// Only the right button is handled: it plays the undo sound and, when the seat has
        /// history, asks the Game to take back the latest increment rather than the whole total.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);


                int amount = 0;
                if (betHistory.Count > 0)
                {
                    amount = betHistory.LastOrDefault();
                    gameS.SendClearSingleBetRequest(amount, seat, false);
                }

            }
        }
        /// <summary>
        /// Fills the info box with seat, amount and payout, the payout being the amount times
        /// betPriceMap at the seat's length; a multiplier of 9 and a bet of 20 give 180. While the
        /// error box is up on this side the info box stays hidden, and a seat without a bet gets
        /// its text and position updated but is not shown.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            onMouseOver = true;
            animator.gameObject.SetActive(true);
            animator.Play("betslot_in_anim");
            Vector3 offset = new Vector3(0.5f, 0.7f, 0);
            GameObject suggestionBox = gameS.betSlotInfoUI;
            if (seat.Length == 3)
            {
                suggestionBox = gameS.betSlotInfoRUI;
                offset = new Vector3(-0.5f, 0.7f, 0);
            }

            if ((seat.Length == 3 ? gameS.insuffBalanceBoxR : gameS.insuffBalanceBox).activeSelf)
            {
                suggestionBox.SetActive(false);
                return;
            }
            // Seat lengths missing from betPriceMap leave the box untouched.
            if (GameController.Instance.betPriceMap.ContainsKey(seat.Length))
            {
                int multipler = GameController.Instance.betPriceMap[seat.Length];

                if (suggestionBox == null)
                    return;

                int chips = 0;
                bool dictContainSeat = false;
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    chips = gameS.seatBetDict[seat];
                    dictContainSeat = true;
                }
                suggestionBox.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                suggestionBox.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
                suggestionBox.transform.Find("WinTxt").GetComponent<Text>().text = (chips * multipler).ToString();
                if (dictContainSeat)
                {
                    suggestionBox.SetActive(true);
                }

                suggestionBox.transform.position = transform.position + offset;
            }
        }
        /// <summary>
        /// Same fill as on pointer enter, but the box is only revealed for a positive bet while the
        /// pointer is over the button; it is never hidden here.
        /// </summary>
        private void RefreshSuggestionBox()
        {
            Vector3 offset = new Vector3(0.5f, 0.7f, 0);
            GameObject suggestionBox = gameS.betSlotInfoUI;
            if (seat.Length == 3)
            {
                offset = new Vector3(-0.5f, 0.7f, 0);
                suggestionBox = gameS.betSlotInfoRUI;
            }

            if (suggestionBox != null)
            {
                int chips = 0;
                bool dictContainSeat = false;
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    dictContainSeat = true;
                    chips = gameS.seatBetDict[seat];
                }

                if (GameController.Instance.betPriceMap.ContainsKey(seat.Length))
                {
                    int multipler = GameController.Instance.betPriceMap[seat.Length];
                    suggestionBox.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    suggestionBox.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
                    suggestionBox.transform.Find("WinTxt").GetComponent<Text>().text = (chips * multipler).ToString();
                    if (chips > 0 && dictContainSeat && onMouseOver)
                    {
                        suggestionBox.SetActive(true);
                    }

                    suggestionBox.transform.position = transform.position + offset;
                }
            }
        }

        /// <summary>
        /// Hides the info box and the error box for this side; seats of any length other than 3 use
        /// the left-hand pair.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            onMouseOver = false;
            animator.Play("betslot_out_anim");

            GameObject suggestionBox = null;
            if (seat.Length == 2)
            {
                suggestionBox = gameS.betSlotInfoUI;
            }
            else if (seat.Length == 3)
            {
                suggestionBox = gameS.betSlotInfoRUI;
            }
            else
            {
                suggestionBox = gameS.betSlotInfoUI;
            }
            if (suggestionBox == null)
            {
                return;
            }
            suggestionBox.SetActive(false);
            GameObject insuffB = gameS.insuffBalanceBox;
            if (seat.Length == 3)
                insuffB = gameS.insuffBalanceBoxR;

            // The error box is moved onto the button before being hidden.
            insuffB.transform.position = transform.position;
            insuffB.SetActive(false);
        }
    }
}
