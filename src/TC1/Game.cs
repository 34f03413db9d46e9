/*
 * Runs one three-wheel betting table as a Unity component: it builds the single (10 seats), double
 * (100) and triple (10 panels of 100) bet grids and keeps the player's stake per seat in
 * seatBetDict. As chips are placed, doubled, repeated, randomised or undone, it moves amounts
 * between the shared balance on GameController and the local inPlay total. Server replies arrive
 * through the Update...Response methods, which overwrite those figures with the server's values.
 * InitGame must run before anything else, because it creates the dictionaries, grids, listeners,
 * overlays and wheel references that nearly every other method reads. A countdown coroutine lowers
 * gameTime once per second and stops betting at five seconds. After a lucky-number reply,
 * WaitForGameOver waits for zero, spins the wheels, highlights the winning seats and re-enters
 * betting three seconds after the result; reset data that arrives mid-round is stored and applied
 * once the spin starts.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using GameUtil;
using UnityEngine;
using Aptitude;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace TC1
{

    /// <summary>
    /// Start only prepares labels, so the component stays inert until InitGame is called with a
    /// game id and device type.
    /// </summary>
    public class Game : MonoBehaviour, GameUtil.GameCentre
    {
        /// <summary>
        /// Decides whether bet methods act at all: they only act in COUNTDOWN. StartCountdown moves
        /// it to STOP_BETTING at five seconds or less and to STOP_COUNTDOWN at zero, and StopGame
        /// also sets STOP_COUNTDOWN.
        /// </summary>
        GameState gameState;
        /// <summary>
        /// PRINT shows the bet button, which submits the current stakes on press and clears the
        /// grid. NORMAL hides it and submits every stake when the stop-betting reply arrives.
        /// </summary>
        GameDeviceType deviceType;
        /// <summary>
        /// SESSION while betting and SPINNING from the lucky-number reply until EnableBettingState.
        /// UpdateResetResponse reads it to choose between applying reset data now and storing it.
        /// </summary>
        GameSpinState gameSpinState;

        [Space]
        public GameObject drawTimePanel;
        /// <summary>
        /// Assigned from UpdateInitResponse; nothing else in this class reads it.
        /// </summary>
        public int totalGameTime;
        /// <summary>
        /// Seconds left in the round. StartCountdown lowers it, the init, reset and current-time
        /// replies overwrite it, and WaitForGameOver polls it for zero.
        /// </summary>
        private int gameTime;
        /// <summary>
        /// True from InitGame until the first lucky-number reply. While true, an immediately
        /// applied reset also calls EnableBettingState, because no finished spin has done so yet.
        /// </summary>
        private bool firstGame;

        public string gameName;
        public string gameID;

        public Sprite redImg;
        public Sprite greenImg;

        public Sprite redSelectedImg;
        public Sprite greenSelectedImg;

        public Sprite wonImg;
        public Sprite myNumberWonImg;

        public GameObject singleBetSlotPrefab;
        public GameObject doubleBetSlotPrefab;
        public GameObject tripleBetSlotPrefab;
        public GameObject betSlotInfoPrefab;
        public GameObject totalPlayInfoPrefab;
        public GameObject betSlotInfoRPrefab;
        public GameObject totalPlayInfoRPrefab;
        public GameObject rowSelectRightPrefab;
        public GameObject rowSelectLeftPrefab;
        public GameObject colSelectUpPrefab;

        public GameObject rightPanel;
        public GameObject betSlotInfoLayer;

        public GameObject singleBetContainer;

        public GameObject doubleBetContainer;

        public GameObject tripleBetContainer;

        /// <summary>
        /// Indexed by button position. RandBet uses indexes 0 to 7 of the enabled set and
        /// OnClearRightRandom uses index 7 of the disabled set, so both arrays need eight sprites.
        /// </summary>
        public Sprite[] randSpritesDisabled;
        public Sprite[] randSpritesEnabled;

        public Button betBtn;                  // bet all button
        public Button clearBtn;                // undo button
        public Button rebetBtn;                //repeat last bet button
        public Button infoBtn;           //panel button
        public Button doubleUpBtn;        // multiple bet x2

        public Sprite btnEnabled;

        public ScoreCard_TC scoreCard;
        /// <summary>
        /// Button i of the left set is wired to section 2 with sec2RandBetChips[i] random seats,
        /// and the right set to section 3 with sec3RandBetChips[i]. Each array therefore must not
        /// be longer than seven.
        /// </summary>
        public Button[] secLeftRandom;
        public Button[] secRightRandom;

        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public GameObject wheel;
        public Text winTxt;
        public Text winNameTxt;
        public GameObject highlight;

        private Animator infoAnimator;

        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public Image ButtonBlocker;
        public Image ButtonBlocker2;

        public Text Result;

        public Text HandIDTxt;

        /// <summary>
        /// Element 0 is selected when the game starts, and Reset takes curChip from its BetChip
        /// value.
        /// </summary>
        public GameObject[] selectedChip;
        public Transform chipHighlight;
        public bool ShowChiphighlight;

        [HideInInspector]
        public GameObject spinWheelCtrl;
        [HideInInspector]
        public SpinWheelnew spinScriptCS;

        [HideInInspector]
        public GameObject spinWheelCtrl2;
        [HideInInspector]
        public SpinWheelnew spinScriptCS2;
        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;

        /// <summary>
        /// Keyed by position in the server's history list. Entry 0 also sets the wheels' resting
        /// position on init, and ShowSpinHistory draws keys 0 to 5.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// Held while UpdateGameTimer subtracts from and clamps gameTime.
        /// </summary>
        private readonly object lock_ = new object();
        public Animator blinkAnimator;

        public Animator frameSparkle;
        public Animator highSparkle;
        [Header("InfoPanel")]
        public InfoPanelNormal infoPanel;
        public Sprite rules;

        public GameObject winDialogPrefab;
        public GameObject windialog2X;

        public Image leftTxt;

        public Text currentDate;
        public Text currentTime;
        public GameObject balanceAnim;
        public Text gameVersion;

        /// <summary>
        /// Seat name to stake for the current round. Key length selects the bet type and limit: 1
        /// digit single, 2 double, 3 triple. Every bet path updates this dictionary together with
        /// the seat's UISetup display.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// Copy of seatBetDict taken when stakes are submitted on PRINT, or when a finished round
        /// returns to betting with stakes. SendRebetRequest replays it.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }

        /// <summary>
        /// Static, so every Game instance shares one list. revertUISelectionSystem indexes it
        /// directly, and ClrAction and DisableInputFields walk all of it.
        /// </summary>
        public static List<UISetup> betButtons = new List<UISetup>();
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Chips staked this round that are already subtracted from balance locally. Clearing adds
        /// it back to balance, while a submitted PRINT ticket or a finished round zeroes it without
        /// a refund.
        /// </summary>
        public int inPlay { get; set; }
        public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

        /// <summary>
        /// Reads and writes GameController.Instance.playerBalance directly, so every change here
        /// changes the shared figure, not a local copy.
        /// </summary>
        public float balance { get { return GameController.Instance.playerBalance; } set { GameController.Instance.playerBalance = value; } }
        public string gameNameR { get { return this.gameName; } }

        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        public GameObject betSlotInfoUI { get; private set; }
        public static GameObject totalPlayInfoUI { get; private set; }
        public GameObject betSlotInfoRUI { get; private set; }
        public static GameObject totalPlayInfoRUI { get; private set; }
        public GameObject winSingleBetSlotInfoUI { get; private set; }
        public GameObject winDoubleBetSlotInfoUI { get; private set; }
        public GameObject winTripleBetSlotInfoRUI { get; private set; }

        ResetData resetData;

        /// <summary>
        /// Set by UpdateBetResponse when the server reports a positive in-play amount. On NORMAL,
        /// StartCountdown reports it at three seconds.
        /// </summary>
        bool betSaved;

        /// <summary>
        /// Kept so any running countdown is stopped before a new one starts, which leaves only one
        /// coroutine lowering gameTime.
        /// </summary>
        private Coroutine countdownTimerCo;

        /// <summary>
        /// The triple panel in use, from 0 to 9. The Tab key jumps to seat tab*100 of this panel,
        /// and random triple bets choose only from seats tab*100 to tab*100+99.
        /// </summary>
        public int tripleBetTabIndex;

        public Text nextSpin;
        public Text infoTextMsg;

        public Transform GetResult()
        {
            // Returns null when no Result text is assigned, using Unity's object-to-bool test.
            Transform transform = null;
            if (Result)
            {
                transform = Result.transform;
            }
            return transform;
        }

        public GameObject winDialog { get; set; }
        public float singleBetWinChips { get; set; }
        public float doubleBetWinChips { get; set; }
        public float tripleBetWinChips { get; set; }
        public float totalBetWinChips { get; set; }

        private void Start()
        {
            // The version label gets its text but stays hidden, and both win labels start hidden.
            gameVersion.gameObject.SetActive(false);
            EnableWinLabel(false);
            UpdateGameVersion();
        }

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Runs each frame. With keyboard input, it keeps the seats' input fields disabled unless
        /// an InputField itself has focus, and forwards keys only while betting is open. It also
        /// refreshes the on-screen clock.
        /// </summary>
        void Update()
        {
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
            { // If for touch screen
                if (EventSystem.current.currentSelectedGameObject != null)
                { // If some object is selected
                    if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                    { // If selected object is not input field
                        DisableInputFields();
                    }

                    // For keyboard input on touch screen
                    if (gameState == GameState.COUNTDOWN)
                    { // While the game is on betting state -- Disable while spinning
                        UpdateKeyMapping();
                    }
                }
                else
                { // I no object is selected
                    DisableInputFields();
                }
            }

            // Date as day-month-year, and time on a 12-hour clock with AM/PM, both rewritten every
            // frame.
            currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
            currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");

        }

        /// <summary>
        /// Called only when a selected object exists. GetKeyUp fires once per release, and the
        /// else-if chain handles at most one key per frame, checked in the order listed.
        /// </summary>
        private void UpdateKeyMapping()
        {
            if (Input.GetKeyUp(KeyCode.Tab))
            { // If Tab key is pressed
                // Tab cycles through the sections by the length of the focused seat's name. A
                // single seat jumps to the first seat of the current triple panel (tab 0 gives
                // "000", tab 4 gives "400"), a double seat jumps to single "0", and a triple seat
                // jumps to double "00".
                if (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>() != null)
                {
                    // Get UISetup script attached to parent gameobject of currently selected object
                    var currUISetup = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<UISetup>();
                    switch (currUISetup.seat.Length)
                    {
                        case 1:
                            rightPanel.GetComponent<tripleNumberPanelSwitch>().panSwitcher(tripleBetTabIndex);
                            GameObject.Find((tripleBetTabIndex * (100)).ToString("000")).GetComponent<UISetup>().numberSelection();
                            break;
                        case 2:
                            GameObject.Find("0").GetComponent<UISetup>().numberSelection();
                            break;
                        case 3:
                            GameObject.Find("00").GetComponent<UISetup>().numberSelection();
                            break;
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                // Move selection to left
                Selectable sel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
                // Uses Unity's Selectable navigation. A neighbour that is not a seat, or no
                // neighbour at all, leaves the selection unchanged.
                if (sel != null && sel.GetComponent<UISetup>() != null)
                {
                    sel.GetComponent<UISetup>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                // Move selection to right
                Selectable sel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
                if (sel != null && sel.GetComponent<UISetup>() != null)
                {
                    sel.GetComponent<UISetup>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                // Move selection up
                Selectable sel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
                if (sel != null && sel.GetComponent<UISetup>() != null)
                {
                    sel.GetComponent<UISetup>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                // Move selection down
                Selectable sel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if (sel != null && sel.GetComponent<UISetup>() != null)
                {
                    sel.GetComponent<UISetup>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.C))
            {
                // Call Clear function if c is pressed
                ClearBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                // Call double bet function if d is pressed
                DoubleBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.R))
            {
                // Repeat bet
                RepeatBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.I))
            {
                // Show info window
                InfoBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.Return))
            {
                // Save bet
                BetBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Close info window if open
                if (infoPanel.gameObject.activeSelf)
                {
                    infoPanel.gameObject.SetActive(false);
                }
                else
                {
                    Quit();
                }
            }
        }

        private void Quit()
        {
            // Leaving the game is handed to the header's CloseTripleChance.
            UIManager.Instance.header.CloseTripleChance();
        }

        /// <summary>
        /// Each registered seat turns off its own input field. Update calls this every frame
        /// whenever no InputField has focus.
        /// </summary>
        public void DisableInputFields()
        {
            foreach (var btn in betButtons)
            {
                btn.DisableInputField();
            }
        }

        public void InitGame(string gID, GameDeviceType gdt)
        {
            // Before the first lucky-number reply, so UpdateResetResponse knows no spin has
            // re-entered betting yet.
            firstGame = true;
            deviceType = gdt;
            gameID = gID;
            gameSpinState = GameSpinState.SESSION;

            // PRINT shows the bet button because its stakes go out only on press. NORMAL hides it
            // because StopBetting submits the stakes automatically.
            switch (deviceType)
            {
                case GameDeviceType.PRINT:
                    betBtn.gameObject.SetActive(true);
                    drawTimePanel.SetActive(true);
                    break;
                case GameDeviceType.NORMAL:
                    betBtn.gameObject.SetActive(false);
                    drawTimePanel.SetActive(true);
                    break;
            }
            balanceAnim.SetActive(false);
            // Created here and nowhere else, so any bet or reply handled before InitGame finds
            // these dictionaries null.
            seatBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            // The grids are rebuilt first; ClrAction, GetSeatBySeatNo and the highlight code find
            // seats by these generated names.
            InitSingleBetContainer();
            InitDoubleBetContainer();
            InitTripleBetContainer();
            infoPanel.gameObject.SetActive(false);

            // AddListener stacks handlers, so each further InitGame call adds another sound and
            // action per press.
            clearBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                DoubleBtnPressed();
            });
            infoBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                InfoBtnPressed();
            });
            betBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                BetBtnPressed();
            });

            // Undo, repeat, double and bet start unusable and are enabled as stakes appear.
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            highlight.SetActive(false);

            infoAnimator = infoBtn.GetComponent<Animator>();

            // Creates the hidden overlays that PopulateResetData and HighlightWonNumber show and
            // hide later.
            InitSlotInfo();

            // Left buttons place 5, 10, 15, 20, 25, 50 or 75 random double bets, and right buttons
            // place 5 to 50 then 100 random triple bets, matched by button position.
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);
            initRandomBetUI(secRightRandom, sec3RandBetChips, 3);

            selectedChip[0].GetComponent<BetChip>().SelectChip(selectedChip[0].GetComponent<BetChip>().chips);

            frameSparkle.Play("IdleFrameSparkle");
            highSparkle.Play("HighSparkleIdle");

            // The wheel must have children named "outerWheel", "midWheel" and "innerWheel". Each
            // one turns to a single digit of the lucky number: first, second and third.
            spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS = (SpinWheelnew)spinWheelCtrl.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

            // Placed on the overlay layer, with zero offsets stretching it over the whole parent.
            // It is hidden until ShowWinDialog and destroyed in OnDestroy.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialog>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            winDialog.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

            // Has effect only on PRINT, where double and repeat share a place: double is shown and
            // repeat hidden until a cleared round has something to repeat.
            SwitchDoubleBtn(true);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

            DisableInputFields();
        }

        #region PopulateDataFromProtocol
        /// <summary>
        /// Applies a reset stored by UpdateResetResponse, just after WaitForGameOver starts the
        /// spin. It does the same work as the immediate branch of UpdateResetResponse, except for
        /// EnableBettingState, which HighlightWonNumber invokes later.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateNextSpinTxt(resetData.nextSpin);

            UIManager.Instance.header.EnableCloseGameBtn(true);
            Debug.Log(nextSpin + " ext spin");
            frameSparkle.Play("IdleFrameSparkle");
            highSparkle.Play("HighSparkleIdle");
            winSingleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.SetActive(false);
            winTripleBetSlotInfoRUI.SetActive(false);
            UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
            UpdateRoomID(resetData.gameID);
            // State must be COUNTDOWN and gameTime positive before StartCountdown starts, or its
            // loop ends at once.
            gameState = GameState.COUNTDOWN;

            gameTime = resetData.gameTime;
            UpdateTimer(gameTime);
            GameController.Instance.lagProcessed = false;
            EnableInfoAnimation(true);
            highlight.GetComponent<Highlight>().StopHighlightAnim();
            CloseWinDialog();
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            // Asks the server for the real remaining seconds; UpdateCurrentTimeResponse overwrites
            // the value set here from the reset data.
            SendCurrentTimeRequest();
            countdownTimerCo = StartCoroutine(StartCountdown());

            if (resetData != null)
            {
                // Cleared so the next WaitForGameOver does not apply the same reset a second time.
                resetData.hasData = false;
            }
        }
        /// <summary>
        /// Takes an amount off the balance. When the balance alone covers it, the amount is just
        /// subtracted. When it is short but balance plus inPlay covers it, the player is alerted
        /// and the stakes are cleared, which refunds inPlay during betting, and then the amount is
        /// subtracted: balance 50, inPlay 100, amount 120 gives 150 - 120 = 30. Otherwise the
        /// balance is left unchanged.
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
                SendClearRequest(false);
                balance -= data;
            }

            UpdateBalance(balance);

            Debug.Log(data.ToString());

            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");

        }
        /// <summary>
        /// Adds a credited amount to the shared balance and shows it.
        /// </summary>
        public void UpdateTransferPointResponse(float data)
        {
            balance += data;
            UpdateBalance(balance);

            Debug.Log(data.ToString());

            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }
        /// <summary>
        /// Sets up a table joined mid-round. With five seconds or less left, betting is closed at
        /// once; otherwise the betting state is restored. The parameters balance, powerSpinMode and
        /// nextSpin hide the members of the same names, so inside this method those names mean the
        /// server's values.
        /// </summary>
        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData)
        {
            this.gameTime = gameTime;
            gameState = GameState.COUNTDOWN;
            this.totalGameTime = totalGameT;
            // Same threshold as StartCountdown, so a late join sees exactly what an in-progress
            // round would show.
            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;
                DisableUI();
            }
            else
            {
                EnableInfoAnimation(true);
                gameState = GameState.COUNTDOWN;
                EnableBettingState();
            }

            string luckyNumber = string.Empty;
            int count = 0;
            spinHistoryDict.Clear();
            count = 0;
            // Each luckyNo is a three-digit string. Only entry 0 turns the wheels, with no
            // animation: "472" sets outer 4, mid 7 and inner 2.
            foreach (SpinHistory elem in spinHistory)
            {
                luckyNumber = elem.luckyNo;
                spinHistoryDict.Add(count, elem);
                if (count == 0)
                {
                    int outerNumber = Convert.ToInt32(luckyNumber.Substring(0, 1));
                    int midNumber = Convert.ToInt32(luckyNumber.Substring(1, 1));
                    int innerNumber = Convert.ToInt32(luckyNumber.Substring(2, 1));
                    spinScriptCS.temp = outerNumber;
                    spinScriptCS2.temp = midNumber;
                    spinScriptCS3.temp = innerNumber;
                    spinScriptCS.startRotationImmediate(luckyNumber.Substring(0, 1), 1);
                    spinScriptCS2.startRotationImmediate(luckyNumber.Substring(1, 1), 2);
                    spinScriptCS3.startRotationImmediate(luckyNumber.Substring(2, 1), 3);
                }
                count++;
            }

            ShowSpinHistory();

            // The state is decided again after the history is drawn, with the same five-second
            // rule, but without re-running EnableBettingState.
            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;
                DisableUI();
            }
            else
            {
                EnableInfoAnimation(true);
                gameState = GameState.COUNTDOWN;
            }

            // The header shows the server's balance parameter; this method does not write
            // GameController.playerBalance.
            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);
            // With power mode off the multiplier is 1. The checks for a value above 1 then pick
            // the normal win dialog, and the play-for divisions are skipped.
            if (powerSpinMode)
            {
                this.powerSpinValue = powerSpinValue;
            }
            else
            {
                this.powerSpinValue = 1;
            }
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            // Tested against the server's balance parameter, not the stored property.
            if (balance <= 0)
            {
                UIManager.Instance.EnablePasswordButton(false);
            }
            UpdateNextSpinTxt(nextSpin);
            // Restarted so only one countdown runs with the new gameTime.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            countdownTimerCo = StartCoroutine(StartCountdown());
            gameSpinState = GameSpinState.SESSION;
        }
        /// <summary>
        /// Syncs remaining seconds to the server. The countdown keeps ticking from the new value,
        /// and thresholds it skips are not announced.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec);
        }

        /// <summary>
        /// Records the outcome and starts the reveal. The game history entry uses the current
        /// inPlay as the stake, and WaitForGameOver holds the spin until the timer reaches zero.
        /// SPINNING makes reset replies during the spin apply immediately.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float BetAmount, float winAmount, TotalWinAmount totalWinAmount, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;

            powerSpinMode = powerSpinM;
            powerSpinValue = powerSpinV;

            UpdateSpinHistory(spinHistory);
            UpdateGameHistory(gID, winAmount, inPlay, luckyNumber);
            StartCoroutine(WaitForGameOver(luckyNumber, winAmount, totalWinAmount.singleWin, totalWinAmount.doubleWin, totalWinAmount.tripleWin, hasWin));
            gameSpinState = GameSpinState.SPINNING;
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }
        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
        }
        /// <summary>
        /// Each array element carries a single key, which is the seat name, mapped to the seat's
        /// new total. Remove then Add replaces any existing entry.
        /// </summary>
        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
            {
                foreach (SFSObject seatsChip in seatsChipsDoubeArr)
                {
                    string[] keys = seatsChip.GetKeys();
                    string seatNo = keys[0];
                    int chip = seatsChip.GetInt(seatNo);
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }
            balance = bal;

            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }
        /// <summary>
        /// Shows the server's figures, then empties the stakes and grid. Clear(false) keeps the
        /// clear, double and bet buttons tied to the now-empty dictionary.
        /// </summary>
        public void UpdateClearResponse(float bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear(false);
        }
        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
        }
        public void UpdateBonusResponse(bool powerM, int powerV)
        {
            powerSpinMode = powerM;
            powerSpinValue = powerV;
        }
        /// <summary>
        /// Applies the reset now when the timer has run out or a spin is under way. Otherwise it
        /// stores the data with hasData set, and WaitForGameOver applies it after starting the next
        /// spin.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            if (gameTimeR == 0 || gameSpinState == GameSpinState.SPINNING)
            { // game time over or game is spinning
                // Only before the first lucky-number reply; afterwards HighlightWonNumber
                // schedules EnableBettingState three seconds after each result.
                if (firstGame)
                    EnableBettingState();
                UpdateNextSpinTxt(rData.nextSpin);

                UIManager.Instance.header.EnableCloseGameBtn(true);
                frameSparkle.Play("IdleFrameSparkle");
                highSparkle.Play("HighSparkleIdle");
                winSingleBetSlotInfoUI.SetActive(false);
                winDoubleBetSlotInfoUI.SetActive(false);
                winTripleBetSlotInfoRUI.SetActive(false);
                UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
                UpdateRoomID(rData.gameID);
                gameState = GameState.COUNTDOWN;

                gameTime = rData.gameTime;
                UpdateTimer(gameTime);
                GameController.Instance.lagProcessed = false;
                EnableInfoAnimation(true);
                highlight.GetComponent<Highlight>().StopHighlightAnim();
                CloseWinDialog();
                if (countdownTimerCo != null)
                {
                    StopCoroutine(countdownTimerCo);
                }
                SendCurrentTimeRequest();
                countdownTimerCo = StartCoroutine(StartCountdown());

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
        /// A ticket id of "0" marks a rejected ticket. Any other id is shown in the status line
        /// and, if printing is on, printed with the ticket data.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            string dd = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");

            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }
        /// <summary>
        /// A ticket id of "0" is rejected and leaves the balance unchanged. On success, every game
        /// history entry whose ticketId matches is printed when claim printing is on.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }

            // An open printer panel on PRINT devices is redrawn so it shows the new claim state.
            if (deviceType == GameDeviceType.PRINT)
            {
                if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                }
            }
        }
        public void UpdateAutoClaimResponse(bool autoC)
        {
            if (autoC)
                UpdateStatusMsg("AUTO CLAIM ENABLED");
            else
                UpdateStatusMsg("AUTO CLAIM DISABLED");
        }
        /// <summary>
        /// Loads the full history for printing, then reports all tickets claimed, whatever the
        /// balance.
        /// </summary>
        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);

            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                GameController.Instance.loadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }

            UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);

            if (deviceType == GameDeviceType.PRINT)
            {
                if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                }
            }
        }
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }
        /// <summary>
        /// "0" means the cancel was refused. Otherwise the server balance is stored, an open
        /// printer panel is redrawn, and matching history entries are printed when cancel printing
        /// is on.
        /// </summary>
        public void UpdateDeleteResponse(string tid, float bal)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
            }
            else
            {
                balance = bal;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants.TICKET_CANCELED);

                if (deviceType == GameDeviceType.PRINT)
                {
                    if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                    {
                        UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                    }
                }

                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrinterComponents.PrintType.CANCEL, 0);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
        }
        /// <summary>
        /// Rebet elements use "seat" and "bet" keys. Each one replaces that seat's stake and
        /// display.
        /// </summary>
        public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject seatsChip in seatsChipsArr)
                {
                    string seatNo = seatsChip.GetText("seat");
                    int chip = seatsChip.GetInt("bet");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }
            balance = bal;

            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }
        /// <summary>
        /// Handles the server's answer to a single-seat undo. A remaining stake of zero or less
        /// clears the seat's selection and drops it from the dictionary; a positive amount becomes
        /// the seat's new stake and is shown through OnUndo.
        /// </summary>
        public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
        {
            balance = bal;
            if (lastBet <= 0)
            {
                revertUISelectionSystem(seatNo);
            }
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
            if (seatBetDict.ContainsKey(seatNo))
            {
                if (lastBet <= 0)
                {
                    seatBetDict.Remove(seatNo);
                }
            }
            if (lastBet > 0)
            {
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, lastBet);
                OnUndo(seatNo, lastBet);
            }
        }
        /// <summary>
        /// Each element sets its seat to an absolute stake. Afterwards the group info UI is
        /// refreshed so row and column totals match.
        /// </summary>
        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
        {
            if (bets != null && bets.Count > 0)
            {
                foreach (SFSObject bet in bets)
                {
                    int chip = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }
            balance = bal;

            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);

            GroupBtnScript.RefreshInfoUI();
        }
        /// <summary>
        /// Handles the server's answer to a group undo. A seat left with zero chips is removed from
        /// the dictionary rather than kept at zero, so once every seat is gone, clear and double
        /// are disabled.
        /// </summary>
        public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
        {
            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject bet in undobets)
                {
                    int chip = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);

                    if (chip > 0)
                    {
                        seatBetDict.Add(seatNo, chip);
                    }
                }

            }
            balance = bal;


            Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
            GroupBtnScript.RefreshInfoUI();

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }
        /// <summary>
        /// Random bets from the server replace the stake on each listed seat; the balance and
        /// in-play figures come from the server.
        /// </summary>
        public void UpdateRandomBetResponse(ISFSArray randomBets, float bal, int betInplay)
        {
            if (randomBets != null && randomBets.Count > 0)
            {
                foreach (SFSObject bet in randomBets)
                {
                    int chip = bet.GetInt("bet");
                    string seatNo = bet.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }
            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }
        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
        }
        /// <summary>
        /// Only records whether the server holds stakes for this round. StartCountdown reports it
        /// at three seconds.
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
            }
        }
        public void UpdateStopBettingResponse()
        {
            // Passing false puts up the button blockers without the no-more-play message and
            // sound.
            DisableUI(false);

            // NORMAL devices submit every stake here, when betting stops, instead of through the
            // bet button.
            if (deviceType == GameDeviceType.NORMAL)
            {
                SendAllBetRequest();
            }
        }
        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        }
        /// <summary>
        /// The clear refunds inPlay only while betting is still open. The displayed balance then
        /// comes from the server.
        /// </summary>
        public void UpdateBetNotSavedResponse(float bal)
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            SendClearRequest(false);
            UpdateBalance(bal);
        }
        #endregion PopulateDataFromProtocol
        #region Other
        /// <summary>
        /// Ticks once per second while time remains and the round is betting or closing. At 15
        /// seconds it warns; at 5 it closes betting, and on PRINT it returns unsubmitted stakes; at
        /// 3 on NORMAL it reports whether the stakes were saved; at 0 it ends with STOP_COUNTDOWN.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && (gameState == GameState.STOP_BETTING || gameState == GameState.COUNTDOWN))
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1, false);
                UpdateTimer(gameTime);
                if (gameTime == 15)
                {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.FINAL_CHANCE);
                    UpdateStatusMsg(Constants.LAST_CHANCE);
                }
                if (gameTime == 5)
                {
                    switch (deviceType)
                    {
                        // On PRINT the bet button already zeroed inPlay and cleared the grid, so
                        // what remains here are stakes placed since the last press. They go back
                        // to the balance: balance 200 with 30 in play becomes 230.
                        case GameDeviceType.PRINT:
                            balance += inPlay;
                            seatBetDict.Clear();
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                            Clear(true);
                            break;
                        default:
                            break;
                    }
                }
                // The state changes on every tick at or below five. DisableUI and the
                // announcements run only on the tick that lands exactly on five.
                if (gameTime <= 5)
                {
                    gameState = GameState.STOP_BETTING;

                    if (gameTime == 5)
                    {
                        DisableUI();
                        AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET);
                        UpdateStatusMsg(Constants.NO_MORE_PLAY);

                    }
                }

                if (gameTime == 3 && deviceType == GameDeviceType.NORMAL)
                {
                    if (betSaved)
                    {
                        UpdateStatusMsg(Constants.BET_ACCEPTED);
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
                    }
                }

                if (gameTime <= 0)
                {
                    gameState = GameState.STOP_COUNTDOWN;
                }
            }
        }
        /// <summary>
        /// Subtracts and clamps at zero, so overshooting stops at 0: gameTime 1 minus 3 gives 0,
        /// not -2. hide skips the timer redraw.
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
                    UpdateTimer(gameTime);
                }
            }
        }
        /// <summary>
        /// Writes a seat's stake into its UISetup. Three-digit seats are found inside the panel
        /// given by their first digit ("472" uses tab 4, then "InnerFrame/472"). Shorter names are
        /// looked up globally, which works because singles are named "0" to "9" and doubles "00" to
        /// "99".
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            int len = seatNo.Length;
            // Any visible win amount is hidden as soon as stakes change.
            winTxt.text = string.Empty;
            EnableWinLabel(false);
            if (len == 3)
            {
                int firstNumber = Convert.ToInt32(seatNo.Substring(0, 1));
                tripleNumberPanelSwitch tripleNPS = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                GameObject panelTab = tripleNPS.GetTabById(firstNumber);
                UISetup seat = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
                seat.valueUpdates(chip);
            }
            else
            {
                if (GameObject.Find(seatNo).GetComponent<UISetup>())
                {
                    var seat = GameObject.Find(seatNo).GetComponent<UISetup>();
                    seat.valueUpdates(chip);
                }
            }
        }
        /// <summary>
        /// Starts the visual reveal: the digits of a three-digit lucky number go to the outer, mid
        /// and inner wheels. The result text appears after 8 seconds through Res, and the highlight
        /// sequence starts after 5 seconds through Highlight.
        /// </summary>
        public void StartWheelRotation(string luckyNo, float totalWon, float single, float doubleW, float triple)
        {
            wheel.GetComponent<Wheel>().CancelTweens();
            string luckyNoDisplayValue;
            luckyNoDisplayValue = luckyNo.Substring(0, 1);
            int outer = int.Parse(luckyNoDisplayValue.ToString());
            luckyNoDisplayValue = luckyNo.Substring(1, 1);
            int mid = int.Parse(luckyNoDisplayValue.ToString());
            luckyNoDisplayValue = luckyNo.Substring(2, 1);
            int inner = int.Parse(luckyNoDisplayValue.ToString());
            AudioManager.Instance.wheelSpinSound.Play();
            Result.text = string.Empty;
            spinScriptCS.temp = outer;
            spinScriptCS2.temp = mid;
            spinScriptCS3.temp = inner;
            ShowResultTxt(luckyNo, totalWon);
            spinScriptCS.startRotation(outer.ToString(), 1);
            spinScriptCS2.startRotation(mid.ToString(), 2);
            spinScriptCS3.startRotation(inner.ToString(), 3);
            // With the player's bonus flag set, the centre runs the 2x animation; otherwise it is
            // returned to idle.
            if (GameController.Instance.playerBonus)
            {
                wheel.GetComponent<Wheel>().StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
            }
            StartCoroutine(Highlight(outer.ToString(), mid.ToString(), inner.ToString(), totalWon, single, doubleW, triple));
        }
        /// <summary>
        /// Fills six columns of the score card. Key k writes the full number to slot k, its last
        /// two digits to slot k+6 and its last digit to slot k+12: "472" at key 0 gives "472", "72"
        /// and "2". Keys of 6 and above are not shown.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> de in spinHistoryDict)
            {
                if (de.Key < 6)
                {
                    var lnn = de.Value.luckyNo;
                    string second2Digits = lnn.Substring(1, 2);
                    string third1Digit = lnn.Substring(2, 1);
                    var drawTime = de.Value.drawTime;
                    scoreCard.UpdateGamePlayHistory(de.Key, lnn, drawTime);
                    scoreCard.UpdateGamePlayHistory(de.Key + 6, second2Digits, string.Empty);
                    scoreCard.UpdateGamePlayHistory(de.Key + 12, third1Digit, string.Empty);
                }
            }
        }
        #endregion Other

        #region SendRequest
        /// <summary>
        /// Asks for the remaining seconds; the reply comes back through UpdateCurrentTimeResponse.
        /// </summary>
        public void SendCurrentTimeRequest()
        {
            SFSObject data = new SFSObject();
            data.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", data);
        }
        /// <summary>
        /// Packs every stake as a "seat"/"bet" pair together with the spin id, which must parse as
        /// a long.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray betArr = new SFSArray();
            foreach (KeyValuePair<string, int> dic in seatBetDict)
            {
                ISFSObject obj = new SFSObject();
                obj.PutText("seat", dic.Key);
                obj.PutInt("bet", dic.Value);
                betArr.AddSFSObject(obj);
            }

            ISFSObject objWithArray = new SFSObject();
            objWithArray.PutSFSArray("bets", betArr);
            objWithArray.PutUtfString("cmd", "bet");
            objWithArray.PutLong("game_id", long.Parse(GameController.Instance.spinID));

            switch (deviceType)
            {
                // On PRINT, nothing is sent when the grid is empty. Otherwise the stakes are
                // copied into previousBet for repeat, and the request is sent as PRINTER_BET.
                case GameDeviceType.PRINT:
                    if (seatBetDict.Count > 0)
                    {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        EnablePlayButton(ButtonType.BET, false);
                        previousBet.Clear();
                        foreach (KeyValuePair<string, int> d in seatBetDict)
                        {
                            previousBet.Add(d.Key, d.Value);
                        }
                        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", objWithArray);
                    }
                    break;
                // NORMAL always sends, even an empty array, so the server learns of every round.
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", objWithArray);
                    break;
            }
        }
        /// <summary>
        /// Puts curChip on ten seats along a row or column. Rows use name*10 + index: section 2 row
        /// "3" gives 30 to 39. Columns use index*10 + name: 03, 13 and so on to 93. Section 3 adds
        /// tab*100 and three digits, so tab 4 row "3" gives 430 to 439. Validation runs first, so a
        /// thrown limit or balance error changes nothing.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                try
                {
                    int totalDeductedChips = 0;
                    ISFSArray sfsArray = new SFSArray();
                    int finalBet = this.curChip;
                    string normalSeat = null;
                    ValidateMultiBet(section, row, tab, name);
                    for (int index = 0; index < 10; index++)
                    {
                        normalSeat = null;
                        if (row)
                        {
                            if (section == 2)
                            {
                                normalSeat = (index + Convert.ToInt32(name) * 10).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int calc = tab == 0 ? 0 : tab * 100;
                                normalSeat = (calc + (index + Convert.ToInt32(name) * 10)).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2)
                            {
                                normalSeat = ((index * 10) + Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int calc = tab == 0 ? 0 : tab * 100;
                                normalSeat = (calc + (index * 10) + Convert.ToInt32(name)).ToString("D3");
                            }
                        }
                        finalBet = this.curChip;

                        // Adds to an existing stake instead of replacing it: 20 on a seat plus a
                        // 10 chip gives 30.
                        if (seatBetDict.ContainsKey(normalSeat))
                        {
                            finalBet += seatBetDict[normalSeat];
                        }
                        UpdateChipsOnSeat(normalSeat, finalBet);
                        seatBetDict[normalSeat] = finalBet;

                        totalDeductedChips += this.curChip;
                    }
                    // The total taken is always 10 * curChip, because every seat in the line
                    // receives one chip.
                    balance -= totalDeductedChips;
                    inPlay += totalDeductedChips;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    GroupBtnScript.RefreshInfoUI();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            // Adds one curChip to a seat. ValidateSingleBet runs before any state changes, so a
            // rejected bet leaves the balance, inPlay and the grid untouched.
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                try
                {
                    int finalBet = this.curChip;
                    ValidateSingleBet(finalBet, seat);
                    inPlay += finalBet;
                    balance -= finalBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    int currBetInSec = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        currBetInSec = seatBetDict[seat];
                    }
                    currBetInSec += finalBet;
                    seatBetDict[seat] = currBetInSec;
                    UpdateChipsOnSeat(seat, currBetInSec);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Sets the seat to an absolute amount. The seat's old stake is refunded before the new one
        /// is charged, so only the difference is validated.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            // Example: a seat holding 20 set to 50 checks 30 against the balance and 50 against
            // the seat limit. It then refunds 20 and charges 50, so the balance falls by 30 and
            // inPlay rises by 30.
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                try
                {
                    int finalBet = currentBet;
                    ValidateSingleBet(finalBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        inPlay -= seatBetDict[seat];
                        balance += seatBetDict[seat];
                    }
                    inPlay += finalBet;
                    balance -= finalBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    seatBetDict[seat] = finalBet;
                    UpdateChipsOnSeat(seat, finalBet);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        public void SendClearRequest(bool betClr = false)
        {
            // Only while betting is open; at other times stakes and grid stay as they are.
            if (gameState == GameState.COUNTDOWN)
            {
                switch (deviceType)
                {
                    case GameDeviceType.PRINT:
                        // true is passed by BetBtnPressed after the stakes went out as a ticket,
                        // so inPlay is zeroed without a refund. false returns the stakes to the
                        // balance.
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
                    case GameDeviceType.NORMAL:
                        balance += inPlay;
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        break;
                }

                // The grid and dictionary are emptied in every case after the money moves.
                Clear();

                // A previous round's stakes make repeat available; on PRINT, repeat is shown in
                // place of double.
                if (previousBet.Count > 0)
                {
                    EnablePlayButton(ButtonType.REPEAT, true);
                    SwitchDoubleBtn(false);
                }
            }
        }
        /// <summary>
        /// Undoes one chip amount on a seat locally: the amount goes back to the balance and out of
        /// inPlay. When lastBet is positive the seat must already be in seatBetDict; seat 30 with
        /// lastBet 10 is left at 20.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject obj = new SFSObject();
            obj.PutText("seatno", seat);
            obj.PutInt("lastbet", lastBet);
            obj.PutUtfString("cmd", "clrsb");
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                int finalBet = seatBetDict[seat];
                finalBet -= lastBet;
                seatBetDict[seat] = finalBet;
                OnUndo(seat, finalBet);
            }
        }
        /// <summary>
        /// Doubles stakes seat by seat, in dictionary order, while the running total of current
        /// stakes stays within the balance. With balance 50 and three seats of 20, the totals are
        /// 20, 40 and 60, so the first two double. A seat whose doubled stake passes its limit is
        /// skipped.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                try
                {
                    ValidateDoubleBet();
                    SFSObject data = new SFSObject();
                    data.PutUtfString("cmd", "double");

                    // Calculate total chips required for doubling all bets
                    int chipsRequired = 0;
                    List<string> betList = new List<string>();
                    foreach (KeyValuePair<string, int> curBet in seatBetDict)
                    {
                        chipsRequired += curBet.Value;
                        if (chipsRequired <= balance)
                        { // Multiple bet logic
                            betList.Add(curBet.Key);
                        }
                    }
                    Debug.Log("chipsRequired after: " + chipsRequired);
                    int totalDeductedChips = 0;
                    bool validationFailed = false;
                    foreach (var seat in betList)
                    {
                        bool isFailed = false;
                        int prevChip = 0;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            prevChip = seatBetDict[seat];
                        }
                        int doubledChips = prevChip * 2;
                        Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
                        switch (seat.Length)
                        {
                            case 1:
                                if (doubledChips > GameController.Instance.singleBetLimit)
                                {
                                    isFailed = true;
                                }
                                break;
                            case 2:
                                if (doubledChips > GameController.Instance.doubleBetLimit)
                                {
                                    isFailed = true;
                                }
                                break;
                            case 3:
                                if (doubledChips > GameController.Instance.tripleBetLimit)
                                {
                                    isFailed = true;
                                }
                                break;
                        }
                        if (!isFailed)
                        {
                            UpdateChipsOnSeat(seat, doubledChips);
                            seatBetDict[seat] = doubledChips;
                            // Doubling costs the previous stake once more: a seat at 20 becomes 40
                            // and takes 20 from the balance.
                            totalDeductedChips += prevChip;
                        }
                        else
                        {
                            validationFailed = isFailed;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    // The short-balance message also shows when only some seats were doubled; both
                    // messages can appear, with the limit message written last.
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (validationFailed)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= totalDeductedChips;
                    inPlay += totalDeductedChips;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Replaces this section's random stakes. When new bets exist, the seats that held stakes
        /// are cleared. The previous section total goes back to the balance, then each new bet
        /// within its seat's limit is stored and charged. Bets over the limit are dropped and
        /// reported.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                if (betArray.Count > 0)
                {
                    foreach (var tt in prevBetSeatList)
                    {
                        seatBetDict.Remove(tt);
                        UpdateChipsOnSeat(tt, 0);
                    }
                }
                ISFSObject objWithArray = new SFSObject();
                objWithArray.PutSFSArray("bets", betArray);
                objWithArray.PutInt("section", section);
                objWithArray.PutInt("tab_index", tripleBetTabIndex);
                objWithArray.PutUtfString("cmd", "randomBet");
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int totalDeductedChips = 0;
                bool validationFailed = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject bet in betArray)
                    {
                        bool validationFailure = false;
                        int chip = bet.GetInt("bet");
                        string seatNo = bet.GetText("seat");
                        switch (seatNo.Length)
                        {
                            case 1:
                                if (chip > GameController.Instance.singleBetLimit)
                                {
                                    validationFailure = true;
                                }
                                break;
                            case 2:
                                if (chip > GameController.Instance.doubleBetLimit)
                                {
                                    validationFailure = true;
                                }
                                break;
                            case 3:
                                if (chip > GameController.Instance.tripleBetLimit)
                                {
                                    validationFailure = true;
                                }
                                break;
                        }
                        if (!validationFailure)
                        {
                            seatBetDict[seatNo] = chip;
                            UpdateChipsOnSeat(seatNo, chip);
                            totalDeductedChips += chip;
                        }
                        else
                        {
                            validationFailed = validationFailure;
                        }
                    }
                }
                balance -= totalDeductedChips;
                inPlay += totalDeductedChips;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                if (validationFailed)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Replaces the grid with last round's stakes. All current stakes are refunded and cleared,
        /// then every previousBet entry is placed and charged. With 30 on the table and 50
        /// remembered, the balance gains 30 and loses 50. Repeat is then disabled until another
        /// submit or round end.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            { // While the game is on betting state -- Disable while spinning
                try
                {
                    // Checks the remembered total against the balance before the refund, so
                    // balance 10, on table 30 and remembered 35 is refused.
                    ValidateRebet();

                    // Calculate total chips required for all bets on the screen
                    int totalBet = 0;
                    int prevTotal = 0;
                    List<string> tempList = new List<string>();
                    List<string> tempPrevList = new List<string>();
                    foreach (KeyValuePair<string, int> curBet in seatBetDict)
                    {
                        totalBet += curBet.Value;
                        tempList.Add(curBet.Key);
                    }
                    foreach (var tt in tempList)
                    {
                        seatBetDict[tt] = 0;
                        UpdateChipsOnSeat(tt, 0);
                    }
                    balance += totalBet;
                    inPlay -= totalBet;
                    seatBetDict.Clear();
                    // Calculate total chips required for rebet
                    foreach (KeyValuePair<string, int> prevBet in previousBet)
                    {
                        int finalBet = prevBet.Value;
                        string seat = prevBet.Key;
                        UpdateChipsOnSeat(seat, finalBet);
                        seatBetDict[seat] = finalBet;
                        prevTotal += finalBet;
                    }
                    balance -= prevTotal;
                    inPlay += prevTotal;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Takes the listed chip amounts off their seats and refunds their sum. Seats reduced to
        /// zero stay in the dictionary, so clear and double are disabled only when no seat key
        /// remains.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject objWithArray = new SFSObject();
            int finalBet = 0;
            objWithArray.PutSFSArray("undobets", betArray);
            objWithArray.PutUtfString("cmd", "clrmb");


            int deductedChips = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject betObj in betArray)
                {
                    int chip = betObj.GetInt("bet");
                    string seatNo = betObj.GetText("seat");
                    deductedChips += chip;

                    finalBet = seatBetDict[seatNo];
                    finalBet -= chip;
                    seatBetDict[seatNo] = finalBet;
                    OnUndo(seatNo, finalBet);
                }
            }
            balance += deductedChips;
            inPlay -= deductedChips;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            GroupBtnScript.RefreshInfoUI();

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }
        #endregion
        #region ValidationMethods
        /// <summary>
        /// Throws only when not even the first seat's stake fits in the balance, including an empty
        /// grid. Partial doubling is left to SendDoubleRequest.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int totalSelectedChips = 0;

            List<string> betList = new List<string>();
            foreach (KeyValuePair<string, int> curBet in seatBetDict)
            {
                totalSelectedChips += curBet.Value;
                if (totalSelectedChips <= balance)
                { // Multiple bet logic
                    betList.Add(curBet.Key);
                }
            }
            if (betList.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        /// <summary>
        /// Requires 10 * curChip within the balance, then checks each of the ten seats, using
        /// SendBetArrayRequest's seat formulas, against its type limit with one chip added. The
        /// first failing seat throws.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int chipsForClicks = curChip * 10; // For 10 values
            //Validate first bet if balance is not enough
            if (chipsForClicks > balance)
            {
                throw new NotEnoughCoinsException();
            }
            string normalSeat = null;
            for (int index = 0; index < 10; index++)
            {
                int finalBet = this.curChip;
                normalSeat = null;
                if (row)
                {
                    if (section == 2)
                    {
                        normalSeat = (index + Convert.ToInt32(name) * 10).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int calc = tab == 0 ? 0 : tab * 100;
                        normalSeat = (calc + (index + Convert.ToInt32(name) * 10)).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {
                        normalSeat = ((index * 10) + Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int calc = tab == 0 ? 0 : tab * 100;
                        normalSeat = (calc + ((index * 10) + Convert.ToInt32(name))).ToString("D3");
                    }
                }

                // Validate Current Bet
                try
                {
                    ValidateSingleBet(finalBet, normalSeat, false);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        /// <summary>
        /// Rehearses GenRandomBet. It adds up the stakes already in the section, which would be
        /// refunded, and draws its own random seats, but only the count matters: it throws when not
        /// even one curChip fits in balance plus those stakes.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> seatList = null;
            List<string> selected = new List<string>();
            int startRange = 0;
            int rangeIndexValue = 0;
            if (section == 1)
            {
                startRange = 0;
                rangeIndexValue = GameController.Instance.section1Slots.Count;
                seatList = new List<string>(GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                startRange = 0;
                rangeIndexValue = GameController.Instance.section2Slots.Count;
                seatList = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                // Triple random bets use only the current panel's hundred entries of
                // section3Slots, e.g. indexes 400 to 499 for tab 4.
                startRange = tripleBetTabIndex * 100;
                rangeIndexValue = (tripleBetTabIndex + 1) * 100;
                seatList = new List<string>();
                for (int i = startRange; i < rangeIndexValue; i++)
                {
                    seatList.Add(GameController.Instance.section3Slots[i].ToString());
                }
            }
            else if (section == 4)
            {
                startRange = 0;
                rangeIndexValue = GameController.Instance.section4Slots.Count;
                seatList = new List<string>(GameController.Instance.section4Slots);
            }
            int prevBets = 0;
            foreach (var str in seatList)
            {
                if (seatBetDict.ContainsKey(str))
                {
                    prevBets += seatBetDict[str];
                }
            }
            // Removing each drawn seat makes the draw without repeats, so randBetChip must not
            // exceed the number of seats in the section.
            for (int index = 0; index < randBetChip; index++)
            {
                int rand = UnityEngine.Random.Range(0, seatList.Count);
                string ticketLine = seatList[rand];
                selected.Add(ticketLine);
                seatList.Remove(ticketLine);
            }
            int totalDeductedChips = 0;
            int totalValidBets = 0;
            ISFSArray betArray = new SFSArray();
            foreach (var randomBet in selected)
            {
                totalDeductedChips += curChip;
                if (totalDeductedChips <= (balance + prevBets))
                { // Less than balance
                    totalValidBets += 1;
                }
            }
            if (totalValidBets <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        /// <summary>
        /// Refuses a repeat whose remembered total exceeds the current balance; stakes on the table
        /// are not counted towards what is available.
        /// </summary>
        public void ValidateRebet()
        {
            int prevTotal = 0;
            foreach (KeyValuePair<string, int> prevBet in seatBetDict)
            {
                prevTotal += prevBet.Value;
            }
            int totalBet = 0;
            foreach (KeyValuePair<string, int> curBet in previousBet)
            {
                totalBet += curBet.Value;
            }
            if (totalBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }
        /// <summary>
        /// Checks the new chips against the balance, then the seat's total after the bet against
        /// its type limit. A seat "47" holding 90, plus 20 with a double limit of 100, gives 110
        /// and throws MaxLimitReachedException. Names of other lengths have no limit check.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int finalBet = bet;
            if (finalBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (seatBetDict.ContainsKey(seat))
            {
                finalBet += seatBetDict[seat];
            }
            switch (seat.Length)
            {
                case 1:
                    if (finalBet > GameController.Instance.singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 2:
                    if (finalBet > GameController.Instance.doubleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 3:
                    if (finalBet > GameController.Instance.tripleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
            }
        }
        /// <summary>
        /// Requires 5 * curChip within the balance. It then checks the single seats "0" to "9"
        /// against the single limit with one chip added; both name branches build the same ten
        /// seats.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int chipsForClicks = curChip * 5; // For 5 values
            //Validate first bet if balance is not enough
            if (chipsForClicks > balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> seats = new List<string>();
            seats.Clear();
            for (int index = 0; index < 10; index++)
            {
                string seat = null;
                if (name == "E")
                {
                    seat = (index).ToString();
                    seats.Add(seat);
                }
                else
                {
                    seat = (index).ToString();
                    seats.Add(seat);
                }
            }
            foreach (var seatNo in seats)
            {
                int finalBet = this.curChip;
                // Validate Current Bet
                try
                {
                    ValidateSingleBet(finalBet, seatNo, false);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        #endregion Validation
        #region FunctionsForGame
        /// <summary>
        /// Creates the hidden overlays: one for general bet info, win markers for the single,
        /// double and triple seats, and play totals. They are parented to the overlay layer at unit
        /// scale and destroyed in OnDestroy. The two total overlays are static, so the last Game
        /// built owns them.
        /// </summary>
        public void InitSlotInfo()
        {
            betSlotInfoUI = Instantiate(betSlotInfoPrefab);
            betSlotInfoUI.SetActive(false);
            betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winSingleBetSlotInfoUI.SetActive(false);
            winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winDoubleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            winTripleBetSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            winTripleBetSlotInfoRUI.SetActive(false);
            winTripleBetSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            winTripleBetSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
            totalPlayInfoUI.SetActive(false);
            totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            betSlotInfoRUI.SetActive(false);
            betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
            totalPlayInfoRUI.SetActive(false);
            totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
        /// <summary>
        /// Writes the next-spin label as the server's string, unchanged.
        /// </summary>
        public void UpdateNextSpinTxt(string data)
        {
            nextSpin.text = data;
        }

        /// <summary>
        /// Number of random seats per button, by button position. The right set ends at 100 where
        /// the left ends at 75, which is why sprite index 7 exists.
        /// </summary>
        int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
        int[] sec3RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 100 };

        /// <summary>
        /// The loop copies chip and button into locals before the closure. A C# for-loop variable
        /// is shared across iterations, so capturing index directly would make every button use its
        /// final value.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            // Add UI click events
            for (int index = 0; index < (randButtons.Length); index++)
            {
                int randomChip = secRandBetChips[index];
                Button randButton = randButtons[index];
                randButtons[index].onClick.AddListener(delegate
                {
                    RandBet(section, randomChip, randButton);
                });
            }
        }
        /// <summary>
        /// FULL and PARTIAL reset the section's button sprites and light the pressed one, found by
        /// chip count (75 uses sprite 6, 100 uses sprite 7). PARTIAL and NONE also show the
        /// not-enough-points message.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
            RandomBet randBet = GenRandomBet(section, randomChip, OnError);
            bool showWarningMsg = false;
            bool betPartiallyCompleted = false;
            switch (randBet)
            {
                case RandomBet.FULL:
                    showWarningMsg = true;
                    break;
                case RandomBet.PARTIAL:
                    showWarningMsg = true;
                    betPartiallyCompleted = true;
                    break;
                case RandomBet.NONE:
                    showWarningMsg = false;
                    break;
            }
            if (showWarningMsg)
            {
                if (section == 2)
                {
                    OnClearLeftRandom();
                }
                else    // section == 3
                {
                    OnClearRightRandom();
                }

                switch (randomChip)
                {
                    case 5: button.GetComponent<Image>().sprite = randSpritesEnabled[0]; break;
                    case 10: button.GetComponent<Image>().sprite = randSpritesEnabled[1]; break;
                    case 15: button.GetComponent<Image>().sprite = randSpritesEnabled[2]; break;
                    case 20: button.GetComponent<Image>().sprite = randSpritesEnabled[3]; break;
                    case 25: button.GetComponent<Image>().sprite = randSpritesEnabled[4]; break;
                    case 50: button.GetComponent<Image>().sprite = randSpritesEnabled[5]; break;
                    case 75: button.GetComponent<Image>().sprite = randSpritesEnabled[6]; break;
                    case 100: button.GetComponent<Image>().sprite = randSpritesEnabled[7]; break;
                }
            }
            if (!showWarningMsg || betPartiallyCompleted)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
        }
        //Method used to generate random bets
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int totalDeductedChips = 0;
            ISFSArray betArray = new SFSArray();
            int prevBets = 0;
            try
            {
                ValidateRandBet(section, chip);
                List<string> seatList = null;
                List<string> selected = new List<string>();
                List<string> prevSeatList = new List<string>();

                int startRange = 0;
                int rangeIndexValue = 0;
                if (section == 1)
                {
                    startRange = 0;
                    rangeIndexValue = GameController.Instance.section1Slots.Count;
                    seatList = new List<string>(GameController.Instance.section1Slots);
                }
                else if (section == 2)
                {
                    startRange = 0;
                    rangeIndexValue = GameController.Instance.section2Slots.Count;
                    seatList = new List<string>(GameController.Instance.section2Slots);
                }
                else if (section == 3)
                {
                    startRange = tripleBetTabIndex * 100;
                    rangeIndexValue = (tripleBetTabIndex + 1) * 100;
                    seatList = new List<string>();
                    for (int i = startRange; i < rangeIndexValue; i++)
                    {
                        seatList.Add(GameController.Instance.section3Slots[i].ToString());
                    }
                }
                else if (section == 4)
                {
                    startRange = 0;
                    rangeIndexValue = GameController.Instance.section4Slots.Count;
                    seatList = new List<string>(GameController.Instance.section4Slots);
                }
                foreach (var str in seatList)
                {
                    if (seatBetDict.ContainsKey(str))
                    {
                        prevBets += seatBetDict[str];
                        prevSeatList.Add(str);
                    }
                }
                for (int index = 0; index < chip; index++)
                {
                    int rand = UnityEngine.Random.Range(0, seatList.Count);
                    string ticketLine = seatList[rand];
                    selected.Add(ticketLine);
                    seatList.Remove(ticketLine);
                }

                foreach (var randomBet in selected)
                {
                    totalDeductedChips += curChip;
                    if (totalDeductedChips <= (balance + prevBets))
                    { // Less than balance
                        SFSObject obj = new SFSObject();
                        obj.PutText("seat", randomBet);
                        obj.PutInt("bet", curChip);
                        betArray.AddSFSObject(obj);
                    }
                }
                // Sent even when no bet fitted; SendRandomBetRequest then skips the seat clearing
                // but still refunds the section.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBets, prevSeatList, totalDeductedChips, prevBets);
            }
            catch (Exception e)
            {
                // A validation failure leaves betArray empty, so the method still returns NONE
                // after the error is shown.
                onError(e);
            }

            if (betArray.Count == chip)
            {
                return RandomBet.FULL;
            }
            else
            {
                if (betArray.Count > 0)
                {
                    return RandomBet.PARTIAL;
                }
                else
                {
                    return RandomBet.NONE;
                }
            }
        }
        /// <summary>
        /// Clears a seat's selection state. A seat found by name clears itself. The other branch
        /// maps "50" and "100" to "900" to positions 0 to 9 of betButtons, and any other name lands
        /// on position 0.
        /// </summary>
        private void revertUISelectionSystem(string seatNo)
        {
            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                var seat = GameObject.Find(seatNo).GetComponent<UISetup>();
                seat.clear();
            }
            else
            {
                int indx = 0;
                if (seatNo == "50")
                    indx = 0;
                else if (seatNo == "100")
                    indx = 1;
                else if (seatNo == "200")
                    indx = 2;
                else if (seatNo == "300")
                    indx = 3;
                else if (seatNo == "400")
                    indx = 4;
                else if (seatNo == "500")
                    indx = 5;
                else if (seatNo == "600")
                    indx = 6;
                else if (seatNo == "700")
                    indx = 7;
                else if (seatNo == "800")
                    indx = 8;
                else if (seatNo == "900")
                    indx = 9;

                UISetup UISetupObj = betButtons[indx];
                UISetupObj.clear();
            }
        }
        /// <summary>
        /// Only MaxLimitReachedException gets the limit message. Every other exception, including
        /// unexpected ones, is shown as not enough points in both the status line and the alert.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }
        #endregion FunctionsForGame

        #region InitUI
        /// <summary>
        /// Restores each left button's disabled sprite by position.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int index = 0;
            foreach (var button in secLeftRandom)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled[index];
                index++;
            }
        }
        /// <summary>
        /// The seventh right button (index 6) is the 100-seat button, so it takes disabled sprite
        /// 7, matching RandBet's enabled sprite 7 for 100.
        /// </summary>
        public void OnClearRightRandom()
        {
            int index = 0;
            foreach (var button in secRightRandom)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled[index];
                if (index == 6)
                {
                    button.GetComponent<Image>().sprite = randSpritesDisabled[7];
                }
                index++;
            }
        }
        /// <summary>
        /// Rebuilds the ten single seats "0" to "9": even seats red with redBtn set, odd seats
        /// green. Destroy removes the old children only at the end of the frame, so name lookups in
        /// the same frame can still find them.
        /// </summary>
        public void InitSingleBetContainer()
        {
            int slotCount = 10;
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }
            for (int index = 0; index < slotCount; index++)
            {
                var singleBetSlot = Instantiate(singleBetSlotPrefab);

                GridLayoutGroup grid = singleBetContainer.GetComponent<GridLayoutGroup>();

                singleBetSlot.transform.SetParent(singleBetContainer.transform);
                singleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                if (index % 2 == 0)
                {
                    singleBetSlot.GetComponent<UISetup>().redBtn = true;
                    singleBetSlot.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    singleBetSlot.GetComponent<Image>().sprite = greenImg;
                }
                singleBetSlot.GetComponent<UISetup>().DisableInputField();
                singleBetSlot.transform.GetChild(0).GetComponent<Text>().text = index.ToString();
                singleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = true;
                singleBetSlot.name = index.ToString();
            }
        }
        // Init UI for row
        public void InitDoubleBetContainer()
        {
            int slotCount = 100;
            foreach (Transform child in doubleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }
            string rowColor = string.Empty;
            for (int index = 0; index < slotCount; index++)
            {
                if (index % 10 == 0)
                {
                    rowColor = rowColor == string.Empty ? "red" : string.Empty;
                }
                var doubleBetSlot = Instantiate(doubleBetSlotPrefab);

                doubleBetSlot.transform.SetParent(doubleBetContainer.transform);
                doubleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                if (rowColor == string.Empty)
                {
                    if (index % 2 == 0)
                    {
                        doubleBetSlot.GetComponent<UISetup>().redBtn = true;
                        doubleBetSlot.GetComponent<Image>().sprite = redImg;
                    }
                    else
                    {
                        doubleBetSlot.GetComponent<Image>().sprite = greenImg;
                    }
                }
                else
                {
                    if (index % 2 == 0)
                    {
                        doubleBetSlot.GetComponent<Image>().sprite = greenImg;
                    }
                    else
                    {
                        doubleBetSlot.GetComponent<UISetup>().redBtn = true;
                        doubleBetSlot.GetComponent<Image>().sprite = redImg;
                    }
                }
                doubleBetSlot.GetComponent<UISetup>().DisableInputField();
                doubleBetSlot.transform.GetChild(0).GetComponent<Text>().text = index.ToString();
                doubleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = true;
                doubleBetSlot.name = index.ToString("D2");
            }
        }
        /// <summary>
        /// Fills the ten panels "000Pan", "100Pan" to "900Pan", each in its InnerFrame, with 100
        /// seats in the same checkerboard as the double grid. Labels show 0 to 99 within the panel.
        /// </summary>
        public void InitTripleBetContainer()
        {
            for (int idx = 0; idx < 10; idx++)
            {
                string divider = idx == 0 ? "000" : ((idx) * 100).ToString();
                var canvas = tripleBetContainer.transform.Find(divider + "Pan/InnerFrame").gameObject;
                int slotCount = 100;
                foreach (Transform child in canvas.transform)
                {
                    Destroy(child.gameObject);
                }
                string rowColor = string.Empty;
                for (int index = 0; index < slotCount; index++)
                {
                    if (index % 10 == 0)
                    {
                        rowColor = rowColor == string.Empty ? "red" : string.Empty;
                    }
                    var tripleBetSlot = Instantiate(tripleBetSlotPrefab);

                    tripleBetSlot.transform.SetParent(canvas.transform);
                    tripleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    if (rowColor == string.Empty)
                    {
                        if (index % 2 == 0)
                        {
                            tripleBetSlot.GetComponent<UISetup>().redBtn = true;
                            tripleBetSlot.GetComponent<Image>().sprite = redImg;
                        }
                        else
                        {
                            tripleBetSlot.GetComponent<Image>().sprite = greenImg;
                        }
                    }
                    else
                    {
                        if (index % 2 == 0)
                        {
                            tripleBetSlot.GetComponent<Image>().sprite = greenImg;
                        }
                        else
                        {
                            tripleBetSlot.GetComponent<UISetup>().redBtn = true;
                            tripleBetSlot.GetComponent<Image>().sprite = redImg;
                        }
                    }
                    tripleBetSlot.GetComponent<UISetup>().DisableInputField();
                    tripleBetSlot.transform.GetChild(0).GetComponent<Text>().text = index.ToString();
                    tripleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = true;
                    // Each panel names its hundred seats by full number, e.g. "400".."499" in panel 4.
                    tripleBetSlot.name = (idx * 100 + index).ToString("D3");
                }
            }
        }
        /// <summary>
        /// Three-digit seats are found in the panel given by their first digit, through the triple
        /// container's panel switch. Shorter names use a global name lookup.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            if (seatNo.Length == 3)
            {
                string divider = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100);
                int firstNumber = Convert.ToInt32(seatNo.Substring(0, 1));
                tripleNumberPanelSwitch tripleNPS = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
                GameObject panelTab = tripleNPS.GetTabById(firstNumber);
                GameObject seatObj = panelTab.transform.Find("InnerFrame/" + seatNo).gameObject;
                return seatObj;
            }
            return GameObject.Find(seatNo);
        }
        #endregion InitUI
        #region HighlightWonNumber
        /// <summary>
        /// Marks the winning seats of a three-digit number: the double seat is its last two digits
        /// and the single seat its last digit ("472" gives "72" and "2"). Seats that won chips get
        /// the "my number" sprite, a win overlay and particles; others get the plain won sprite.
        /// Three seconds later betting reopens.
        /// </summary>
        public void HighlightWonNumber(string number, float totalWin, float s, float d, float t)
        {
            singleBetWinChips = 0;
            doubleBetWinChips = 0;
            tripleBetWinChips = 0;
            totalBetWinChips = 0;

            string full3 = number;
            string first2 = number.Substring(1, 2);
            string second1 = number.Substring(2, 1);

            GameObject doubleObj = doubleBetContainer.transform.Find(first2).gameObject;
            GameObject singleObj = singleBetContainer.transform.Find(second1).gameObject;
            GameController gameController = GameController.Instance;

            singleBetWinChips = s;
            doubleBetWinChips = d;
            tripleBetWinChips = t;
            totalBetWinChips = totalWin;

            Vector3 infoPositionOffset = new Vector3(0.5f, 0.7f, 0f);
            if (singleBetWinChips > 0)
            {
                string seat = singleObj.GetComponent<UISetup>().seat;
                // Shows the stake that produced the win: single wins divide by 9 and double wins
                // by 90, and further by the power multiplier when power mode is on. A single win
                // of 180 with multiplier 2 shows 10.
                float playFor = powerSpinMode ? (singleBetWinChips / powerSpinValue) / 9f : singleBetWinChips / 9f;
                singleObj.GetComponent<Image>().sprite = myNumberWonImg;
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    winSingleBetSlotInfoUI.SetActive(true);

                    winSingleBetSlotInfoUI.transform.position = singleObj.transform.position + infoPositionOffset;
                    winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                    winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(singleObj.transform, 1);
            }
            else
            {
                singleObj.GetComponent<Image>().sprite = wonImg;
            }
            if (doubleBetWinChips > 0)
            {
                string seat = doubleObj.GetComponent<UISetup>().seat;
                float playFor = powerSpinMode ? (doubleBetWinChips / powerSpinValue) / 90f : doubleBetWinChips / 90f;
                doubleObj.GetComponent<Image>().sprite = myNumberWonImg;
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    winDoubleBetSlotInfoUI.SetActive(true);
                    winDoubleBetSlotInfoUI.transform.position = doubleObj.transform.position + infoPositionOffset;
                    winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                    winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(doubleObj.transform, 2);
            }
            else
            {
                doubleObj.GetComponent<Image>().sprite = wonImg;
            }

            string divider = Convert.ToString(Math.Floor(Convert.ToInt32(full3) / 100f) * 100);
            int firstNumber = Convert.ToInt32(full3.Substring(0, 1));
            tripleNumberPanelSwitch tripleNPS = tripleBetContainer.GetComponent<tripleNumberPanelSwitch>();
            // The winning hundred's panel is switched into view; its seat is marked 0.5 seconds
            // later by the coroutine.
            tripleNPS.Switch(firstNumber);
            GameObject panelTab = tripleNPS.GetTabById(firstNumber);
            StartCoroutine(test(panelTab, number, tripleBetWinChips > 0));
            if (totalBetWinChips > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);
                // Wins under 900 play the win sound here; Highlight throws coins for 900 and
                // above.
                if (totalBetWinChips < 900)
                {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN);
                }
                balanceAnim.SetActive(true);

                // The dialog opens after a second, and its data is filled now from the same
                // multiplier test ShowWinDialog uses.
                Invoke("ShowWinDialog", 1f);
                if (powerSpinValue > 1)
                {
                    Windialog2X wd = windialog2X.GetComponent<Windialog2X>();
                    wd.SetWinData(totalBetWinChips, powerSpinValue);
                }
                else
                {
                    WinDialog wd = winDialog.GetComponent<WinDialog>();
                    wd.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), tripleBetWinChips.ToString());
                }
            }
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
            Invoke("EnableBettingState", 3f);
        }
        /// <summary>
        /// Marks the triple winner half a second after the panel switch. A winning seat gets its
        /// overlay texts and position set, with the overlay kept inactive, and the triple
        /// particles.
        /// </summary>
        private IEnumerator test(GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds(0.5f);
            GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
            GameController gameController = GameController.Instance;

            if (tripleBetWon)
            {
                string seat = seatObj.GetComponent<UISetup>().seat;
                seatObj.GetComponent<Image>().sprite = myNumberWonImg;
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    float playFor = powerSpinMode ? (tripleBetWinChips / powerSpinValue) / 9f : tripleBetWinChips / 9f;
                    winTripleBetSlotInfoRUI.SetActive(false);
                    winTripleBetSlotInfoRUI.transform.position = seatObj.transform.position + new Vector3(-0.5f, 0.7f, 0f);
                    winTripleBetSlotInfoRUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winTripleBetSlotInfoRUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                    winTripleBetSlotInfoRUI.transform.Find("WinTxt").GetComponent<Text>().text = tripleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(seatObj.transform, 3);
            }
            else
            {
                seatObj.GetComponent<Image>().sprite = wonImg;
            }
        }
        /// <summary>
        /// Opens the 2x dialog when the multiplier is above 1, otherwise the normal one, and closes
        /// it three seconds later.
        /// </summary>
        public void ShowWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(true);
            }
            else
            {
                winDialog.GetComponent<WinDialog>().EnableDialog(true);
            }
            Invoke("CloseWinDialog", 3);
        }
        /// <summary>
        /// Chooses the dialog to close by the multiplier at call time.
        /// </summary>
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
            else
            {
                winDialog.GetComponent<WinDialog>().EnableDialog(false);
            }
        }
        #endregion HighlightWonNumber
        #region UpdateUI
        public void UpdateResult(string data)
        {
            Result.text = data;
        }
        /// <summary>
        /// Enabling also swaps in the enabled sprite; disabling only sets interactable to false and
        /// leaves the sprite as it is.
        /// </summary>
        public void EnablePlayButton(ButtonType bttonType, bool enable)
        {
            switch (bttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                    {
                        clearBtn.GetComponent<Image>().sprite = btnEnabled;
                    }
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                    {
                        doubleUpBtn.GetComponent<Image>().sprite = btnEnabled;
                    }
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    if (enable)
                    {
                        infoBtn.GetComponent<Image>().sprite = btnEnabled;
                    }
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = btnEnabled;
                    }
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                    {
                        betBtn.GetComponent<Image>().sprite = btnEnabled;
                    }
                    betBtn.interactable = enable;
                    break;
            }
        }
        public void EnableInfoAnimation(bool enable)
        {
            if (enable)
            {
                // A cross-fade time of 0 switches states at once; infoAnimator is only set in
                // InitGame.
                infoAnimator.CrossFade("InfoBtnAnimation", 0);
            }
            else
            {
                infoAnimator.CrossFade("InfoIdleAnimation", 0);
            }
        }
        public void EnableWinLabel(bool enable)
        {
            winNameTxt.gameObject.SetActive(enable);
            winTxt.gameObject.SetActive(enable);
        }
        /// <summary>
        /// Inserted at index 0, so the shared game history is ordered newest first.
        /// </summary>
        private void UpdateGameHistory(string gameId, float winAmount, int inplay, string luckyNo)
        {
            int pSpin = powerSpinValue;
            GameHistory gameHistory = new GameHistory((float)inplay, (double)winAmount, gameId, pSpin, luckyNo);
            GameController.Instance.gameHistory.Insert(0, gameHistory);
        }
        /// <summary>
        /// Rebuilds the history keys from 0 in list order; ShowSpinHistory draws them when the spin
        /// ends.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> spinArray)
        {
            spinHistoryDict.Clear();
            int count = 0;
            foreach (SpinHistory tt in spinArray)
            {
                spinHistoryDict.Add(count, tt);
                count++;
            }
        }
        /// <summary>
        /// Blanks the win text, then writes the amount 11 seconds later.
        /// </summary>
        private IEnumerator updateWin(int win)
        {
            Debug.Log(win + " win");
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }
        /// <summary>
        /// Eighteen slots are the three rows of six that ShowSpinHistory fills.
        /// </summary>
        public void ClearHistory()
        {
            for (int index = 0; index < 18; index++)
            {
                scoreCard.UpdateGamePlayHistory(index, string.Empty, string.Empty);
            }
            GameController.Instance.gameHistory.Clear();
            spinHistoryDict.Clear();
        }
        public void UpdateInPlayChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }
        public void UpdatePlayForChips(string chips)
        {
            txtInPlay.text = chips;
        }
        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }
        public void GameHistoryItemClicked(string a)
        {
            infoPanel.GetComponent<InfoPanel>().GHClicked(a);
        }
        public void OnHistoryPressed(bool useDate = false)
        {
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(useDate);
        }
        #endregion UpdateUI
        #region ButtonPressed
        public void ClearBtnPressed()
        {
            DisableInputFields();
            SendClearRequest();
        }
        public void RepeatBtnPressed()
        {
            SendRebetRequest(OnError);
        }
        /// <summary>
        /// Order matters: the stakes are sent before SendClearRequest(true) empties seatBetDict and
        /// zeroes inPlay without a refund. In the reverse order an empty ticket would go out.
        /// </summary>
        public void BetBtnPressed()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }
        public void InfoBtnPressed()
        {
            UIManager.Instance.EnableInfoPanel(gameID, rules);
        }
        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }
        #endregion ButtonPressed
        #region PowerMode
        public void CancelTweens()
        {
            wheel.GetComponent<Wheel>().CancelTweens();
        }
        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<Wheel>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }
        /// <summary>
        /// Both arguments are ignored; the wheel resets its own power display.
        /// </summary>
        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<Wheel>().ShowPowerModeOnReset();
        }
        /// <summary>
        /// The wheel methods take the multiplier first and the mode second, the reverse of these
        /// wrappers.
        /// </summary>
        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<Wheel>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        }
        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<Wheel>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }
        #endregion Power Mode
        #region CommonFunctions
        /// <summary>
        /// Also mirrors the message to infoTextMsg when one is assigned, then restarts the blink
        /// animation.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            if (infoTextMsg)
            {
                infoTextMsg.text = msg;
            }
            Blink();
        }

        public void Blink()
        {
            blinkAnimator.gameObject.SetActive(true);
            blinkAnimator.Play("blinkanim");
        }
        private void hideMsg()
        {
            txtMsg.text = string.Empty;
            if (infoTextMsg)
            {
                infoTextMsg.text = string.Empty;
            }
        }
        /// <summary>
        /// Acts only on PRINT, where double and repeat share one place: true shows double, false
        /// shows repeat.
        /// </summary>
        public void SwitchDoubleBtn(bool switchs)
        {
            if (deviceType == GameDeviceType.PRINT)
            {
                if (switchs)
                {
                    doubleUpBtn.gameObject.SetActive(true);
                    rebetBtn.gameObject.SetActive(false);
                }
                else
                {
                    doubleUpBtn.gameObject.SetActive(false);
                    rebetBtn.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Removes the dialog and overlays created in InitGame and InitSlotInfo; they live under
        /// betSlotInfoLayer, not under this object.
        /// </summary>
        void OnDestroy()
        {
            Destroy(winDialog);

            Destroy(betSlotInfoUI);
            Destroy(winSingleBetSlotInfoUI);
            Destroy(winDoubleBetSlotInfoUI);
            Destroy(winTripleBetSlotInfoRUI);

            Destroy(totalPlayInfoUI);
            Destroy(betSlotInfoRUI);
            Destroy(totalPlayInfoRUI);
        }
        /// <summary>
        /// Checks once per frame until gameTime reaches zero, which needs the countdown or a server
        /// time of zero. It then shows the win, spins and applies any stored reset, which reopens
        /// the countdown while the wheels turn.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, float winAmount, float singleWin, float doubleWin, float tripleWin, bool hasWin)
        {
            while (gameTime > 0)
            {
                yield return null;
            }
            if (hasWin)
            {
                UpdateWonChips(winAmount.ToString());
            }
            else
            {
                UpdateWonChips(string.Empty);
            }
            highlight.GetComponent<Highlight>().Reset();
            StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);
            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }
        }

        /// <summary>
        /// The result text is set but hidden until Res reveals it.
        /// </summary>
        void ShowResultTxt(string number, float totalWin)
        {
            Result.gameObject.SetActive(false);
            Result.text = number.ToString();
            EnableWinLabel(false);

            StartCoroutine(Res(number, totalWin));
        }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale, unlike Highlight's timed steps. The text
        /// is scaled to zero, shown, then grown to full size over 0.3 seconds, after which the
        /// balance and in-play figures are redrawn.
        /// </summary>
        IEnumerator Res(string number, float totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            AudioManager.Instance.wheelSpinSound.Stop();

            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), .3f);

            });
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
        }
        private IEnumerator resJJ(string number, float totalWin)
        {
            yield return new WaitForSeconds(3f);
            UpdateResult(number);

        }
        /// <summary>
        /// Reveals digits in sequence after the spin starts: the outer digit at 5 seconds, the mid
        /// digit and the power scale at 6, and the inner digit with the frame at 7.6. At that point
        /// the winners are marked, 900 or more in wins throws coins, and the spin history is
        /// redrawn.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, float totalWon, float single, float doubleW, float triple)
        {
            yield return new WaitForSeconds(5f);
            highlight.SetActive(true);

            AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL2);

            highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
            highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
            yield return new WaitForSeconds(1);
            highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL2);
            highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(1.6f);
            highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL2);
            highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
            highlight.GetComponent<Highlight>().frame.SetActive(true);
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
            if (totalBetWinChips >= 900)
            {
                wheel.GetComponent<Wheel>().ThrowCoins();
            }
            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            frameSparkle.Play("FrameWin");
            highSparkle.Play("HighSparkle");
            ShowSpinHistory();
        }
        /// <summary>
        /// Closes betting. The state is set before UpdateMsg because UpdateMsg switches on it;
        /// without a notification only the blockers go up. Every action button is disabled and the
        /// info animation stops.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            wheel.GetComponent<Wheel>().CancelTweens();
            Result.text = string.Empty;
            DisableInputFields();
            gameState = GameState.STOP_BETTING;
            if (notification)
            {
                UpdateMsg();
            }
            else
            {
                EnableBlocker(true);
            }
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            UIManager.Instance.EnablePanelContainer();
            UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            EnableInfoAnimation(false);
        }
        /// <summary>
        /// Finds the seat like UpdateChipsOnSeat, by panel for three digits and by global name
        /// otherwise, and hands it the reduced amount.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            int len = seatNo.Length;
            if (len == 3)
            {
                string divider = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100);
                int firstNumber = Convert.ToInt32(seatNo.Substring(0, 1));
                tripleNumberPanelSwitch tripleNPS = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                GameObject panelTab = tripleNPS.GetTabById(firstNumber);
                UISetup seat = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
                seat.OnUndo(chip);
            }
            else
            {
                if (GameObject.Find(seatNo).GetComponent<UISetup>())
                {
                    var seat = GameObject.Find(seatNo).GetComponent<UISetup>();
                    seat.OnUndo(chip);
                }
            }
        }
        /// <summary>
        /// Returns to panel 0 with fresh tabs and empties the stakes. Because the dictionary is
        /// already empty, ClrAction's total is zero when reached from here, so clear, double and
        /// bet are disabled.
        /// </summary>
        public void Clear(bool timeOver = false)
        {
            rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
            rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
            seatBetDict.Clear();
            ClrAction(timeOver);
        }
        /// <summary>
        /// Display only; the stored value changes through the balance property.
        /// </summary>
        public void UpdateBalance(float bal)
        {
            UIManager.Instance.header.UpdateBalance(bal.ToString());
        }

        public void UpdateRoomID(string roomid)
        {
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Formats as mm:ss using integer division: 75 gives "01:15". Above 15 seconds it is
        /// yellow, from 15 to 6 orange, and at 5 or less red.
        /// </summary>
        public void UpdateTimer(int sec)
        {
            if (txtTimer != null)
            {
                string minutes = Mathf.Floor(sec / 60).ToString("00");
                string seconds = Mathf.Floor(sec % 60).ToString("00");
                txtTimer.text = minutes + ":" + seconds;
                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = new Color32(255, 157, 6, 255);
                    leftTxt.color = new Color32(215,156,0,215);
                }
                else if (sec <= 5)
                {
                    txtTimer.color = new Color32(255, 0, 0, 255);
                    leftTxt.color = Color.red;
                }
                else
                {
                    leftTxt.color = Color.white;
                    txtTimer.color = new Color32(244, 208, 16, 255);
                }
            }
        }

        /// <summary>
        /// In STOP_BETTING it shows the closing message and both blockers; in COUNTDOWN it shows
        /// the betting prompt and sound and removes the blockers. Other states change nothing.
        /// </summary>
        public void UpdateMsg()
        {
            switch (gameState)
            {
                case GameState.STOP_BETTING:
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    txtTimer.color = Color.red;
                    ButtonBlocker.gameObject.SetActive(true);
                    ButtonBlocker2.gameObject.SetActive(true);
                    break;
                case GameState.COUNTDOWN:
                    UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS);
                    txtTimer.color = new Color32(244, 208, 16, 255);
                    ButtonBlocker.gameObject.SetActive(false);
                    ButtonBlocker2.gameObject.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// Unlike UpdateMsg, this tolerates a missing second blocker.
        /// </summary>
        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(true);
                }
            }
            else
            {
                ButtonBlocker.gameObject.SetActive(false);
                if (ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Opens a new betting round after a result. Stakes of the finished round become
        /// previousBet only when there were any, so an empty round keeps the older snapshot. inPlay
        /// is zeroed before SendClearRequest, so that call refunds nothing for chips the finished
        /// round already settled.
        /// </summary>
        private void EnableBettingState()
        {
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet.Clear();
                foreach (KeyValuePair<string, int> d in seatBetDict)
                {
                    previousBet.Add(d.Key, d.Value);
                }
            }
            UpdateBalance(balance);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            UpdateMsg();
            EnableBlocker(false);
            inPlay = 0;
            UpdateInPlayChips(inPlay);

            seatBetDict.Clear();
            rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
            SendClearRequest();
            wheel.GetComponent<Wheel>().ShowPowerModeOnReset();
            gameSpinState = GameSpinState.SESSION;
        }
        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is reset.
        /// </summary>
        public void Reset()
        {
            curChip = selectedChip[0].GetComponent<BetChip>().chips;
        }
        /// <summary>
        /// Clears history first, then the grid, then returns curChip to the first chip.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }
        /// <summary>
        /// StopAllCoroutines ends the countdown, WaitForGameOver, Highlight and Res, but pending
        /// Invoke calls such as EnableBettingState still fire. STOP_COUNTDOWN makes every bet
        /// method ignore input.
        /// </summary>
        public void StopGame()
        {
            wheel.GetComponent<Wheel>().CancelTweens();
            StopAllCoroutines();
            AudioManager.Instance.wheelSpinSound.Stop();
            gameState = GameState.STOP_COUNTDOWN;
        }

        /// <summary>
        /// Clears every registered seat and both random button rows, totalling stakes still in
        /// seatBetDict for those seats. A zero total disables clear, double and bet and, on PRINT,
        /// shows repeat; info is always re-enabled.
        /// </summary>
        public void ClrAction(bool timeOver = false)
        {
            int totalBet = 0;
            foreach (var button in betButtons)
            {
                button.clear();
                if (seatBetDict.ContainsKey(button.seat))
                {
                    totalBet += seatBetDict[button.seat];
                }
            }
            OnClearLeftRandom();
            OnClearRightRandom();
            if (totalBet <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
                SwitchDoubleBtn(false);
            }
            EnablePlayButton(ButtonType.INFO, true);

        }

        #endregion CommonFunctions

        /// <summary>
        /// Applies one seat update from the server: balance and in-play come from the object, and
        /// the seat's stake is set to the absolute "bet" value, not added. Seats are found as in
        /// UpdateChipsOnSeat.
        /// </summary>
        public void UIUpdate(ISFSObject dt)
        {
            int chip = dt.GetInt("bet");
            int section = dt.GetInt("section");
            string seatno = dt.GetText("seatno");

            balance = dt.GetInt("balance");
            UpdateBalance(balance);
            UpdateInPlayChips(dt.GetInt("inplay"));

            seatBetDict[seatno] = chip;

            int len = seatno.Length;
            if (len == 3)
            {
                string divider = Convert.ToString(Math.Floor(Convert.ToInt32(seatno) / 100f) * 100);
                int firstNumber = Convert.ToInt32(seatno.Substring(0, 1));
                tripleNumberPanelSwitch tripleNPS = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                GameObject panelTab = tripleNPS.GetTabById(firstNumber);
                UISetup seat = panelTab.transform.Find("InnerFrame/" + seatno).GetComponent<UISetup>();
                seat.valueUpdates(chip);
            }
            else
            {
                if (GameObject.Find(seatno).GetComponent<UISetup>())
                {
                    var seat = GameObject.Find(seatno).GetComponent<UISetup>();
                    seat.valueUpdates(chip);
                }
            }
        }
    }
}
