using Aptitude;
using SimpleJSON;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System;
using System.IO;
using System.IO.Ports;
using TxtFile = System.IO.File;
using System.Threading;
using SFSLitJson;
using CraneGame;
using System.Globalization;
using GameUtil;
using OnBarcode.Barcode;

namespace HR1
{
    /// <summary>
    /// Class to manage all view operations of the horse race game.
    /// </summary>
    [RequireComponent(typeof(AudioManager_TZ))]
    public class GameTez : MonoBehaviour, GameCentre
    {
        GameState gameState;
        internal GameDeviceType deviceType;
        public GameUtil.InfoPanelType infoPanelType;
        GameSpinState gameSpinState;
        #region References
        public GameObject bettingSection;
        public TrackController trackSection;
        /// <summary>
        /// GetComponent runs on every access. RequireComponent makes sure the component exists.
        /// </summary>
        internal AudioManager_TZ audioManager
        {
            get { return GetComponent<AudioManager_TZ>(); }
        }
        public PrevSpinPanel prevSpinPanel;

        [Header("Horse Details")]
        public HorseData[] horselist;

        [Space]
        internal static List<Button_TZ> betButtons = new List<Button_TZ>();
        [Space]
        public Button_TZ[] betButton;

        [Header("Buttons")]
        public Button clearBtn, repeatBtn, doubleBtn, betBtn;
        [Space]
        public Button infoBtn, exitBtn;

        [Space]
        [Header("Bet Chips")]
        public BetChipController_TZ betChipsController;

        [Space]
        [Header("Timer Components")]
        [Range(0, 180)]
        public int gameTime;
        public int totalGameTime;
        public int gameTimeLimit;
        public int gameTimeR
        {
            get { return gameTime; }
            set { gameTime = value; }
        }

        public string gameName;
        public string gameNameR
        {
            get { return gameName; }
        }
        public string gameID;
        bool firstGame;
        public Dictionary<string, int> seatBetDict { get; set; }
        [HideInInspector]
        public string nextSpin, nextSpinHis, ticketID;


        [Space]
        public Color normalTimeColor;
        public Color lastChanceTimeColor, noBetTimeColor;
        [Space]
        public Timer_TZ timerTxt;
        public Image timerBG;

        [Space]
        public Text inplayTxt;
        public Text winTxt;
        public Text balanceTxt;
        public Text roomIDTxt;
        [Space]
        [Header("StatusMsg")]
        public GameObject instructionPanel;
        public Text statusMsgTxt;
        [Space]
        public ScoreCard_TZ scoreCard;
        [Space]
        public GameObject buttonBlocker;


        [Space]
        [Header("Info Components")]
        public Transform infoLayer;
        public Windialog_TZ winDialog;
        public InfoPanel infoPanel;

        #endregion

        #region Variables
        int inPlay;
        public string gameIDMark;
        public bool bonusSpin;
        public int bonusValue;
        bool betSaved = false;
        TotalWinAmount winTotal;
        float totalWinAmount;
        string winNumer;
        int singleBetLimit, doubleBetLimit, tripleBetLimit;
        IEnumerator messageIenum;
        IEnumerator waitForGame;
        IEnumerator countdownTimerCo;
        public float balance
        {
            get { return GameController.Instance.playerBalance; }
            set { GameController.Instance.playerBalance = value; }
        }
        public int curChip
        {
            get { return betChipsController.curSelectedChip; }
            set { betChipsController.curSelectedChip = value; }
        }
        public bool playerBonus
        {
            get { return GameController.Instance.playerBonus; }
            set { GameController.Instance.playerBonus = value; }
        }
        [Space]
        [Header("Printer Components")]
        public GameObject drawTimePanel;
        public Text drawTime;
        public Dictionary<string, int> previousBetDict = new Dictionary<string, int>();
        public List<MultiBet> multiBetHistory = new List<MultiBet>();
        public List<int> allClaimTickets = new List<int>();
        #endregion

        [Space]
        public Sprite rulesPage;
        [Space]
        public Text currentTime;
        public GameObject balanceAnim;
        public ParticleSystem coinPS;
        void Update()
        {
            currentTime.text = DateTime.Now.ToString("dd-MM-yyyy") + "     " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        #region Gamestates

        private void ChangeState(GameState gameS)
        {
            gameState = gameS;
            switch (gameState)
            {
                // Listeners are added on every entry into INITIATED, and InitGame is the path that
                // enters it.
                case GameState.INITIATED:
                    firstGame = true;
                    gameSpinState = GameSpinState.SESSION;
                    seatBetDict = new Dictionary<string, int>();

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
                    DisablebetButton(false);
                    trackSection.Reset();
                    SwitchToTrack(false);
                    // betButtons is static, so it is shared by every GameTez instance. Emptying it
                    // here drops buttons registered by any earlier session.
                    betButtons.Clear();
                    clearBtn.onClick.AddListener(() =>
                    {
                        PlayMusic(Music.UNDO);
                        OnClearBtnClick();
                    });
                    doubleBtn.onClick.AddListener(() =>
                    {
                        PlayMusic(Music.CHIPS);
                        OnDoubleBtnClick();
                    });
                    repeatBtn.onClick.AddListener(() =>
                    {
                        PlayMusic(Music.CHIPS);
                        OnRepeatBtnClick();
                    });
                    infoBtn.onClick.AddListener(() =>
                    {
                        PlayMusic(Music.CHIPS);
                        OnInfoBtnClick();
                    });
                    betBtn.onClick.AddListener(() =>
                    {
                        PlayMusic(Music.CHIPS);
                        OnBetBtnClick();
                    });
                    exitBtn.onClick.AddListener(() => { UIManager.Instance.header.CloseTripleChance(); });

                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.BET, false);
                    balanceAnim.SetActive(false);
                    coinPS.gameObject.SetActive(false);
                    InitButtonPanels();
                    EnableBlocker(true);
                    scoreCard.Reset();
                    betChipsController.ResetChips();
                    betChipsController.SelectChip(0);
                    UpdateInPlayChips(0);
                    UpdateWinChips(0);
                    EnableWinLabel(false);
                    winDialog.DisablePanel();
                    prevSpinPanel.gameObject.SetActive(false);
                    UpdateBalance(balance);
                    HideInstructionPanel();
                    break;
                case GameState.COUNTDOWN:
                    ResetBetButtons();
                    EnableBlocker(false);
                    EnablePlayButton(ButtonType.INFO, true);
                    break;
                // The local stake goes back to the shown balance and the seat map is emptied. In
                // the normal flow the bets were already sent by UpdateStopBettingResponse; a
                // PRINT device's board not sent with the bet button stays out of the draw.
                case GameState.STOP_BETTING:
                    SwitchToTrack(true);
                    DisablebetButton(false);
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

                    // True only when betting is entered with no time left, as from
                    // UpdateInitResponse at zero. The race view is hidden again and the previous
                    // result shown.
                    if(gameTime <= 0)
                    {
                        SwitchToTrack(false);
                        prevSpinPanel.gameObject.SetActive(true);
                    }
                    PlayMusic(Music.NO_MORE_BET);
                    EnableBlocker(true);
                    UIManager.Instance.EnablePanelContainer();
                    DisableInputFields();
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.BET, false);
                    trackSection.resultObj.gameObject.SetActive(false);
                    break;
                case GameState.SPINNING:
                    SwitchToTrack(true);
                    break;
                case GameState.SHOWING_RESULT:
                    EnableWinLabel(true);
                    scoreCard.ShowSpinHistory(spinHistoryDict);
                    string num = winNumer;
                    if (totalWinAmount > 0)
                    {
                        UpdateStatusMsg(Constants_TZ.YOU_WIN);
                        PlayMusic(Music.WIN);
                        balanceAnim.SetActive(true);
                        // Coins are thrown only for wins of 900 or more.
                        if (totalWinAmount >= 900)
                        {
                            ThrowCoins();
                        }
                    }
                    // The lucky number is one-based. For example, "3" selects horselist[2]. A
                    // non-numeric value throws FormatException.
                    winDialog.SetWinData(totalWinAmount, bonusValue, winTotal, horselist[int.Parse(num) - 1]);
                    UpdateBalance(balance);
                    UIManager.Instance.header.EnableCloseGameBtn(true);
                    EnablePlayButton(ButtonType.INFO, true);
                    // COUNTDOWN is entered straight away so the result screen has an active state.
                    // Chips come back with EnableBettingState after 5 seconds, at the same time as
                    // the track is hidden.
                    ChangeState(GameState.COUNTDOWN);
                    Invoke("EnableBettingState", 5f);
                    StartCoroutine(SwitichingPanel());
                    break;
            }
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            PlayMusic(Music.COIN_ANIMATION);
        }

        IEnumerator SwitichingPanel()
        {
            yield return new WaitForSeconds(5f);
            SwitchToTrack(false);
        }

        internal void DisableInputFields()
        {

            foreach (Button_TZ b in betButtons)
            {

                b.DisableInputField();
            }

        }
        void SwitchToTrack(bool enable)
        {
            bettingSection.SetActive(!enable);
            trackSection.gameObject.SetActive(enable);

        }

        void EnableBlocker(bool v)
        {
            buttonBlocker.SetActive(v);
        }

        void EnableBettingState()
        {
            UpdateBalance(balance);
            trackSection.Reset();
            prevSpinPanel.gameObject.SetActive(false);
            DisablebetButton(true);
            UpdateStatusMsg(Constants_TZ.PLACE_YOUR_CHIPS);
            audioManager.PlayMusic(Music.PLACE_BETS);

            if (previousBetDict.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);

            inPlay = 0;
            seatBetDict.Clear();
            multiBetHistory.Clear();
            UpdateInPlayChips(inPlay);
            EnableBlocker(false);
            SendClearRequest();
            gameSpinState = GameSpinState.SESSION;
        }
        #endregion

        #region Game Initialization
        public void InitGame(string gID, GameDeviceType gt)
        {
            audioManager.Mute(UIManager.Instance.muteB);
            gameID = gID;
            deviceType = gt;
            ChangeState(GameState.INITIATED);
        }

        void InitButtonPanels()
        {
            InitSingleButtons();
            InitHorses();
        }

        void InitSingleButtons()
        {
            for (int i = 0; i < betButton.Length; i++)
            {
                betButton[i].Reset();
                betButton[i].InitButton();
            }
        }

        /// <summary>
        /// horselist needs at least as many entries as trackSection.horses.
        /// </summary>
        void InitHorses()
        {
            for (int i = 0; i < trackSection.horses.Length; i++)
            {
                trackSection.horses[i].horseData = horselist[i];
            }
        }

        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }
        #endregion


        public void OnError(Exception e)
        {
            // Any exception other than MaxLimitReachedException is reported as not enough points.
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants_TZ.MAX_LIMIT_REACHED);
                UIManager.Instance.ShowAlertDialog(Constants_TZ.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants_TZ.NOT_ENOUGH_POINTS);
                UIManager.Instance.ShowAlertDialog("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");

            }
        }

        #region Buttons
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                // On NORMAL devices, enabling Clear hides Repeat, and the two share one slot.
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    if (enable)
                        SwitchRepeat(false);
                    break;
                case ButtonType.REPEAT:
                    SwitchRepeat(enable);
                    repeatBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    betBtn.interactable = enable;
                    break;
            }
        }

        void DisablebetButton(bool enable)
        {
            betChipsController.DisableChips(enable);
        }

        /// <summary>
        /// Only NORMAL devices swap Clear and Repeat. PRINT devices keep both as they are.
        /// </summary>
        void SwitchRepeat(bool enable)
        {
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    if (enable)
                    {
                        clearBtn.gameObject.SetActive(false);
                        repeatBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        clearBtn.gameObject.SetActive(true);
                        repeatBtn.gameObject.SetActive(false);
                    }
                    break;
            };
        }
        void OnClearBtnClick()
        {
            DisableInputFields();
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

        /// <summary>
        /// The bets are sent and then the stake is cleared with betClr true. On PRINT devices this
        /// drops inPlay without refunding it, since the stake now belongs to a saved ticket.
        /// </summary>
        void OnBetBtnClick()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        void OnInfoBtnClick()
        {
            if (infoPanelType == InfoPanelType.UNIQUE)
            {
                infoPanel.EnablePanel(true, gameID, rulesPage);
            }
            else
            {
                UIManager.Instance.EnableInfoPanel(gameID, rulesPage);
            }
        }
        #endregion

        #region Updation
        void UpdateNextSpinTxt(string data)
        {

            drawTime.text = data;
        }

        public void UpdateInPlayChips(int data)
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

        public void UpdateBalance(float data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdateBalance(data);
        }

        /// <summary>
        /// Inserts "TZ" at the middle, with the extra character on the right. For example, "12345"
        /// becomes "12TZ345", and a single character gets "TZ" appended, as in "7TZ".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int s = roomid.Length / 2;
                string str1 = roomid.Substring(0, s);
                string str2 = roomid.Substring(s, roomid.Length - s);
                roomid = str1 + "TZ" + str2;
            }
            else
            {
                roomid += "TZ";
            }

            if (roomIDTxt)
                roomIDTxt.text = roomid;
        }

        /// <summary>
        /// The running hide timer is stopped, so each new message gets its own full 3 seconds.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (messageIenum != null)
            {
                StopCoroutine(messageIenum);
            }
            statusMsgTxt.text = msg;
            messageIenum = ShowInstructionPanel();
            StartCoroutine(messageIenum);

        }
        private IEnumerator ShowInstructionPanel()
        {
            instructionPanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            HideInstructionPanel();
        }

        void HideInstructionPanel()
        {
            instructionPanel.SetActive(false);
        }

        IEnumerator WaitForGameOver(string lucky, float winAmount, TotalWinAmount totalWin, bool hasWin, float balance)
        {
            // The race waits until the local countdown reaches zero, even if the result arrives
            // earlier.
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
            // A reset held back during the race is applied only after the race has started.
            if(resetData != null && resetData.hasData)
                PopulateResetData();

        }

        void StartLuckyDraw(string winNum, float winAmount, TotalWinAmount totalW)
        {
            winTotal = totalW;
            totalWinAmount = winAmount;
            ChangeState(GameState.SPINNING);
            trackSection.StartRace(winNum);
        }

        internal void SpinComplete()
        {
            ChangeState(GameState.SHOWING_RESULT);
        }

        public void PlayMusic(Music music)
        {
            // Silent during INITIATED, so setup resets make no sound.
            if (gameState != GameState.INITIATED)
                audioManager.PlayMusic(music);
        }

        /// <summary>
        /// Keep this in step with the immediate branch of UpdateResetResponse, which does the same
        /// steps.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateNextSpinTxt(resetData.nextSpin);
            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            if (seatBetDict.Count > 0)
            {
                previousBetDict.Clear();
                foreach (KeyValuePair<string, int> pair in seatBetDict)
                {
                    previousBetDict.Add(pair.Key, pair.Value);
                }
            }
            UpdateRoomID(resetData.gameID);
            gameTime = resetData.gameTime;
            UpdateTimer(gameTime, TimeFormat.SEC);
            GameController.Instance.lagProcessed = false;
            gameState = GameState.COUNTDOWN;
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
            SendCurrentTimeRequest();
            if (resetData != null)
                resetData.hasData = false;

        }

        public void UpdateAdjustPointResponse(float data)
        {
            // Three cases: the balance covers the amount, or bets are cleared and the amount taken
            // from the combined balance. For example, balance 40 with inPlay 100 and data 120
            // becomes 140 after the clear and 20 after the deduction. When neither holds, nothing
            // is deducted.
            if(balance >= data)
            {
                balance -= data;
            }
            else if(balance < data && (balance + inPlay) >= data)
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

        public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData)
        {
            totalGameTime = totalGameT;
            UpdateNextSpinTxt(nextSpin);
            singleBetLimit = singleBetL;
            gameTime = gTime;
            int temp = 0;
            spinHistoryDict.Clear();
            foreach (SpinHistory history in spinHistory)
            {
                if (temp == 0)
                {
                    // Only the first history entry sets the previous-result panel. luckyNo is
                    // one-based, as in SHOWING_RESULT.
                    prevSpinPanel.UpdateMsg(horselist[int.Parse(history.luckyNo) - 1]);
                }
                spinHistoryDict.Add(temp, history);
                temp += 1;
            }
            scoreCard.ShowSpinHistory(spinHistoryDict);
            // Five seconds or less means betting is already closed, which matches the cut-off in
            // StartCountdown.
            if (gameTime <= 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }
            else
            {
                ChangeState(GameState.COUNTDOWN);
                SwitchToTrack(false);
                EnableBettingState();
            }
            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime, TimeFormat.SEC);
            UpdateInPlayChips(inplay);

            bonusSpin = powerSpinM;
            // When bonus mode is off, bonusValue is set to 1, not to powerSpinV.
            bonusValue = bonusSpin ? powerSpinV : 1;
            UpdateBalance(balance);
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
            gameSpinState = GameSpinState.SESSION;
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec, TimeFormat.SEC);
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;
            bonusSpin = powerSpinM;
            bonusValue = powerSpinV;
            UpdateSpinHistory(spinHistory);
            // Only one pending race start is kept. A repeated result replaces the earlier wait.
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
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

        ResetData resetData;
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            // A reset that arrives mid-race is held in resetData. WaitForGameOver applies it
            // through PopulateResetData once the race has started. Otherwise it applies at once.
            if(gameTimeR == 0 || gameSpinState == GameSpinState.SESSION)
            {
                // Before the first result there is no SHOWING_RESULT to schedule
                // EnableBettingState, so it is called here instead.
                if(firstGame)
                {
                    EnableBettingState();
                }
                UpdateNextSpinTxt(rData.nextSpin);
                if (countdownTimerCo != null)
                    StopCoroutine(countdownTimerCo);
                countdownTimerCo = StartCountdown();
                // The bets just played are copied into previousBetDict so Repeat can restore them
                // in the next round.
                if (seatBetDict.Count > 0)
                {
                    previousBetDict.Clear();
                    foreach (KeyValuePair<string, int> pair in seatBetDict)
                    {
                        previousBetDict.Add(pair.Key, pair.Value);
                    }
                }
                UpdateRoomID(rData.gameID);
                gameTime = rData.gameTime;
                UpdateTimer(gameTime, TimeFormat.SEC);
                GameController.Instance.lagProcessed = false;
                // Assigned directly instead of through ChangeState, so none of COUNTDOWN's UI side
                // effects run here.
                gameState = GameState.COUNTDOWN;
                // Stopping first makes sure only one countdown coroutine drives gameTime.
                StopCoroutine(countdownTimerCo);
                StartCoroutine(countdownTimerCo);
                // Asks the server for the remaining seconds, to correct the locally set gameTime.
                SendCurrentTimeRequest();
                if(resetData != null)
                    resetData.hasData = false;
            }else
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
            // The server reports a failed save with ticket ID "0".
            if (ticketID == "0")
            {

                UpdateStatusMsg(Constants_TZ.TICKET_SAVED_FAILED);
            }
            else
            {
                balance = bal;
                UpdateStatusMsg(Constants_TZ.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
                // The ticket is recorded so that a later cancel can remove it by ticket ID.
                multiBetHistory.Add(new MultiBet(gameID, ticketID, previousBetDict, string.Empty));
            }
            string dt = System.DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");
			UpdateBalance(balance);
        }

        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            // A ticket ID of "0" means the claim was rejected.
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_TZ.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants_TZ.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    // Every history record with this ticket ID is printed, and the history comes
                    // from the last LoadHistory.
                    foreach (GameHistory g in GameController.Instance.gameHistory)
                    {
                        if (g.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(g, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            switch (infoPanelType)
            {
                case GameUtil.InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.RefreshInfoPanel(true);
                    }
                    break;
                case GameUtil.InfoPanelType.COMMON:
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                            {
                                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                            }
                            break;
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

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);
            if(UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {

                // allClaimTickets takes the ids the info panel claimed; the history is reloaded
                // first and then printed through the ALL_CLAIM case of LoadData.
                allClaimTickets = GameController.Instance.allClaimTickets;
                LoadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }
            UpdateStatusMsg(Constants_TZ.ALL_TICKETS_CLAIMED);
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.RefreshInfoPanel(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                            {
                                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                            }
                            break;
                    }
                    break;
            }
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateDeleteResponse(string tid, float bal)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants_TZ.TICKET_CANCEL_FAILED);
            }
            else
            {
                balance = bal;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants_TZ.TICKET_CANCELED);
                switch (infoPanelType)
                {
                    case InfoPanelType.UNIQUE:
                        if (infoPanel.gameHistoryCont.activeSelf)
                        {
                            infoPanel.RefreshInfoPanel(true);
                        }
                        break;
                    case InfoPanelType.COMMON:
                        switch (deviceType)
                        {
                            case GameDeviceType.NORMAL:
                                if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                                {
                                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                                }
                                break;
                        }
                        break;
                }
                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (GameHistory g in GameController.Instance.gameHistory)
                    {
                        if (g.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(g, PrinterComponents.PrintType.CANCEL, 0);
                        }
                    }
                }
            }
            MultiBet mb = null;
            // If several entries share the ID, the last one wins. With no match, null is passed to
            // Remove, which removes nothing.
            foreach (MultiBet m in multiBetHistory)
            {
                if (m.ticketID == tid)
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
                foreach (SFSObject data in seatsChipsArr)
                {
                    string seatNo = data.GetText("seat");
                    int chip = data.GetInt("bet");
                    UpdateChipsOnSeat(seatNo, chip);
                    // Remove comes before Add because Add throws on an existing key. Together they
                    // overwrite the seat's amount.
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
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
                foreach (SFSObject data in bets)
                {
                    int chip = data.GetInt("bet");
                    string seatNo = data.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
        {
            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject data in undobets)
                {
                    int chip = data.GetInt("bet");
                    string seatNo = data.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    // Seats undone to zero are left out, so Count reflects only seats that still
                    // hold chips.
                    if (chip > 0)
                        seatBetDict.Add(seatNo, chip);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateRandomBetResponse(ISFSArray randomBets, float bal, int betInplay)
        {
            if (randomBets != null && randomBets.Count > 0)
            {
                foreach (SFSObject data in randomBets)
                {
                    int chip = data.GetInt("bet");
                    string seatNo = data.GetText("seat");
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict.Remove(seatNo);
                    seatBetDict.Add(seatNo, chip);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// A positive in-play amount from the server counts as accepted, and the 3-second message
        /// uses it. Anything else clears the local bets.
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
            UpdateStatusMsg(Constants_TZ.BET_NOT_ACCEPTED);
        }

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

        public void UpdateBetNotSavedResponse(float bal)
        {
            UpdateStatusMsg(Constants_TZ.BET_NOT_ACCEPTED);
            SendClearRequest();
            UpdateBalance(bal);
        }

        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1f);

                UpdateGameTimer(1, false);

                // Ticks are one second each and these are equality checks. A time sync that jumps
                // past 15, 5 or 3 skips that step for the round.
                if (gameTime <= 15 && gameTime == 15)
                {
                    PlayMusic(Music.FINAL_CHANCE);
                    UpdateStatusMsg(Constants_TZ.LAST_CHANCE);
                }
                if (gameTime <= 5 && gameTime == 5)
                {
                    UpdateStatusMsg(Constants_TZ.NO_MORE_PLAY);
                    // Betting closes at 5 seconds, which matches the gameTime <= 5 check in
                    // UpdateInitResponse.
                    ChangeState(GameState.STOP_BETTING);
                }

                if (gameTime == 3 && deviceType == GameDeviceType.NORMAL)
                {
                    if (betSaved)
                    {
                        UpdateStatusMsg(Constants_TZ.BET_ACCEPTED);
                    }
                    else
                    {
                        UpdateStatusMsg(Constants_TZ.BET_NOT_ACCEPTED);
                    }
                }

                if (gameTime == 3)
                {
                    trackSection.StartCountDown();
                }

                if (gameTime <= 0)
                {
                    // ChangeState has no case for STOP_COUNTDOWN, so this only sets gameState and
                    // ends the loop.
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }
        }
        [Space]
        readonly object lock_ = new object();
        public void UpdateGameTimer(int seconds, bool hide)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                // Clamped so that extra ticks or large decrements never show a negative time.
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

        void UpdateTimer(float secs, TimeFormat timeFormat)
        {
            switch (timeFormat)
            {
                case TimeFormat.MIN_SEC:
                    float min = Mathf.Floor(secs / 60);
                    float sec = secs - min * 60;
                    timerTxt.UpdateTimer(min.ToString("00") + ":" + sec.ToString("00"), false);
                    break;
                case TimeFormat.SEC:
                    timerTxt.UpdateTimer(secs.ToString("00"), false);
                    break;
            }
            // Colour bands: above 15 is normal, 6 to 15 is last chance, and 5 or less is no more
            // bets.
            if (secs <= 15 && secs > 5)
            {
                timerTxt.timerText.color = lastChanceTimeColor;
            }
            else if (secs <= 5)
            {

                timerTxt.timerText.color = noBetTimeColor;
            }
            else if (secs > 15)
            {

                timerTxt.timerText.color = normalTimeColor;
            }
            // This reduces to secs / totalGameTime. For example, 30 of 120 gives 0.25. A
            // totalGameTime of 0 gives an infinite or NaN fill rather than an exception.
            timerBG.fillAmount = 1 - (1 - (secs / totalGameTime));
        }
        #endregion

        #region Extension Requests
        public void SendCurrentTimeRequest()
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", obj);
        }
        public void SendAllBetRequest()
        {
            // The bets are copied for Repeat before sending. An empty seat map still sends an
            // empty "bets" array.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                previousBetDict.Clear();
                foreach (KeyValuePair<string, int> pair in seatBetDict)
                {
                    previousBetDict.Add(pair.Key, pair.Value);
                }
            }

            ISFSArray passBetArr = new SFSArray();
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                ISFSObject temp = new SFSObject();
                temp.PutText("seat", pair.Key);
                temp.PutInt("bet", pair.Value);
                passBetArr.AddSFSObject(temp);
            }

            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", passBetArr);
            obj.PutUtfString("cmd", "bet");
            // spinID must be a numeric string, or long.Parse throws before anything is sent.
            obj.PutLong("game_id", long.Parse(GameController.Instance.spinID));
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", obj);
                    break;
                case GameDeviceType.PRINT:
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", obj);
                    break;
            }


        #endregion
        }
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            // Seat names must match scene object names. A missing object makes Find return null
            // and this line throw.
            if (GameObject.Find(seatNo).GetComponent<Button_TZ>())
            {
                Button_TZ temp = GameObject.Find(seatNo).GetComponent<Button_TZ>();
                temp.ValueUpdates(chip, false);
            }
        }
        #region Betting
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                // Validation runs before any state changes, so a thrown limit or balance error
                // leaves balance, inPlay and the seat untouched.
                try
                {
                    int currentBet = betChipsController.curSelectedChip;
                    ValidateSingleBet(currentBet, seat);
                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    int tempInt = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        tempInt = seatBetDict[seat];
                    }
                    tempInt += currentBet;
                    seatBetDict[seat] = tempInt;
                    UpdateChipsOnSeat(seat, tempInt);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Replaces the seat's amount instead of adding to it. The old amount is refunded and the
        /// new one charged, so a seat going from 50 to 30 returns 20 to balance.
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
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                // Earlier random seats are wiped only when a new random set arrives. An empty
                // array keeps them on screen, although prevRandBets is still refunded below.
                if (betArray.Count > 0)
                {
                    foreach (string s in prevBetSeatList)
                    {
                        seatBetDict.Remove(s);
                        UpdateChipsOnSeat(s, 0);
                    }
                }
                ISFSObject obj = new SFSObject();
                obj.PutSFSArray("bets", betArray);
                obj.PutInt("section", section);
                obj.PutInt("tab_index", tripleBetTabIndex);
                obj.PutUtfString("cmd", "randomBet");
                // update random bet chips here
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int chipsRequired = 0;
                bool maxLimitReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject data in betArray)
                    {
                        bool breakBet = false;
                        int chip = data.GetInt("bet");
                        string seatNo = data.GetText("seat");
                        int seatLength = seatNo.Length;
                        // Entries over singleBetLimit on one-character seats are skipped, not
                        // trimmed. They cost nothing and only raise the max-limit message.
                        switch (seatLength)
                        {
                            case 1:
                                if (chip > singleBetLimit)
                                {
                                    breakBet = true;
                                }
                                break;
                        }

                        if (!breakBet)
                        {
                            seatBetDict[seatNo] = chip;
                            UpdateChipsOnSeat(seatNo, chip);
                            chipsRequired += chip;

                        }
                        else
                        {
                            maxLimitReached = breakBet;
                        }
                    }
                }
                balance -= chipsRequired;
                inPlay += chipsRequired;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants_TZ.MAX_LIMIT_REACHED);
                }
            }
        }

        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateDoubleBet();
                    int chipsRequired = 0;
                    List<string> doubleSeatList = new List<string>();
                    // Seats are kept only while the running total stays within balance, in the
                    // dictionary's enumeration order. For example, with balance 100 and seats at
                    // 60, 30 and 20, the totals are 60, 90 and 110, so only the first two seats
                    // are doubled, at a cost of 90.
                    foreach (KeyValuePair<string, int> pair in seatBetDict)
                    {
                        chipsRequired += pair.Value;
                        if (chipsRequired <= balance)
                        {
                            doubleSeatList.Add(pair.Key);
                        }
                    }
                    Debug.Log("chipsRequired after: " + chipsRequired);
                    int doubleChips = 0;
                    bool maxLimitReached = false;
                    foreach (string doubleSeat in doubleSeatList)
                    {

                        bool doubleChipsBreak = false;
                        int singleChips = 0;
                        if (seatBetDict.ContainsKey(doubleSeat))
                        {
                            singleChips = seatBetDict[doubleSeat];
                        }
                        int newChips = singleChips * 2;

                        int seatLength = doubleSeat.Length;
                        switch (seatLength)
                        {

                            case 1:
                                if (newChips > singleBetLimit)
                                {
                                    doubleChipsBreak = true;
                                }
                                break;
                        }

                        if (!doubleChipsBreak)
                        {
                            UpdateChipsOnSeat(doubleSeat, newChips);
                            seatBetDict[doubleSeat] = newChips;
                            doubleChips += singleChips;
                        }
                        else
                        {
                            maxLimitReached = doubleChipsBreak;
                        }
                    }
                    Debug.Log("chipsRequired: " + (chipsRequired) + ", balance: " + balance);
                    // chipsRequired still holds the total of every seat, including those skipped
                    // above. So this message can appear even though some seats were doubled.
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants_TZ.NOT_ENOUGH_POINTS);
                    }
                    if (maxLimitReached)
                    {
                        UpdateStatusMsg(Constants_TZ.MAX_LIMIT_REACHED);
                    }
                    balance -= doubleChips;
                    inPlay += doubleChips;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateRebet();
                    int chipsUndo = 0;
                    int chipsRebet = 0;
                    // Keys are copied to a list first because writing to seatBetDict while
                    // enumerating it would throw.
                    List<string> temp = new List<string>();
                    foreach (KeyValuePair<string, int> pair in seatBetDict)
                    {
                        chipsUndo += pair.Value;
                        temp.Add(pair.Key);
                    }
                    foreach (string repeatSeat in temp)
                    {
                        // Each seat is zeroed on screen before the old stake is refunded and the
                        // previous bets are placed. Seats absent from previousBetDict are left
                        // visibly empty.
                        seatBetDict[repeatSeat] = 0;
                        UpdateChipsOnSeat(repeatSeat, 0);
                    }
                    balance += chipsUndo;
                    inPlay -= chipsUndo;
                    seatBetDict.Clear();

                    foreach (KeyValuePair<string, int> pair in previousBetDict)
                    {
                        int chips = pair.Value;
                        string seat = pair.Key;
                        UpdateChipsOnSeat(seat, chips);
                        seatBetDict[seat] = chips;
                        chipsRebet += chips;
                    }
                    balance -= chipsRebet;
                    inPlay += chipsRebet;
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
        // When odd or even is clicked.
        public void SendBetArrayRequest(int section, bool row, int tab, ButtonType bType, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    int chipsRequired = 0;
                    int currentBet = betChipsController.curSelectedChip;
                    string seat = null;
                    ValidateOEBet(bType);
                    // Seats "0".."9": EVEN takes 0, 2, 4, 6 and 8, and ODD takes 1, 3, 5, 7 and 9.
                    // Each chosen seat gains the selected chip on top of its current amount, and
                    // only the added chips are charged.
                    for (int i = 0; i < 10; i++)
                    {
                        seat = null;
                        switch (bType)
                        {
                            case ButtonType.EVEN:
                                if (i % 2 == 0)
                                {
                                    seat = i.ToString();
                                    currentBet = betChipsController.curSelectedChip;
                                    if (seatBetDict.ContainsKey(seat))
                                    {
                                        currentBet += seatBetDict[seat];
                                    }
                                    UpdateChipsOnSeat(seat, currentBet);
                                    seatBetDict[seat] = currentBet;
                                    chipsRequired += betChipsController.curSelectedChip;
                                }
                                break;
                            case ButtonType.ODD:
                                if (i % 2 != 0)
                                {
                                    seat = i.ToString();
                                    currentBet = betChipsController.curSelectedChip;
                                    if (seatBetDict.ContainsKey(seat))
                                    {
                                        currentBet += seatBetDict[seat];
                                    }
                                    UpdateChipsOnSeat(seat, currentBet);
                                    seatBetDict[seat] = currentBet;
                                    chipsRequired += betChipsController.curSelectedChip;
                                }
                                break;
                        }
                    }
                    balance -= chipsRequired;
                    inPlay += chipsRequired;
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
        #endregion

        #region Validation

        void ValidateSingleBet(int bet, string seat)
        {

            int tempInt = bet;
            // The balance check uses only the new chip. The limit check uses the seat total,
            // meaning existing amount plus new chip. For example, a seat at 90 with a chip of 20
            // and a limit of 100 throws MaxLimitReachedException.
            if (tempInt > balance)
            {
                throw new NotEnoughCoinsException();
            }
            else
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    tempInt += seatBetDict[seat];
                }

            }

            int seatLength = seat.Length;
            switch (seatLength)
            {

                // Only one-character seat names are capped, at singleBetLimit. Longer seat names
                // have no limit here.
                case 1:
                    if (tempInt > singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;

            }

        }

        /// <summary>
        /// Throws when there are no bets at all, since the list stays empty. It also throws when
        /// the first enumerated seat alone is more than the balance.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> doubleSeatList = new List<string>();
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                chipsRequired += pair.Value;
                if (chipsRequired <= balance)
                {
                    doubleSeatList.Add(pair.Key);
                }
            }

            if (doubleSeatList.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        public void ValidateRebet()
        {
            int totalCurrent = 0;
            foreach (KeyValuePair<string, int> pair in seatBetDict)
            {
                totalCurrent += pair.Value;
            }
            int totalPrevious = 0;
            foreach (KeyValuePair<string, int> pair in previousBetDict)
            {
                totalPrevious += pair.Value;
            }
            // Only the previous total is compared with the balance. The current stake, which
            // SendRebetRequest refunds first, is not added here. For example, balance 20, current
            // bets 80 and previous bets 90 throws, although the balance after the refund would be
            // 100.
            if ((totalPrevious) > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }

        void ValidateOEBet(ButtonType bType)
        {

            // An odd or even bet covers five seats, so the balance must cover five chips. For
            // example, chip 10 needs 50.
            int requiredBetChips = betChipsController.curSelectedChip * 5;
            if (requiredBetChips > balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> seatList = new List<string>();
            seatList.Clear();
            // Only the seats the bet covers, the even or the odd ones of "0" to "9", are checked
            // against the per-seat limit.
            for (int i = 0; i < 10; i++)
            {
                string seat = null;
                switch (bType)
                {
                    case ButtonType.EVEN:
                        seat = i.ToString();
                        if (i % 2 == 0) seatList.Add(seat);
                        break;
                    case ButtonType.ODD:
                        seat = i.ToString();
                        if (i % 2 != 0) seatList.Add(seat);
                        break;
                }

            }
            foreach (string s in seatList)
            {

                int currentBet = betChipsController.curSelectedChip;
                try
                {
                    ValidateSingleBet(currentBet, s);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                    throw ex;
                }

            }
        }
        #endregion

        #region Undo
        public void SendClearRequest(bool betClr = false)
        {

            // Clearing only applies during COUNTDOWN. In any other state the call does nothing.
            if (gameState == GameState.COUNTDOWN)
            {
                switch (deviceType)
                {
                    case GameDeviceType.NORMAL:
                        balance += inPlay;
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        break;
                    case GameDeviceType.PRINT:
                        // betClr true skips the refund, because the stake has been committed by
                        // the Bet button.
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
                EnablePlayButton(ButtonType.REPEAT, previousBetDict.Count > 0 ? true : false);
            }

        }

        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            // When lastBet is positive the seat must already be in seatBetDict, or the lookup
            // throws. Balance and inPlay change even when it is zero or less.
            if (lastBet > 0)
            {
                int prev = seatBetDict[seat];
                prev -= lastBet;
                seatBetDict[seat] = prev;
                OnUndo(seat, prev);
            }
        }

        void OnUndo(string seat, int netChips)
        {

            if (GameObject.Find(seat).GetComponent<Button_TZ>())
            {
                Button_TZ temp = GameObject.Find(seat).GetComponent<Button_TZ>();
                temp.OnUndo(netChips);
            }
        }



        public void SendUndoGroupBetRequest(Dictionary<string, int> betArray)
        {
            int tPrev;
            int chipsRequired = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in betArray)
                {
                    int chips = pair.Value;
                    string seat = pair.Key;
                    chipsRequired += chips;
                    // Every key in betArray must already be in seatBetDict, or the indexer throws.
                    tPrev = seatBetDict[seat];
                    tPrev -= chips;
                    seatBetDict[seat] = tPrev;
                    OnUndo(seat, tPrev);
                }
            }
            balance += chipsRequired;
            inPlay -= chipsRequired;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
            }
        }
        #endregion

        #region SpinsHistory
        Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int count = 0;
            foreach (SpinHistory history in dt)
            {
                spinHistoryDict.Add(count, history);
                count += 1;
            }
        }
        #endregion
        public void StopGame()
        {
            trackSection.Reset();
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

        void Clear()
        {
            seatBetDict.Clear();
            ResetBetButtons();
        }

        public void ClearSpinHistory()
        {
            scoreCard.Reset();
            spinHistoryDict.Clear();
        }

        public void ResetBetButtons()
        {
            int tempChips = 0;
            foreach (Button_TZ b in betButtons)
            {
                b.Clear();
                if (seatBetDict.ContainsKey(b.seat))
                {
                    tempChips += seatBetDict[b.seat];
                }

            }
            // The sum covers only seats with a registered button. Since Clear empties seatBetDict
            // first, this usually disables the buttons.
            if (tempChips <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        #region LoadHistory
        public void LoadHistory(PrinterComponents.PrintType printType)
        {
                // Milliseconds from the Unix epoch to today's local midnight. Since fromDate and
                // toDate are equal, only today's tickets are requested. For example, one day after
                // the epoch gives "86400000".
                DateTime date1 = new DateTime(1970, 1, 1);
                DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);

                TimeSpan ts = date2 - date1;

                string fromDate = ts.TotalMilliseconds.ToString("####");
                // UTC time with the invariant culture, so the query string does not depend on the
                // device locale.
                string currentTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                string url = "https://results.gameserver.example/api/printerGameResultREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + gameID +  "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + currentTime;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }
        /// <summary>
        /// Returns the body only when the request has finished. LoadData waits for completion
        /// first, so its JSON parse never sees the fallback text.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
                return url.text;
            return "not loaded";
        }
        IEnumerator LoadData(string url, PrinterComponents.PrintType printType)
        {
            string data = String.Empty;
            WWW www = new WWW(url);
            while (!www.isDone)
                yield return null;
            data = jsonData(www);
            www.Dispose();

            JsonData jsonOut = JsonMapper.ToObject(data);
            JsonData dataNew = jsonOut["data"];
            // The shared history is emptied before the rebuild, so earlier tickets are replaced
            // rather than merged.
            GameController.Instance.gameHistory.Clear();

            for (int i = 0; i < dataNew.Count; i++)
            {
                int tId = (int)dataNew[i]["ticketId"];
                int pCs = (int)dataNew[i]["playedChips"];
                int wCs = (int)dataNew[i]["winChips"];
                bool claimedd = (bool)dataNew[i]["claimed"];
                int gameIdd = (int)dataNew[i]["gameId"];
                double comm = (double)dataNew[i]["stokezPoints"];
                string LN = (string)dataNew[i]["luckyNo"];
                int PSV = (int)dataNew[i]["bonusSpinVal"];
                // Every record gets the same draw time, nextSpinHis, not a time from the response.
                string drawTime = nextSpinHis;
                string ticketTime = (string)dataNew[i]["ticketTime"];
                bool canceled = (bool)dataNew[i]["cancelled"];
                bool hasBonus = (bool)dataNew[i]["bonusSpin"];
                int sPoint = (int)dataNew[i]["startChips"];
                int ePoint = (int)dataNew[i]["endChips"];

                List<Bets> singleBet = new List<Bets>();
                List<Bets> doubleBet = new List<Bets>();
                List<Bets> colourBet = new List<Bets>();
                List<GroupBets> groupBet = new List<GroupBets>();
                string gId = gameIdd.ToString();
                // Inserts gameIDMark at the middle of the ID. For example, "1234" becomes "12" +
                // gameIDMark + "34", and an odd length puts the extra digit on the right.
                int halfLength = gId.Length / 2;
                string str1 = gId.Substring(0, halfLength);
                string str2 = gId.Substring(halfLength, gId.Length - halfLength);
                gId = str1 + gameIDMark + str2;
                for (int j = 0; j < dataNew[i]["bets"].Count; j++)
                {
                    string sn;
                    int ch;
                    double p;

                    sn = (string)dataNew[i]["bets"][j]["seatNo"];
                    ch = (int)dataNew[i]["bets"][j]["chips"];
                    Debug.Log(dataNew[i]["bets"][j]);
                    p = (double)dataNew[i]["bets"][j]["prize"];
                    Bets bet = new Bets(sn, ch, p);
                    // Bets are sorted by seat-name length. Names of any other length are dropped
                    // from the record.
                    if (sn.Length == 1)
                    {
                        singleBet.Add(bet);
                    }
                    else if (sn.Length == 2)
                    {
                        doubleBet.Add(bet);
                    }
                    else if (sn.Length == 3)
                    {
                        colourBet.Add(bet);
                    }
                }

                singleBet.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                doubleBet.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                colourBet.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                for (int j = 0; j < dataNew[i]["groupBets"].Count; j++)
                {
                    string g;
                    string sn1;
                    int ch1;
                    double p1;

                    g = ((string)dataNew[i]["groupBets"][j]["group"]);
                    sn1 = (string)dataNew[i]["groupBets"][j]["seatNo"];
                    ch1 = (int)dataNew[i]["groupBets"][j]["chips"];
                    p1 = (double)dataNew[i]["groupBets"][j]["prize"];
                    GroupBets gb = new GroupBets(g, sn1, ch1, p1);
                    groupBet.Add(gb);
                }

                GameHistory records = new GameHistory(gId, pCs, wCs, claimedd, tId, singleBet, doubleBet, colourBet, LN, PSV, drawTime, ticketTime, canceled, comm, groupBet, hasBonus, sPoint, ePoint);
                GameController.Instance.gameHistory.Add(records);
            }
            if (UIManager.Instance.Print)
            {
                switch (printType)
                {
                    case PrinterComponents.PrintType.BETSAVED:
                        foreach (GameHistory g in GameController.Instance.gameHistory)
                        {

                            // The match is made against the ticketID field, not a parameter.
                            if (g.ticketId.ToString() == ticketID)
                            {

                                UIManager.Instance.printJob.CreateData(g, printType, 0);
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

        void PrintTickets(PrinterComponents.PrintType printType)
        {
            int i = 0;
            foreach (GameHistory g in GameController.Instance.gameHistory)
            {

                // The print index counts only records of this game, starting at zero.
                if (g.gameId == gameID)
                {
                    UIManager.Instance.printJob.CreateData(g, printType, i);
                    i++;
                }
            }
        }

        void PrintAllTickets(PrinterComponents.PrintType printType)
        {
            // The print index is the ticket's position in allClaimTickets, not its position in the
            // history.
            for (int j = 0; j < allClaimTickets.Count; j++)
            {
                foreach (GameHistory g in GameController.Instance.gameHistory)
                {
                    if (g.ticketId == allClaimTickets[j])
                        UIManager.Instance.printJob.CreateData(g, printType, j);
                }
            }
        }
        #endregion
    }
}
