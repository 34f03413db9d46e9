/*
 * Drives one bet seat on the game table and the chip value of the chip bar. BetButton reacts to
 * hover, click, right click and keyboard typing. It sends bet requests through GameR and updates
 * the seat's chip visual, chipV, from the totals passed to valueUpdates. Each change is kept as an
 * increment in betHistory so Undo and OnUndo can reverse it. BetChip sets GameR.curChip, which
 * valueUpdates reads to choose the chip sprite.
 */
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RT1 {
    public class BetButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
        /// <summary>
        /// Holds one entry per recorded bet change: the difference from the previous total. For
        /// non-undo updates, the entries add up to lastBet.
        /// </summary>
        public LinkedList<int> betHistory = new LinkedList<int>();
        public int ChipValue { get; set; }
        public bool red;
        [HideInInspector]
        public string seat;
        GameController gameController;
        private int lastBet = 0;

        public GameObject chipV;
        InputField inputField;
        /// <summary>
        /// GameR is fetched again from UIManager on every access, so this property always reflects
        /// the current game object.
        /// </summary>
        GameR gameS { get { return UIManager.Instance.game.GetComponent<GameR>(); } }

        private void Start() {
            gameController = GameController.Instance;

            transform.GetChild(0).SetParent(this.transform);
            // Zeroing both offsets stretches the first child to fill the button's rect.
            transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            // The object name becomes the seat key for seatBetDict and bet requests, and it picks
            // which container receives the chip.
            seat = this.name;
            // Registers the button in the shared list, as OnDestroy expects; the table clears and
            // updates its seats through it.
            GameR.betButtons.Add(this);
            // Without a game, no chip is made here. updateChip builds it later, when the pointer
            // enters or the seat is cleared.
            if (UIManager.Instance.game) {
                chipV = Instantiate(gameS.betChipPrefab);


                chipV.transform.GetComponent<ChipVPrefab>().seatNo = seat;
                chipV.transform.GetComponent<ChipVPrefab>().seat = true;
                chipV.transform.SetParent(transform);
                chipV.transform.SetAsLastSibling();
                chipV.transform.localScale = new Vector3(1, 1, 1);
                chipV.transform.localPosition = new Vector3(0, 0, 0);

                chipV.gameObject.SetActive(false);
                // Places the chip under a container chosen by seat. Seats "0" and "37" go to
                // buttonContainer. Seats 1–12, 13–24 and 25–36 go to the child named " (n)" of the
                // left, middle or right container; for example, seat "14" uses
                // midButtonContainer.Find(" (14)"). Any other name leaves the chip under this
                // button.
                switch (seat) {
                    case "37":
                    case "0":
                        chipV.transform.parent = gameS.buttonContainer;
                        break;
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "10":
                    case "11":
                    case "12":
                        Transform parentTransform = gameS.leftButtonContainer.Find(" (" + seat + ")");
                        chipV.transform.SetParent(parentTransform);
                        break;
                    case "13":
                    case "14":
                    case "15":
                    case "16":
                    case "17":
                    case "18":
                    case "19":
                    case "20":
                    case "21":
                    case "22":
                    case "23":
                    case "24":
                        parentTransform = gameS.midButtonContainer.Find(" (" + seat + ")");
                        chipV.transform.SetParent(parentTransform);
                        break;
                    case "25":
                    case "26":
                    case "27":
                    case "28":
                    case "29":
                    case "30":
                    case "31":
                    case "32":
                    case "33":
                    case "34":
                    case "35":
                    case "36":
                        parentTransform = gameS.rightButtonContainer.Find(" (" + seat + ")");
                        chipV.transform.SetParent(parentTransform);
                        break;
                }
            }
            GetComponent<Button>().onClick.AddListener(numberSelection);

            // OnEnable runs before Start and has already found inputField, so it can be hidden
            // here.
            DisableInputField();
            // The parent's Image acts as the hover highlight and stays off until the pointer
            // enters.
            transform.parent.GetComponent<Image>().enabled = false;
        }
        /// <summary>
        /// Builds and places the hidden chip in the same way Start does, without checking for a
        /// game. It is used wherever chipV is missing.
        /// </summary>
        void updateChip() {
            chipV = Instantiate(gameS.betChipPrefab);


            chipV.transform.GetComponent<ChipVPrefab>().seatNo = seat;
            chipV.transform.GetComponent<ChipVPrefab>().seat = true;
            chipV.transform.SetParent(transform);
            chipV.transform.SetAsLastSibling();
            chipV.transform.localScale = new Vector3(1, 1, 1);
            chipV.transform.localPosition = new Vector3(0, 0, 0);

            chipV.gameObject.SetActive(false);
            switch (seat) {
                case "0":
                case "37":
                    chipV.transform.parent = gameS.buttonContainer;
                    break;
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                case "10":
                case "11":
                case "12":
                    Transform parentTransform = gameS.leftButtonContainer.Find(" (" + seat + ")");
                    chipV.transform.SetParent(parentTransform);
                    break;
                case "13":
                case "14":
                case "15":
                case "16":
                case "17":
                case "18":
                case "19":
                case "20":
                case "21":
                case "22":
                case "23":
                case "24":
                    parentTransform = gameS.midButtonContainer.Find(" (" + seat + ")");
                    chipV.transform.SetParent(parentTransform);
                    break;
                case "25":
                case "26":
                case "27":
                case "28":
                case "29":
                case "30":
                case "31":
                case "32":
                case "33":
                case "34":
                case "35":
                case "36":
                    parentTransform = gameS.rightButtonContainer.Find(" (" + seat + ")");
                    chipV.transform.SetParent(parentTransform);
                    break;
            }
        }

        // OnPointerEnter is called when the mouse hovers over the GameObject.
        public void OnPointerEnter(PointerEventData eventData) {

            transform.parent.GetComponent<Image>().enabled = true;




            // A visible chip means the seat holds a bet, so its undo control is shown. With no
            // chip yet, one is created so the highlight text below has a target.
            if (chipV) {
                if (chipV.activeSelf)
                    chipV.GetComponent<ChipVPrefab>().ShowUndo();
            } else {
                updateChip();

            }
            gameS.SplitIndicatorTxtUpdate(ButtonSplits.Single1);
            chipV.GetComponent<ChipVPrefab>().chipHighLightTxt.transform.parent.gameObject.SetActive(true);
        }

        // OnPointerExit is called when the mouse is no longer hovering over the GameObject.
        public void OnPointerExit(PointerEventData eventData) {


            transform.parent.GetComponent<Image>().enabled = false;

            gameS.SplitIndicatorTxtUpdate(string.Empty);
            chipV.GetComponent<ChipVPrefab>().chipHighLightTxt.transform.parent.gameObject.SetActive(false);
        }

        void OnEnable() {
            // The input field is taken from the parent's second child.
            inputField = transform.parent.GetChild(1).GetComponent<InputField>();
            // Clearing first stops repeated enables from stacking duplicate handlers. Only
            // keyboard mode listens for typed values.
            inputField.onValueChanged.RemoveAllListeners();


            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                inputField.onValueChanged.AddListener((string data) => {
                    SendBetRequest(data);
                });
        }

        void SendBetRequest(string chipData) {
            // Typed text counts only while this seat's field is shown. Empty text removes the bet:
            // a clear request goes out if the seat has a recorded bet; otherwise the seat is reset
            // locally.
            if (inputField.gameObject.activeSelf) {
                if (chipData.Length <= 0) {
                    if (gameS.seatBetDict.ContainsKey(seat))
                        gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat, false);
                    else {
                        clear();
                    }
                }
                else {
                    Debug.Log(chipData);
                    // Text that is not a whole number is ignored.
                    int chip;
                    if (!int.TryParse(chipData, out chip))
                        return;

                    // Sends the typed total for this seat; for example, "25" requests 25 on it.
                    gameS.SendBetRequest(this.gameObject.name, chip, OnError);
                }
            }
        }

        public void numberSelection() {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_R);
            // In mouse mode, a click bets the currently selected chip. In keyboard mode, the click
            // opens this seat's field instead: the other fields are hidden, the chip is hidden so
            // it does not cover the field, and focus moves to the field.
            if (UIManager.Instance.inputType == UIManager.InputType.Mouse) {
                gameS.SendBetRequest(this.gameObject.name, OnError);
            } else {
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
                chipV.SetActive(false);

            }
        }

        public void OnError(System.Exception e) {

            // Drops the last typed character after a rejected request; for example, "125" becomes
            // "12". A single character is left in place. Setting the text raises onValueChanged,
            // so in keyboard mode the shortened value is sent again.
            if (inputField != null)
                if (inputField.text.Length > 1) {
                    inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
                }


            // Any other exception leaves the message empty.
            var msg = string.Empty;
            if (e is NotEnoughCoinsException)
                msg = Constants.NOT_ENOUGH_POINTS;
            else if (e is MaxLimitReachedException)
                msg = Constants.MAX_LIMIT_REACHED;


            UIManager.Instance.UpdateStatusMsg(msg);
        }

        /// <summary>
        /// Shows or hides the chip to match whether seatBetDict holds this seat.
        /// </summary>
        public void CheckForBet() {
            if (gameS.seatBetDict.ContainsKey(seat)) {
                if (chipV) chipV.SetActive(true);
            } else {
                if (chipV) chipV.SetActive(false);
            }
        }
        public void DisableInputField() {
            // A seat with a value shows its chip again once the field is hidden.
            if (ChipValue > 0)
                chipV.SetActive(true);
            if (inputField)
                inputField.gameObject.SetActive(false);
        }

        /// <summary>
        /// Resets the seat to no bet: the input text, the seatBetDict entry, ChipValue, the chip
        /// labels and the highlight. If there is no chip yet, a hidden one is created. betHistory
        /// and lastBet are cleared last.
        /// </summary>
        public void clear() {
            inputField.text = string.Empty;
            gameS.seatBetDict.Remove(seat);

            ChipValue = 0;
            if (chipV) {
                chipV.SetActive(false);
                chipV.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                if (chipV.GetComponent<ChipVPrefab>().chipHighLightTxt)
                    chipV.GetComponent<ChipVPrefab>().chipHighLightTxt.text = string.Empty;
                chipV.GetComponent<ChipVPrefab>().chipHighLightTxt.transform.parent.gameObject.SetActive(false);
            }
            else {
                updateChip();
            }

            // Double, Bet and Clear are turned off only when neither seat bets nor group bets
            // remain on the table.
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count<=0) {
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                // An emptied table offers Repeat again, which valueUpdates turned off.
                gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0);
            }

            betHistory.Clear();
            lastBet = 0;

        }

        /// <summary>
        /// Reverses the whole seat. The history entries add up to everything placed here; for
        /// example, entries 10 and 15 give 25. lastBet drops by that total, and the seat is
        /// cleared. Those 25 chips then move from inPlay back to balance, and both displays are
        /// refreshed.
        /// </summary>
        public void Undo() {
            var i = 0;
            foreach (int count in betHistory) {
                i += count;
            }
            lastBet -= i ;

            // The undo flag keeps this update out of betHistory. clear then wipes whatever it
            // showed.
            valueUpdates(i, true);
            clear();


            gameS.inPlay -= i;
            gameS.balance += i;
            gameS.UpdateBalance(gameS.balance);

            gameS.UpdateInPlayChips(gameS.inPlay);
        }

        /// <summary>
        /// Takes back the most recent increment. chip is the total the seat shows afterwards and is
        /// not recorded. When no increments remain, the seat is cleared.
        /// </summary>
        public void OnUndo(int chip) {
            var uhumm = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= uhumm;
            valueUpdates(chip, true);
            if(betHistory.Count <=0) {
                clear();
                gameS.seatBetDict.Remove(seat);
            }
        }

        /// <summary>
        /// chip is the seat's new total, not a delta. Non-undo calls record the change; for
        /// example, lastBet 10 and chip 25 append 15 and set lastBet to 25. A chip of zero or less
        /// clears the seat.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false , bool initBet = false) {
            if (chip > 0) {



                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                    inputField.text = chip.ToString();

                ChipValue = chip;
                if (!undo) {
                    int diff = chip - lastBet;
                    betHistory.AddLast(diff);
                    lastBet = chip;
                }


                // Uses the sprite at the index of the selected-chip entry whose value matches
                // curChip.
                for (int i = 0; i < gameS.selectedChip.Length; i++) {
                    if (gameS.curChip == gameS.selectedChip[i].GetComponent<BetChip>().chips) {
                        chipV.GetComponent<Image>().sprite = gameS.selectChipsSprites[i];
                    }
                }



                // initBet skips the button changes, so bets restored this way leave Double, Clear,
                // Bet and Repeat as they were.
                if (!initBet) {
                   

                    
                    gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.BET,true);
                   gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                }
                chipV.SetActive(true);

                // The chip stays hidden while the keyboard field is visible over it.
                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard && inputField.gameObject.activeInHierarchy) {
                    chipV.SetActive(false);
                }

                chipV.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                chipV.GetComponent<ChipVPrefab>().chipHighLightTxt.text = chip.ToString();


                // The highlight value is enabled only while a positive total is recorded.
                if(lastBet>0)
                chipV.GetComponent<ChipVPrefab>().EnableChipHighlightValue();


                
            }
            else {
                clear();
            }
        }




        void OnDestroy() {
            if (betHistory != null)
                betHistory.Clear();
            // Removes this seat from the shared list that Start added it to.
            GameR.betButtons.Remove(this);
        }

        public void OnPointerClick(PointerEventData eventData) {

            // A right click undoes every bet on this seat.
            if (eventData.button == PointerEventData.InputButton.Right) {
                Undo();
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_R);
            }

        }
    }


    public class BetChip : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
        /// <summary>
        /// GameR is looked up among the chip's own parents, not through UIManager.
        /// </summary>
        GameR gameS { get { return GetComponentInParent<GameR>(); } }
        public int chips;

        public Transform dummyChipHighliht;
        public bool selected { get; set; }

        void Start() {

            
        }

        void Update() {
            // While selected, the shared highlight follows this chip's position each frame.
            if (selected)
                gameS.chipHightLight.localPosition = transform.localPosition;
        }
        public void OnPointerEnter(PointerEventData eventData) {
            base.OnPointerEnter(eventData);
            // The hover enlargement and highlight apply only to unselected chips, so the selected
            // chip keeps its state.
            if (!selected) {
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                dummyChipHighliht.gameObject.SetActive(true);

            }
        }

        public void OnPointerClick(PointerEventData eventData) {
            base.OnPointerClick(eventData);
           
            if (eventData.button == PointerEventData.InputButton.Left) {
                
                SelectChip(chips);
              
            }
            
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (!selected) {
                dummyChipHighliht.gameObject.SetActive(false);
                base.OnPointerExit(eventData);
                transform.localScale = new Vector3(1, 1, 1);
            }

        }

        /// <summary>
        /// Resets scale and selection on all sibling chips before marking this one. This keeps only
        /// one selected chip in the bar. The chip value becomes curChip for later bets and sprite
        /// choice.
        /// </summary>
        public void SelectChip(int chip) {
            AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS);
            int childrenCount = transform.parent.childCount;
            for (int i = 0; i < childrenCount; i++) {
                transform.parent.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                if (transform.parent.GetChild(i).GetComponent<BetChip>()) {
                    transform.parent.GetChild(i).GetComponent<BetChip>().selected = false;
                    transform.parent.GetChild(i).GetComponent<BetChip>().dummyChipHighliht.gameObject.SetActive(false);
                }

            }
            gameS.curChip = chip;
            selected = true;
            transform.localScale = new Vector3(1, 1, 1);
            childrenCount = transform.parent.childCount;
            
            dummyChipHighliht.gameObject.SetActive(true);
            UIManager.Instance.game.GetComponent<GameR>().SetChipHighLightPos(transform);
        }

    }
}
