/*
 * Runs one table of the timed wheel game: button handlers feed the Send…Request and bet methods,
 * server replies arrive through the Update…Response handlers, and ChangeState moves the table
 * through INITIATED, COUNTDOWN, STOP_BETTING, SPINNING and SHOWING_RESULT. Bets are held locally
 * in seatBetDict, and each bet path debits the shared balance and credits inPlay by the same
 * amount, while each clear path reverses that. StartCountdown ticks gameTime down and closes
 * betting at five seconds. A lucky-number reply waits for gameTime to reach zero before the wheel
 * spins, and reset data that arrives early is parked and applied after the spin starts. Ticket
 * history is fetched as JSON, rebuilt into GameController.Instance.gameHistory and passed to the
 * print job.
 */
using Aptitude;
using GameUtil;
using PrinterComponents;
using SFSLitJson;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace RK1
{
    /// <summary>
    /// The audioManager property calls GetComponent on every access, so this attribute keeps an
    /// AudioManager_RK on the same GameObject for those calls to find.
    /// </summary>
    [RequireComponent(typeof(AudioManager_RK))]
    public class GameRK : MonoBehaviour, GameCentre
    {
        #region GameInit
        /// <summary>
        /// Current phase of the round. PlayMusic is silent while it is INITIATED, and the single,
        /// random, double, repeat, odd/even and clear requests only act while it is COUNTDOWN.
        /// </summary>
        GameState gameState;
        /// <summary>
        /// Set by InitGame before anything else runs. NORMAL hides the bet button and sends the
        /// board automatically when betting stops. PRINT shows the bet button and sends the board
        /// as a PRINTER_BET ticket on demand.
        /// </summary>
        GameDeviceType deviceType;
        /// <summary>
        /// UNIQUE opens this game's own infoPanel; any other value opens UIManager's shared panel.
        /// The claim, claim-all and cancel handlers refresh whichever panel matches this value.
        /// </summary>
        public InfoPanelType infoPanelType;
        #endregion
        #region WheelComponents
        [Header("Wheel Components")]
        public WheelController_RK wheelController;
        #endregion
        #region Buttons
        [Header("Button Components")]
        public GameObject singleBetPrefab;
        /// <summary>
        /// Seats are numbered by position in this array, starting at 1, by InitSingleButtons.
        /// </summary>
        public Button[] betButtonsList;
        [Space]
        public Transform singleBtnContainer;
        [Space]
        [Header("Buttons")]
        public Button clearBtn;
        public Button repeatBtn;
        public Button doubleBtn;
        public Button evenBtn;
        public Button oddBtn;
        public Button betBtn;
        [Space]
        public Button[] randomButton;
        [Space]
        public Button infoBtn;
        [Space]
        public Sprite btnEnableSprite;
        /// <summary>
        /// Sprite shown on action buttons while they are not interactable; EnableGameButtons swaps
        /// it with btnEnableSprite.
        /// </summary>
        public Sprite btnDiableSprite;
        #endregion
        #region BetChips
        [Space]
        [Header("Bet Chips")]
        public BetChipController_RK betChipsController;
        #endregion
        #region Timer 
        [Space]
        [Header("Timer Components")]
        [Range(0, 180)]
        public int gameTime;
        public int gameTimeR { get { return gameTime; } set { gameTime = value; } }
        /// <summary>
        /// Full round length from the init reply, used as the divisor of the timer fill in
        /// UpdateTimer, so it must be set to a non-zero value before the first tick.
        /// </summary>
        public int totalGameTime;
        public string gameName;
        public string gameNameR { get { return gameName; } }
        public string gameID;
        /// <summary>
        /// True from INITIATED until the first lucky-number reply; while it holds, a reset that
        /// arrives at zero time also reopens betting through EnableBettingState.
        /// </summary>
        bool firstGame;
        #region TimerTxtColors
        [Space]
        public Color normalTimeColor;
        public Color lastChanceTimeColor;
        public Color noBetTimeColor;
        #endregion
        [Space]
        public Text timerTxt;
        public Image timerBG;
        #endregion
        #region GameInfoHeader
        [Space]
        public Text inplayTxt;
        public Text winTxt;
        public Text balanceTxt;
        public Text roomIDTxt;
        #endregion
        #region StatusMsg
        [Space]
        [Header("StatusMsg")]
        public Text statusMsgTxt;
        public GameObject instructionPanel;
        #endregion
        #region ScoreCard
        [Space]
        public ScoreCard_RK scoreCard;
        #endregion
        #region Blocker
        [Space]
        public GameObject buttonBlocker;
        #endregion
        #region InfoPanel
        [Space]
        [Header("Info Components")]
        public Transform infoLayer;
        public Windialog_RK winDialog;
        public InfoPanel_STW infoPanel;
        #endregion
        /// <summary>
        /// Reads and writes GameController.Instance.playerBalance directly, so every local debit or
        /// refund made here changes the one balance the rest of the client shows.
        /// </summary>
        public float balance { get { return GameController.Instance.playerBalance; } set { GameController.Instance.playerBalance = value; } }
        public bool playerBonus { get { return GameController.Instance.playerBonus; } set { GameController.Instance.playerBonus = value; } }
        /// <summary>
        /// Chips staked this round. The bet paths add to it and the clear paths subtract from it in
        /// step with balance, so balance plus inPlay stays constant while the player moves chips
        /// around.
        /// </summary>
        int inPlay;
        [Space]
        internal static List<Button_RK> betButtons = new List<Button_RK>();
        /// <summary>
        /// Past spins keyed by their position in the server list; on init, the entry at key 0 sets
        /// the wheel's resting position.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        internal AudioManager_RK audioManager { get { return GetComponent<AudioManager_RK>(); } }
        /// <summary>
        /// Maps a seat name to the total chips on it this round. It is the only source for
        /// SendAllBetRequest, double and repeat, and it is overwritten by the server's bet-array,
        /// rebet and random replies.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Snapshot of seatBetDict taken when a round resets or a print ticket is sent; the repeat
        /// button replays exactly these seats and amounts.
        /// </summary>
        public Dictionary<string, int> previousBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Entries are only removed here, in UpdateDeleteResponse, when their ticketID matches a
        /// cancelled ticket.
        /// </summary>
        public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();
        public string gameIDMark;
        [HideInInspector]
        public string nextSpin, nextSpinHis, ticketID;
        [HideInInspector]
        private List<string> sectionSlots = new List<string>();
        /// <summary>
        /// Bonus flag and value passed to wheelController.StartSpin; the init reply forces the
        /// value to 1 whenever the flag is off.
        /// </summary>
        public bool bonusSpin;
        public int bonusValue;
        /// <summary>
        /// Stored by StartLuckyDraw so that SHOWING_RESULT, which runs only after the spin, can
        /// still fill the win dialog.
        /// </summary>
        TotalWinAmount winTotal;
        float totalWinAmount;
        string winNumer;
        /// <summary>
        /// Cap on the chips one seat may hold, taken from the init reply and
        /// checked by the single, random and double bet paths.
        /// </summary>
        int singleBetLimit;
        /// <summary>
        /// Ticket ids printed by PrintAllTickets; each id's position in this list becomes its print
        /// index.
        /// </summary>
        public List<int> allClaimTickets = new List<int>();
        #region PrinterHeaderDetails
        [Header("Printer Components")]
        public GameObject drawTimePanel;
        public Text drawTime;
        [Space]
        public Sprite rulesPage;
        [Space]
        public Text currentDate;
        public GameObject balanceAnim;
        #endregion
        /// <summary>
        /// Refreshes the header clock every frame from local time, as day-month-year followed by a
        /// 12-hour time with AM/PM.
        /// </summary>
        private void Update()
        {
            currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy") + "   " + System.DateTime.Now.ToString("hh:mm:ss tt");
        }
        /// <summary>
        /// gameState is assigned before the switch, so code run from a case already sees the new
        /// phase. SHOWING_RESULT calls ChangeState(COUNTDOWN) itself, which means the table always
        /// leaves a result in COUNTDOWN. STOP_COUNTDOWN has no case and only sets the field.
        /// </summary>
        void ChangeState(GameState gameS)
        {
            gameState = gameS;
            switch (gameState)
            {
                case GameState.INITIATED:
                    firstGame = true;
                    // The bet button exists only for print terminals; normal devices send their
                    // bets when betting stops.
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            betBtn.gameObject.SetActive(false);
                            break;
                        case GameDeviceType.PRINT:
                            betBtn.gameObject.SetActive(true);
                            break; 
                    }
                    drawTimePanel.SetActive(true);
                    audioManager.StopWheelSpin();
                    instructionPanel.SetActive(false);
                    infoPanel.EnablePanel(false);
                    betButtons.Clear();
                    // AddListener adds a handler rather than replacing one, so each run of
                    // INITIATED attaches another copy of every handler to these buttons.
                    clearBtn.onClick.AddListener(() => { PlayMusic(Music.UNDO); OnClearBtnClick(); });
                    doubleBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnDoubleBtnClick(); });
                    repeatBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnRepeatBtnClick(); });
                    evenBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnEvenBtnClick(); });
                    oddBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnOddBtnClick(); });
                    infoBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnInfoBtnClick(); });
                    // The bet request is sent before the sound; PlayMusic ignores the call while
                    // the table is still INITIATED.
                    betBtn.onClick.AddListener(() => { OnBetBtnClick(); PlayMusic(Music.CHIPS); });
                    // Every action button starts disabled; COUNTDOWN turns on even, odd and info,
                    // and EnableBettingState turns on repeat when a previous bet exists.
                    EnableGameButtons(ButtonType.INFO, false);
                    EnableGameButtons(ButtonType.CLEAR, false);
                    EnableGameButtons(ButtonType.REPEAT, false);
                    EnableGameButtons(ButtonType.DOUBLE, false);
                    EnableGameButtons(ButtonType.EVEN, false);
                    EnableGameButtons(ButtonType.ODD, false);
                    EnableGameButtons(ButtonType.BET, false);
                    balanceAnim.SetActive(false);
                    wheelController.Reset();
                    // Numbers the seat buttons, wires the random buttons and fills sectionSlots,
                    // which random bets need before they can draw.
                    InitButtonPanels();
                    EnableBlocker(true);
                    scoreCard.Reset();
                    betChipsController.ResetChips();
                    // Chip 0 is selected so that curSelectedChip has a value before any bet reads
                    // it.
                    betChipsController.SelectChip(0);
                    UpdateInPlayChips(0);
                    UpdateWinChips(0);
                    EnableWinLabel(false);
                    winDialog.DisablePanel();
                    UpdateBalance(balance);
                    UpdateStatusMsg(string.Empty);
                    break;
                case GameState.COUNTDOWN:
                    // Clear, double and repeat stay off here; they depend on the bets placed, and
                    // repeat is handled by EnableBettingState.
                    EnableGameButtons(ButtonType.EVEN, true);
                    EnableGameButtons(ButtonType.ODD, true);
                    infoPanel.EnablePanel(false);
                    EnableGameButtons(ButtonType.INFO, true);
                    break;
                case GameState.STOP_BETTING:
                    switch (deviceType)
                    {
                        // On print devices, closing betting returns the stake never sent with the
                        // bet button to the local balance and empties seatBetDict and the board;
                        // a normal device keeps its board for the stop-betting reply to send.
                        case GameDeviceType.PRINT:
                            {
                                balance += inPlay;
                                seatBetDict.Clear();
                                inPlay = 0;
                                UpdateInPlayChips(inPlay);
                                UpdateBalance(balance);
                                Clear();
                            }
                            break;
                    }
                    wheelController.ResetWheelComponents();
                    PlayMusic(Music.NO_MORE_BET);
                    infoPanel.EnablePanel(false);
                    // The blocker covers the bet buttons until EnableBettingState lifts it in the
                    // next round.
                    EnableBlocker(true);
                    UIManager.Instance.EnablePanelContainer();
                    DisableInputFields();
                    EnableGameButtons(ButtonType.INFO, false);
                    EnableGameButtons(ButtonType.CLEAR, false);
                    EnableGameButtons(ButtonType.REPEAT, false);
                    EnableGameButtons(ButtonType.EVEN, false);
                    EnableGameButtons(ButtonType.ODD, false);
                    EnableGameButtons(ButtonType.DOUBLE, false);
                    break;
                case GameState.SPINNING:
                    // Clears the previous winning highlight before the new spin lands.
                    wheelController.highlight.ResetResult();
                    break;
                case GameState.SHOWING_RESULT:
                    EnableWinLabel(true);
                    scoreCard.ShowSpinHistory(spinHistoryDict);
                    // Only a positive win opens the dialog and turns on the balance animation;
                    // coins are thrown only when the win is 900 or more.
                    if (totalWinAmount > 0)
                    {
                        UpdateStatusMsg(Constants_RK.YOU_WIN);
                        PlayMusic(Music.WIN);
                        winDialog.SetWinData(totalWinAmount, winTotal);
                        balanceAnim.SetActive(true);
                        wheelController.highlight.HighLightBG.SetActive(true);
                        if (totalWinAmount >= 900)
                        {
                            wheelController.ThrowCoins();
                        }
                    }
                    UpdateBalance(balance); 
                    UIManager.Instance.header.EnableCloseGameBtn(true);
                    EnableGameButtons(ButtonType.INFO, true);
                    // The table returns to COUNTDOWN at once. Invoke finds EnableBettingState by
                    // its string name one second later, so renaming that method stops betting from
                    // reopening without any compile error.
                    ChangeState(GameState.COUNTDOWN);
                    Invoke("EnableBettingState", 1);
                    break;
            }
        }

        /// <summary>
        /// Closes the manual entry field on every seat button so that no typed amount can be
        /// applied once betting has stopped.
        /// </summary>
        internal void DisableInputFields()
        {
            foreach (Button_RK button in betButtons)
            {
                button.DisableInputField();
            }
        }

        void EnableBlocker(bool v)
        {
            buttonBlocker.SetActive(v);
        }

        /// <summary>
        /// Reopens betting after a result or an early reset. inPlay is zeroed before
        /// SendClearRequest runs, so that call adds 0 back to balance and only clears the board.
        /// Example: with 40 in play, the stake is dropped rather than refunded at this point.
        /// </summary>
        void EnableBettingState()
        {
            UpdateBalance(balance);
            PlayMusic(Music.PLACE_BETS);
            UpdateStatusMsg(Constants_RK.PLACE_YOUR_CHIPS);
            audioManager.PlayMusic(Music.PLACE_BETS);
            // Repeat is offered only when an earlier board was snapshotted into previousBetDict.
            if (previousBetDict.Count > 0)
            {
                EnableGameButtons(ButtonType.REPEAT, true);
            }
            inPlay = 0;
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            EnableBlocker(false);
            SendClearRequest();
            wheelController.ShowBonusOnReset();
        }
        /// <summary>
        /// Entry point for the table. deviceType must be set before ChangeState(INITIATED), because
        /// that state shows or hides the bet button by it.
        /// </summary>
        public void InitGame(string gID, GameDeviceType gt)
        {
            audioManager.Mute(UIManager.Instance.muteB);
            deviceType = gt;
            gameID = gID;
            ChangeState(GameState.INITIATED);
        }
        /// <summary>
        /// Appends without clearing, so each INITIATED adds another run of the seat numbers
        /// (InitSingleButtons: "1" to "12") to the list.
        /// </summary>
        void InitSecBetSlots()
        {
            for (int i = 1; i <= betButtonsList.Length; i++)
                sectionSlots.Add(i.ToString());
        }
        void InitButtonPanels()
        {
            InitSingleButtons();
            InitRandomBetUI(randomButton, 1);
            InitSecBetSlots();
        }

        /// <summary>
        /// Each button is reset and then named by its order: the first in betButtonsList gets seat
        /// "1" and the tenth gets "10".
        /// </summary>
        void InitSingleButtons()
        {
            int s = 1;
            foreach (Button button in betButtonsList)
            {
                var btn = button.GetComponent<Button_RK>();
                btn.Reset();
                btn.InitButton();
                button.GetComponent<Button_RK>().seat = s.ToString();
                s++;
            }
        }
        /// <summary>
        /// Finds a seat by GameObject name, so seat objects must be named by seat number;
        /// GameObject.Find returns null when no object has that name.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }
        /// <summary>
        /// randButton is copied inside the loop body so that each lambda keeps its own button
        /// instead of reading the shared loop variable after the loop ends.
        /// </summary>
        void InitRandomBetUI(Button[] randButtons, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                var randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() => { PlayMusic(Music.BUTTON);  RandBet(section, randButton.GetComponent<RandomButton_RK>().totalButtons, randButton); });

            }
        }

        /// <summary>
        /// Only FULL stays silent; both PARTIAL and NONE report not enough points on the status
        /// line.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            var response = GenRandomBet(section, randomChip, (e) => OnError(e));
            bool isNotNone = false;
            bool isPartial = false;
            switch (response)
            {
                case RandomBet.FULL:
                    isNotNone = true;
                    break;
                case RandomBet.PARTIAL:
                    isNotNone = true;
                    isPartial = true;
                    break;
                case RandomBet.NONE:
                    isNotNone = false;
                    break;
            }
            if (!isNotNone || isPartial)
            {
                UpdateStatusMsg(Constants_RK.NOT_ENOUGH_POINTS);
            }
        }
        /// <summary>
        /// Sums the stake already on the section's seats, draws chip distinct seats, then keeps a
        /// seat while the running cost fits balance plus that stake. Example: chip 3 at 20 each
        /// with balance 50 and no prior stake gives running costs 20, 40 and 60, so two seats are
        /// sent, validChipCount ends at 60 and the result is PARTIAL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int validChipCount = 0;

            ISFSArray validArray = new SFSArray();
            int prevRandBets = 0;
            try
            {
                // A throw here skips the draw and the send. validArray stays empty, so the result
                // is NONE.
                ValidateRandBet(section, chip);
                List<string> sectionSlots = null;
                List<string> randomSectionSeats = new List<string>();

                int totalSeats = 0;
                totalSeats = this.sectionSlots.Count;
                sectionSlots = new List<string>(this.sectionSlots);
                List<string> prevBetSeatList = new List<string>();
                foreach (string s in sectionSlots)
                {
                    if (seatBetDict.ContainsKey(s))
                    {
                        prevRandBets += seatBetDict[s];
                        prevBetSeatList.Add(s);
                    }
                }

                for (int i = 0; i < chip; i++)
                {
                    // Range with int bounds excludes the maximum, and each picked seat is removed,
                    // so no seat is drawn twice. If chip exceeds the remaining seats, Range(0, 0)
                    // returns 0, indexing the empty list throws, and the exception reaches
                    // onError.
                    int random = UnityEngine.Random.Range(0, sectionSlots.Count);
                    string section1Seat = sectionSlots[random];
                    randomSectionSeats.Add(section1Seat);
                    sectionSlots.Remove(section1Seat);
                }

                foreach (var seat in randomSectionSeats)
                {
                    validChipCount += betChipsController.curSelectedChip;
                    if (validChipCount <= balance + prevRandBets)
                    {
                        ISFSObject seatObj = new SFSObject();
                        seatObj.PutText("seat", seat);
                        seatObj.PutInt("bet", betChipsController.curSelectedChip);
                        validArray.AddSFSObject(seatObj);
                    }
                }

                // The seats that already held a stake are passed along so the send can refund them
                // before placing the new draw.
                SendRandomBetRequest(section, validArray, 1, prevRandBets, prevBetSeatList);
            }
            catch (Exception e)
            {
                onError((e));
            }
            if (validArray.Count == chip)
            {
                return RandomBet.FULL;
            }
            else if (validArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }
        /// <summary>
        /// MaxLimitReachedException gets its own message; every other exception type, including
        /// unexpected ones, is reported as not enough points.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants_RK.MAX_LIMIT_REACHED);
                UIManager.Instance.ShowAlertDialog(Constants_RK.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants_RK.NOT_ENOUGH_POINTS);
                UIManager.Instance.ShowAlertDialog(Constants_RK.NOT_ENOUGH_POINTS);
            }
        }

        /// <summary>
        /// Every action button except INFO swaps its sprite along with interactable; INFO only
        /// changes interactable.
        /// </summary>
        public void EnableGameButtons(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.BET:
                    betBtn.interactable = enable;
                    betBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    clearBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.REPEAT:
                    repeatBtn.interactable = enable;
                    repeatBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    doubleBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.EVEN:
                    evenBtn.interactable = enable;
                    evenBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.ODD:
                    oddBtn.interactable = enable;
                    oddBtn.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
            }

        }
        void OnClearBtnClick()
        {
            SendClearRequest();
        }
        void OnDoubleBtnClick()
        {
            SendDoubleRequest((e) => { OnError(e); });
        }
        void OnRepeatBtnClick()
        {
            SendRebetRequest((e) => { OnError(e); });
        }
        void OnEvenBtnClick()
        {
            // Only the ButtonType changes the result; SendBetArrayRequest ignores the section, row
            // and tab values passed here.
            SendBetArrayRequest(1, true, 1, ButtonType.EVEN, (e) => { OnError(e); });
        }
        void OnOddBtnClick()
        {
            SendBetArrayRequest(1, true, 1, ButtonType.ODD, (e) => { OnError(e); });
        }
        /// <summary>
        /// Sends the board as a ticket, then clears with betClr true. On print devices that zeroes
        /// inPlay without adding it back, so the stake stays deducted as the ticket's cost.
        /// </summary>
        public void OnBetBtnClick()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }
        /// <summary>
        /// UNIQUE uses this game's own panel; any other type passes gameID and the rules sprite to
        /// the shared UIManager panel.
        /// </summary>
        void OnInfoBtnClick()
        {
            if (infoPanelType == InfoPanelType.UNIQUE)
            {
                infoPanel.EnablePanel(true);
            }
            else
            {
                UIManager.Instance.EnableInfoPanel(gameID, rulesPage);
            }
        }
        void UpdateInPlayChips(int data)
        {
            inplayTxt.text = data.ToString();
        }
        void UpdateWinChips(float data)
        {
            winTxt.text = data.ToString();
        }
        void EnableWinLabel(bool enable)
        {
            winTxt.enabled = enable;
        }
        /// <summary>
        /// balanceTxt may be left unassigned, and Unity's object truth test then skips it, while
        /// the UIManager header is always updated.
        /// </summary>
        void UpdateBalance(float data)
        {
            if (balanceTxt)
                balanceTxt.text = data.ToString();
            UIManager.Instance.UpdateBalance(data);
        }
        /// <summary>
        /// Inserts gameIDMark at the midpoint of the id. Example: "12345" has length 5, so s is 2
        /// and the result is "12", then the mark, then "345". Ids shorter than 2 characters get the
        /// mark at the end.
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int s = roomid.Length / 2;
                var s1 = roomid.Substring(0, s);
                var s2 = roomid.Substring(s, roomid.Length - s);
                roomid = s1 + gameIDMark + s2;
            }
            else
            {
                roomid = roomid + gameIDMark;
            }
            roomIDTxt.text = roomid;
        }
        void UpdateNextSpinTxt(string data)
        {

            drawTime.text = data;
        }
        /// <summary>
        /// Stops any running panel timer first, so the newest message always gets the full three
        /// seconds before the panel hides.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (messageIenum != null)
                StopCoroutine(messageIenum);
            statusMsgTxt.text = msg;
            messageIenum = ShowInstructionPanel();
            StartCoroutine(messageIenum);
        }

        /// <summary>
        /// Handles to the running coroutines, kept so that a new message or a new lucky reply can
        /// stop the previous one before starting again.
        /// </summary>
        System.Collections.IEnumerator messageIenum;
        System.Collections.IEnumerator waitForGame;
        IEnumerator ShowInstructionPanel()
        {
            instructionPanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(3.0f);
            HideInstructionPanel();
        }
        void HideInstructionPanel()
        {
            instructionPanel.SetActive(false);
        }
        /// <summary>
        /// Polls once per frame until the countdown reaches zero, so a lucky reply that arrives
        /// early is held until the round ends. The win label is filled first, then the spin starts.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, float winAmount, TotalWinAmount totalWin, bool hasWin, float balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }
            if (hasWin)
            {
                UpdateWinChips(winAmount);
            }
            else
            {
                winTxt.text = "";
            }
            winNumer = lucky;
            StartLuckyDraw(lucky, winAmount, totalWin);
            // Reset data that arrived while the round was still running is applied only after the
            // spin has started, which moves the timer into the next round.
            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }

        }
        /// <summary>
        /// The win figures are stored before the state changes because SHOWING_RESULT reads them
        /// only after SpinComplete runs at the end of the spin.
        /// </summary>
        void StartLuckyDraw(string winNum, float winAmount, TotalWinAmount totalW)
        {
            winTotal = totalW;
            totalWinAmount = winAmount;
            ChangeState(GameState.SPINNING);
            wheelController.StartSpin(winNum, bonusSpin, bonusValue);
        }

        /// <summary>
        /// Moves to SHOWING_RESULT, which shows the win, refreshes the history and leads straight
        /// back into COUNTDOWN.
        /// </summary>
        internal void SpinComplete()
        {
            ChangeState(GameState.SHOWING_RESULT);
        }
        /// <summary>
        /// Sounds are suppressed only during INITIATED; every other state passes the request on to
        /// the audio manager.
        /// </summary>
        public void PlayMusic(Music music)
        {
            if (gameState != GameState.INITIATED)
            {
                audioManager.PlayMusic(music);
            }
        }

        /// <summary>
        /// Set by UpdateResetResponse when a reset arrives with time still left; hasData marks it
        /// as pending for WaitForGameOver until it is applied or a later reset comes at zero time.
        /// </summary>
        ResetData resetData;
        /// <summary>
        /// Performs the same steps as the zero-time branch of UpdateResetResponse. gameState is set
        /// directly instead of through ChangeState, so no state entry work runs. A current-time
        /// request is sent at the end so the server can correct gameTime.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateNextSpinTxt(resetData.nextSpin);
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            // The coroutine is created before gameTime is replaced. An iterator body only starts
            // on its first step, so the loop still reads the new round time.
            countdownTimerCo = StartCountdown();
            // The snapshot is taken only when the round had bets, so a round with no bets keeps
            // the earlier board available for repeat.
            if (seatBetDict.Count > 0)
            {
                previousBetDict.Clear();
                foreach (var item in seatBetDict)
                {
                    previousBetDict.Add(item.Key, item.Value);
                }
            }
            UpdateRoomID(resetData.gameID);
            gameTime = resetData.gameTime;
            UpdateTimer(gameTime, TimeFormat.MIN_SEC);
            GameController.Instance.lagProcessed = false;
            gameState = GameState.COUNTDOWN;
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
            SendCurrentTimeRequest();
            resetData.hasData = false;
        }
        #region ResponseHandlers
        /// <summary>
        /// Deducts from balance when balance covers the amount. If it only covers the amount with
        /// inPlay added, the board is cleared first, which refunds the stake in COUNTDOWN, and then
        /// the amount is deducted. Example: balance 20, inPlay 50, data 30 gives 70 after the
        /// refund and 40 after the deduction. When neither case holds, balance is left unchanged.
        /// </summary>
        public void UpdateAdjustPointResponse(float data)
        {
            if (balance >= data)
            {
                balance -= data;
            }
            else if (balance < data && balance + inPlay >= data)
            {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest();
                balance -= data;
            }
            UpdateBalance(balance);
            Debug.Log(data);
            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
        }
        /// <summary>
        /// Credits the transferred amount to the shared balance and reports it on the status line.
        /// </summary>
        public void UpdateTransferPointResponse(float data)
        {
            balance += data;
            UpdateBalance(balance);
            Debug.Log(data);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }


        /// <summary>
        /// Sets up a table that joins mid-round. Timing fields come first, then history, where
        /// entry 0 places the wheel. With gTime 5 or less, betting is already closed; the countdown
        /// still runs because its loop accepts STOP_BETTING. Example: gTime 4 enters STOP_BETTING
        /// and reaches zero four ticks later.
        /// </summary>
        public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL,
            int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd,
            string spinID, string nextSpin, int totalGameT, string cardData)
        {
            totalGameTime = totalGameT;
            UpdateNextSpinTxt(nextSpin);
            singleBetLimit = singleBetL;
            gameTime = gTime;
            int s = 0;
            spinHistoryDict.Clear();
            foreach (var item in spinHistory)
            {
                var lucky = item.luckyNo;

                spinHistoryDict.Add(s, item);
                if (s == 0)
                {
                    wheelController.SetWinPos(lucky);
                }
                s++;
            }
            scoreCard.ShowSpinHistory(spinHistoryDict);
            if (gameTime <= 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }
            else
            {
                ChangeState(GameState.COUNTDOWN);
                EnableBettingState();
            }
            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime, TimeFormat.MIN_SEC);
            UpdateInPlayChips(inplay);
            bonusSpin = powerSpinM;
            // The bonus value is forced to 1 when the bonus is off, so the wheel receives a
            // neutral value.
            bonusValue = bonusSpin ? powerSpinV : 1;
            UpdateBalance(balance);
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        /// <summary>
        /// Replaces the local countdown with the server's seconds left and redraws the timer at
        /// once.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec, TimeFormat.MIN_SEC);
        }

        /// <summary>
        /// The history is replaced now, but the scorecard only shows it in SHOWING_RESULT. A second
        /// lucky reply stops the first waiter, so only the latest result is spun.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;
            bonusSpin = powerSpinM;
            bonusValue = powerSpinV;
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue, hasWin, bal);
            StartCoroutine(waitForGame);
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {

        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {

        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
        }

        /// <summary>
        /// Takes balance and in-play from the server's values and clears the board and seatBetDict
        /// locally.
        /// </summary>
        public void UpdateClearResponse(float bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear();
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {

        }

        /// <summary>
        /// Stores the bonus flag and value that the next StartLuckyDraw passes to the wheel.
        /// </summary>
        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            bonusSpin = powerMode;
            bonusValue = powerValue;
        }

        /// <summary>
        /// A zero timer means the last round has ended, so the reset is applied now. With time
        /// still left, it is parked in resetData and applied by WaitForGameOver after the spin
        /// starts.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            if (gameTimeR == 0)
            {
                // Before any lucky reply has arrived, nothing else would reopen betting, so the
                // first reset does it here.
                if (firstGame)
                {
                    EnableBettingState();
                }

                UpdateNextSpinTxt(rData.nextSpin);
                if (countdownTimerCo != null)
                {
                    StopCoroutine(countdownTimerCo);
                }

                countdownTimerCo = StartCountdown();
                if (seatBetDict.Count > 0)
                {
                    previousBetDict.Clear();
                    foreach (var item in seatBetDict)
                    {
                        previousBetDict.Add(item.Key, item.Value);
                    }
                }
                UpdateRoomID(rData.gameID);
                gameTime = rData.gameTime;
                UpdateTimer(gameTime, TimeFormat.MIN_SEC);
                GameController.Instance.lagProcessed = false;
                gameState = GameState.COUNTDOWN;
                StopCoroutine(countdownTimerCo);
                StartCoroutine(countdownTimerCo);
                SendCurrentTimeRequest();
                if (resetData != null)
                {
                    resetData.hasData = false;
                }
            }
            else
            {
                resetData = rData;
                resetData.hasData = true;
            }
        }

        public void UpdateHistoryResponse(string cmd, SFSObject obj)
        {

        }

        /// <summary>
        /// A ticket id of "0" means the save failed. The balance parameter hides the property, so
        /// only the labels change here and the shared balance is not written.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_RK.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants_RK.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print)
                {
                    // On print terminals the saved ticket goes straight to the print job; index 0
                    // is passed because it is a single ticket.
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);

        }

        /// <summary>
        /// A ticket id of "0" means the claim was refused. On success, every history entry with
        /// that ticket id is printed, so duplicate entries would each print.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_RK.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants_RK.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach (var item in GameController.Instance.gameHistory)
                    {
                        if (item.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(item, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            // Refreshes only a history view that is already open; the shared printer panel is
            // refreshed only on normal devices.
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.OnHistoryClicked(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    if (deviceType == GameDeviceType.NORMAL)
                    {
                        if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                        {
                            UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only reports the new auto-claim setting on the status line; no other state changes here.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
            if (autoC)
            {
                UpdateStatusMsg("AUTO CLAIM ENABLED");
            }
            else
            {
                UpdateStatusMsg("AUTO CLAIM DISABLED");
            }
        }

        /// <summary>
        /// With claim printing on, allClaimTickets takes the ids the info panel claimed and the
        /// history is reloaded first so PrintAllTickets can find every one after the download.
        /// </summary>
        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                allClaimTickets = GameController.Instance.allClaimTickets;
                LoadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }
            UpdateStatusMsg(Constants_RK.ALL_TICKETS_CLAIMED);
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.OnHistoryClicked(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    if (deviceType == GameDeviceType.NORMAL)
                    {
                        if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                        {
                            UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                        }
                    }
                    break;
            }
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {

        }

        /// <summary>
        /// A ticket id of "0" means the cancel failed. this.balance is written explicitly because
        /// the parameter of the same name hides the property.
        /// </summary>
        public void UpdateDeleteResponse(string tid, float balance)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants_RK.TICKET_CANCEL_FAILED);
            }
            else
            {
                this.balance = balance;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants_RK.TICKET_CANCELED);
                switch (infoPanelType)
                {
                    case InfoPanelType.UNIQUE:
                        if (infoPanel.gameHistoryCont.activeSelf)
                        {
                            infoPanel.OnHistoryClicked(true);
                        }
                        break;
                    case InfoPanelType.COMMON:
                        if (deviceType == GameDeviceType.NORMAL)
                        {
                            if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                            {
                                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                            }
                        }
                        break;
                }
                // With cancel printing on, every history entry with the cancelled id is printed as
                // a cancel slip.
                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (var item in GameController.Instance.gameHistory)
                    {
                        if (item.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(item, PrinterComponents.PrintType.CANCEL, 0);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            // If several MultiBet entries share the id, the last one found is removed; with no
            // match, removeBet stays null and the list keeps every entry.
            MultiBet removeBet = null;
            foreach (var item in multiBetHistory)
            {
                if (item.ticketID == tid)
                {
                    removeBet = item;
                }
            }
            multiBetHistory.Remove(removeBet);
        }

        /// <summary>
        /// Remove followed by Add overwrites each seat with the server's amount, and the labels
        /// then take the server's balance and in-play.
        /// </summary>
        public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject item in seatsChipsArr)
                {
                    string seat = item.GetText("seat");
                    int positionerBet = item.GetInt("bet");
                    UpdateChipsOnSeat(seat, positionerBet);
                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, positionerBet);
                }

            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }


        public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
        {

        }

        /// <summary>
        /// Sets each listed seat to the server's exact amount rather than adding to it, then shows
        /// the server's totals.
        /// </summary>
        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
        {
            if (bets != null && bets.Count > 0)
            {
                foreach (SFSObject bet in bets)
                {
                    int chips = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chips);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chips);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// A seat undone to zero is dropped from seatBetDict, so an empty dictionary means nothing
        /// is staked and clear and double are switched off.
        /// </summary>
        public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
        {
            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject bet in undobets)
                {
                    int chips = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chips);

                    seatBetDict.Remove(seatNo);
                    if (chips > 0)
                    {
                        seatBetDict.Add(seatNo, chips);
                    }
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            if (seatBetDict.Count <= 0)
            {
                EnableGameButtons(ButtonType.CLEAR, false);
                EnableGameButtons(ButtonType.DOUBLE, false);
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// Same overwrite as the bet-array reply, applied to the seats the server accepted for a
        /// random bet.
        /// </summary>
        public void UpdateRandomBetResponse(ISFSArray randomBets, float bal, int betInplay)
        {
            if (randomBets != null && randomBets.Count > 0)
            {
                foreach (SFSObject bet in randomBets)
                {
                    int chips = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chips);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chips);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {

        }

        bool betSaved;
        /// <summary>
        /// betSaved is read at three seconds left on normal devices to choose the accepted or
        /// not-accepted message. Zero in play means the server kept nothing, so the local board is
        /// cleared too.
        /// </summary>
        public void UpdateBetResponse(float bal, int betInplay)
        {
            if (betInplay > 0)
            {
                betSaved = true;
            }
            else
            {
                betSaved = false;
                SendClearRequest();
            }
        }
        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(Constants_RK.BET_NOT_ACCEPTED);
        }

        /// <summary>
        /// The server refused the bet, so the board is cleared and the server's balance is shown.
        /// </summary>
        public void UpdateBetNotSavedResponse(float bal)
        {
            UpdateStatusMsg(Constants_RK.BET_NOT_ACCEPTED);
            SendClearRequest();
            UpdateBalance(bal);
        }

        /// <summary>
        /// Locks the bet buttons; on normal devices this is the point where the whole board is sent
        /// to the server as one bet.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            EnableBlocker(true);
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    {
                        SendAllBetRequest();
                    }
                    break;
            }
        }
        #endregion
        [Space]
        private readonly object lock_ = new object();
        /// <summary>
        /// Each pass waits a second and then subtracts one. The loop ends when gameTime reaches
        /// zero or the state leaves COUNTDOWN and STOP_BETTING. Example from 16: the first tick
        /// reaches 15 and shows last chance, 5 closes betting, 3 reports acceptance on normal
        /// devices, and 0 sets STOP_COUNTDOWN.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1, false);
                if (gameTime <= 15)
                {
                    if (gameTime == 15)
                    {
                        PlayMusic(Music.FINAL_CHANCE);
                        UpdateStatusMsg(Constants_RK.LAST_CHANCE);
                    }
                }
                if (gameTime <= 5)
                {
                    if (gameTime == 5)
                    {
                        UpdateStatusMsg(Constants_RK.NO_MORE_PLAY);
                        ChangeState(GameState.STOP_BETTING);
                    }
                }
                if (gameTime == 3)
                {
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            {
                                if (betSaved)
                                {
                                    UpdateStatusMsg(Constants_RK.BET_ACCEPTED);
                                }
                                else
                                {
                                    UpdateStatusMsg(Constants_RK.BET_NOT_ACCEPTED);
                                }
                            }
                            break;
                    }
                }
                if (gameTime <= 0)
                {
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }

        }
        IEnumerator countdownTimerCo;
        /// <summary>
        /// Subtracts and clamps at zero, so an overshoot never leaves a negative time. hide skips
        /// the redraw but still changes gameTime.
        /// </summary>
        public void UpdateGameTimer(int seconds, bool hide)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                    gameTime = 0;
                if (!hide)
                    UpdateTimer(gameTime, TimeFormat.MIN_SEC);
            }

        }
        /// <summary>
        /// Example: 125 seconds gives a floor of 2 minutes and 5 seconds left, shown as "02:05".
        /// The colour turns to the last-chance colour from 15 down to 6 and to the no-bet colour at
        /// 5 or less. The fill is 1 − secs/totalGameTime, so 30 of 120 seconds fills 0.75.
        /// </summary>
        void UpdateTimer(float secs, TimeFormat timeFormat)
        {

            switch (timeFormat)
            {
                case TimeFormat.MIN_SEC:
                    float minutes = Mathf.Floor(secs / 60);
                    float seconds = secs - minutes * 60;
                    timerTxt.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                    break;
                case TimeFormat.SEC:
                    timerTxt.text = secs.ToString("00");
                    break;
            }
            if (secs <= 15 && secs > 5)
            {
                timerTxt.color = lastChanceTimeColor;
            }
            else if (secs <= 5)
            {
                timerTxt.color = noBetTimeColor;
            }
            else if (secs > 15)
            {
                timerTxt.color = normalTimeColor;
            }
            timerBG.fillAmount = 1 - (secs / totalGameTime);
        }
        #region Requests
        /// <summary>
        /// Asks the server for the seconds left; the reply goes to UpdateCurrentTimeResponse, which
        /// overwrites gameTime.
        /// </summary>
        public void SendCurrentTimeRequest()
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", sfsObject);
        }
        /// <summary>
        /// Packs every seat and amount into one "bets" array. game_id comes from
        /// GameController.Instance.spinID through long.Parse, which throws FormatException when
        /// that id is not numeric. Normal devices send "bet"; print devices send "PRINTER_BET".
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray allBets = new SFSArray();
            foreach (var item in seatBetDict)
            {
                ISFSObject betIso = new SFSObject();
                betIso.PutText("seat", item.Key);
                betIso.PutInt("bet", item.Value);
                allBets.AddSFSObject(betIso);
                Debug.Log("seat: " + item.Key);
                Debug.Log("Value: " + item.Value);
            }
            ISFSObject allBetIso = new SFSObject();
            allBetIso.PutSFSArray("bets", allBets);
            allBetIso.PutUtfString("cmd", "bet");
            allBetIso.PutLong("game_id", long.Parse(GameController.Instance.spinID));
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", allBetIso);
                    break;
                case GameDeviceType.PRINT:
                    // A print ticket also becomes the next repeat bet, so the board is copied
                    // before it is cleared.
                    if (seatBetDict.Count > 0)
                    {
                        EnableGameButtons(ButtonType.REPEAT, true);
                        previousBetDict.Clear();
                        foreach (var item in seatBetDict)
                        {
                            previousBetDict.Add(item.Key, item.Value);
                        }
                    }
                    Debug.Log("sending print bets");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetIso);
                    break;
            }
        }


        /// <summary>
        /// Finds the seat by GameObject name and shows the chip total on it. The win label is
        /// hidden because placing chips starts a new board.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            if (GameObject.Find(seatNo).GetComponent<Button_RK>())
            {
                var btn = GameObject.Find(seatNo).GetComponent<Button_RK>();
                btn.ValueUpdates(chip, false);
            }
        }
        /// <summary>
        /// Adds the selected chip to the seat's current total. Example: seat "3" holds 20, the chip
        /// is 10 and balance is 100; the seat becomes 30, balance 90 and inPlay rises by 10. A
        /// failed check changes nothing and goes to onError.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    int chipToBet = betChipsController.curSelectedChip;
                    ValidateSingleBet(chipToBet, seat);
                    inPlay += chipToBet;
                    balance -= chipToBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    int consumePerBet = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        consumePerBet = seatBetDict[seat];
                    }

                    consumePerBet += chipToBet;
                    seatBetDict[seat] = consumePerBet;
                    UpdateChipsOnSeat(seat, consumePerBet);
                }
                catch (Exception e)
                {
                    Debug.Log((e).ToString());
                    onError((e));
                }
            }
        }

        /// <summary>
        /// Sets the seat to an exact amount by refunding its old stake and then charging the new
        /// one. Example: old 20, new 50 changes inPlay by −20 then +50, a net rise of 30.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {

                    ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        inPlay -= seatBetDict[seat];
                        balance += seatBetDict[seat];
                    }

                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    seatBetDict[seat] = currentBet;
                    UpdateChipsOnSeat(seat, currentBet);
                }
                catch (Exception e)
                {
                    Debug.Log((e).ToString());
                    onError((e));
                }
            }
        }

        /// <summary>
        /// Refunds the section's earlier random stake and removes those seats, then places each
        /// drawn seat. Draws that exceed singleBetLimit on a seat are skipped and
        /// reported once.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                if (betArray.Count > 0)
                {
                    foreach (var item in prevBetSeatList)
                    {
                        seatBetDict.Remove(item);
                        UpdateChipsOnSeat(item, 0);
                    }
                }

                ISFSObject randomBetIso = new SFSObject();
                randomBetIso.PutSFSArray("bets", betArray);
                randomBetIso.PutInt("section", section);
                randomBetIso.PutInt("tab_index", tripleBetTabIndex);
                randomBetIso.PutUtfString("cmd", "randomBet");
                // Refund and charge are applied separately. Example: 30 already on the section and
                // three new seats of 10 adds 30 and then subtracts 30, leaving balance unchanged.
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int totalRandBets = 0;
                bool maxReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject bet in betArray)
                    {
                        bool betExceed = false;
                        int chips = bet.GetInt("bet");
                        string seatNo = bet.GetText("seat");
                        int tabIndex = seatNo.Length;
                        switch (tabIndex)
                        {
                            case 1:
                            case 2:
                                {
                                    if (chips > singleBetLimit)
                                    {
                                        betExceed = true;
                                    }

                                }
                                break;
                        }
                        if (!betExceed)
                        {
                            seatBetDict[seatNo] = chips;
                            UpdateChipsOnSeat(seatNo, chips);
                            totalRandBets += chips;
                        }
                        else
                        {
                            maxReached = betExceed;
                        }
                    }
                }
                balance -= totalRandBets;
                inPlay += totalRandBets;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                if (maxReached)
                {
                    UpdateStatusMsg(Constants_RK.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Keeps seats while the running total of their stakes fits the balance; since the total
        /// only grows, this is a leading run in dictionary order. Each kept seat doubles unless
        /// that breaks the limit, and only the extra stake is charged.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateDoubleBet();
                    // Example: A holds 10, B holds 20 and balance is 25. The totals are 10, then
                    // 30, so only A doubles to 20, balance drops to 15, and not enough points is
                    // shown because 30 exceeds 25.
                    int chipsRequired = 0;
                    List<string> seatBets = new List<string>();
                    foreach (var item in seatBetDict)
                    {
                        chipsRequired += item.Value;
                        if (chipsRequired <= balance)
                        {
                            seatBets.Add(item.Key);
                        }
                    }
                    Debug.Log("chipsRequired after: " + chipsRequired);

                    int prevDoubleBets = 0;
                    bool maxReached = false;
                    foreach (var item in seatBets)
                    {
                        bool betExceed = false;
                        int prevBet = 0;
                        if (seatBetDict.ContainsKey(item))
                        {
                            prevBet = seatBetDict[item];
                        }
                        int currentBet = prevBet * 2;

                        int tabIndex = item.Length;
                        switch (tabIndex)
                        {
                            case 1:
                            case 2:
                                {
                                    if (currentBet > singleBetLimit)
                                    {
                                        betExceed = true;
                                    }

                                }
                                break;
                        }
                        if (!betExceed)
                        {
                            UpdateChipsOnSeat(item, currentBet);
                            seatBetDict[item] = currentBet;
                            prevDoubleBets += prevBet;
                        }
                        else
                        {
                            maxReached = betExceed;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants_RK.NOT_ENOUGH_POINTS);
                    }
                    if (maxReached)
                    {
                        UpdateStatusMsg(Constants_RK.MAX_LIMIT_REACHED);
                    }
                    balance -= prevDoubleBets;
                    inPlay += prevDoubleBets;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError((e));
                }
            }
        }

        /// <summary>
        /// Refunds and empties the current board, then places previousBetDict seat by seat.
        /// Example: current 40, previous 60, balance 100 gives 140 after the refund and 80 after
        /// the rebet, with inPlay at 60. Repeat is then disabled until the next snapshot.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateRebet();
                    int prevRebetMoney = 0;
                    int prevBets = 0;
                    List<string> seatList = new List<string>();
                    foreach (var item in seatBetDict)
                    {
                        prevBets += item.Value;
                        seatList.Add(item.Key);
                    }
                    foreach (var seat in seatList)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }
                    balance += prevBets;
                    inPlay -= prevBets;

                    seatBetDict.Clear();
                    foreach (var item in previousBetDict)
                    {
                        int fillChips = item.Value;
                        string seat = item.Key;
                        UpdateChipsOnSeat(seat, fillChips);
                        seatBetDict[seat] = fillChips;
                        prevRebetMoney += fillChips;
                    }
                    balance -= prevRebetMoney;
                    inPlay += prevRebetMoney;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    EnableGameButtons(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError((e));
                }

            }
        }
        /// <summary>
        /// Even picks seats "2", "4" to "12"; odd picks "1", "3" to "11". The selected chip is
        /// added to each seat's total. Example: a chip of 10 charges 60 and moves 60 into play.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, ButtonType bType, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    int requiredPoints = 0;
                    int chipsToBet = betChipsController.curSelectedChip;
                    string szeat = null;
                    ValidateOEBet(bType);

                    // The seats are "1" to "12" (InitSingleButtons); "0" names no seat.
                    for (int i = 1; i <= 12; i++)
                    {
                        szeat = null;
                        switch (bType)
                        {
                            case ButtonType.EVEN:
                                {
                                    if (i % 2 == 0)
                                    {
                                        szeat = i + "";
                                        chipsToBet = betChipsController.curSelectedChip;
                                        if (seatBetDict.ContainsKey(szeat))
                                        {
                                            chipsToBet = chipsToBet + seatBetDict[szeat];
                                        }

                                        UpdateChipsOnSeat(szeat, chipsToBet);
                                        seatBetDict[szeat] = chipsToBet;
                                        requiredPoints += betChipsController.curSelectedChip;
                                    }
                                }
                                break;
                            case ButtonType.ODD:
                                {
                                    if (i % 2 != 0)
                                    {
                                        szeat = i + "";
                                        chipsToBet = betChipsController.curSelectedChip;
                                        if (seatBetDict.ContainsKey(szeat))
                                        {
                                            chipsToBet = chipsToBet + seatBetDict[szeat];
                                        }
                                        UpdateChipsOnSeat(szeat, chipsToBet);
                                        seatBetDict[szeat] = chipsToBet;
                                        requiredPoints += betChipsController.curSelectedChip;
                                    }
                                }
                                break;
                        }
                    }

                    balance -= requiredPoints;
                    inPlay += requiredPoints;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                }
                catch (Exception e)
                {
                    Debug.Log((e).ToString());
                    onError((e));
                }
            }
        }
        #endregion

        #region Validations
        /// <summary>
        /// The balance check uses only the new chip, while the limit check uses the seat's total
        /// after the bet, and the limit applies to every seat, "1" to "12". Example: a limit of
        /// 100 with 90 on the seat rejects a chip of 20 because the total would be 110.
        /// </summary>
        private void ValidateSingleBet(int bet, string seat)
        {
            int validation = bet;
            if (validation > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (seatBetDict.ContainsKey(seat))
            {
                validation += seatBetDict[seat];
            }

            int tabIndex = seat.Length;
            switch (tabIndex)
            {
                case 1:
                case 2:
                    {
                        if (validation > singleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// A running cost only grows, so validSeats is positive exactly when one chip fits balance
        /// plus the section's existing stake. The method therefore throws NotEnoughCoinsException
        /// when that chip does not fit, or when randBetChip is 0.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sectionSlots = null;
            List<string> randomSectionSeats = new List<string>();
            int totalSeats = 0;
            totalSeats = this.sectionSlots.Count;
            sectionSlots = new List<string>(this.sectionSlots);
            int prevBets = 0;
            foreach (string s in sectionSlots)
            {
                if (seatBetDict.ContainsKey(s))
                {
                    prevBets += seatBetDict[s];
                }
            }
            for (int i = 0; i < randBetChip; i++)
            {
                int random = UnityEngine.Random.Range(0, sectionSlots.Count);
                string section1Seat = sectionSlots[random];
                randomSectionSeats.Add(section1Seat);
                sectionSlots.Remove(section1Seat);
            }
            int chips = 0;
            int validSeats = 0;
            foreach (var seat in randomSectionSeats)
            {
                chips += betChipsController.curSelectedChip;
                if (chips <= balance + prevBets)
                {
                    validSeats++;
                }
            }
            if (validSeats <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        /// <summary>
        /// Throws when seatBetDict is empty or its first seat's stake alone exceeds balance,
        /// because the same running total used by SendDoubleRequest then admits no seat.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> seatBets = new List<string>();
            foreach (var item in seatBetDict)
            {
                chipsRequired += item.Value;
                if (chipsRequired <= balance)
                {
                    seatBets.Add(item.Key);
                }
            }
            if (seatBets.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }

        }
        /// <summary>
        /// Throws when the replayed board costs more than the current balance.
        /// </summary>
        public void ValidateRebet()
        {
            int chipsRequired = 0;

            foreach (var item in seatBetDict)
            {
                chipsRequired += item.Value;
            }
            int prevRebetMoney = 0;
            foreach (var item in previousBetDict)
            {
                prevRebetMoney += item.Value;
            }
            if (prevRebetMoney > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Each side covers six seats, so six chips must fit the balance. Example: a chip of 20
        /// needs 120.
        /// </summary>
        private void ValidateOEBet(ButtonType bType)
        {
            int totalreAmount = betChipsController.curSelectedChip * 6;
            if (totalreAmount > balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> activeOESeat = new List<string>();
            activeOESeat.Clear();
            // Only the seats the side bets on, "1" to "12", are checked against the limit.
            for (int i = 1; i <= 12; i++)
            {
                string seat = null;
                switch (bType)
                {
                    case ButtonType.EVEN:
                        {
                            seat = i + "";
                            if (i % 2 == 0) activeOESeat.Add(seat);
                        }
                        break;
                    case ButtonType.ODD:
                        {
                            seat = i + "";
                            if (i % 2 != 0) activeOESeat.Add(seat);
                        }

                        break;
                }
            }
            foreach (var item in activeOESeat)
            {
                int chips = betChipsController.curSelectedChip;
                try
                {
                    ValidateSingleBet(chips, item);
                }
                catch (Exception e)
                {
                    Debug.Log((e).ToString());
                    throw (e);
                }
            }
        }
        #endregion
        /// <summary>
        /// Acts only in COUNTDOWN. A normal clear returns inPlay to balance. With betClr on a print
        /// device, inPlay is zeroed without a refund, because the ticket already paid for it.
        /// Either way, seatBetDict and the board are emptied.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                switch (deviceType)
                {
                    case GameDeviceType.NORMAL:
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                        }
                        break;
                    case GameDeviceType.PRINT:
                        {
                            if (betClr)
                            {
                                inPlay = 0;
                                UpdateInPlayChips(inPlay);
                                UpdateBalance(balance);
                            }
                            else
                            {
                                balance += inPlay;
                                inPlay = 0;
                                UpdateInPlayChips(inPlay);
                                UpdateBalance(balance);
                            }
                        }
                        break;
                }
                Clear();
            }
        }

        /// <summary>
        /// Refunds the last chip placed on one seat. The seat must already be in seatBetDict when
        /// lastBet is positive, otherwise the indexer throws KeyNotFoundException. Example: 30 on
        /// the seat with a last bet of 10 leaves 20.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                int netChips = seatBetDict[seat];
                netChips -= lastBet;
                seatBetDict[seat] = netChips;
                OnUndo(seat, netChips);
            }
        }
        void OnUndo(string seat, int netChips)
        {
            if (GameObject.Find(seat).GetComponent<Button_RK>())
            {
                var btn = GameObject.Find(seat).GetComponent<Button_RK>();
                btn.OnUndo(netChips);
            }
        }
        /// <summary>
        /// Subtracts each listed amount from its seat and refunds the sum in one step. Every listed
        /// seat must already be in seatBetDict, otherwise the indexer throws. Example:
        /// {"2":10,"4":10} refunds 20.
        /// </summary>
        public void SendUndoGroupBetRequest(Dictionary<string, int> betArray)
        {
            int netChips;
            int lastValue = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (KeyValuePair<string, int> bet in betArray)
                {
                    int chips = bet.Value;
                    string seatNo = bet.Key;
                    lastValue = lastValue + chips;
                    netChips = seatBetDict[seatNo];
                    netChips -= chips;
                    seatBetDict[seatNo] = netChips;
                    OnUndo(seatNo, netChips);
                }
            }
            balance += lastValue;
            inPlay -= lastValue;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (seatBetDict.Count <= 0)
            {
                EnableGameButtons(ButtonType.CLEAR, false);
                EnableGameButtons(ButtonType.DOUBLE, false);
            }
        }


        /// <summary>
        /// Keys the replies in list order starting at 0, matching how the init reply fills the same
        /// dictionary.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int i = 0;
            foreach (var item in dt)
            {
                spinHistoryDict.Add(i, item);
                i++;
            }
        }
        /// <summary>
        /// StopAllCoroutines also stops the countdown, the lucky waiter and the message timer;
        /// STOP_COUNTDOWN then keeps request methods that need COUNTDOWN from acting.
        /// </summary>
        public void StopGame()
        {
            wheelController.ResetWheelComponents();
            wheelController.RemoveListeners();
            StopAllCoroutines();
            audioManager.StopWheelSpin();
            gameState = GameState.STOP_COUNTDOWN;
        }
        /// <summary>
        /// Empties history, board and chip selection so the table can be shown fresh without a new
        /// init.
        /// </summary>
        public void ClearGame()
        {
            ClearSpinHistory();
            Clear();
            betChipsController.ResetChips();
            betChipsController.SelectChip(0);
        }
        private void Clear()
        {
            seatBetDict.Clear();
            ResetBetButtons();
        }
        public void ClearSpinHistory()
        {
            scoreCard.Reset();
            spinHistoryDict.Clear();

        }
        /// <summary>
        /// Clear empties seatBetDict before calling this, so net is normally 0 and clear and double
        /// end up disabled while info stays enabled.
        /// </summary>
        public void ResetBetButtons()
        {
            int net = 0;
            foreach (Button_RK b in betButtons)
            {
                b.Clear();
                if (seatBetDict.ContainsKey(b.seat))
                {
                    net = net + seatBetDict[b.seat];
                }
            }
            if (net <= 0)
            {
                EnableGameButtons(ButtonType.CLEAR, false);
                EnableGameButtons(ButtonType.DOUBLE, false);
            }
            EnableGameButtons(ButtonType.INFO, true);
        }
        /// <summary>
        /// fromDate is the milliseconds from the 1970 epoch to today's local midnight. Example: a
        /// midnight 20,000 days after the epoch gives 1,728,000,000,000. The same value is sent as
        /// both from and to, so one day is requested; time is the current UTC clock with
        /// milliseconds.
        /// </summary>
        public void LoadHistory(PrinterComponents.PrintType printType)
        {
            DateTime origin = new DateTime(1970, 1, 1);
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan diff = today - origin;
            string fromDate = diff.TotalMilliseconds.ToString("####");

            DateTime utcTime = DateTime.UtcNow;
            string timee = utcTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            string url = "https://results.example/printerGameResultREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + gameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + timee;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }
        /// <summary>
        /// LoadData calls this only after isDone, so it returns the response text; the fallback
        /// string is not valid JSON.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }
        /// <summary>
        /// Polls each frame until the download finishes, then replaces gameHistory with the parsed
        /// tickets. The explicit JsonData casts throw InvalidCastException if a field has another
        /// type, and items.Count throws if "data" is not an array.
        /// </summary>
        private IEnumerator LoadData(string url, PrinterComponents.PrintType printType)
        {
            string data = string.Empty;
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            data = jsonData(www);
            www.Dispose();

            JsonData jsonVale = JsonMapper.ToObject(data);

            JsonData items = jsonVale["data"];
            GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                int tId = (int)items[i]["ticketId"];
                int pCs = (int)items[i]["playedChips"];
                int wCs = (int)items[i]["winChips"];
                bool claimedd = (bool)items[i]["claimed"];
                int gameIdd = (int)items[i]["gameId"];
                double comm = (double)items[i]["stokezPoints"];
                string LN = (string)items[i]["luckyNo"];
                int PSV = (int)items[i]["bonusSpinVal"];
                // Every ticket gets the same draw time, taken from nextSpinHis at load time.
                string drawTime = nextSpinHis;
                string ticketTime = (string)items[i]["ticketTime"];
                bool canceled = (bool)items[i]["cancelled"];
                bool hasBonus = (bool)items[i]["bonusSpin"];
                int sPoint = (int)items[i]["startChips"];
                int ePoint = (int)items[i]["endChips"];
                List<Bets> onePlace = new List<Bets>();
                List<Bets> twoPlace = new List<Bets>();
                List<Bets> threePlace = new List<Bets>();
                List<GroupBets> groupBetsArr = new List<GroupBets>();
                string gameID = gameIdd.ToString();
                // Uses the same midpoint insertion of gameIDMark as UpdateRoomID; this local
                // gameID hides the field only inside this loop.
                int s = gameID.Length / 2;
                var s1 = gameID.Substring(0, s);
                var s2 = gameID.Substring(s, gameID.Length - s);
                gameID = s1 + gameIDMark + s2;
                for (int ii = 0; ii < items[i]["bets"].Count; ii++)
                {
                    string seatNo = (string)items[i]["bets"][ii]["seatNo"];
                    int chipss = (int)items[i]["bets"][ii]["chips"];
                    Debug.Log(items[i]["bets"][ii]);
                    double prize = (double)items[i]["bets"][ii]["prize"];
                    Bets bets = new Bets(seatNo, chipss, prize);
                    // Bets are split by seat-name length into one-, two- and three-character
                    // groups; any other length is dropped.
                    if (seatNo.Length == 1)
                    {
                        onePlace.Add(bets);
                    }
                    else if (seatNo.Length == 2)
                    {
                        twoPlace.Add(bets);
                    }
                    else if (seatNo.Length == 3)
                    {
                        threePlace.Add(bets);
                    }
                }
                // CompareTo orders seat names as strings, so "10" sorts before "2".
                onePlace.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                twoPlace.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                threePlace.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                for (int ii = 0; ii < items[i]["groupBets"].Count; ii++)
                {
                    string group = (string)items[i]["groupBets"][ii]["group"];
                    string seatNo = (string)items[i]["groupBets"][ii]["seatNo"];
                    int chipss = (int)items[i]["groupBets"][ii]["chips"];
                    double prize = (double)items[i]["groupBets"][ii]["prize"];
                    GroupBets bets = new GroupBets(group, seatNo, chipss, prize);
                    groupBetsArr.Add(bets);
                }

                GameHistory histDt = new GameHistory(gameID, pCs, wCs, claimedd, tId, onePlace, twoPlace, threePlace, LN, PSV, drawTime, ticketTime, canceled, comm, groupBetsArr, hasBonus, sPoint, ePoint);

                GameController.Instance.gameHistory.Add(histDt);
            }
            // Only print terminals print. A saved bet prints the entry matching ticketID, while
            // auto and all-claim modes print batches.
            if (UIManager.Instance.Print)
            {
                if (printType == PrinterComponents.PrintType.BETSAVED)
                {
                    foreach (var item in GameController.Instance.gameHistory)
                    {
                        if (item.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(item, printType, 0);
                        }
                    }
                }
                else if (printType == PrinterComponents.PrintType.AUTO_CLAIM)
                {
                    PrintTickets(printType);
                }
                else if (printType == PrinterComponents.PrintType.ALL_CLAIM)
                {
                    PrintAllTickets(printType);
                }
            }
        }
        /// <summary>
        /// Prints every loaded ticket whose gameId equals this table's gameID; l counts only the
        /// matches, so print indexes run 0, 1, 2 without gaps.
        /// </summary>
        void PrintTickets(PrinterComponents.PrintType printType)
        {
            int l = 0;
            foreach (var item in GameController.Instance.gameHistory)
            {
                if (item.gameId == gameID)
                {
                    UIManager.Instance.printJob.CreateData(item, printType, l);
                    l++;
                }
            }
        }
        /// <summary>
        /// Prints in the order of allClaimTickets, and each ticket's position i there becomes its
        /// print index, whatever order gameHistory has.
        /// </summary>
        void PrintAllTickets(PrinterComponents.PrintType printType)
        {
            for (int i = 0; i < allClaimTickets.Count; i++)
            {
                foreach (var item in GameController.Instance.gameHistory)
                {
                    if (item.ticketId == allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(item, printType, i);
                    }
                }
            }
        }
    }
}
