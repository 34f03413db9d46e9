/*
 * Runs one round-based betting screen. ChangeState moves the screen through INITIATED, COUNTDOWN,
 * STOP_BETTING, SPINNING and SHOWING_RESULT, while the StartCountdown coroutine ticks gameTime
 * down once a second and stops betting at five seconds. Bets are kept on the client in
 * seatBetDict: each placement moves chips from the shared balance into inPlay, and the whole board
 * is later sent as one "bet" or "PRINTER_BET" request. Server replies arrive through the
 * Update...Response methods, which redraw chips, balance, timer and history. A lucky-number reply
 * waits for the timer to reach zero before it spins the wheel, and SpinComplete leads back into
 * the next countdown. Ticket history is fetched over HTTP and parsed into GameController's list
 * for receipt printing.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sfs2X.Entities.Data;
using Aptitude;
using GameUtil;
using SFSLitJson;
using System.Globalization;
using PrinterComponents;

namespace SC1
{
    /// <summary>
    /// The attribute makes sure an AudioManager_SC sits on the same object, because the
    /// audioManager property looks it up with GetComponent on every access.
    /// </summary>
    [RequireComponent(typeof(AudioManager_SC))]
    public class GameSC : MonoBehaviour, GameCentre
    {
        [Header("Wheel Components")]
        public WheelController_SC wheelController;

        [Header("Button Components")]
        public Button_SC[] betButton;
        public GroupBtn_SC[] rowButton;
        public GroupBtn_SC[] columnButton;
        /// <summary>
        /// Shared list that INITIATED clears and that DisableInputFields, DisablePlay and
        /// ResetBetButtons walk over.
        /// </summary>
        internal static List<Button_SC> betButtons = new List<Button_SC>();
        public static List<GroupBtn_SC> grpBetButtons = new List<GroupBtn_SC>();

        [Space]
        public GameObject chipVPrefab;

        [Space]
        public Transform betBtnContainer;

        [Space]
        public Sprite normalSprite;
        public Sprite betSprite;
        public Sprite winSprite;
        public Sprite betGlowSprite;
 
        [Space]
        [Header("Buttons")]
        public Button clearBtn;
        public Button repeatBtn;
        public Button doubleBtn;
        public Button infoBtn;
        public Button betBtn;

        [Space]
        public Sprite btnSprite;
        [Space]
        [Header("Bet Chips")]
        public BetChipController_SC betChipsController;

        [Space]
        [Header("Timer Components")]
        [Range(0, 180)]
        public int gameTime;
        /// <summary>
        /// Full round length, used by UpdateTimer as the denominator of the timer fill, so it must
        /// be set before the first UpdateTimer call.
        /// </summary>
        public int totalGameTime;
        public string gameName;
        public string gameID;
        /// <summary>
        /// True from INITIATED until the first lucky-number reply. While it is set,
        /// UpdateResetResponse opens betting itself, because no SHOWING_RESULT has run yet to do
        /// it.
        /// </summary>
        bool firstGame;

        [Space]
        public Color normalTimeColor;
        public Color lastChanceTimeColor;
        public Color noBetTimeColor;

        [Space]
        public Text timerTxt;
        public Image timerBg;

        [Space]
        public Text inplayTxt;
        public Text winLabelTxt;
        public Text winTxt;
        public Text balanceTxt;
        public Text roomIDTxt;

        [Space]
        [Header("StatusMsg")]
        public InstructionPanel_SC instructionPanel;

        [Space]
        public ScoreCard_SC scoreCard;

        [Space]
        public GameObject buttonBlocker;

        [Space]
        [Header("Info Components")]
        public Transform infoLayer;
        public InfoPanelType infoPanelType;
        public Windialog_SC winDialog;
        public InfoPanel_SC infoPanel;

        /// <summary>
        /// The ranks on the board, the first digit of the seat codes (the second is the suit, 0-3),
        /// and the prefix of the bet group ids: 4 and "SC_GRP" here; the 24- and 20-card games set
        /// their own.
        /// </summary>
        protected virtual int rankCount { get { return 4; } }
        protected virtual string groupPrefix { get { return "SC_GRP"; } }

        /// <summary>
        /// Every Send... bet method returns at once unless this is COUNTDOWN, and PlayMusic stays
        /// silent while it is INITIATED.
        /// </summary>
        private GameState gameState;
        /// <summary>
        /// NORMAL devices send their bets automatically when betting stops and return the local
        /// stake at STOP_BETTING. PRINT devices show the bet button and send bets as "PRINTER_BET"
        /// tickets.
        /// </summary>
        private GameDeviceType deviceType;

        internal AudioManager_SC audioManager
        {
            get { return GetComponent<AudioManager_SC>(); }
        }

        public int gameTimeR
        {
            get { return gameTime; }
            set { gameTime = value; }
        }

        public string gameNameR { 
            get { return gameName; } 
        }
        
        /// <summary>
        /// Wraps GameController.Instance.playerBalance, so every change made here is seen by other
        /// screens that read the controller, and theirs by this one.
        /// </summary>
        public float balance
        {
            get { return GameController.Instance.playerBalance; }
            set { GameController.Instance.playerBalance = value; }
        }

        public bool playerBonus
        {
            get { return GameController.Instance.playerBonus; }
            set { GameController.Instance.playerBonus = value; }
        }

        /// <summary>
        /// Chips committed on the client this round. Each placement subtracts the same amount from
        /// balance that it adds here, so balance plus inPlay stays unchanged until a server reply
        /// or a print-mode clear changes it.
        /// </summary>
        int inPlay;
        /// <summary>
        /// Inserted into the middle of the room ID by UpdateRoomID.
        /// </summary>
        public string gameIDMark;

        [HideInInspector]
        public string nextSpin, nextSpinHis, ticketID;
        /// <summary>
        /// SESSION while betting is open and SPINNING from the lucky-number reply until
        /// EnableBettingState. UpdateResetResponse uses it to decide whether to apply a reset at
        /// once or to defer it.
        /// </summary>
        GameSpinState gameSpinState;


        public GameObject balanceAnim;
        public List<string> section1Slots = new List<string>();
        /// <summary>
        /// Maps a seat's object name to the total chips on that seat this round. Group bets are
        /// spread into their member seats here, so only the seats appear as keys.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Snapshot of seatBetDict that the repeat button replays. It is refreshed on reset and on
        /// a print-device bet, and only when seatBetDict has entries.
        /// </summary>
        public Dictionary<string, int> previousBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Keyed by the name of a scene object that carries GroupBtn_SC. SendAllBetRequest looks
        /// each key up with GameObject.Find, so every key must name an active object.
        /// </summary>
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();
        /// <summary>
        /// Spin history keyed by its 0-based position in the server's list. Entry 0 sets the
        /// wheel's starting position on init.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// Entries are removed by ticket ID when a ticket is cancelled.
        /// </summary>
        public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();

        /// <summary>
        /// Passed to the wheel on every spin. On init bonusValue falls back to 1 when bonus mode is
        /// off; lucky and bonus replies store the server values as given.
        /// </summary>
        public bool bonusSpin;
        public int bonusValue;

        /// <summary>
        /// These three are set just before the spin starts and read once the wheel stops, when
        /// SHOWING_RESULT runs. winNumer must be the name of a direct child of betBtnContainer.
        /// </summary>
        TotalWinAmount winTotal;
        float totalWinAmount;
        string winNumer;

        [Space]
        readonly object lock_ = new object();

        /// <summary>
        /// Per-seat caps picked by the length of the seat name: one, two or three characters. They
        /// are set by the init reply and checked by the random-bet and double paths.
        /// </summary>
        int singleBetLimit;
        int doubleBetLimit;
        int tripleBetLimit;

        public Text currentTime;
        public Text gameVersion;
        public UnityEngine.UI.Button[] randButton;
        /// <summary>
        /// Paired by index with randButton. Each value is how many distinct section-1 seats one
        /// press bets on, so the array must be at least as long as randButton.
        /// </summary>
        int[] randomBetValues = { 4, 6, 8, 10 };

        [Header("Printer Components")]
        public GameObject drawTimePanel;
        public Text drawTime;
        /// <summary>
        /// Ticket IDs that PrintAllTickets prints in list order; the list index is passed on as the
        /// print position.
        /// </summary>
        public List<int> allClaimTickets = new List<int>();

        [Space]
        public Sprite rulesPage;

        /// <summary>
        /// Refreshes the on-screen clock every frame from the local time, as day-month-year
        /// followed by 12-hour time with AM/PM.
        /// </summary>
        private void Update()
        {
            currentTime.text = DateTime.Now.ToString("dd-MM-yyyy") + "      " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// The new state is stored before the switch runs, so calls made inside a case already see
        /// it. SHOWING_RESULT re-enters this method for COUNTDOWN, and states without a case only
        /// get stored.
        /// </summary>
        void ChangeState(GameState gameS)
        {
            gameState = gameS;
            switch (gameS)
            {
                case GameState.INITIATED:
                    firstGame = true;

                    // A fresh screen starts in the betting session, so reset replies that arrive
                    // before any spin are applied at once.
                    gameSpinState = GameSpinState.SESSION;

                    gameVersion.text = "V " + Application.version;
                    // Only print devices show the bet button. Normal devices send their board
                    // automatically when betting stops.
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
                    infoPanel.EnablePanel(false);
                    betButtons.Clear();
                    grpBetButtons.Clear();

                    balanceAnim.SetActive(false);

                    // Each button runs its action first and then its sound. PlayMusic is muted
                    // only during INITIATED, so clicks are heard once the screen has moved on.
                    clearBtn.onClick.AddListener(() => {
                        OnClearBtnClick();
                        PlayMusic(GameUtil.Music.UNDO);
                    });
                    doubleBtn.onClick.AddListener(() => {
                        OnDoubleBtnClick();
                        PlayMusic(GameUtil.Music.CHIPS);
                    });
                    repeatBtn.onClick.AddListener(() => {
                        OnRepeatBtnClick();
                        PlayMusic(GameUtil.Music.CHIPS);
                    });
                    infoBtn.onClick.AddListener(() => {
                        OnInfoBtnClick();
                        PlayMusic(GameUtil.Music.CHIPS);
                    });
                    betBtn.onClick.AddListener(() => {
                        OnBetBtnClick();
                        PlayMusic(GameUtil.Music.CHIPS);
                    });

                    // All game buttons start disabled. INFO comes back on COUNTDOWN, and REPEAT
                    // comes back in EnableBettingState when a previous board exists.
                    EnableGameButtons(ButtonType.INFO, false);
                    EnableGameButtons(ButtonType.CLEAR, false);
                    EnableGameButtons(ButtonType.REPEAT, false);
                    EnableGameButtons(ButtonType.DOUBLE, false);
                    EnableGameButtons(ButtonType.BET, false);

                    wheelController.Reset();
                    InitButtonPanels();

                    // The blocker stays up until EnableBettingState lowers it, so seats can't be
                    // pressed before the first round is known.
                    EnableBlocker(true);

                    InitSec1BetSlots();
                    // Section 1 is the only section GenRandomBet knows, and it uses section1Slots,
                    // which must therefore be filled first.
                    InitRandomBetButton(randButton, randomBetValues, 1);

                    scoreCard.Reset();
                    betChipsController.ResetChips();
                    // Chip 0 becomes the selected chip, which every bet path reads through
                    // curSelectedChip.
                    betChipsController.SelectChip(0);
                    UpdateInPlayChips(0);
                    UpdateWinChips(0);
                    EnableWinLabel(false);
                    winDialog.DisablePanel();

                    UpdateBalance(balance);

                    UpdateStatusMsg(string.Empty);

                    break;
                case GameState.COUNTDOWN:

                    infoPanel.EnablePanel(false);

                    EnableGameButtons(ButtonType.INFO, true);

                    break;
                case GameState.STOP_BETTING:
                    // The local stake goes back to balance and the board is cleared. On NORMAL
                    // devices UpdateStopBettingResponse sends the board to the server with
                    // SendAllBetRequest; on PRINT devices a board not sent with the bet button
                    // stays out of the draw.
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                        case GameDeviceType.PRINT:
                            balance += inPlay;
                            seatBetDict.Clear();
                            inPlay = 0;

                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);

                            Clear();
                            break;
                    }
            
                    wheelController.ResetWheelComponents();

                    PlayMusic(GameUtil.Music.NO_MORE_BET);
                    infoPanel.EnablePanel(false);

                    // The blocker and DisablePlay keep seats from taking chips between the stop
                    // and the next betting state.
                    UIManager.Instance.EnablePanelContainer();
                    EnableBlocker(true);

                    DisablePlay(true);
                    SwitchSpritePlayWin(false);

                    EnableGameButtons(ButtonType.INFO, false);
                    EnableGameButtons(ButtonType.CLEAR, false);
                    EnableGameButtons(ButtonType.REPEAT, false);
                    EnableGameButtons(ButtonType.DOUBLE, false);

                    break;
                case GameState.SPINNING:
                    // Clears the previous result highlight before StartLuckyDraw starts the new
                    // spin.
                    wheelController.highlight.ResetResult();
                    break;
                case GameState.SHOWING_RESULT:
                    EnableWinLabel(true);

                    scoreCard.ShowSpinHistory(spinHistoryDict);

                    // Transform.Find looks only at direct children of the container by name, so
                    // winNumer must equal a seat button's object name. Child 1 of that button must
                    // carry BtnSpriteChange_SC for the win animation.
                    GameObject luckyObj = betBtnContainer.transform.Find(winNumer).gameObject;
                    luckyObj.transform.GetChild(1).GetComponent<BtnSpriteChange_SC>().PlayAnimation();

                    wheelController.highlight.ShowResult(2, totalWinAmount);
                    
                    // With no win, the win label is shown but the sound, dialog and balance
                    // animation are skipped. The win text was already emptied in WaitForGameOver.
                    if (totalWinAmount > 0)
                    {
                        UpdateStatusMsg(Constants_SC.YOU_WIN);
                        SwitchSpritePlayWin(true);
                        PlayMusic(GameUtil.Music.WIN);
                        balanceAnim.SetActive(true);

                        winDialog.SetWinData(totalWinAmount, winTotal);

                        // Coins are thrown only for wins of 900 or more; smaller wins get the
                        // dialog and sound only.
                        if (totalWinAmount >= 900.0f)
                        {
                            wheelController.ThrowCoins();
                        }
                    }

                    UpdateBalance(balance);

                    UIManager.Instance.header.EnableCloseGameBtn(true);
                    EnableGameButtons(ButtonType.INFO, true);

                    // The state goes straight back to COUNTDOWN, but seats reopen a second later
                    // when Invoke calls EnableBettingState. Invoke finds the method by its name
                    // string, so renaming that method would stop betting from reopening without
                    // any compile error.
                    ChangeState(GameState.COUNTDOWN);

                    Invoke("EnableBettingState", 1f);

                    break;
            }
        }

        /// <summary>
        /// Appends the two-digit seat names rank by rank, each with its four suits: for the 4 ranks
        /// here 00-03, 10-13, 20-23 and 30-33. The D2 format pads single digits, so i = 3 gives
        /// "03". The list is not cleared first, so every call adds them all again.
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int r = 0; r < rankCount; r++)
            {
                for (int i = r * 10; i < r * 10 + 4; i++)
                {
                    section1Slots.Add(i.ToString("D2"));
                }
            }
        }

        internal void DisableInputFields()
        {
            foreach (var button in betButtons)
            {
                button.DisableInputField();
            }
        }

        /// <summary>
        /// The blocker is a GameObject over the board; while it is active it keeps seats from being
        /// pressed.
        /// </summary>
        void EnableBlocker(bool v)
        {
            buttonBlocker.SetActive(v);
        }

        /// <summary>
        /// Opens a round for betting. It is reached through Invoke after a result, from the init
        /// reply when more than five seconds remain, and from a reset on the first game. inPlay is
        /// zeroed before SendClearRequest, so that clear adds nothing back to balance and only
        /// empties the board. That clear runs only if gameState is already COUNTDOWN.
        /// </summary>
        void EnableBettingState()
        {
            UpdateBalance(balance);
            UpdateStatusMsg(Constants_SC.PLACE_YOUR_CHIPS);
            audioManager.PlayMusic(Music.PLACE_BETS);
            // Repeat is offered only when a snapshot of an earlier board exists.
            if (previousBetDict.Count > 0)
            {
                EnableGameButtons(ButtonType.REPEAT, true);
            }

            inPlay = 0;
            seatBetDict.Clear();

            UpdateInPlayChips(inPlay);
            EnableBlocker(false);

            wheelController.ShowBonusOnReset();

            SendClearRequest(false);

            gameSpinState = GameSpinState.SESSION;
        }

        /// <summary>
        /// deviceType has to be set before the INITIATED case runs, because that case uses it to
        /// decide whether the bet button is shown.
        /// </summary>
        public void InitGame(string gID, GameDeviceType gt)
        {
            audioManager.Mute(UIManager.Instance.muteB);
            deviceType = gt;
            gameID = gID;

            ChangeState(GameState.INITIATED);
        }

        void InitButtonPanels()
        {
            InitSingleButtons();
        }

        /// <summary>
        /// Gives every row, column and single seat its own chip overlay from chipVPrefab. The image
        /// starts hidden, group labels start empty in black, and single seats show "Play". The
        /// positions and sizes are fixed layout values for each button kind.
        /// </summary>
        void InitSingleButtons()
        {
            foreach (var row in rowButton) //col
            {
                GameObject grpChip = Instantiate(chipVPrefab, row.transform);
                grpChip.transform.localPosition = new Vector3(21, -9.5f);
                grpChip.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 45);
                row.valueChipG = grpChip;
                grpChip.GetComponent<Image>().enabled = false;
                grpChip.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                grpChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                grpChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                grpChip.transform.GetChild(0).GetComponent<Text>().color = Color.black;

            }

            foreach (var column in columnButton) //row
            {
                GameObject grpChip = Instantiate(chipVPrefab, column.transform);
                column.valueChipG = grpChip;
                grpChip.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 45);
                grpChip.transform.localPosition = new Vector3(22, -10);
                grpChip.GetComponent<Image>().enabled = false;
                grpChip.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                grpChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                grpChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                grpChip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
            }

            foreach (var single in betButton)
            {
                GameObject grpChip = Instantiate(chipVPrefab, single.transform);
                grpChip.transform.localPosition = new Vector3(-1, -24);
                single.valueChipG = grpChip;
                // Each seat's input field starts disabled, and the seat is reset and set up again
                // before its first use.
                single.DisableInputField();
                grpChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                grpChip.GetComponent<Image>().enabled = false;
                grpChip.transform.GetChild(0).GetComponent<Text>().text = "Play"; 
                single.GetComponent<Button_SC>().Reset();
                single.GetComponent<Button_SC>().InitButton();
            }
        }

        /// <summary>
        /// randomChip and randButton are copied into locals on each pass, so every listener keeps
        /// its own values instead of the loop's last ones.
        /// </summary>
        void InitRandomBetButton(UnityEngine.UI.Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                var randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));
            }
        }

        /// <summary>
        /// PARTIAL is reported like NONE: the user sees the not-enough-points message even though
        /// GenRandomBet already placed the seats that fit.
        /// </summary>
        public void RandBet(int section, int randomChip, UnityEngine.UI.Button button)
        {
            UnityEngine.Debug.Log("section: " + section + ", chip: " + randomChip);
            
            PlayMusic(Music.BUTTON);
            RandomBet rb = GenRandomBet(section, randomChip, OnError);

            bool isRandBetValid = false;
            bool partialBetPlayed = false;
            switch (rb)
            {
                case RandomBet.FULL:
                    isRandBetValid = true;
                    break;
                case RandomBet.PARTIAL:
                    isRandBetValid = true;
                    partialBetPlayed = true;
                    break;
                case RandomBet.NONE:
                    isRandBetValid = false;
                    break;
            }

            if (!isRandBetValid || partialBetPlayed)
            {
                // random bet failed
                // even for partial
                UpdateStatusMsg(Constants_SC.NOT_ENOUGH_POINTS);
                UIManager.Instance.ShowAlertDialog("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Picks `chip` distinct seats at random from section 1 and bets the selected chip on each
        /// seat that still fits within balance plus whatever is already on section-1 seats; that
        /// stake counts because SendRandomBetRequest refunds it first. For example, with balance
        /// 25, 10 already staked, chip value 10 and four seats, the running totals are 10, 20, 30
        /// and 40 against a limit of 35: three seats are placed and PARTIAL is returned. The result
        /// is worked out even after an exception was passed to onError.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int chipsRequired = 0;
            ISFSArray betsArray = new SFSArray();
            int prevRandBet = 0;
            try
            {
                ValidateRandBet(section, chip);

                List<string> secSlots = null;
                List<string> betOnSeat = new List<string>();
                int randomBetCount = 0;

                // Only section 1 has slots. Any other section leaves secSlots null, so
                // ValidateRandBet throws and onError reports not enough points.
                switch (section)
                {
                    case 1:
                        randomBetCount = section1Slots.Count;
                        secSlots = new List<string>(section1Slots);
                        break;
                    default:
                        break;
                }

                List<string> prevRandBetSeatList = new List<string>();
                foreach (string seatNo in secSlots)
                {
                    if (seatBetDict.ContainsKey(seatNo))
                    {
                        prevRandBet += seatBetDict[seatNo];
                        prevRandBetSeatList.Add(seatNo);
                    }
                }

                // Removing each chosen seat from the copy keeps the picks distinct, so `chip` must
                // not exceed the 16 section-1 slots; beyond that, Random.Range(0, 0) returns 0 and
                // the index is out of range.
                for (int i = 0; i < chip; i++)
                {
                    int slotIndx = UnityEngine.Random.Range(0, secSlots.Count);
                    string seatNo = secSlots[slotIndx];
                    betOnSeat.Add(seatNo);
                    secSlots.Remove(seatNo);
                }

                foreach (string seatNo in betOnSeat)
                {
                    // chipsRequired keeps growing for seats that don't fit, so its final value is
                    // the cost of the full request. That is what tells FULL apart from PARTIAL
                    // below.
                    chipsRequired += betChipsController.curSelectedChip;
                    if (chipsRequired <= balance + prevRandBet)
                    {
                        ISFSObject seatAndBetObj = new SFSObject();
                        seatAndBetObj.PutText("seat", seatNo);
                        seatAndBetObj.PutInt("bet", betChipsController.curSelectedChip);
                        betsArray.AddSFSObject(seatAndBetObj);
                    }
                }

                SendRandomBetRequest(section, betsArray, 1, prevRandBet, prevRandBetSeatList, chipsRequired, prevRandBet);
            }
            catch (Exception e)
            {
                onError(e);
            }
            if (betsArray.Count == chip)
                return RandomBet.FULL;
            if (betsArray.Count > 0)
                return RandomBet.PARTIAL;
            return RandomBet.NONE;
        }

        /// <summary>
        /// Searches the whole scene for group buttons on every call and has each one recompute its
        /// displayed total from its seats.
        /// </summary>
        public void UpdateTotalBalanceGroup()
        {
            var grpBtns = FindObjectsOfType<GroupBtn_SC>();

            foreach (var item in grpBtns)
            {
                item.UpdateTotalAmount();
            }
        }

        /// <summary>
        /// GameObject.Find looks up an active object by name anywhere in the scene and returns null
        /// when none matches.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Only MaxLimitReachedException gets its own message; every other exception, including
        /// unexpected ones, is shown to the user as not enough points.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
                UIManager.Instance.ShowAlertDialog(Constants_SC.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants_SC.NOT_ENOUGH_POINTS);
                UIManager.Instance.ShowAlertDialog(Constants_SC.NOT_ENOUGH_POINTS);
            }
        }

        /// <summary>
        /// The normal sprite is set only when a button is enabled; disabling leaves whatever sprite
        /// it had. INFO never changes its sprite.
        /// </summary>
        public void EnableGameButtons(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    if (enable)
                    {
                        clearBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.REPEAT:
                    repeatBtn.interactable = enable;
                    if (enable)
                    {
                        repeatBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    if (enable)
                    {
                        doubleBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    betBtn.interactable = enable;
                    if (enable)
                    {
                        betBtn.image.sprite = btnSprite;
                    }
                    break;
            }
        }

        /// <summary>
        /// Print-mode bet button. The board is sent as a PRINTER_BET ticket, and then
        /// SendClearRequest(true) empties the board without refunding inPlay, which the ticket
        /// holds. The bet-saved reply then shows the balance the server reports.
        /// </summary>
        public void OnBetBtnClick()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        void OnClearBtnClick()
        {
            SendClearRequest();
        }

        void OnDoubleBtnClick()
        {
            SendDoubleRequest(OnError);
        }

        void OnRepeatBtnClick()
        {
            SendRebetRequest(OnError);
        }

        void OnInfoBtnClick()
        {
            // UNIQUE uses this screen's own info panel. Otherwise the shared UI manager opens its
            // panel for this game with the rules page sprite.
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
        /// Only true has an effect, showing the win text. Passing false leaves the text as it is.
        /// </summary>
        public void SwitchSpritePlayWin(bool b)
        {
            if (b)
            {
                winTxt.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The local label is optional and is tested with Unity's null check; the UI manager's
        /// balance is always updated.
        /// </summary>
        void UpdateBalance(float data)
        {
            if (balanceTxt)
            {
                balanceTxt.text = data.ToString();
            }

            UIManager.Instance.UpdateBalance(data);
        }

        /// <summary>
        /// Splits the ID at half its length and puts gameIDMark in between. With mark M, "123456"
        /// has mid 3 and gives "123M456", while "12345" has mid 2 and gives "12M345". IDs shorter
        /// than two characters get the mark appended instead.
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int mid = roomid.Length / 2;
                string start = roomid.Substring(0, mid);
                string end = roomid.Substring(mid, roomid.Length - mid);
                roomid = start + gameIDMark + end;
            }
            else
            {
                roomid = roomid + gameIDMark;
            }

            if (roomIDTxt)
            {
                roomIDTxt.text = roomid;
            }
        }

        void UpdateNextSpinTxt(string data)
        {
            drawTime.text = data;
        }

        IEnumerator messageIenum;

        /// <summary>
        /// Any running message coroutine is stopped first, so only the newest message animates and
        /// an older one can't hide it early.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (messageIenum != null)
                StopCoroutine(messageIenum);

            instructionPanel.msgTxt.text = msg;
            messageIenum = instructionPanel.EnablePanel();
            StartCoroutine(messageIenum);
        }

        IEnumerator waitForGame;
        private ResetData resetData;

        /// <summary>
        /// Polls once per frame until the countdown coroutine brings gameTime to zero, and only
        /// then shows the win amount and starts the spin. A reset that arrived during the round is
        /// applied after the spin starts, so the next countdown is already running while the wheel
        /// turns.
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
                winTxt.text = string.Empty;
            }

            winNumer = lucky;

            StartLuckyDraw(lucky, winAmount, totalWin);

            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }
        }

        /// <summary>
        /// The amounts are stored first because SHOWING_RESULT reads them after the wheel reports
        /// SpinComplete.
        /// </summary>
        void StartLuckyDraw(string winNum, float winAmount, TotalWinAmount totalW)
        {
            winTotal = totalW;
            totalWinAmount = winAmount;

            ChangeState(GameState.SPINNING);
            wheelController.StartSpin(winNum, bonusSpin, bonusValue);
        }

        /// <summary>
        /// Moves to SHOWING_RESULT, which reads what StartLuckyDraw stored and then reopens
        /// betting.
        /// </summary>
        internal void SpinComplete()
        {
            ChangeState(GameState.SHOWING_RESULT);
        }

        /// <summary>
        /// Silent during INITIATED, so sounds never play while the screen is being built.
        /// </summary>
        public void PlayMusic(Music music)
        {
            if (gameState != GameState.INITIATED)
            {
                audioManager.PlayMusic(music);
            }
        }

        /// <summary>
        /// Applies the reset saved by UpdateResetResponse. It does the same steps as the immediate
        /// branch there: it starts a fresh countdown and snapshots the current board for repeat.
        /// gameState is set to COUNTDOWN before the coroutine starts, because StartCountdown loops
        /// only while the state is COUNTDOWN or STOP_BETTING.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateNextSpinTxt(resetData.nextSpin);

            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);

            countdownTimerCo = StartCountdown();

            if(seatBetDict.Count > 0)
            {
                previousBetDict.Clear();
                foreach (KeyValuePair<string, int> item in seatBetDict)
                {
                    previousBetDict.Add(item.Key, item.Value);
                }
            }
            
            UpdateRoomID(resetData.gameID);
            gameTime = resetData.gameTime;
            UpdateTimer(gameTime, TimeFormat.SEC);
            
            // GameController's lagProcessed flag is reset for the new round.
            GameController.Instance.lagProcessed = false;

            gameState = GameState.COUNTDOWN;

            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);

            // Asks the server for the exact remaining time; UpdateCurrentTimeResponse then
            // corrects gameTime.
            SendCurrentTimeRequest();

            // Clearing hasData keeps WaitForGameOver from applying the same reset twice.
            if (resetData != null)
            {
                resetData.hasData = false;
            }
        }

        /// <summary>
        /// Takes an admin deduction from the shared balance. If balance covers it, it is subtracted
        /// directly. If only balance plus inPlay covers it, the board is cleared first, which
        /// during COUNTDOWN returns inPlay to balance. For example, balance 50, inPlay 30 and a
        /// deduction of 70 become balance 80 and then 10.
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

        public void UpdateTransferPointResponse(float data)
        {
            balance += data;
            UpdateBalance(balance);
            Debug.Log(data);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }

        /// <summary>
        /// Loads the round the player joined. Limits, time and history are stored before the state
        /// change because the state is picked from gameTime: 5 seconds or less goes straight to
        /// STOP_BETTING, otherwise betting opens at once. Both branches leave a state that the
        /// countdown loop accepts. bal is not stored, and inplay is only displayed.
        /// </summary>
        public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData)
        {
            totalGameTime = totalGameT;
            UpdateNextSpinTxt(nextSpin);

            singleBetLimit = singleBetL;
            doubleBetLimit = doubleBetL;
            tripleBetLimit = tripleBetL;

            gameTime = gTime;

            int count = 0;
            spinHistoryDict.Clear();
            // History is re-indexed from 0 in server order, and entry 0 sets where the wheel
            // rests.
            foreach(SpinHistory sh in spinHistory)
            {
                string lucky = sh.luckyNo;
                spinHistoryDict.Add(count, sh);
                if(count == 0)
                {
                    wheelController.SetWinPos(lucky);
                }
                count++;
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
            UpdateTimer(gameTime, TimeFormat.SEC);
            UpdateInPlayChips(inplay);

            bonusSpin = powerSpinM;
            bonusValue = bonusSpin ? powerSpinV : 1;

            UpdateBalance(balance);

            // The countdown is started directly here. A coroutine from an earlier init reply is
            // not stopped first.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);

            gameSpinState = GameSpinState.SESSION;
        }

        /// <summary>
        /// Server time sync. It overwrites gameTime without the lock and redraws the timer at once.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec, TimeFormat.SEC);
        }

        /// <summary>
        /// A newer result replaces any pending WaitForGameOver, so only the latest result spins.
        /// SPINNING makes reset replies that arrive during the round wait for the spin.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;
            bonusSpin = powerSpinM;
            bonusValue = powerSpinV;

            UpdateSpinHistory(spinHistory);

            if (waitForGame != null)
                StopCoroutine(waitForGame);

            waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue, hasWin, bal);
            StartCoroutine(waitForGame);

            gameSpinState = GameSpinState.SPINNING;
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
        /// Shows the server's balance and in-play amount but leaves the shared balance property
        /// unchanged, then empties the board.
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

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            bonusSpin = powerMode;
            bonusValue = powerValue;
        }

        /// <summary>
        /// A reset is applied at once when the timer is already at zero or betting is still open.
        /// Otherwise it is stored and applied by WaitForGameOver after the next spin starts. On the
        /// first game, betting is opened here because no SHOWING_RESULT has run yet.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            if (gameTimeR == 0 || gameSpinState == GameSpinState.SESSION)
            {
                if (firstGame)
                {
                    EnableBettingState();
                }
                UpdateNextSpinTxt(rData.nextSpin);

                if (countdownTimerCo != null)
                    StopCoroutine(countdownTimerCo);

                countdownTimerCo = StartCountdown();

                // Snapshots the board before the new round so the repeat button can replay it.
                if (seatBetDict.Count > 0)
                {
                    previousBetDict.Clear();
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        previousBetDict.Add(item.Key, item.Value);
                    }
                }

                UpdateRoomID(rData.gameID);
                gameTime = rData.gameTime;
                UpdateTimer(gameTime, TimeFormat.SEC);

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
        /// A ticket ID of "0" means the ticket was not saved. The balance parameter hides the
        /// property, so this only displays the server's balance and does not set the shared one.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            if(ticketID == "0")
            {
                UpdateStatusMsg(Constants_SC.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants_SC.TICKET_SAVED + ticketID);
                // A receipt is printed only when printing is on; the ticket data comes straight
                // from the reply.
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }

        /// <summary>
        /// A ticket ID of "0" means the claim was refused. On success the shared balance is set,
        /// and when claim printing is on, every history entry with the same ticket ID is printed.
        /// The history comes from the last LoadHistory.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            if(ticketID == "0")
            {
                UpdateStatusMsg(Constants_SC.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants_SC.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach(GameHistory tic in GameController.Instance.gameHistory)
                    {
                        if (tic.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(tic, PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            // Refreshes whichever history view is currently open so it shows the ticket's new
            // state; the shared printer panel is refreshed only on normal devices.
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.OnHistoryClicked(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    if(deviceType == GameUtil.GameDeviceType.NORMAL)
                    {
                        if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                        {
                            UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                        }
                    }
                    break;
            }
            
        }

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
        /// Claim printing reloads today's history with ALL_CLAIM; when the download finishes,
        /// LoadData prints the tickets listed in allClaimTickets.
        /// </summary>
        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);

            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                allClaimTickets = GameController.Instance.allClaimTickets;
                LoadHistory(PrintType.ALL_CLAIM);
            }

            UpdateStatusMsg(Constants_SC.ALL_TICKETS_CLAIMED);
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.OnHistoryClicked(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    if (deviceType == GameUtil.GameDeviceType.NORMAL)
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
        /// The parameter hides the property of the same name, so this.balance is needed to store
        /// the server's balance. "0" means the cancel failed, but the multi-bet cleanup below runs
        /// in both cases.
        /// </summary>
        public void UpdateDeleteResponse(string tid, float balance)
        {
            if(tid == "0")
            {
                UpdateStatusMsg(Constants_SC.TICKET_CANCEL_FAILED);
            }
            else
            {
                this.balance = balance;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants_SC.TICKET_CANCELED);
                switch (infoPanelType)
                {
                    case InfoPanelType.UNIQUE:
                        if (infoPanel.gameHistoryCont.activeSelf)
                        {
                            infoPanel.OnHistoryClicked(true);
                        }
                        break;
                    case InfoPanelType.COMMON:
                        if (deviceType == GameUtil.GameDeviceType.NORMAL)
                        {
                            if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                            {
                                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                            }
                        }
                        break;
                }

                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach(GameHistory tic in GameController.Instance.gameHistory)
                    {
                        if (tic.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(tic, PrintType.CANCEL, 0);
                        }
                    }
                }
            }
            
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");

            // The last entry with a matching ticket ID is the one removed. If none matches,
            // LinkedList.Remove is given null, finds nothing and leaves the list unchanged.
            MultiBet removeThisMultiBetHistory = null;
            foreach (var mb in multiBetHistory)
            {
                if (mb.ticketID == tid)
                {
                    removeThisMultiBetHistory = mb;
                }
            }
            multiBetHistory.Remove(removeThisMultiBetHistory);

        }

        /// <summary>
        /// Server values replace the local seat totals. Remove followed by Add overwrites a key
        /// that already exists without throwing.
        /// </summary>
        public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject seatchips in seatsChipsArr)
                {
                    string seatNo = seatchips.GetText("seat");
                    int chips = seatchips.GetInt("bet");

                    UpdateChipsOnSeat(seatNo, chips);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chips);
                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
        {
        }

        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
        {
            if (bets != null && bets.Count > 0)
            {
                foreach (SFSObject seatchips in bets)
                {

                    int chips = seatchips.GetInt("bet");
                    string seatNo = seatchips.GetText("seat");

                    UpdateChipsOnSeat(seatNo, chips);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chips);
                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// A seat whose undone total is zero is dropped from seatBetDict instead of being kept at
        /// 0, so an emptied board disables clear and double.
        /// </summary>
        public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
        {
            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject seatchips in undobets)
                {

                    int chips = seatchips.GetInt("bet");
                    string seatNo = seatchips.GetText("seat");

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

        public void UpdateRandomBetResponse(ISFSArray randomBets, float bal, int betInplay)
        {
            if (randomBets != null && randomBets.Count > 0)
            {
                foreach (SFSObject seatchips in randomBets)
                {
                    int chips = seatchips.GetInt("bet");
                    string seatNo = seatchips.GetText("seat");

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

        /// <summary>
        /// betSaved is read at 3 seconds in StartCountdown to tell normal devices whether their
        /// board was accepted. A reply with nothing in play counts as not saved and clears the
        /// board, but only while still in COUNTDOWN.
        /// </summary>
        public void UpdateBetResponse(float bal, int betInplay)
        {
            Debug.Log(betInplay + " bet response");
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
            UpdateStatusMsg(Constants_SC.BET_NOT_ACCEPTED);
        }

        /// <summary>
        /// Same message as a rejected bet. The board is cleared, and the server's balance is
        /// displayed without being stored.
        /// </summary>
        public void UpdateBetNotSavedResponse(float bal)
        {
            UpdateStatusMsg(Constants_SC.BET_NOT_ACCEPTED);
            SendClearRequest();
            UpdateBalance(bal);
        }

        /// <summary>
        /// Betting is locked at once; normal devices then send their whole board in one request.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            EnableBlocker(true);
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SendAllBetRequest();
                    break;
            }
        }

       
        /// <summary>
        /// Set by UpdateBetResponse and checked at 3 seconds. Nothing resets it between rounds, so
        /// it keeps the last reply's outcome.
        /// </summary>
        private bool betSaved;
        IEnumerator countdownTimerCo;
        /// <summary>
        /// Ticks once per second while time remains and the state is COUNTDOWN or STOP_BETTING, so
        /// a state change to anything else ends the loop. The events test for exact values, so a
        /// server time sync that jumps past 15 or 5 skips that message or the stop. At 0 the state
        /// becomes STOP_COUNTDOWN, which ends the loop.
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
                        PlayMusic(GameUtil.Music.FINAL_CHANCE);
                        UpdateStatusMsg(Constants_SC.LAST_CHANCE);
                    }
                }
                if (gameTime <= 5)
                {
                    if (gameTime == 5)
                    {
                        UpdateStatusMsg(Constants_SC.NO_MORE_PLAY);
                        ChangeState(GameState.STOP_BETTING);
                    }
                }
                if (gameTime == 3)
                {
                    if (deviceType == GameDeviceType.NORMAL)
                    {
                        if (betSaved)
                        {
                            UpdateStatusMsg(Constants_SC.BET_ACCEPTED);
                        }
                        else
                        {
                            UpdateStatusMsg(Constants_SC.BET_NOT_ACCEPTED);
                        }
                    }
                }
                if (gameTime <= 0)
                {
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }
        }

        /// <summary>
        /// Lowers the timer by the given seconds and clamps it at zero. Passing hide as true
        /// changes the value without redrawing.
        /// </summary>
        public void UpdateGameTimer(int seconds, bool hide)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
                if (!hide)
                {
                    UpdateTimer(gameTime, TimeFormat.SEC);
                }
            }
        }

        /// <summary>
        /// The colour follows the remaining seconds: above 15 is normal, 6 to 15 is last chance and
        /// 5 or less is no more bets. The fill grows as time runs out; with totalGameTime 60 and 45
        /// seconds left it is 1 - 0.75 = 0.25. In MIN_SEC format, 125 seconds shows as "02:05".
        /// </summary>
        private void UpdateTimer(float secs, TimeFormat timeFormat)
        {
            switch (timeFormat)
            {
                case TimeFormat.MIN_SEC:
                    float minutes = Mathf.Floor(secs / 60);
                    float seconds = secs - (minutes * 60);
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

            timerBg.fillAmount = 1 - (secs / totalGameTime);

        }

        public void SendCurrentTimeRequest()
        {
            SFSObject extObj = new SFSObject();
            extObj.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", extObj);
        }

        /// <summary>
        /// Each single seat goes out as its own entry with group_id "SC_GRP1" (groupPrefix + 1) and
        /// one seat. Each group bet goes out as the prefix plus the number of its connected seats,
        /// so a four-seat group becomes "SC_GRP4", with all its seats listed and one bet value.
        /// game_id is parsed from GameController's spin ID with long.Parse, which throws on a
        /// non-numeric value.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray seatsData = new SFSArray();
            foreach (var item in seatBetDict)
            {
                ISFSObject seat = new SFSObject();
                ISFSObject seatData = new SFSObject();
                ISFSArray seats = new SFSArray();
                seatData.PutText("group_id", groupPrefix + "1");
                seat.PutText("seat", item.Key);
                seats.AddSFSObject(seat);
                seatData.PutSFSArray("seats", seats);
                seatData.PutInt("bet", item.Value);
                seatsData.AddSFSObject(seatData);
            }

            if (groupBetDict.Count > 0)
            {
                foreach (var entry in groupBetDict)
                {
                    GroupBtn_SC go = GameObject.Find(entry.Key).GetComponent<GroupBtn_SC>();
                    ISFSObject seatData = new SFSObject();
                    ISFSArray seats = new SFSArray();
                    seatData.PutText("group_id", groupPrefix + go.ConnectButtons.Length);

                    foreach (string seatNo in go.ConnectButtons)
                    {
                        ISFSObject seat = new SFSObject();
                        seat.PutText("seat", seatNo);
                        seats.AddSFSObject(seat);
                    }

                    seatData.PutSFSArray("seats", seats);
                    seatData.PutInt("bet", entry.Value);
                    seatsData.AddSFSObject(seatData);
                }
            }

            SFSObject seatsChipsObj = new SFSObject();
            seatsChipsObj.PutSFSArray("bets", seatsData);
            seatsChipsObj.PutUtfString("cmd", "bet");
            seatsChipsObj.PutLong("game_id", long.Parse(GameController.Instance.spinID));

            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", seatsChipsObj);
                    break;
                case GameDeviceType.PRINT:
                    // On print devices the board is snapshotted for repeat when it is sent,
                    // because the saved ticket clears it.
                    if (seatBetDict.Count > 0)
                    {
                        EnableGameButtons(ButtonType.REPEAT, true);
                        previousBetDict.Clear();
                        foreach (KeyValuePair<string, int> item in seatBetDict)
                        {
                            previousBetDict.Add(item.Key, item.Value);
                        }
                    }
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", seatsChipsObj);
                    break;
            }
        }

        /// <summary>
        /// Seats are found by object name. Button_SC is checked before GroupBtn_SC, and the name
        /// must belong to an active object, since Find returns null for anything else. The win
        /// label is hidden because a new chip means a new round's board.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
            if (GameObject.Find(seatNo).GetComponent<Button_SC>())
            {
                Button_SC bscript = GameObject.Find(seatNo).GetComponent<Button_SC>();
                bscript.ValueUpdates(chip, false);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupBtn_SC>())
            {
                GroupBtn_SC gscript = GameObject.Find(seatNo).GetComponent<GroupBtn_SC>();
                gscript.ValueUpdates(chip, false);
            }
        }

        /// <summary>
        /// Adds the selected chip to a seat. Validation runs before anything changes, so a rejected
        /// bet leaves balance, inPlay and the board as they were. For example, with chip 10 on a
        /// seat that holds 20, the seat becomes 30, inPlay rises by 10 and balance falls by 10.
        /// </summary>
        public void SendBetRequest(string seat, Action<System.Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                int chips = betChipsController.curSelectedChip;
                ValidateSingleBet(chips, seat);

                inPlay += chips;
                balance -= chips;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                int currentBet = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    currentBet = seatBetDict[seat];
                }
                currentBet += chips;

                seatBetDict[seat] = currentBet;

                // update balance
                // update chips on seat
                UpdateChipsOnSeat(seat, currentBet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }

        /// <summary>
        /// Sets a seat to an exact total instead of adding to it. The old stake goes back first: a
        /// seat at 20 set to 50 gives inPlay -20 +50 and balance +20 -50, a net move of 30. The
        /// board is left unchanged if validation throws.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                ValidateSingleBet(currentBet, seat);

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

                // update balance
                // update chips on seat
                UpdateChipsOnSeat(seat, currentBet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }

        /// <summary>
        /// Replaces the stake on the section's earlier seats with the new random bets. Earlier
        /// seats are cleared only when there is at least one new bet. Each seat is checked against
        /// the limit for its name length; section-1 names have two characters, so doubleBetLimit
        /// applies. A seat over its limit is skipped and reported once at the end.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }

            if (betArray.Count > 0)
            {
                foreach (string seatNo in prevBetSeatList)
                {
                    seatBetDict.Remove(seatNo);
                    UpdateChipsOnSeat(seatNo, 0);
                }
            }

            ISFSObject seatsChipsObj = new SFSObject();
            seatsChipsObj.PutSFSArray("bets", betArray);
            seatsChipsObj.PutInt("section", section);
            seatsChipsObj.PutInt("tab_index", tripleBetTabIndex);
            seatsChipsObj.PutUtfString("cmd", "randomBet");

            // The earlier stake is returned before the new bets are charged, which is why
            // GenRandomBet counted it as available.
            balance += prevRandBets;
            inPlay -= prevRandBets;

            int betTotal = 0;
            bool hasError = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject seatAndBet in betArray)
                {
                    bool hasExceeded = false;
                    int bet = seatAndBet.GetInt("bet");
                    string seatNo = seatAndBet.GetText("seat");

                    switch (seatNo.Length)
                    {
                        case 1:
                            if (bet > singleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 2:
                            if (bet > doubleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 3:
                            if (bet > tripleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                    }

                    if (!hasExceeded)
                    {
                        seatBetDict[seatNo] = bet;
                        UpdateChipsOnSeat(seatNo, bet);
                        betTotal += bet;
                    }
                    else
                    {
                        hasError = hasExceeded;
                    }
                }
            }

            balance -= betTotal;
            inPlay += betTotal;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (hasError)
            {
                UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
            }
        }

        /// <summary>
        /// Overload that GenRandomBet calls. Its placement and accounting match the five-argument
        /// version: earlier section seats are refunded, then each new seat within its length-based
        /// limit is set and charged.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }

            if (betArray.Count > 0)
            {
                foreach (string seatNo in prevBetSeatList)
                {
                    seatBetDict.Remove(seatNo);
                    UpdateChipsOnSeat(seatNo, 0);
                }
            }

            ISFSObject seatsChipsObj = new SFSObject();
            seatsChipsObj.PutSFSArray("bets", betArray);
            seatsChipsObj.PutInt("section", section);
            seatsChipsObj.PutInt("tab_index", tripleBetTabIndex);
            seatsChipsObj.PutUtfString("cmd", "randomBet");

            balance += prevRandBets;
            inPlay -= prevRandBets;

            int betTotal = 0;
            bool hasError = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject seatAndBet in betArray)
                {
                    bool hasExceeded = false;
                    int bet = seatAndBet.GetInt("bet");
                    string seatNo = seatAndBet.GetText("seat");

                    // With a selected chip of 50 and doubleBetLimit 40, every two-character seat
                    // is skipped and MAX_LIMIT_REACHED is shown, but no exception is thrown.
                    switch (seatNo.Length)
                    {
                        case 1:
                            if (bet > singleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 2:
                            if (bet > doubleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 3:
                            if (bet > tripleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                    }

                    if (!hasExceeded)
                    {
                        seatBetDict[seatNo] = bet;
                        UpdateChipsOnSeat(seatNo, bet);
                        betTotal += bet;
                    }
                    else
                    {
                        hasError = hasExceeded;
                    }
                }
            }

            balance -= betTotal;
            inPlay += betTotal;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (hasError)
            {
                UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
            }
        }

        /// <summary>
        /// Doubles seats in the dictionary's enumeration order while the running total of their
        /// current bets still fits balance. With balance 25 and bets of 10, 20 and 5, the running
        /// totals 10, 30 and 35 mean only the first seat doubles; once the total passes balance,
        /// later smaller seats are left out too. Doubling a seat costs its current bet, which is
        /// why betTotal adds bet rather than total.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                ValidateDoubleBet();

                int chipsRequired = 0;
                List<string> seatChosen = new List<string>();
                // calculate chips required to double
                // hence doubling seats chosen
                foreach (var keyValue in seatBetDict)
                {
                    chipsRequired += keyValue.Value;
                    if (chipsRequired <= balance)
                    {
                        seatChosen.Add(keyValue.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);


                int betTotal = 0;
                bool hasError = false;
                foreach (string seatNo in seatChosen)
                {
                    bool hasExceeded = false;
                    int bet = 0;
                    if (seatBetDict.ContainsKey(seatNo))
                    {
                        bet = seatBetDict[seatNo];
                    }

                    int total = bet * 2;

                    switch (seatNo.Length)
                    {
                        case 1:
                            if (total > singleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 2:
                            if (total > doubleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                        case 3:
                            if (total > tripleBetLimit)
                            {
                                hasExceeded = true;
                            }
                            break;
                    }
                    
                    if (!hasExceeded)
                    {
                        UpdateChipsOnSeat(seatNo, total);
                        seatBetDict[seatNo] = total;
                        betTotal += bet;
                    }
                    else
                    {
                        hasError = hasExceeded; 
                    }
                    
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);

                // chipsRequired covers every seat, so the message appears whenever at least one
                // seat was left out for cost, even if the rest doubled.
                if (chipsRequired > balance)
                {
                    UpdateStatusMsg(Constants_SC.NOT_ENOUGH_POINTS);
                }

                if (hasError)
                {
                    UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
                }
                balance -= betTotal;
                inPlay += betTotal;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                onError(e);
            }
        }

        /// <summary>
        /// Swaps the current board for the saved one. The current stake returns to balance, every
        /// current seat is drawn at zero, and each saved seat is drawn and charged. For example, a
        /// current 30 and a saved 50 leave balance lower by 20 in total. Repeat is then disabled
        /// until EnableBettingState offers it again.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                ValidateRebet();
                int currentBet = 0;
                int prevBet = 0;
                List<string> removeBetPlsSeat = new List<string>();
                foreach (var keyValue in seatBetDict)
                {
                    currentBet += keyValue.Value;
                    removeBetPlsSeat.Add(keyValue.Key);
                }

                foreach (string seatNo in removeBetPlsSeat)
                {
                    seatBetDict[seatNo] = 0;
                    UpdateChipsOnSeat(seatNo, 0);
                }

                balance += currentBet;
                inPlay -= currentBet;

                seatBetDict.Clear();
                foreach (var keyValue in previousBetDict)
                {
                    int bet = keyValue.Value;
                    string seatNo = keyValue.Key;
                    UpdateChipsOnSeat(seatNo, bet);
                    seatBetDict[seatNo] = bet;
                    prevBet += bet;
                }

                balance -= prevBet;
                inPlay += prevBet;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                EnableGameButtons(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }

        /// <summary>
        /// Puts the selected chip on every seat connected to a row or column button, so a
        /// three-seat row at chip 10 costs 30. Validation runs before any counters change. Each
        /// seat records the group as its latest parent and raises that group's childBetValue at a
        /// digit of the seat's name: the first digit for rows, the second for columns, so seat "21"
        /// uses index 2 in a row and 1 in a column.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                int chipsRequired = 0;
                int chips = betChipsController.curSelectedChip;
                ValidateMultiBet(section, row, tab, name);

                GroupBtn_SC tempGroupObj = GameObject.Find(name).GetComponent<GroupBtn_SC>();
                tempGroupObj.GroupbetCount++;
                tempGroupObj.chipValueHistory.Add(betChipsController.curSelectedChip);
                

                foreach (string seatNo in tempGroupObj.ConnectButtons)
                {
                    Button_SC bs = GameObject.Find(seatNo).GetComponent<Button_SC>();
                    bs.groupBetCount++;
                    bs.parentName.Add(name);
                    bs.lastbetGroup = row;

                    if(bs.lastbetGroup)
                        GameObject.Find(bs.parentName[bs.parentName.Count - 1]).GetComponent<GroupBtn_SC>().childBetValue[int.Parse(bs.name.Substring(0, 1))]++;
                    else
                        GameObject.Find(bs.parentName[bs.parentName.Count - 1]).GetComponent<GroupBtn_SC>().childBetValue[int.Parse(bs.name.Substring(1, 1))]++;

                    chips = betChipsController.curSelectedChip;
                   
                    if (seatBetDict.ContainsKey(seatNo))
                    {
                        chips += seatBetDict[seatNo];
                    }

                    UpdateChipsOnSeat(seatNo, chips);
                    seatBetDict[seatNo] = chips;
                    chipsRequired += betChipsController.curSelectedChip;
                }

                balance -= chipsRequired;
                inPlay += chipsRequired;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }

        /// <summary>
        /// Balance is checked against the new chips alone, while the per-seat cap of 10000 is
        /// checked against the seat's existing total plus the new chips. For example, 9995 already
        /// on a seat plus 10 throws MaxLimitReachedException.
        /// </summary>
        void ValidateSingleBet(int bet, string seat)
        {
            int total = 0;
            total = bet;
            if (total > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (seatBetDict.ContainsKey(seat))
            {
                total += seatBetDict[seat];
            }
            
            if (total > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        /// <summary>
        /// Makes its own random draw, but since every seat costs the same selected chip, the count
        /// that fits depends only on how many seats are drawn, not which ones: it is the smaller of
        /// randBetChip and (balance + stake already on the section) divided by the chip. It throws
        /// only when not even one chip fits.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> secSlots = null;
            List<string> betOnSeat = new List<string>();
            int randomBetCount = 0;

            switch (section)
            {
                case 1:
                    randomBetCount = section1Slots.Count;
                    secSlots = new List<string>(section1Slots);
                    break;
                default:
                    break;
            }

            int prevRandBet = 0;
            foreach (string seatNo in secSlots)
            {
                if (seatBetDict.ContainsKey(seatNo))
                {
                    prevRandBet += seatBetDict[seatNo];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int slotIndx = UnityEngine.Random.Range(0, secSlots.Count);
                string seatNo = secSlots[slotIndx];
                betOnSeat.Add(seatNo);
                secSlots.Remove(seatNo);
            }

            int chipsRequired = 0;
            int count = 0;

            foreach (string seatNo in betOnSeat)
            {
                chipsRequired += betChipsController.curSelectedChip;
                if (chipsRequired <= balance + prevRandBet)
                {
                    count++;
                }
            }

            if (count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Uses the same running-total rule as SendDoubleRequest. It throws when the board is empty
        /// or when the first seat's bet alone exceeds balance.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> seatChosen = new List<string>();
            // calculate chips required to double
            // hence doubling seats chosen
            foreach (var keyValue in seatBetDict)
            {
                chipsRequired += keyValue.Value;
                if (chipsRequired <= balance)
                {
                    seatChosen.Add(keyValue.Key);
                }
            }
            if (seatChosen.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when the saved board's total is more than the current balance.
        /// </summary>
        public void ValidateRebet()
        {
            int currentBet = 0;
            foreach (var keyValue in seatBetDict)
            {
                currentBet += keyValue.Value;
            }

            int prevBet = 0;
            foreach (var keyValue in previousBetDict)
            {
                prevBet += keyValue.Value;
            }

            if (prevBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// For a row, the tab number is the second digit and i runs over the ranks, so with 4 ranks
        /// tab 2 checks "02", "12", "22" and "32". For a column, the tab is the first digit and i
        /// runs 0-3, so tab 2 checks "20" to "23". The group's full cost, chip × ranks or chip × 4,
        /// must fit balance, and each seat must pass ValidateSingleBet.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string seatName)
        {
            int chipsRequired = betChipsController.curSelectedChip * 10;
            string seat = null;

            if (row)
            { //alternate, horizontal
                for (int i = 0; i < rankCount; i++)
                {
                    chipsRequired = betChipsController.curSelectedChip * rankCount;
                    if (chipsRequired > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    seat = i + "" + tab;
                    try
                    {
                        ValidateSingleBet(betChipsController.curSelectedChip, seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
            }
            else
            { //column
                for (int i = 0; i < 4; i++)
                {
                    chipsRequired = betChipsController.curSelectedChip * 4;
                    if (chipsRequired > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    seat = tab + "" + i;
                    try
                    {
                        ValidateSingleBet(betChipsController.curSelectedChip, seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
            }

        }

        /// <summary>
        /// Runs only during COUNTDOWN. Normal devices always get their stake back. On print
        /// devices, betClr set to true drops inPlay without returning it, while the default of
        /// false returns it. The board is emptied in every case where the method runs.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }

            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    balance += inPlay;
                    inPlay = 0;
                    UpdateInPlayChips(inPlay);
                    UpdateBalance(balance);
                    break;
                case GameDeviceType.PRINT:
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
                    break;
            }

            Clear();
        }

        /// <summary>
        /// Takes back the last chip placed on one seat, with no state check. A lastBet of 0 changes
        /// nothing. A positive lastBet requires the seat to be in seatBetDict, or the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                int chips = seatBetDict[seat];
                chips -= lastBet;
                seatBetDict[seat] = chips;
                OnUndo(seat, chips);
            }
        }

        /// <summary>
        /// Only single seats redraw on undo; a name that belongs to a group button is ignored here.
        /// </summary>
        void OnUndo(string seat, int netChips)
        {
            if (GameObject.Find(seat).GetComponent<Button_SC>())
            {
                Button_SC bscript = GameObject.Find(seat).GetComponent<Button_SC>();
                bscript.OnUndo(netChips);
            }
        }

        /// <summary>
        /// Every key must already be in seatBetDict. Seats brought down to zero stay in the
        /// dictionary at 0, so clear and double are disabled only when no seat is left at all.
        /// </summary>
        public void SendUndoGroupBetRequest(Dictionary<string, int> betArray)
        {
            int chips;
            int chipsReturned = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (KeyValuePair<string, int> iterator in betArray)
                {
                    int bet = iterator.Value;
                    string seatNo = iterator.Key;
                    chipsReturned += bet;
                    chips = seatBetDict[seatNo];
                    chips -= bet;
                    seatBetDict[seatNo] = chips;
                    OnUndo(seatNo, chips);
                }
            }

            balance += chipsReturned;
            inPlay -= chipsReturned;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            UpdateTotalBalanceGroup();

            if (seatBetDict.Count <= 0)
            {
                EnableGameButtons(ButtonType.CLEAR, false);
                EnableGameButtons(ButtonType.DOUBLE, false);

            }
        }

        /// <summary>
        /// Passes the flag on to every single and group button, which clear their play display.
        /// </summary>
        public void DisablePlay(bool enable)
        {
            foreach (Button_SC item in betButtons)
            {
                item.ClearPlay(enable);
            }

            foreach (GroupBtn_SC item in grpBetButtons)
            {
                item.ClearPlay(enable);
            }
        }

        public void ClearGroupButtonValue()
        {
            var grpBtns = FindObjectsOfType<GroupBtn_SC>();

            foreach (var item in grpBtns)
            {
                item.clearV();
            }
        }

        /// <summary>
        /// Re-indexes the server's history from 0 in the order given; SHOWING_RESULT shows it on
        /// the score card.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int count = 0;
            foreach (SpinHistory sh in dt)
            {
                spinHistoryDict.Add(count, sh);
                count++;
            }
        }

        /// <summary>
        /// StopAllCoroutines ends the countdown, any pending result wait, message animations and
        /// history downloads. STOP_COUNTDOWN then makes every bet and clear request return at once.
        /// </summary>
        public void StopGame()
        {
            wheelController.ResetWheelComponents();
            wheelController.RemoveListeners();
            StopAllCoroutines();
            audioManager.StopWheelSpin();
            gameState = GameState.STOP_COUNTDOWN;
        }

        public void ClearGame()
        {
            ClearSpinHistory();
            Clear();
            betChipsController.ResetChips();
            betChipsController.SelectChip(0);
        }

        /// <summary>
        /// seatBetDict is emptied before ResetBetButtons runs, so that method's total is always 0
        /// here and clear and double end up disabled.
        /// </summary>
        void Clear()
        {
            seatBetDict.Clear();
            ClearGroupButtonValue();
            ResetBetButtons();
        }

        public void ClearSpinHistory()
        {
            scoreCard.Reset();
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Clears every single seat's display and, from what is still in seatBetDict, decides
        /// whether clear and double stay enabled. INFO is always re-enabled.
        /// </summary>
        public void ResetBetButtons()
        {
            int totalValue = 0;

            foreach (Button_SC item in betButtons)
            {
                item.Clear();
                if (seatBetDict.ContainsKey(item.seat))
                {
                    totalValue += seatBetDict[item.seat];
                }
            }

            if (totalValue <= 0)
            {
                EnableGameButtons(ButtonType.CLEAR, false);
                EnableGameButtons(ButtonType.DOUBLE, false);

            }

            EnableGameButtons(ButtonType.INFO, true);
        }

#region LoadHistory

        /// <summary>
        /// Asks the history service for today's tickets. Both fromDate and toDate are local
        /// midnight of the current date in milliseconds since 1970, so the range covers one day.
        /// The time parameter is the current UTC time in invariant culture. The download and any
        /// printing happen in the LoadData coroutine.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            System.DateTime epoch = new System.DateTime(1970, 1, 1);
            System.DateTime currentDate = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            var timespan = currentDate - epoch;
            string epochTime = timespan.TotalMilliseconds.ToString("####");
            string serverTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            string url = "https://cp.gameserver.example/results/printerGameResultREST/index?username="
                        + Uri.EscapeDataString(GameController.Instance.userName) 
                        + "&game=" + gameID 
                        + "&fromDate=" + epochTime 
                        + "&toDate=" + epochTime 
                        + "&time=" + serverTime;

            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }

        /// <summary>
        /// Gives the downloaded text once the request is done. LoadData waits for completion before
        /// calling it.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            else
            {
                return "not loaded";
            }
        }

        /// <summary>
        /// Polls the request once per frame and then replaces GameController's whole history with
        /// the parsed tickets. Each field is cast from JsonData to the type shown, so the reply's
        /// value types must match. Every ticket gets nextSpinHis as its draw time.
        /// </summary>
        IEnumerator LoadData(string url, PrintType printType)
        {
            string data = string.Empty;
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            data = jsonData(www);
            www.Dispose();

            // process data
            JsonData gameHis = JsonMapper.ToObject(data);
            GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < gameHis.Count; i++)
            {
                int tId = (int)gameHis[i]["ticketId"];
                int pCs = (int)gameHis[i]["playedChips"];
                int wCs = (int)gameHis[i]["winChips"];
                bool claimedd = (bool)gameHis[i]["claimed"];
                int gameIdd = (int)gameHis[i]["gameId"];
                double comm = (double)gameHis[i]["galrilixPoints"];
                string LN = (string)gameHis[i]["luckyNo"];
                int PSV = (int)gameHis[i]["bonusSpinVal"];
                string drawTime = nextSpinHis;
                string ticketTime = (string)gameHis[i]["ticketTime"];
                bool canceled = (bool)gameHis[i]["cancelled"];
                bool hasBonus = (bool)gameHis[i]["bonusSpin"];
                int sPoint = (int)gameHis[i]["startChips"];
                int ePoint = (int)gameHis[i]["endChips"];

                List<Bets> single = new List<Bets>();
                List<Bets> dbl = new List<Bets>();
                List<Bets> trpl = new List<Bets>();
                List<GroupBets> grp = new List<GroupBets>();

                // Puts this screen's gameID into the middle of the ticket's numeric game ID, the
                // same way UpdateRoomID handles room IDs: with game ID 1234, the result is "12" +
                // gameID + "34".
                string ticketGameID = gameIdd.ToString();
                int mid = ticketGameID.Length / 2;
                string start = ticketGameID.Substring(0, mid);
                string end = ticketGameID.Substring(mid, ticketGameID.Length - mid);
                ticketGameID = start + gameID + end;
                
                for (int j = 0; j < gameHis[i]["bets"].Count; j++)
                {
                    string seatNo = (string)gameHis[i]["bets"][j]["seatNo"];
                    int chips = (int)gameHis[i]["bets"][j]["chips"];
                    Debug.Log(gameHis[i]["bets"][j]);
                    double prize = (double)gameHis[i]["bets"][j]["prize"];

                    Bets bbb = new Bets(seatNo, chips, prize);

                    // Bets are split by seat-name length into single, double and triple lists;
                    // names of any other length are left out of the ticket.
                    if (seatNo.Length == 1)
                    {
                        single.Add(bbb);
                    }
                    else if (seatNo.Length == 2)
                    {
                        dbl.Add(bbb);
                    }
                    else if (seatNo.Length == 3)
                    {
                        trpl.Add(bbb);
                    }
                }
                // Each list is sorted by seat name so receipts show seats in a fixed order.
                single.Sort(delegate (Bets x, Bets y) 
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                dbl.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                trpl.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });

                for (int j = 0; j < gameHis[i]["groupBets"].Count; j++)
                {
                    string groupn = (string)gameHis[i]["groupBets"][j]["group"];
                    string seatNo = (string)gameHis[i]["groupBets"][j]["seatNo"];
                    int chips = (int)gameHis[i]["groupBets"][j]["chips"];
                    double prize = (double)gameHis[i]["groupBets"][j]["prize"];

                    GroupBets grpB = new GroupBets(groupn, seatNo, chips, prize);
                    grp.Add(grpB);
                }

                GameHistory gh = new GameHistory(ticketGameID, pCs, wCs, claimedd, tId, single, dbl, trpl, LN, PSV, drawTime, ticketTime, canceled, comm, grp, hasBonus, sPoint, ePoint);

                GameController.Instance.gameHistory.Add(gh);
            }

            // What gets printed depends on the trigger. BETSAVED prints the ticket whose ID equals
            // the ticketID field, AUTO_CLAIM prints every ticket for this game, and ALL_CLAIM
            // prints the tickets in allClaimTickets.
            if (UIManager.Instance.Print)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach(GameHistory tic in GameController.Instance.gameHistory)
                    {
                        if(tic.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(tic, printType, 0);
                        }
                    }
                }
                else if (printType == PrintType.AUTO_CLAIM)
                {
                    PrintTickets(printType);
                }
                else if (printType == PrintType.ALL_CLAIM)
                {
                    PrintAllTickets(printType);
                }
            }
        }

        /// <summary>
        /// Prints every history entry whose gameId equals this screen's gameID, numbering the print
        /// jobs 0, 1, 2 in history order.
        /// </summary>
        void PrintTickets(PrintType printType)
        {
            int count = 0;
            foreach (GameUtil.GameHistory item in GameController.Instance.gameHistory)
            {
                if (item.gameId == this.gameID)
                {
                    UIManager.Instance.printJob.CreateData(item, printType, count);
                    count++;
                }
            }
        }

        /// <summary>
        /// The position passed to each job is the ticket's index in allClaimTickets, so IDs missing
        /// from the history leave gaps in the numbering instead of shifting later tickets.
        /// </summary>
        void PrintAllTickets(PrintType printType)
        {
            for (int j = 0; j < allClaimTickets.Count; j++)
            {
                foreach (GameUtil.GameHistory item in GameController.Instance.gameHistory)
                {
                    if (item.ticketId == allClaimTickets[j])
                    {
                        UIManager.Instance.printJob.CreateData(item, printType, j);
                    }
                }
            }
        }
#endregion
    }
}
