using Aptitude;
using Sfs2X.Entities.Data;
using SFSLitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;


namespace ABC2
{
    /// <summary>
    /// Runs one game table: the bets placed this round in seatBetDict and groupBetDict, the
    /// countdown, the server replies and the result sequence. Balance and in-play are moved locally
    /// with each bet.
    /// </summary>
    public class GameAB : MonoBehaviour, GameCentre
    {
        #region variables

        private GameState gameState;
        private GameDeviceType deviceType;
        private GameSpinState gameSpinState;

        /// <summary>
        /// Static, so the list is shared by every GameAB instance and outlives the scene object.
        /// </summary>
        public static List<GroupButtonAB> grpBetButtons = new List<GroupButtonAB>();
        internal AudioManager_ABC_C audioManager
        {
            get
            {
                return GetComponent<AudioManager_ABC_C>();
            }
        }

        [HideInInspector]
        public int curChip { get; set; }

        public int inPlay { get; set; }

        public Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        public RoundState roundState;
        private int gameTime;
        public int totalGameTime;
        public string gameName;
        public string gameNameR { get { return gameName; } }

        public string gameID;


        private bool firstGame;
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;

        public List<BetButtonAB> betButtons;
        #region UI_BUTTONS
        public Text gameVersion;

        public Text balanceTxt;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button betBtn;
        public Button takeBtn;
        public Button exitBtn;
        public Text winTxt;
        public Text winNameTxt;
        public Text txtInPlay;
        public Image timerBg;
        public Text txtTimer;

        [Space]
        public GameObject instructionPanel;
        public Text txtMsg;
        public Text txtRoomID;
        public Text drawTimeTxt;
        public string spinID;
        public string gameIDMark;
        [HideInInspector]
        public string ticketID;
        public Image ButtonBlocker;
        public ScoreCardAB scoreCard;

        public GameObject[] selectedChip;
        public Sprite[] selectedChipSprites;
        public GameObject chipHighLight;
        public bool showChiphighlight;
        #endregion


        public int gameTimeR
        {
            get
            {
                return gameTime;
            }
            set
            {
                gameTime = value;
            }
        }

        #region Info Panel Variables

        [Space]
        public GameObject infoPanel;
        public GameHistoryPanelAB gameHistoryPanel;


        #endregion
        #region General Variables
        public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();
        public GameObject betSlotInfoLayer;
        public WinDialogAB winDialog;
        public Text currentDate;
        public CardDealer cardDealer;
        public Image bonusImg;
        public Sprite[] powerSpinImg;
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        [HideInInspector]
        public string nextSpin;
        [HideInInspector]
        public string nextSpinHis;
        [Space]
        public Sprite[] spadeSprites;
        public Sprite[] heartSprites;
        public Sprite[] clubSprites;
        public Sprite[] diamondSprites;
        public string[] CardSuiteI = { "H", "S", "D", "C" };
        public string[] CardValueI = { "A","2","3","4","5","6","7","8","9","10","J","Q","K"};
        [Space]
        public Sprite rulesPage;

        #endregion

        #region Round Vriables
        [Header("Round Vriables")]
        public Image round1Banner;
        public Image round2Banner;
        public RoundPanel round1;
        public RoundPanel round2;
        public string houseCard;

        #endregion

        #region Events

        [Space]
        public ParticleSystem coinPS;

        #endregion

        private bool betSaved = false;
        #region Coroutine

        IEnumerator countdownTimerCo;
        IEnumerator waitForGame;
        #endregion
        private readonly object lock_ = new object();
        private ResetData resetData;
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();
        public float totalBetWinChips { get; set; }
        public string spinID_R
        {
            get
            {
                return spinID;
            }
        }

        /// <summary>
        /// The balance lives on GameController, so every write here changes the shared player
        /// balance.
        /// </summary>
        public float balance
        {
            get
            {
                return GameController.Instance.playerBalance;
            }
            set
            {
                GameController.Instance.playerBalance = value;
            }
        }

        #endregion

        public List<int> allClaimTickets = new List<int>();

        #region Uniy Functions
        private void Start()
        {
            gameVersion.gameObject.SetActive(false);
            UpdateGameVersion();
            EnableWinLabel(false);
        }
        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        internal void ShowBonus(bool enable)
        {
            if (enable)
            {
                // powerSpinValue n picks sprite n-1, and 0 also picks sprite 0. The image shows
                // only for values above 1. A value of 3 uses index 2, so powerSpinImg needs at
                // least that many entries.
                bonusImg.sprite = powerSpinImg[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
                bonusImg.gameObject.SetActive(powerSpinValue > 1);

            }
            else
            {
                bonusImg.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Refreshed every frame on a 12-hour clock with AM/PM.
            currentDate.text = DateTime.Now.ToString("dd-MM-yyyy") + "   " + DateTime.Now.ToString("hh:mm:ss tt");
        }
        private void UpdateKeyMapping()
        {
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                Selectable currentSelectedButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
                if ((currentSelectedButton != null) && currentSelectedButton.GetComponent<BetButtonAB>())
                {
                    currentSelectedButton.GetComponent<BetButtonAB>().numberSelection();
                }
            }

            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                Selectable currentSelectedButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
                if ((currentSelectedButton != null) && currentSelectedButton.GetComponent<BetButtonAB>())
                {
                    currentSelectedButton.GetComponent<BetButtonAB>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                Selectable currentSelectedButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
                if ((currentSelectedButton != null) && currentSelectedButton.GetComponent<BetButtonAB>())
                {
                    currentSelectedButton.GetComponent<BetButtonAB>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                Selectable currentSelectedButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if ((currentSelectedButton != null) && currentSelectedButton.GetComponent<BetButtonAB>())
                {
                    currentSelectedButton.GetComponent<BetButtonAB>().numberSelection();
                }
            }
            else if (Input.GetKeyUp(KeyCode.C))
            {
                ClearBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                DoubleBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.R))
            {
                RepeatBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.I))
            {
                InfoBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (infoPanel.activeSelf)
                {
                    infoPanel.SetActive(false);
                }
                else
                {
                    Quit();
                }
            }
        }
        private void Quit()
        {
            UIManager.Instance.header.CloseTripleChance();
        }
        public void DisableInputFields()
        {
            foreach (BetButtonAB b in betButtons)
            {
                b.DisableInputField();
            }
        }
        #endregion

        #region OnButton Events  
        public void InitGame(string gID, GameDeviceType gdt)
        {
            this.gameID = gID;
            deviceType = gdt;
            gameSpinState = GameSpinState.SESSION;
            audioManager.Mute(UIManager.Instance.muteB);

            ChangeState(GameState.INITIATED);

        }
        #endregion

        #region State Handling
        private void ChangeState(GameState gameS)
        {
            // gameState is set before the switch so that PlayMusic inside the cases sees the new
            // state.
            gameState = gameS;
            switch (gameS)
            {
                case GameState.INITIATED:
                    {
                        switch (deviceType)
                        {
                            case GameDeviceType.NORMAL:
                                betBtn.gameObject.SetActive(false);
                                doubleUpBtn.gameObject.SetActive(true);
                                break;
                            case GameDeviceType.PRINT:
                                betBtn.gameObject.SetActive(true);
                                doubleUpBtn.gameObject.SetActive(false);
                                break;
                        }
                        firstGame = true;
                        seatBetDict = new Dictionary<string, int>();
                        groupBetDict = new Dictionary<string, int>();
                        previousBet = new Dictionary<string, int>();
                        previousGroupBet = new Dictionary<string, int>();

                        infoPanel.SetActive(false);
                        UIManager.Instance.EnablePanelContainer();
                        coinPS.gameObject.SetActive(false);

                        betBtn.onClick.AddListener(BetbuttonPressed);
                        cardDealer.ShowSpinnerAnim(false);

                        ShowBonus(false);

                        clearBtn.onClick.AddListener(() =>
                        {
                            PlayMusic(Music.BUTTON);
                            ClearBtnPressed();
                        });

                        rebetBtn.onClick.AddListener(() =>
                        {
                            PlayMusic(Music.BUTTON);
                            RepeatBtnPressed();
                        });

                        doubleUpBtn.onClick.AddListener(() =>
                        {
                            PlayMusic(Music.BUTTON);
                            DoubleBtnPressed();
                        });

                        infoBtn.onClick.AddListener(() =>
                        {
                            PlayMusic(Music.BUTTON);
                            InfoBtnPressed();
                        });
                        exitBtn.onClick.AddListener(Quit);
                        cardDealer.EnableDealer(false);
                        EnablePlayButton(ButtonType.CLEAR, false);
                        EnablePlayButton(ButtonType.REPEAT, false);
                        EnablePlayButton(ButtonType.DOUBLE, false);
                        EnablePlayButton(ButtonType.TRIPLE, false);
                        EnablePlayButton(ButtonType.BET, false);
                        EnablePlayButton(ButtonType.TAKE, false);

                        // The first chip is the default selection, and Reset puts curChip back to
                        // it.
                        selectedChip[0].transform.localScale = new Vector3(1f, 1f, 1f);
                        selectedChip[0].GetComponent<BetChipAB>().selected = true;
                        chipHighLight.transform.position = selectedChip[0].transform.position;
                        curChip = selectedChip[0].GetComponent<BetChipAB>().chips;
                        selectedChip[0].GetComponent<BetChipAB>().SelectChip(curChip);
                        UpdateWonChips("0");
                        DisableInputFields();
                        winDialog.gameObject.SetActive(false);
                    }
                    break;
                case GameState.COUNTDOWN:
                    break;
                case GameState.SHOWING_RESULT:
                    break;
                case GameState.STOP_BETTING:
                    {
                        switch (deviceType)
                        {
                            case GameDeviceType.NORMAL:
                            case GameDeviceType.PRINT:
                                {
                                    // In-play chips go back to the displayed balance and the seats
                                    // are emptied when betting closes. NORMAL bets are sent from
                                    // UpdateStopBettingResponse, not here; a PRINT board not sent
                                    // with the bet button stays out of the draw.
                                    balance += inPlay;
                                    seatBetDict.Clear();
                                    inPlay = 0;
                                    UpdateInPlayChips(inPlay);
                                    UpdateBalance(balance);
                                    Clear();
                                }
                                break;
                            default:

                                break;
                        }
                        DisableUI();
                        PlayMusic(Music.NO_MORE_BET);
                        UpdateStatusMsg(ConstantsABC_C.NO_MORE_PLAY);
                    }
                    break;
            }
        }

        IEnumerator SwitchRound(float delay = 0.2f)
        {
            yield return new WaitForSeconds(delay);
        }

        
        #endregion

        #region UI Methods

        #region Public Methods
        public void OnError(Exception e)
        {
            // Only MaxLimitReachedException gets the limit message. Every other exception,
            // whatever caused it, is reported as not enough points.
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(ConstantsABC_C.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(ConstantsABC_C.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");

            }
        }
        public void OnCloseInfoDialog()
        {
            infoPanel.GetComponent<InfoPanelAB>().OnCloseInfoDialog();
            UIManager.Instance.EnablePanelContainer();
        }

        public void EnablePlayButton(ButtonType bttonType, bool enable)
        {
            switch (bttonType)
            {
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    betBtn.interactable = enable;
                    break;
                // TAKE, and any type without a case, leaves every button unchanged.
                case ButtonType.TAKE:
                    break;
            }
        }
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }
        public void ShowInstructionPanel()
        {
            instructionPanel.SetActive(true);
            LeanTween.moveY(instructionPanel.GetComponent<RectTransform>(), 600, 1.0f);
            // The panel slides in to y 600 over 1 s, then after 3 s slides out to 900 and is
            // hidden. Invoke finds the method by its name string.
            Invoke("DisableInstructionPanel", 3.0f);
        }
        public void DisableInstructionPanel()
        {
            LeanTween.moveY(instructionPanel.GetComponent<RectTransform>(), 900, 1.0f).setOnComplete(() => { instructionPanel.SetActive(false); });
        }

        public void TakeButtonPressed()
        {
            AllClaimTicket();
            EnablePlayButton(ButtonType.TAKE, false);
        }
        public void AllClaimTicket()
        {
        }
        public void BetbuttonPressed() //ConfirmBets
        {
            // Bets are sent before the clear, because the clear empties seatBetDict and
            // SendAllBetRequest reads it. Passing true to the clear drops the in-play chips
            // without returning them to the balance.
            SendAllBetRequest(true);
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            SendClearRequest(true);
        }
        public void ClearBtnPressed()
        {
            DisableInputFields();
            SendClearRequest(false);
        }
        public void RepeatBtnPressed()
        {
            SendRebetRequest(OnError);
        
        }
        public void InfoBtnPressed()
        {
            UIManager.Instance.EnableInfoPanel(gameID, rulesPage);
        }
        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void GameHistoryItemClicked(string a)
        {
            infoPanel.GetComponent<InfoPanelAB>().GHClicked(a);
        }

        public void UpdateRoomID(string roomid)
        {
            // The id is split in the middle and "AB" is inserted, so "123456" shows as "123AB456"
            // and "12345" as "12AB345". Ids shorter than two characters get "AB" appended.
            if (roomid.Length >= 2)
            {
                int hLen = roomid.Length / 2;
                string firstHalf = roomid.Substring(0, hLen);
                string secondHalf = roomid.Substring(hLen, roomid.Length - hLen);
                roomid = firstHalf + "AB" + secondHalf;
            }
            else
            {
                roomid += "AB";
            }

            if (txtRoomID)
            {
                txtRoomID.text = roomid;
            }
        }
        public void UpdateTimer(int sec)
        {

            // sec is an int, so sec / 60 is integer division, and 75 shows as "01:15".
            var min = Mathf.Floor(sec / 60).ToString("00");
            var s = (Mathf.Floor(sec % 60)).ToString("00");
            txtTimer.text = min + ":" + s;
            // Colour bands: above 15 is green, 6 to 15 is yellow, and 5 or below is red.
            if (sec <= 15 && sec > 5)
            {
                timerBg.color = Color.yellow;
                txtTimer.color = new Color32(255, 237, 0, 255);
                txtTimer.GetComponent<Shadow>().enabled = true;
            }
            else if (sec <= 5)
            {
                timerBg.color = new Color32(214, 21, 24, 255);
                txtTimer.color = Color.red;
                txtTimer.GetComponent<Shadow>().enabled = true;
            }
            else
            {
                timerBg.color = Color.green;
                txtTimer.color = Color.white;
                txtTimer.GetComponent<Shadow>().enabled = false;
            }


            // The bar empties as time passes. With totalGameTime 60 and 45 seconds left, 15/60 =
            // 0.25 has elapsed and the fill is 0.75.
            float f = (float)totalGameTime - (float)sec;

            UpdateTimerBar(f / totalGameTime);


        }
        public void UpdateTimerBar(float time)
        {
            timerBg.fillAmount = 1f - time;
        }
        public void UpdateInPlayChips(int inp)
        {
            txtInPlay.text = Convert.ToString(inp);
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        public void UpdateMsg()
        {
            switch (gameState)
            {
                case GameState.STOP_BETTING:
                    EnableBlocker(true);
                    UpdateStatusMsg(ConstantsABC_C.NO_MORE_PLAY);
                    break;
                case GameState.COUNTDOWN:
                    UpdateStatusMsg(ConstantsABC_C.PLACE_YOUR_CHIPS);
                    PlayMusic(Music.PLACE_BETS);
                    EnableBlocker(false);
                    break;
            }
        }
        public void EnableBettingState()
        {
            UpdateBalance(balance);
            // Repeat is offered only when an earlier round's bets exist.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.INFO, true);

            gameSpinState = GameSpinState.SESSION;
            inPlay = 0;
            UpdateMsg();
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            ClrAction();
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            // The cards are reset before the current houseCard is dealt again.
            cardDealer.ResetCards();
            cardDealer.DealHouseCard(houseCard);
            StartCoroutine(SwitchRound(1f));

        }

        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
            }
            else
            {
                ButtonBlocker.gameObject.SetActive(false);

            }
        }

        public void HighlightWonNumber(string number, float totaWin, float andarWin, float baharWin, float doubleWin)
        {
            totalBetWinChips = totaWin;

            Vector3 signalPos = new Vector3(0.5f, 0.7f, 0f);

            // The win label is shown only for a positive win.
            if (totalBetWinChips > 0)
            {
                EnableWinLabel(true);
            }

            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
        }

        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
        }

        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
        }

        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
        }

    
        public void StartRoundOneDealing()
        {
            // The first character of houseCard is the outer value. The rest is the third value:
            // one digit, or two for a three-character card. "312" gives 3 and 12, and "35" gives 3
            // and 5.
            var outer = int.Parse(houseCard.Substring(0, 1));
            var third = int.Parse(houseCard.Substring(1, 1));
            if (houseCard.Length == 3)
                third = int.Parse(houseCard.Substring(1,2));
            cardDealer.DealRoundOneCards(outer, third);
        }

        public void StartRoundTwo()
        {
            inPlay = 0;
            roundState = RoundState.ROUND2;
            StartCoroutine(SwitchRound());

            UpdateTimer(gameTime);
            EnableBlocker(false);

            ChangeState(GameState.COUNTDOWN);

            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);

            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                UpdateChipsOnSeat(entry.Key, entry.Value, false);
                // In-play is rebuilt from the server's seat bets rather than carried over.
                inPlay += entry.Value;
            }
            UpdateInPlayChips(inPlay);
        }

        public void UpdateAdjustPointResponse(float data)
        {
            // The charge comes straight from the balance when the balance covers it. If only
            // balance plus in-play covers it, the bets are cleared first and then charged; the
            // clear refunds only during COUNTDOWN. Balance 100, in-play 300 and a charge of 250
            // end at 150. When neither holds, the balance is unchanged.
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


        #endregion

        #region private Methods
        public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetLimit,
            int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,
            List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string sID, string nextSpin, int totalGameT, string cardData)
        {
            houseCard = cardData;
            cardDealer.ResetCards();
            cardDealer.DealHouseCard(cardData);
            scoreCard.UpdateHouseCardHistory(houseCard);

            totalGameTime = totalGameT;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;

            balance = bal;
            inPlay = inplay;
            Debug.Log(inplay + " new inplay");
            spinID = sID;
            gameTime = gTime;
            Debug.Log("Game Time: " + gTime);

            int cc = 0;
            // History entries are keyed by their position in the server list, starting at 0.
            spinHistoryDict.Clear();
            foreach (SpinHistory sh in spinHistory)
            {
                string lNum = sh.luckyNo;
                spinHistoryDict.Add(cc, sh);
                cc++;
            }
            ShowSpinHistory();

            long currSpinTicketNo = previousSD.currentGameID;
            long lastSpinTicketNo = previousSD.lastGameID;

            Debug.Log(currSpinTicketNo + " last Current" + lastSpinTicketNo);


            // With 5 seconds or less left, betting for this round has already closed, so the
            // client joins in STOP_BETTING.
            if (gameTime <= 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }
            else
            {
                // EnableBettingState runs before the state becomes COUNTDOWN, so its UpdateMsg
                // sees the old state. UpdateMsg runs again below with the new state.
                EnableBettingState();
                ChangeState(GameState.COUNTDOWN);
            }

            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);
            UpdateMsg();

            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            if (balance <= 0)
            {
                UIManager.Instance.EnablePasswordButton(false);
            }

            UpdateNextSpinTxt(nextSpin);
            // The coroutine starts after the state is set, so the loop condition holds on its
            // first check.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
            gameSpinState = GameSpinState.SESSION;

        }

        private void UpdateNextSpinTxt(string nextSpin)
        {
            drawTimeTxt.text = nextSpin;
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec);

            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);

        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
            seatBetDict.Clear();
            // seatBetDict now refers to the server's dictionary. sec above zero starts round two,
            // and zero or less deals round one.
            seatBetDict = seatBet;
            if (sec > 0)
            {
                gameTime = sec;
                StartRoundTwo();
            }
            else
            {
                StartRoundOneDealing();
            }
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float playAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;
            Debug.Log("Lucky Num: " + luckyNumber);
            powerSpinValue = powerSpinV;
            powerSpinMode = powerSpinM;

            UpdateSpinHistory(spinHistory);

            // Only one result sequence may wait at a time. A repeated lucky response replaces the
            // earlier one.
            if (waitForGame != null)
                StopCoroutine(waitForGame);
            waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue.andarWin, totalWinValue.baharWin, totalWinValue.doubleWin, hasWin, false);
            StartCoroutine(waitForGame);

            gameSpinState = GameSpinState.SPINNING;
        }


        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {

            UIUpdate(dt);
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
            {
                foreach (SFSObject sfso in seatsChipsDoubeArr)
                {
                    // Each element carries one key, the seat name, whose value is the new bet.
                    // Only the first key is read.
                    string[] keys = sfso.GetKeys();
                    string seat = keys[0];

                    int bet = sfso.GetInt(seat);
                    UpdateChipsOnSeat(seat, bet, false);
                    // Dictionary.Add throws on an existing key, so the seat is removed first.
                    // Remove on a missing key does nothing.
                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, bet);

                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

        }

        public void UpdateClearResponse(float bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            ClearGame();
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
        }

        public void UpdateResetResponse(ResetData rData, string sID)
        {
            // A reset is applied at once when the countdown has ended or no result is pending.
            // Otherwise it is kept in resetData, and WaitForGameOver applies it once the timer
            // reaches zero.
            if (gameTime == 0 || gameSpinState == GameSpinState.SESSION)
            {
                // Before the first result no Highlight sequence has scheduled EnableBettingState,
                // so it runs here instead.
                if (firstGame)
                    EnableBettingState();
                roundState = RoundState.ROUND1;

                // This round's seat bets are kept for Repeat. A round with no seat bets leaves the
                // earlier snapshot in place.
                if (seatBetDict.Count > 0)
                {
                    previousBet.Clear();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        previousBet.Add(entry.Key, entry.Value);
                    }
                }

                if (countdownTimerCo != null)
                    StopCoroutine(countdownTimerCo);
                countdownTimerCo = StartCountdown();
                spinID = sID;
                gameTime = rData.gameTime;
                UIManager.Instance.header.EnableCloseGameBtn(true);
                // The state must be COUNTDOWN before the countdown coroutine starts. Its loop ends
                // at once in any state other than COUNTDOWN or STOP_BETTING.
                ChangeState(GameState.COUNTDOWN);
                houseCard = rData.cardData;
                scoreCard.UpdateHouseCardHistory(houseCard);
                UpdateRoomID(rData.gameID);
                UpdateNextSpinTxt(rData.nextSpin);
                UpdateTimer(gameTime);
                // lagProcessed is reset and current_time is requested, so the server's time can
                // replace the local countdown through UpdateCurrentTimeResponse.
                GameController.Instance.lagProcessed = false;
                SendCurrentTimeRequest();
                StopCoroutine(countdownTimerCo);
                StartCoroutine(countdownTimerCo);
                if (resetData != null)
                    resetData.hasData = false;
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

        public void UpdateBetSavedResponse(GameHistory ticketData, float bal, string ticketID, string nextSpinHis)
        {
            // A ticket id of "0" means the ticket was not saved. The balance is still taken from
            // the reply.
            if (ticketID == "0")
            {
                UpdateStatusMsg(ConstantsABC_C.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(ConstantsABC_C.BET_ACCEPTED);

                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED);
                }
            }

            string currDate = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");

            balance = bal;
            UpdateBalance(balance);
        }

        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            // "0" marks a refused claim, and the balance is then left as is.
            if (ticketID == "0")
            {
                UpdateStatusMsg(ConstantsABC_C.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(ConstantsABC_C.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    // Claim prints come from the loaded history, so a ticket missing from it
                    // prints nothing.
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrinterComponents.PrintType.CLAIM);
                        }
                    }
                }
            }

            // The printer panel is refreshed only in NORMAL mode, and only when it is open.
            if (deviceType == GameDeviceType.NORMAL)
            {
                if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
                }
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

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                // Claim-all prints need the ids the info panel claimed and fresh history, so
                // history is loaded first and LoadData does the printing.
                allClaimTickets = GameController.Instance.allClaimTickets;
                LoadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }
            UpdateStatusMsg(ConstantsABC_C.ALL_TICKETS_CLAIMED);
            if (deviceType == GameDeviceType.NORMAL)
            {
                if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
                }
            }
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateDeleteResponse(string tickId, float bal)
        {
            if (tickId == "0")
            {
                UpdateStatusMsg(ConstantsABC_C.TICKET_CANCEL_FAILED);
            }
            else
            {
                balance = bal;
                UpdateBalance(balance);
                UpdateStatusMsg(ConstantsABC_C.TICKET_CANCELED);
                if (deviceType == GameDeviceType.NORMAL)
                {
                    if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                    {
                        UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
                    }
                }
                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == tickId)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrinterComponents.PrintType.CANCEL);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tickId + " delete ticket");
            // If several entries share the ticket id, the last one is taken. If none matches, mb
            // stays null and no ticket entry is removed.
            MultiBet mb = null;
            foreach (MultiBet m in multiBetHistory)
            {
                if (m.ticketID == tickId)
                {
                    mb = m;
                }
            }
            multiBetHistory.Remove(mb);
        }

        public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject sfso in seatsChipsArr)
                {
                    string seat = sfso.GetText("seat");

                    int bet = sfso.GetInt("bet");
                    UpdateChipsOnSeat(seat, bet, false);
                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, bet);

                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

            // A lastBet of zero or less means the seat is now empty. A positive value becomes the
            // seat's new total and is shown through OnUndo.
            if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
            {
                seatBetDict.Remove(seatNo);
            }

            if (lastBet > 0)
            {
                seatBetDict.Remove(seatNo);

                seatBetDict.Add(seatNo, lastBet);
                OnUndo(seatNo, lastBet);
            }
        }

        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
        {
            if (bets != null && bets.Count > 0)
            {
                foreach (SFSObject sfso in bets)
                {

                    int chip = sfso.GetInt("bet");
                    string seat = sfso.GetText("seat");
                    UpdateChipsOnSeat(seat, chip, false);
                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, chip);
                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

        }

        public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
        {

            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject sfso in undobets)
                {

                    int chip = sfso.GetInt("bet");
                    string seat = sfso.GetText("seat");
                    UpdateChipsOnSeat(seat, chip, false);
                    seatBetDict.Remove(seat);
                    // A seat left with zero chips by the undo is removed rather than kept at zero.
                    if (chip > 0)
                        seatBetDict.Add(seat, chip);
                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }

        }

        public void UpdateRandomBetResponse(ISFSArray betsArray, float bal, int betInplay)
        {
            if (betsArray != null && betsArray.Count > 0)
            {
                foreach (SFSObject sfso in betsArray)
                {
                    int chip = sfso.GetInt("bet");
                    string seat = sfso.GetText("seat");
                    UpdateChipsOnSeat(seat, chip, false);
                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, chip);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateBetResponse(float bal, int betInplay)
        {
            // The countdown reads betSaved at 3 seconds. A reply with zero in play means the
            // server holds no bet, so the local seats are cleared.
            if (betInplay > 0)
            {
                betSaved = true;
            }
            else
            {
                betSaved = false;
                SendClearRequest(false);
            }
        }

        public void UpdateBetNotSavedResponse(float bal)
        {
            UIManager.Instance.UpdateStatusMsg(ConstantsABC_C.BET_NOT_ACCEPTED);
            SendClearRequest(false);
            UpdateBalance(bal);
        }

        public void UpdateBetErrorResponse()
        {
            Debug.Log("Bet Error");
            // SendClearRequest does nothing outside COUNTDOWN, so the state is set to COUNTDOWN
            // just for this call. It is then put to STOP_BETTING.
            gameState = GameState.COUNTDOWN;
            SendClearRequest(false);
            gameState = GameState.STOP_BETTING;

        }

        public void UpdateStopBettingResponse()
        {
            DisableUI(false);

            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    {
                        // NORMAL mode sends its bets when the server stops betting. PRINT mode
                        // sends them from the Bet button.
                        SendAllBetRequest(false);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region Send Methods
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject sfsO = new SFSObject();
            sfsO.PutText("seatno", seat);
            sfsO.PutInt("lastbet", lastBet);
            sfsO.PutUtfString("cmd", "clrsb");

            // The balance and in-play change locally here, without waiting for any reply.
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                if (Group)
                {
                    // The seat must already hold a bet in the matching dictionary, or the indexer
                    // throws KeyNotFoundException.
                    int x = groupBetDict[seat];
                    Debug.Log(x + " netCHip" + seat + " " + groupBetDict[seat]);
                    x -= lastBet;
                    groupBetDict[seat] = x;
                    OnUndo(seat, x);
                }
                else
                {
                    int x = seatBetDict[seat];
                    x -= lastBet;
                    seatBetDict[seat] = x;
                    OnUndo(seat, x);
                }
            }

        }

        public void UpdateBalance(float bal)
        {
            balanceTxt.text = bal.ToString();
            UIManager.Instance.UpdateBalance(bal);
        }


        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject sfsO = new SFSObject();
            int x = 0;
            sfsO.PutSFSArray("undobets", betArray);
            sfsO.PutUtfString("cmd", "clrmb");
            int lastChips = 0;
            x = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject sfso in betArray)
                {
                    int chip = sfso.GetInt("bet");
                    string seat = sfso.GetText("seat");
                    lastChips += chip;
                    // Every seat in betArray must already be in seatBetDict. Seats reduced to zero
                    // stay in it as zero entries.
                    x = seatBetDict[seat];
                    x -= chip;
                    seatBetDict[seat] = x;
                    OnUndo(seat, x);
                }
            }
            balance += lastChips;
            inPlay -= lastChips;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateDoubleBet();
                    SFSObject sfsO = new SFSObject();
                    sfsO.PutUtfString("cmd", "double");
                    int chipsRequired = 0;
                    List<string> seatsToDoubles = new List<string>();
                    // Seats are taken in dictionary enumeration order for as long as the running
                    // total of their current bets fits the balance. Doubling charges each chosen
                    // seat its current amount again. With a balance of 300 and seats of 100, 150
                    // and 100, the running totals are 100, 250 and 350, so only the first two
                    // seats are doubled and 250 is charged.
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsRequired += entry.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsToDoubles.Add(entry.Key);
                        }
                    }
                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        chipsRequired += entry.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsToDoubles.Add(entry.Key);
                        }
                    }

                    Debug.Log("chipsRequired after: " + chipsRequired);
                    int doubledChips = 0;
                    bool limitExceed = false;
                    foreach (var item in seatsToDoubles)
                    {
                        bool invalidLimit = false;
                        int currentSeatChips = 0;
                        if (seatBetDict.ContainsKey(item))
                        {
                            currentSeatChips = seatBetDict[item];
                        }
                        else
                        {
                            currentSeatChips = groupBetDict[item];
                        }
                        int multipliedChips = currentSeatChips * 2;
                        Debug.Log("doubledChips: " + multipliedChips + ",tripleBetLimit: " + tripleBetLimit);
                        // The length of the seat name picks the limit. One character is checked
                        // against singleBetLimit, two against doubleBetLimit and three against
                        // tripleBetLimit. Longer names are not limited here.
                        switch (item.Length)
                        {
                            case 1:
                                if (multipliedChips > singleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 2:
                                if (multipliedChips > doubleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 3:
                                if (multipliedChips > tripleBetLimit)
                                    invalidLimit = true;
                                break;
                        }
                        if (!invalidLimit)
                        {
                            UpdateChipsOnSeat(item, multipliedChips, false);
                            // A group keeps its doubled amount in groupBetDict.
                            (seatBetDict.ContainsKey(item) ? seatBetDict : groupBetDict)[item] = multipliedChips;

                            doubledChips += currentSeatChips;
                        }
                        else
                        {
                            // A seat that would pass its limit keeps its old bet and is not
                            // charged. The other chosen seats are still doubled.
                            limitExceed = invalidLimit;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (limitExceed)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= doubledChips;
                    inPlay += doubledChips;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        public void SendTripleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateTripleBet();
                    SFSObject sfsO = new SFSObject();
                    sfsO.PutUtfString("cmd", "triple");
                    int chipsRequired = 0;
                    List<string> seatsToDoubles = new List<string>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsRequired += entry.Value * 2;
                        if (chipsRequired <= balance)
                        {
                            seatsToDoubles.Add(entry.Key);
                        }
                    }

                    Debug.Log("chipsRequired after: " + chipsRequired);
                    int doubledChips = 0;
                    bool limitExceed = false;
                    foreach (var item in seatsToDoubles)
                    {
                        bool invalidLimit = false;
                        int currentSeatChips = 0;
                        if (seatBetDict.ContainsKey(item))
                        {
                            currentSeatChips = seatBetDict[item];
                        }
                        int multipliedChips = currentSeatChips * 3;
                        Debug.Log("tripledChips: " + multipliedChips + ",tripleBetLimit: " + tripleBetLimit);
                        switch (item.Length)
                        {
                            case 1:
                                if (multipliedChips > singleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 2:
                                if (multipliedChips > doubleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 3:
                                if (multipliedChips > tripleBetLimit)
                                    invalidLimit = true;
                                break;
                        }
                        if (!invalidLimit)
                        {
                            UpdateChipsOnSeat(item, multipliedChips, false);
                            seatBetDict[item] = multipliedChips;

                            // Tripling charges twice the current bet on top of what is already in
                            // play. A seat at 100 becomes 300 and 200 is charged.
                            doubledChips += currentSeatChips * 2;
                        }
                        else
                        {
                            limitExceed = invalidLimit;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (limitExceed)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= doubledChips;
                    inPlay += doubledChips;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }
        public void SendHistoryRequest()
        {
        }

        public void SendPaySlipRequest()
        {
            if (gameState == GameState.COUNTDOWN)
            {
                SFSObject sfsO = new SFSObject();
                sfsO.PutUtfString("cmd", "paySlip");
                Aptitude.SFSConnect.Instance.SendExtensionRequest("paySlip", sfsO);
            }
        }

        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateRebet();

                    int x = 0;
                    int y = 0;
                    List<string> currentBetSeatList = new List<string>();
                    List<string> currentGroupBetSeatList = new List<string>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        x += entry.Value;
                        currentBetSeatList.Add(entry.Key);
                    }
                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        x += entry.Value;
                        currentGroupBetSeatList.Add(entry.Key);
                    }

                    foreach (var item in currentBetSeatList)
                    {
                        seatBetDict[item] = 0;
                        UpdateChipsOnSeat(item, 0, false);
                    }
                    foreach (var item in currentGroupBetSeatList)
                    {
                        seatBetDict[item] = 0;
                        UpdateChipsOnSeat(item, 0, false);
                    }
                    // Current bets are refunded first and the previous round's placed after, so
                    // the balance changes by the current total minus the previous total. With 300
                    // in play and 400 before, that is -100.
                    balance += x;
                    inPlay -= x;
                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    foreach (KeyValuePair<string, int> entry in previousBet)
                    {
                        int bet = entry.Value;
                        string seat = entry.Key;
                        UpdateChipsOnSeat(seat, bet, false);
                        seatBetDict[seat] = bet;
                        y += bet;
                    }
                    foreach (KeyValuePair<string, int> entry in previousGroupBet)
                    {
                        int bet = entry.Value;
                        string seat = entry.Key;
                        UpdateChipsOnSeat(seat, bet, false);
                        groupBetDict[seat] = bet;
                        y += bet;
                    }

                    balance -= y;
                    inPlay += y;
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

        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {

                try
                {
                    // One chip of the selected value is added to the seat. The balance and in-play
                    // move before the seat total is updated.
                    int currentBet = curChip;
                    ValidateSingleBet(currentBet, seat);
                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    int bet = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        bet = seatBetDict[seat];
                    }
                    bet += currentBet;
                    seatBetDict[seat] = bet;

                    UpdateChipsOnSeat(seat, bet, false);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {

                try
                {
                    ValidateSingleBet(currentBet, seat);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        // This overload sets the seat to currentBet instead of adding to it. The
                        // old amount is refunded and the new one charged, so going from 200 to 500
                        // moves 300 from the balance into play.
                        inPlay -= seatBetDict[seat];
                        balance += seatBetDict[seat];

                    }
                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);



                    seatBetDict[seat] = currentBet;
                    UpdateChipsOnSeat(seat, currentBet, false);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            PlayMusic(Music.BUTTON);
            if (gameState == GameState.COUNTDOWN)
            {

                try
                {
                    // The total is kept under the seat key in groupBetDict but shown on the object
                    // named GroupName.
                    int currentBet = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    int bet = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        bet = groupBetDict[seat];
                    }
                    bet += currentBet;
                    groupBetDict[seat] = bet;
                    UpdateChipsOnSeat(GroupName, bet, false);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {

                    int chips = 0;
                    ISFSArray seatsArray = new SFSArray();
                    int currentChip = curChip;
                    string seat = null;
                    // Validation runs before any seat is touched, so a refusal leaves the balance
                    // and seats unchanged. name must parse as an integer, and only sections 2 and
                    // 3 produce a seat name.
                    ValidateMultiBet(section, row, tab, name);
                    for (int i = 0; i < 10; i++)
                    {
                        seat = null;
                        if (row)
                        {
                            if (section == 2)
                            {
                                // In row mode, section 2 covers name*10 to name*10+9. Name "3"
                                // gives "30" to "39".
                                seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                // Section 3 adds tab*100 and pads to three digits. Tab 2 in row
                                // mode with name "4" gives "240" to "249". Tab 0 adds nothing.
                                int m = (tab == 0) ? 0 : (tab * 100);
                                seat = (m + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2)
                            {
                                // In column mode, section 2 steps by ten. Name "3" gives "03",
                                // "13" and so on up to "93".
                                seat = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int k = (tab == 0) ? 0 : (tab * 100);
                                seat = (k + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                            }
                        }
                        currentChip = curChip;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            currentChip += seatBetDict[seat];
                        }
                        UpdateChipsOnSeat(seat, currentChip, false);
                        seatBetDict[seat] = currentChip;
                        // Each of the ten seats gets one chip of curChip, so ten seats at 50
                        // charge 500.
                        chips += curChip;
                    }
                    balance -= chips;
                    inPlay += chips;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);


                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        public void SendCurrentTimeRequest()
        {
            SFSObject sfsO = new SFSObject();
            sfsO.PutUtfString("cmd", "current_time");
            Aptitude.SFSConnect.Instance.SendExtensionRequest("current_time", sfsO);
        }

        public virtual void SendAllBetRequest(bool printerBet = false)
        {
            ISFSArray seatsArray = new SFSArray();
            // Group bets go with the seat bets, each under its group's name as the seat.
            foreach (KeyValuePair<string, int> entry in seatBetDict.Concat(groupBetDict))
            {
                Debug.Log(entry.Key + " " + entry.Value);
                ISFSObject so = new SFSObject();
                so.PutText("seat", entry.Key);
                so.PutInt("bet", entry.Value);
                seatsArray.AddSFSObject(so);
            }
            ISFSObject sfsObject = new SFSObject();
            sfsObject.PutSFSArray("bets", seatsArray);
            sfsObject.PutUtfString("cmd", "bet");
            // spinID must be numeric, because Int64.Parse throws otherwise.
            sfsObject.PutLong("game_id", Int64.Parse(GameController.Instance.spinID));
            switch (deviceType)
            {
                case GameDeviceType.PRINT:
                    {
                        // PRINT mode snapshots the bets for Repeat before sending. NORMAL mode
                        // takes its snapshot when a result ends or on reset.
                        if (seatBetDict.Count > 0)
                        {
                            EnablePlayButton(ButtonType.REPEAT, true);
                            previousBet.Clear();
                            foreach (KeyValuePair<string, int> entry in seatBetDict)
                            {
                                previousBet.Add(entry.Key, entry.Value);
                            }
                        }
                        if (groupBetDict.Count > 0)
                        {

                            EnablePlayButton(ButtonType.REPEAT, true);
                            previousGroupBet.Clear();
                            foreach (KeyValuePair<string, int> entry in groupBetDict)
                            {
                                previousGroupBet.Add(entry.Key, entry.Value);
                            }
                        }
                        Aptitude.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", sfsObject);
                    }
                    break;
                case GameDeviceType.NORMAL:
                    Aptitude.SFSConnect.Instance.SendExtensionRequest("bet", sfsObject);
                    break;
            }

        }

        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                if (betArray.Count > 0)
                {
                    // Earlier random seats are removed only when a new set arrives. prevRandBets
                    // goes back to the balance below even when betArray is empty.
                    foreach (string i in prevBetSeatList)
                    {
                        seatBetDict.Remove(i);
                        UpdateChipsOnSeat(i, 0, false);
                    }
                }
                ISFSObject sfsObject = new SFSObject();
                sfsObject.PutSFSArray("bets", betArray);
                sfsObject.PutInt("section", section);
                sfsObject.PutInt("tab_index", tripleBetTabIndex);
                sfsObject.PutUtfString("cmd", "randomBet");
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int chipsRequired = 0;
                bool limitExceed = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject sfso in betArray)
                    {
                        bool invalidLimit = false;
                        int chips = sfso.GetInt("bet");
                        string seat = sfso.GetText("seat");


                        switch (seat.Length)
                        {
                            case 1:
                                if (chips > singleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 2:
                                if (chips > doubleBetLimit)
                                    invalidLimit = true;
                                break;
                            case 3:
                                if (chips > tripleBetLimit)
                                    invalidLimit = true;
                                break;
                        }
                        // Random bets set the seat to the given amount rather than adding to it.
                        if (!invalidLimit)
                        {
                            seatBetDict[seat] = chips;
                            UpdateChipsOnSeat(seat, chips, false);
                            chipsRequired += chips;
                        }
                        else
                        {
                            // Seats over their limit are skipped and not charged. The rest are
                            // still placed.
                            limitExceed = invalidLimit;
                        }

                    }
                }


                balance -= chipsRequired;
                inPlay += chipsRequired;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                if (limitExceed)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        public void SendClearRequest(bool betClr = false)
        {
            // Outside COUNTDOWN nothing is refunded or cleared.
            if (gameState == GameState.COUNTDOWN)
            {
                switch (deviceType)
                {
                    case GameDeviceType.PRINT:
                        // In PRINT mode betClr means the chips went out as a ticket, so in-play is
                        // zeroed with no refund. Any other clear returns the in-play chips to the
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
                Clear();
            }
        }

        //Validations

        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int chips = (int)bet;
            if (chips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
                chips += seatBetDict[seat];

            // This limit applies to the seat's total after the new chip, while the balance check
            // above covers only the new chip. A seat at 9,500 given a 1,000 chip reaches 10,500
            // and is refused.
            if (chips > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        public void ValidateGroupBet(int bet, string seat, bool groupB = false)
        {
            int chips = (int)bet;
            if (chips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (groupBetDict.ContainsKey(seat))
                chips += groupBetDict[seat];

            if (chips > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int chips = curChip * 5;
            if (chips > balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> betSeats = new List<string>();
            betSeats.Clear();
            for (int i = 0; i < 10; i++)
            {
                string seat = null;

                if (name == "E")
                {

                    seat = i.ToString();
                    betSeats.Add(seat);
                }
                else
                {

                    seat = i.ToString();
                    betSeats.Add(seat);
                }
            }

            foreach (string i in betSeats)
            {


                int chips1 = curChip;
                try
                {
                    ValidateSingleBet(chips1, i);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            // The balance must cover all ten chips at once. Each seat is then checked against the
            // 10,000 cap together with its existing bet.
            int chips = curChip * 10;
            string seat = null;
            if (chips > balance)
            {
                throw new NotEnoughCoinsException();
            }
            for (int i = 0; i < 10; i++)
            {
                int chips1 = curChip;

                {
                    seat = null;
                    if (row)
                    {
                        if (section == 2)
                        {
                            seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int m = (tab == 0) ? 0 : (tab * 100);
                            seat = (m + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                        {
                            seat = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int k = (tab == 0) ? 0 : (tab * 100);
                            seat = (k + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                        }
                    }


                }
                try
                {
                    ValidateSingleBet(chips1, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> seatsToDoubles = new List<string>();
            // Group bets count too, as SendDoubleRequest doubles them.
            foreach (KeyValuePair<string, int> entry in seatBetDict.Concat(groupBetDict))
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                {
                    seatsToDoubles.Add(entry.Key);
                }
            }
            // The list is empty when there are no bets, or when even the first seat in
            // enumeration order is larger than the balance.
            if (seatsToDoubles.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
            // The cap applies to the doubled sum of all current bets, not to each seat. Bets
            // totalling 6,000 would reach 12,000, so they are refused.
            if (chipsRequired * 2 > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }
        public void ValidateTripleBet()
        {
            int chipsRequired = 0;
            List<string> seatsToDoubles = new List<string>();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                {
                    seatsToDoubles.Add(entry.Key);
                }
            }
            if (seatsToDoubles.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
            if (chipsRequired * 2 > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }
        public void ValidateRebet()
        {
            int x = 0;
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                x += entry.Value;
            }
            int y = 0;
            foreach (KeyValuePair<string, int> entry in previousBet)
            {
                y += entry.Value;
            }
            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                x += entry.Value;
            }
            foreach (KeyValuePair<string, int> entry in previousGroupBet)
            {
                y += entry.Value;
            }

            // The previous total must fit the balance as it stands now, before the rebet refunds
            // the current chips.
            if (y > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }




        #endregion

        #region Coroutines
        public IEnumerator StartCountdown()
        {
            // Each pass waits one second and then subtracts one. The loop ends when gameTime
            // reaches zero or the state leaves COUNTDOWN and STOP_BETTING.
            while (gameTime > 0 && ((gameState == GameState.COUNTDOWN) || (gameState == GameState.STOP_BETTING)))
            {
                yield return new WaitForSeconds(1.0f);
                UpdateGameTimer(1, false);
                UpdateTimer(gameTime);
                // Betting closes on the tick that lands exactly on 5, so this happens once per
                // round.
                if (gameTime <= 5 && gameTime == (5))
                {
                    ChangeState(GameState.STOP_BETTING);
                }
                // At 3 seconds, NORMAL mode reports whether the last bet reply had chips in play,
                // as recorded in betSaved.
                if (gameTime == (3) && deviceType == GameDeviceType.NORMAL)
                {
                    if (betSaved)
                    {
                        UpdateStatusMsg(ConstantsABC_C.BET_ACCEPTED);
                    }
                    else
                    {
                        UpdateStatusMsg(ConstantsABC_C.BET_NOT_ACCEPTED);
                    }
                }

                if (gameTime <= 0)
                {
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }
        }
        #endregion
        #region Misc

        public void UpdateGameTimer(int seconds, bool hideTimer)
        {
            lock (lock_)
            {
                // Clamped at zero so that the countdown and WaitForGameOver see 0, never a
                // negative time.
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }

        public void DisableUI(bool notification = true)
        {
            DisableInputFields();
            ShowBonus(false);
            // With notification false only the blocker is shown, with no message or sound.
            if (notification)
                UpdateMsg();
            else
                EnableBlocker(true);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.TRIPLE, false);

            foreach (BetButtonAB b in betButtons)
            {
                b.EnableGlowAnimation(false);
            }
        }
        public void OnUndo(string seatNo, int chip)
        {
            int a = seatNo.Length;
            a = seatNo.Length;

            // GameObject.Find returns null when no active object has that name, so seat strings
            // must match an active scene object.
            if (GameObject.Find(seatNo).GetComponent<BetButtonAB>())
            {
                BetButtonAB b = GameObject.Find(seatNo).GetComponent<BetButtonAB>();
                b.OnUndo(chip);
            }
        }
        public virtual void UpdateChipsOnSeat(string seatNo, int chip, bool initBet = false)
        {

            int seat = seatNo.Length;
            // Any chip change that is not an initial bet hides the last win amount.
            if (!initBet)
            {
                winTxt.text = string.Empty;
                EnableWinLabel(false);
            }

            BetButtonAB b = new BetButtonAB();
            if (GameObject.Find(seatNo).GetComponent<BetButtonAB>())
            {
                b = GameObject.Find(seatNo).GetComponent<BetButtonAB>();
                if (initBet)
                {
                    b.valueUpdates(chip, false, initBet);
                }
                else
                    b.valueUpdates(chip, false);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonAB>())
            {
                GroupButtonAB b1 = GameObject.Find(seatNo).GetComponent<GroupButtonAB>();
                if (initBet)
                {
                    b1.valueUpdates(chip, false, initBet);
                }
                else
                    b1.valueUpdates(chip, false);
            }
        }

        public void ClearGame()
        {
            scoreCard.Reset();
            Clear();
            Reset();
        }
        public void Clear()
        {
            // Only local state is cleared here; no request is sent.
            seatBetDict.Clear();
            groupBetDict.Clear();
            ClrAction();

        }
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int cc = 0;
            foreach (SpinHistory sh in dt)
            {
                spinHistoryDict.Add(cc, sh);
                cc++;
            }
        }
        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> kp in spinHistoryDict)
            {
                string lNum = kp.Value.luckyNo;

                scoreCard.UpdateGamePlayHistory(kp.Key, lNum, kp.Value.bonusSpin, kp.Value.drawTime, kp.Value.isBahar);
            }
        }

        IEnumerator WaitForGameOver(string lucky, float winAmount, float andarWin, float baharWin, float doubleWin, bool hasWin, bool round1)
        {
            // This is polled once per frame, and the result is held back until the countdown has
            // run out.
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

            // A reset that arrived during the countdown is applied before dealing, so the next
            // round's timer runs while the cards and the win are shown.
            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }
            StartWheelRotation(lucky, winAmount, andarWin, baharWin, doubleWin, round1);


        }
        public void UIUpdate(ISFSObject dt)
        {
            int chip = dt.GetInt("bet");
            int section = dt.GetInt("section");
            string seat = dt.GetText("seatno");
            // The reply's balance and in-play replace the local values, and the seat total is set
            // rather than added.
            balance = dt.GetInt("balance");
            UpdateBalance(balance);
            UpdateInPlayChips(dt.GetInt("inplay"));
            seatBetDict[seat] = chip;
            int seatLength = seat.Length;

            if (GameObject.Find(seat).GetComponent<BetButtonAB>())
            {
                BetButtonAB b = GameObject.Find(seat).GetComponent<BetButtonAB>();
                b.valueUpdates(chip, false);
            }
        }

        private void PopulateResetData()
        {
            roundState = RoundState.ROUND1;
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }

            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            spinID = resetData.gameID;
            gameTime = resetData.gameTime;
            UIManager.Instance.header.EnableCloseGameBtn(true);
            ChangeState(GameState.COUNTDOWN);
            houseCard = resetData.cardData;
            scoreCard.UpdateHouseCardHistory(houseCard);
            UpdateRoomID(resetData.gameID);
            UpdateNextSpinTxt(resetData.nextSpin);
            UpdateTimer(gameTime);
            GameController.Instance.lagProcessed = false;
            SendCurrentTimeRequest();
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
            if (resetData != null)
                resetData.hasData = false;
        }

        public void StartWheelRotation(string luckyNo, float totalWon, float andarW, float baharW, float doubleW, bool round1)
        {
            // luckyNo holds outer, third and row in that order, one character each. In a
            // four-character value the last two characters form the row: "1210" gives "1", 2 and
            // 10. At least three characters are required.
            string outer = luckyNo.Substring(0, 1);
            int third = int.Parse(luckyNo.Substring(1, 1));
            int row = int.Parse(luckyNo.Substring(2, 1));
            if(luckyNo.Length == 4)
            {
                row = int.Parse(luckyNo.Substring(2, 2));
            }
            cardDealer.StartDealing(outer, third, row, (totalWon > 0), round1);
            StartCoroutine(Highlight(outer, totalWon, andarW, baharW, doubleW));

        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            PlayMusic(Music.COIN_ANIMATION);
        }

        private IEnumerator Highlight(string outer, float totalWon, float single, float doubleW, float triple)
        {
            // Timeline after dealing starts: 6 s to the win or loss, then 1 s, then 1.6 s to the
            // highlight, 1 s to the timer reset and 3 s more. EnableBettingState follows 2 s
            // later, about 14.6 s in all.
            yield return new WaitForSeconds(6f);
            ShowBonus(GameController.Instance.playerBonus);
            if (totalWon > 0)
            {
                audioManager.StopWheelSpin();
                PlayMusic(Music.WIN);
                winDialog.SetWinData(totalWon);
            }
            else
            {
                // On a loss the clear only takes effect if the state is COUNTDOWN by now, as it is
                // when a reset has already been applied.
                SendClearRequest(false);
                EnablePlayButton(ButtonType.REPEAT, true);
            }

            // Coins are thrown only for wins of 900 or more. Smaller wins get the dialog alone.
            if (totalWon >= 900)
            {
                ThrowCoins();
            }

            yield return new WaitForSeconds(1f);

            PlayMusic(Music.WHEEL_STOP);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(1.6f);
            PlayMusic(Music.WHEEL_STOP);
            HighlightWonNumber(outer, totalWon, single, doubleW, triple);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();

            yield return new WaitForSeconds(1f);
            timerBg.color = Color.green;
            UpdateTimerBar(0);
            yield return new WaitForSeconds(3f);

            // The snapshot for Repeat is taken before the buttons are cleared. A round with no
            // seat bets keeps the older snapshot.
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }

            foreach (BetButtonAB b in betButtons)
            {
                b.Clear();
            }

            cardDealer.EnableDealer(false);
            // Invoke looks the method up by this name string, so the string must change with any
            // rename.
            Invoke("EnableBettingState", 2f);

        }

        public virtual void ClrAction()
        {
            int chipsAvailable = 0;
            foreach (BetButtonAB b in betButtons)
            {
                b.Clear();
                if (seatBetDict.ContainsKey(b.seat))
                {
                    chipsAvailable += seatBetDict[b.seat];
                }

            }
            foreach (GroupButtonAB b in grpBetButtons)
            {
                b.Clear();
                if (seatBetDict.ContainsKey(b.seat))
                {
                    chipsAvailable += seatBetDict[b.seat];
                }

            }
            // When this is called from Clear the dictionaries are already empty, so the sum is 0
            // and Clear, Double and Bet are switched off.
            if (chipsAvailable <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
            }

            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.INFO, true);


        }
        public void Reset()
        {
            curChip = selectedChip[0].GetComponent<BetChipAB>().chips;
        }

        public void StopGame()
        {
            cardDealer.ResetCards();
            StopAllCoroutines();
            audioManager.StopWheelSpin();
            ChangeState(GameState.STOP_COUNTDOWN);

        }


        public void PlayMusic(GameUtil.Music music)
        {
            // Sounds are held back while INITIATED, which keeps setup and listener wiring silent.
            if (gameState != GameState.INITIATED)
            {
                audioManager.PlayMusic(music);
            }
        }

        #endregion
        #endregion
        #region JSondata
        public void LoadHistory(PrinterComponents.PrintType printType)
        {
            // From and to are both midnight of today's local date, in milliseconds since 1 January
            // 1970 taken without a time zone, so the query covers a single day.
            DateTime refTime = new DateTime(1970, 1, 1);
            DateTime epochStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = epochStart - refTime;
            string millis = span.TotalMilliseconds.ToString("####");

            // The request time is UTC in the invariant culture, so its format does not follow
            // device settings.
            string time = DateTime.UtcNow
                        .ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            string url = "https://cp.gameserver.example/psg/printerGameResultREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) +
                   "&game=" + gameID +
                   "&gametype=" + UIManager.Instance.gameTimerIndex +
                   "&fromDate=" + millis + "&toDate=" + millis + "&time=" + time;

            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }

        private string jsonData(WWW url)
        {

            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }

        IEnumerator LoadData(string url, PrinterComponents.PrintType printType)
        {
            string data = string.Empty;


            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            data = jsonData(www);
            www.Dispose();

            JsonData dataL = JsonMapper.ToObject(data);
            JsonData result = dataL["data"];

            // Each load replaces the whole history.
            GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < result.Count; i++)
            {
                // Each cast needs the JSON field to hold exactly that kind of value, or LitJson
                // throws.
                int tId = (int)result[i]["ticketId"];
                int pCs = (int)result[i]["playedChips"];
                int wCs = (int)result[i]["winChips"];
                bool claimedd = (bool)result[i]["claimed"];
                int gameIdd = (int)result[i]["gameId"];
                double comm = (double)result[i]["stokezPoints"];
                string LN = (string)result[i]["luckyNo"];
                int PSV = (int)result[i]["bonusSpinVal"];
                // Every ticket in this load gets the same draw time, nextSpinHis.
                string drawTime = nextSpinHis;
                string ticketTime = (string)result[i]["ticketTime"];
                bool canceled = (bool)result[i]["cancelled"];
                bool hasBonus = (bool)result[i]["bonusSpin"];

                int sPoint = (int)result[i]["startChips"];
                int ePoint = (int)result[i]["endChips"];

                List<Bets> outerBets = new List<Bets>();
                List<Bets> rowBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets>();


                string gameId = gameIdd.ToString();
                // This uses the same middle split as the room id, with gameIDMark inserted. 12345
                // gives "12", then the mark, then "345".
                int hLen = gameId.Length / 2;
                string firstHalf = gameId.Substring(0, hLen);
                string secondHalf = gameId.Substring(hLen, gameId.Length - hLen);
                gameId = firstHalf + gameIDMark + secondHalf;
                for (int j = 0; j < result[i]["bets"].Count; j++)
                {
                    string seatNo = (string)result[i]["bets"][j]["seatNo"];
                    int chips = (int)result[i]["bets"][j]["chips"];
                    Debug.Log(result[i]["bets"][j]);
                    double prize = (double)result[i]["bets"][j]["prize"];

                    Bets bet = new Bets(seatNo, chips, prize);
                    // Seat length sorts the bets into outer (1), row (2) and triple (3). Other
                    // lengths are dropped.
                    if (seatNo.Length == 1)
                    {
                        outerBets.Add(bet);
                    }
                    else if (seatNo.Length == 2)
                    {
                        rowBets.Add(bet);
                    }
                    else if (seatNo.Length == 3)
                    {
                        tripleBets.Add(bet);
                    }
                }

                // Within a bucket every seat has the same length, so for digit seats string order
                // matches numeric order.
                outerBets.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                rowBets.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                tripleBets.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });

                for (int j = 0; j < result[i]["groupBets"].Count; j++)
                {
                    string group = (string)result[i]["groupBets"][j]["group"];
                    string seatNo = (string)result[i]["groupBets"][j]["seatNo"];
                    int chips = (int)result[i]["groupBets"][j]["chips"];
                    double prize = (double)result[i]["groupBets"][j]["prize"];
                    GroupBets gBets = new GroupBets(group, seatNo, chips, prize);
                    groupBets.Add(gBets);
                }

                GameHistory g = new GameHistory(gameId, pCs, wCs, claimedd, tId, outerBets, rowBets, tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets, hasBonus, sPoint, ePoint);
                GameController.Instance.gameHistory.Add(g);

            }

            if (UIManager.Instance.Print)
            {
                switch (printType)
                {
                    case PrinterComponents.PrintType.BETSAVED:
                        foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
                        {
                            if (gh.ticketId.ToString() == ticketID)
                            {
                                UIManager.Instance.printJob.CreateData(gh, printType, 0);
                            }
                        }
                        break;
                    case PrinterComponents.PrintType.AUTO_CLAIM:
                        PrintTickets(printType);
                        break;
                    case PrinterComponents.PrintType.ALL_CLAIM:
                        PrintAllTickets(printType);
                        break;
                }
            }
        }
        private void PrintTickets(PrinterComponents.PrintType printType)
        {
            // index counts only the matching tickets, so printed tickets get consecutive
            // positions.
            int index = 0;
            foreach (GameHistory gh in GameController.Instance.gameHistory)
            {
                if (gh.gameId == gameID)
                {
                    UIManager.Instance.printJob.CreateData(gh, printType, index);
                    index++;
                }
            }
        }

        private void PrintAllTickets(PrinterComponents.PrintType printType)
        {
            // The print index is the ticket's position in allClaimTickets.
            for (int i = 0; i < allClaimTickets.Count; i++)
            {
                foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId == allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(gh, printType, i);
                    }
                }
            }
        }
        #endregion
    }
}
