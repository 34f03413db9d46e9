/*
 * Runs one table of the timed ten-number spin: seat buttons (ButtonLCT) and row buttons
 * (GroupBtnLCT) feed the Send...Request bet methods, server replies arrive through the
 * Update...Response handlers, and ChangeState moves the table through INITIATED, COUNTDOWN,
 * STOP_BETTING, SPINNING and SHOWING_RESULT. Bets are held locally in seatBetDict; a row bet puts
 * the selected chip on each of its seats. Each bet path debits the shared balance and credits
 * inPlay by the same amount, and each clear path reverses that. StartCountdown ticks gameTime down
 * and closes betting at five seconds. A lucky-number reply waits for gameTime to reach zero, then
 * the result is shown after spinTime, and reset data that arrives early is parked and applied once
 * the result is drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace LCT
{
    /// <summary>
    /// The table of the room STW10, on the scene root "GameLC10". The audioManager property calls
    /// GetComponent on every access, so this attribute keeps an AudioManager_TZ on the same
    /// GameObject for those calls to find.
    /// </summary>
    [RequireComponent(typeof(AudioManager_TZ))]
    public class GameLCT : MonoBehaviour, GameCentre
    {
        [Header("Button Components")]
        /// <summary>
        /// Seats are named by their number, "1" to "10"; GameObject.Find reaches them by that name.
        /// </summary>
        public ButtonLCT[] betButton;
        public GroupBtnLCT[] rowButton;
        /// <summary>
        /// Live row buttons; each adds itself in Start and removes itself in OnDestroy.
        /// </summary>
        public static List<GroupBtnLCT> groupBtn = new List<GroupBtnLCT>();

        [Space]
        public GameObject chipVPrefab;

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
        public BetChipController_LCT betChipsController;

        [Space]
        [Header("Timer Components")]
        [Range(0, 180)]
        public int gameTime;
        /// <summary>
        /// Full round length from the init reply, the divisor of the timer fill.
        /// </summary>
        public int totalGameTime;
        public string gameName;
        public string gameID;
        /// <summary>
        /// True from INITIATED until the first lucky-number reply; while it holds, a reset that
        /// arrives at zero time also reopens betting.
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
        public Text winTxt;
        public Text balanceTxt;
        public Text roomIDTxt;

        [Space]
        [Header("StatusMsg")]
        public InstructionPanel_LCT instructionPanel;

        [Space]
        [Header("Result")]
        public Image resultImg;
        public Text resultTxt;
        /// <summary>
        /// Indexed by lucky number - 1, here and in InfoPanel_LCT.
        /// </summary>
        public Sprite[] numberIcons;
        /// <summary>
        /// Seconds between the draw and the result being shown.
        /// </summary>
        public float spinTime = 2f;

        [Space]
        public GameObject buttonBlocker;

        [Space]
        [Header("Info Components")]
        public InfoPanelType infoPanelType;
        public InfoPanel_LCT infoPanel;
        public GameObject winDialog;
        public Text winDialogTxt;

        [Header("Printer Components")]
        public Text drawTime;
        [Space]
        public Sprite rulesPage;

        /// <summary>
        /// Every Send... bet method returns at once unless this is COUNTDOWN, and PlayMusic stays
        /// silent while it is INITIATED.
        /// </summary>
        private GameState gameState;
        /// <summary>
        /// NORMAL devices send their bets when betting stops and return the local stake at
        /// STOP_BETTING. PRINT devices show the bet button and send bets as "PRINTER_BET" tickets.
        /// </summary>
        private GameDeviceType deviceType;

        internal AudioManager_TZ audioManager
        {
            get { return GetComponent<AudioManager_TZ>(); }
        }

        public int gameTimeR
        {
            get { return gameTime; }
            set { gameTime = value; }
        }

        public string gameNameR
        {
            get { return gameName; }
        }

        /// <summary>
        /// Wraps GameController.Instance.playerBalance, so every local debit or refund changes the
        /// one balance the rest of the client shows.
        /// </summary>
        public float balance
        {
            get { return GameController.Instance.playerBalance; }
            set { GameController.Instance.playerBalance = value; }
        }

        /// <summary>
        /// Chips staked this round; balance plus inPlay stays the same while chips are moved.
        /// </summary>
        int inPlay;
        /// <summary>
        /// Inserted into the middle of the room ID by UpdateRoomID.
        /// </summary>
        public string gameIDMark;

        /// <summary>
        /// Maps a seat name to the total chips on it this round; row bets are spread into their
        /// seats here.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Keyed by a row button's GameObject name; GroupBtnLCT removes its entry when cleared.
        /// </summary>
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Snapshot of seatBetDict that the repeat button replays. It is refreshed on reset and on
        /// a print-device bet, and only when seatBetDict has entries.
        /// </summary>
        public Dictionary<string, int> previousBet = new Dictionary<string, int>();
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();

        /// <summary>
        /// Set by StartLuckyDraw and read by SHOWING_RESULT once the result is shown.
        /// </summary>
        float totalWinAmount;
        string winNumer;
        /// <summary>
        /// The most one seat may hold, from the init reply.
        /// </summary>
        int singleBetLimit;

        readonly object lock_ = new object();

        /// <summary>
        /// gameState is assigned before the switch, so code run from a case already sees the new
        /// phase. SHOWING_RESULT calls ChangeState(COUNTDOWN) itself.
        /// </summary>
        void ChangeState(GameState gameS)
        {
            gameState = gameS;
            switch (gameS)
            {
                case GameState.INITIATED:
                    firstGame = true;
                    // Only print devices show the bet button. Normal devices send their board
                    // when betting stops.
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            betBtn.gameObject.SetActive(false);
                            break;
                        case GameDeviceType.PRINT:
                            betBtn.gameObject.SetActive(true);
                            break;
                    }

                    audioManager.StopWheelSpin();
                    infoPanel.EnablePanel(false);
                    groupBtn.Clear();

                    clearBtn.onClick.AddListener(() => {
                        OnClearBtnClick();
                        PlayMusic(Music.UNDO);
                    });
                    doubleBtn.onClick.AddListener(() => {
                        OnDoubleBtnClick();
                        PlayMusic(Music.CHIPS);
                    });
                    repeatBtn.onClick.AddListener(() => {
                        OnRepeatBtnClick();
                        PlayMusic(Music.CHIPS);
                    });
                    infoBtn.onClick.AddListener(() => {
                        OnInfoBtnClick();
                        PlayMusic(Music.CHIPS);
                    });
                    betBtn.onClick.AddListener(() => {
                        OnBetBtnClick();
                        PlayMusic(Music.CHIPS);
                    });

                    // All game buttons start disabled. INFO comes back on COUNTDOWN, and REPEAT
                    // in EnableBettingState when a previous board exists.
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.BET, false);

                    InitSingleButtons();
                    EnableBlocker(true);
                    resultImg.gameObject.SetActive(false);
                    betChipsController.ResetChips();
                    // Chip 0 becomes the selected chip, which every bet path reads through
                    // curSelectedChip.
                    betChipsController.SelectChip(0);
                    UpdateInPlayChips(0);
                    UpdateWinChips(0);
                    EnableWinLabel(false);
                    winDialog.SetActive(false);
                    UpdateBalance(balance);
                    UpdateStatusMsg(string.Empty);
                    break;
                case GameState.COUNTDOWN:
                    infoPanel.EnablePanel(false);
                    EnablePlayButton(ButtonType.INFO, true);
                    break;
                case GameState.STOP_BETTING:
                    // The local stake goes back to balance and the board is cleared. On NORMAL
                    // devices UpdateStopBettingResponse has sent the board to the server; on PRINT
                    // devices a board not sent with the bet button stays out of the draw.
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
                    PlayMusic(Music.NO_MORE_BET);
                    infoPanel.EnablePanel(false);
                    UIManager.Instance.EnablePanelContainer();
                    EnableBlocker(true);
                    DisableInputFields();
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    break;
                case GameState.SPINNING:
                    // Hides the previous result until the new one is drawn.
                    resultImg.gameObject.SetActive(false);
                    audioManager.StartWheelSpin();
                    break;
                case GameState.SHOWING_RESULT:
                    audioManager.StopWheelSpin();
                    ShowResult(winNumer);
                    EnableWinLabel(true);
                    // Only a positive win opens the dialog.
                    if (totalWinAmount > 0)
                    {
                        UpdateStatusMsg(Constants_LCT.YOU_WIN);
                        PlayMusic(Music.WIN);
                        winDialogTxt.text = totalWinAmount.ToString();
                        winDialog.SetActive(true);
                        Invoke("DisableWinDialog", 3f);
                    }
                    UpdateBalance(balance);
                    UIManager.Instance.header.EnableCloseGameBtn(true);
                    EnablePlayButton(ButtonType.INFO, true);
                    // The state goes straight back to COUNTDOWN, and seats reopen a second later
                    // when Invoke calls EnableBettingState by its name.
                    ChangeState(GameState.COUNTDOWN);
                    Invoke("EnableBettingState", 1f);
                    break;
            }
        }

        void DisableWinDialog()
        {
            winDialog.SetActive(false);
        }

        /// <summary>
        /// Shows a 1-based lucky number: "3" shows numberIcons[2].
        /// </summary>
        void ShowResult(string lucky)
        {
            resultImg.gameObject.SetActive(true);
            resultImg.sprite = numberIcons[int.Parse(lucky) - 1];
            resultTxt.text = lucky;
        }

        /// <summary>
        /// Closes the amount field on every seat, so no typed amount applies once betting stops.
        /// </summary>
        internal void DisableInputFields()
        {
            foreach (ButtonLCT button in betButton)
            {
                button.DisableInputField();
            }
        }

        void EnableBlocker(bool v)
        {
            buttonBlocker.SetActive(v);
        }

        /// <summary>
        /// Opens a round for betting. inPlay is zeroed before SendClearRequest, so that clear only
        /// empties the board.
        /// </summary>
        void EnableBettingState()
        {
            UpdateBalance(balance);
            UpdateStatusMsg(Constants_LCT.PLACE_YOUR_CHIPS);
            audioManager.PlayMusic(Music.PLACE_BETS);
            // Repeat is offered only when a snapshot of an earlier board exists.
            if (previousBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
            inPlay = 0;
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            EnableBlocker(false);
            SendClearRequest(false);
        }

        /// <summary>
        /// deviceType has to be set before INITIATED runs, because that case shows or hides the
        /// bet button by it.
        /// </summary>
        public void InitGame(string gID, GameDeviceType gt)
        {
            audioManager.Mute(UIManager.Instance.muteB);
            deviceType = gt;
            gameID = gID;
            ChangeState(GameState.INITIATED);
        }

        /// <summary>
        /// Gives every row button its chip overlay from chipVPrefab, hidden and empty, and resets
        /// every seat before its first use.
        /// </summary>
        void InitSingleButtons()
        {
            foreach (GroupBtnLCT row in rowButton)
            {
                GameObject grpChip = Instantiate(chipVPrefab, row.transform);
                row.valueChipG = grpChip;
                grpChip.GetComponent<Image>().enabled = false;
                grpChip.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                grpChip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
            }

            foreach (ButtonLCT single in betButton)
            {
                single.Reset();
                single.InitButton();
            }
        }

        /// <summary>
        /// MaxLimitReachedException gets its own message; every other exception is reported as not
        /// enough points.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants_LCT.MAX_LIMIT_REACHED);
                UIManager.Instance.ShowAlertDialog(Constants_LCT.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants_LCT.NOT_ENOUGH_POINTS);
                UIManager.Instance.ShowAlertDialog(Constants_LCT.NOT_ENOUGH_POINTS);
            }
        }

        /// <summary>
        /// The enabled sprite is set only when a button is enabled; INFO never changes its sprite.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                    {
                        clearBtn.image.sprite = btnSprite;
                    }
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                    {
                        doubleBtn.image.sprite = btnSprite;
                    }
                    doubleBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        repeatBtn.image.sprite = btnSprite;
                    }
                    repeatBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                    {
                        betBtn.image.sprite = btnSprite;
                    }
                    betBtn.interactable = enable;
                    break;
            }
        }

        /// <summary>
        /// Print-mode bet button: the board is sent as a PRINTER_BET ticket, and the clear with
        /// betClr true drops inPlay without a refund, since the ticket paid for it.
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

        /// <summary>
        /// UNIQUE uses this table's own info panel; otherwise the shared panel opens for gameID.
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
        /// balanceTxt is optional; the UIManager header is always updated.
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
        /// Inserts gameIDMark at the midpoint of the id: "12345" becomes "12", the mark, "345".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int s = roomid.Length / 2;
                roomid = roomid.Substring(0, s) + gameIDMark + roomid.Substring(s);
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

        IEnumerator messageIenum;

        /// <summary>
        /// Stops any running panel timer first, so the newest message always gets the full three
        /// seconds before the panel hides.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (messageIenum != null)
            {
                StopCoroutine(messageIenum);
            }
            instructionPanel.Txt.text = msg;
            messageIenum = ShowInstructionPanel();
            StartCoroutine(messageIenum);
        }

        IEnumerator ShowInstructionPanel()
        {
            instructionPanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(3.0f);
            instructionPanel.gameObject.SetActive(false);
        }

        IEnumerator waitForGame;
        ResetData resetData;

        /// <summary>
        /// Polls once per frame until the countdown reaches zero, so a lucky reply that arrives
        /// early is held until the round ends. A reset that arrived during the round is applied
        /// once the draw starts.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, float winAmount, bool hasWin)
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
            totalWinAmount = winAmount;
            ChangeState(GameState.SPINNING);
            StartCoroutine(StartLuckyDraw());
            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }
        }

        /// <summary>
        /// The draw takes spinTime seconds, then SHOWING_RESULT shows it.
        /// </summary>
        IEnumerator StartLuckyDraw()
        {
            yield return new WaitForSeconds(spinTime);
            ChangeState(GameState.SHOWING_RESULT);
        }

        /// <summary>
        /// Silent during INITIATED, so sounds never play while the table is being set up.
        /// </summary>
        public void PlayMusic(Music music)
        {
            if (gameState != GameState.INITIATED)
            {
                audioManager.PlayMusic(music);
            }
        }

        /// <summary>
        /// Applies the reset parked by UpdateResetResponse: a fresh countdown, and the current
        /// board snapshotted for repeat. gameState is set to COUNTDOWN directly, because
        /// StartCountdown loops only while the state is COUNTDOWN or STOP_BETTING.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateNextSpinTxt(resetData.nextSpin);
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            countdownTimerCo = StartCountdown();
            SnapshotBoard();
            UpdateRoomID(resetData.gameID);
            gameTime = resetData.gameTime;
            UpdateTimer(gameTime, TimeFormat.MIN_SEC);
            GameController.Instance.lagProcessed = false;
            gameState = GameState.COUNTDOWN;
            StartCoroutine(countdownTimerCo);
            SendCurrentTimeRequest();
            // Clearing hasData keeps WaitForGameOver from applying the same reset twice.
            resetData.hasData = false;
        }

        void SnapshotBoard()
        {
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> item in seatBetDict)
                {
                    previousBet.Add(item.Key, item.Value);
                }
            }
        }

        #region ResponseHandlers
        /// <summary>
        /// Deducts from balance when balance covers the amount; if only balance plus inPlay covers
        /// it, the board is cleared first, which refunds the stake in COUNTDOWN.
        /// </summary>
        public void UpdateAdjustPointResponse(float data)
        {
            if (balance >= data)
            {
                balance -= data;
            }
            else if (balance + inPlay >= data)
            {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest();
                balance -= data;
            }
            UpdateBalance(balance);
            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
        }

        public void UpdateTransferPointResponse(float data)
        {
            balance += data;
            UpdateBalance(balance);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }

        /// <summary>
        /// Sets up a table that joins mid-round. With 5 seconds or less left, betting is already
        /// closed; the countdown still runs because its loop accepts STOP_BETTING. The last drawn
        /// number (history entry 0) is shown as the result.
        /// </summary>
        public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL,
            int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd,
            string spinID, string nextSpin, int totalGameT, string cardData)
        {
            totalGameTime = totalGameT;
            UpdateNextSpinTxt(nextSpin);
            singleBetLimit = singleBetL;
            gameTime = gTime;
            if (spinHistory.Count > 0)
            {
                ShowResult(spinHistory[0].luckyNo);
            }
            if (gameTime <= 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }
            else
            {
                ChangeState(GameState.COUNTDOWN);
                EnableBettingState();
            }
            UpdateRoomID(spinID);
            UpdateTimer(gameTime, TimeFormat.MIN_SEC);
            UpdateInPlayChips(inplay);
            UpdateBalance(balance);
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec, TimeFormat.MIN_SEC);
        }

        /// <summary>
        /// A second lucky reply stops the first waiter, so only the latest result is drawn.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, winAmount, hasWin);
            StartCoroutine(waitForGame);
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
        }

        /// <summary>
        /// A zero timer means the last round has ended, so the reset is applied now; with time
        /// still left, it is parked for WaitForGameOver.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            resetData = rData;
            if (gameTimeR == 0)
            {
                // Before any lucky reply, nothing else would reopen betting.
                if (firstGame)
                {
                    EnableBettingState();
                }
                PopulateResetData();
            }
            else
            {
                resetData.hasData = true;
            }
        }

        /// <summary>
        /// A ticket id of "0" means the save failed; on print terminals a saved ticket is printed.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_LCT.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants_LCT.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }

        /// <summary>
        /// A ticket id of "0" means the claim was refused; with claim printing on, the claimed
        /// ticket is printed.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_LCT.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants_LCT.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach (GameHistory item in GameController.Instance.gameHistory)
                    {
                        if (item.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(item, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            RefreshInfoPanel();
        }

        /// <summary>
        /// Refreshes only a history view that is already open; the shared printer panel only on
        /// normal devices.
        /// </summary>
        void RefreshInfoPanel()
        {
            switch (infoPanelType)
            {
                case InfoPanelType.UNIQUE:
                    if (infoPanel.gameHistoryCont.activeSelf)
                    {
                        infoPanel.OnHistoryClicked(true);
                    }
                    break;
                case InfoPanelType.COMMON:
                    if (deviceType == GameDeviceType.NORMAL && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                    {
                        UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                    }
                    break;
            }
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            UpdateStatusMsg(autoC ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
        }

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);
            UpdateStatusMsg(Constants_LCT.ALL_TICKETS_CLAIMED);
            RefreshInfoPanel();
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// A ticket id of "0" means the cancel failed; with cancel printing on, the cancelled
        /// ticket is printed as a cancel slip.
        /// </summary>
        public void UpdateDeleteResponse(string tid, float balance)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants_LCT.TICKET_CANCEL_FAILED);
                return;
            }
            this.balance = balance;
            UpdateBalance(balance);
            UpdateStatusMsg(Constants_LCT.TICKET_CANCELED);
            RefreshInfoPanel();
            if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
            {
                foreach (GameHistory item in GameController.Instance.gameHistory)
                {
                    if (item.ticketId.ToString() == tid)
                    {
                        UIManager.Instance.printJob.CreateData(item, PrinterComponents.PrintType.CANCEL, 0);
                    }
                }
            }
        }

        bool betSaved;

        /// <summary>
        /// betSaved chooses the accepted or not-accepted message at three seconds left on normal
        /// devices. Zero in play means the server kept nothing, so the local board is cleared too.
        /// </summary>
        public void UpdateBetResponse(float bal, int betInplay)
        {
            betSaved = betInplay > 0;
            if (!betSaved)
            {
                SendClearRequest();
            }
        }

        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(Constants_LCT.BET_NOT_ACCEPTED);
        }

        /// <summary>
        /// Locks the bet buttons; on normal devices this is where the whole board is sent.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            EnableBlocker(true);
            if (deviceType == GameDeviceType.NORMAL)
            {
                SendAllBetRequest();
            }
        }

        public void UpdateBetNotSavedResponse(float bal)
        {
            UpdateStatusMsg(Constants_LCT.BET_NOT_ACCEPTED);
            SendClearRequest();
            UpdateBalance(bal);
        }

        public void UpdateClearResponse(float bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear();
        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
        }
        #endregion

        IEnumerator countdownTimerCo;

        /// <summary>
        /// Each pass waits a second and subtracts one: 15 gives the last chance, 5 closes betting,
        /// 3 reports acceptance on normal devices, and 0 sets STOP_COUNTDOWN.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1, false);
                if (gameTime == 15)
                {
                    PlayMusic(Music.FINAL_CHANCE);
                    UpdateStatusMsg(Constants_LCT.LAST_CHANCE);
                }
                if (gameTime == 5)
                {
                    UpdateStatusMsg(Constants_LCT.NO_MORE_PLAY);
                    ChangeState(GameState.STOP_BETTING);
                }
                if (gameTime == 3 && deviceType == GameDeviceType.NORMAL)
                {
                    UpdateStatusMsg(betSaved ? Constants_LCT.BET_ACCEPTED : Constants_LCT.BET_NOT_ACCEPTED);
                }
                if (gameTime <= 0)
                {
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }
        }

        /// <summary>
        /// Subtracts and clamps at zero; hide skips the redraw but still changes gameTime.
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
                    UpdateTimer(gameTime, TimeFormat.MIN_SEC);
                }
            }
        }

        /// <summary>
        /// 125 seconds shows "02:05". The colour turns to the last-chance colour from 15 down to 6
        /// and to the no-bet colour at 5 or less. The fill is 1 - secs/totalGameTime.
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
            else
            {
                timerTxt.color = normalTimeColor;
            }
            timerBg.fillAmount = 1 - (secs / totalGameTime);
        }

        #region Requests
        public void SendCurrentTimeRequest()
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", sfsObject);
        }

        /// <summary>
        /// Packs every seat and amount into one "bets" array; row bets are already spread into
        /// their seats. Normal devices send "bet"; print devices send "PRINTER_BET" and snapshot
        /// the board for repeat.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray allBets = new SFSArray();
            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                ISFSObject betIso = new SFSObject();
                betIso.PutText("seat", item.Key);
                betIso.PutInt("bet", item.Value);
                allBets.AddSFSObject(betIso);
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
                    if (seatBetDict.Count > 0)
                    {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        SnapshotBoard();
                    }
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetIso);
                    break;
            }
        }

        /// <summary>
        /// Finds the seat by GameObject name and shows its total; a new chip hides the last win.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            ButtonLCT button = GameObject.Find(seatNo).GetComponent<ButtonLCT>();
            if (button)
            {
                button.ValueUpdates(chip, false);
            }
        }

        /// <summary>
        /// Adds the selected chip to a seat. A rejected bet changes nothing and goes to onError.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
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
                seatBetDict.TryGetValue(seat, out currentBet);
                currentBet += chips;
                seatBetDict[seat] = currentBet;
                UpdateChipsOnSeat(seat, currentBet);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }

        /// <summary>
        /// Sets a seat to an exact total: the old stake goes back first, so a seat at 20 set to 50
        /// moves 30.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                int oldBet = 0;
                seatBetDict.TryGetValue(seat, out oldBet);
                ValidateSingleBet(currentBet - oldBet, seat, currentBet);
                inPlay += currentBet - oldBet;
                balance -= currentBet - oldBet;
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

        /// <summary>
        /// Doubles seats in the dictionary's order while the running total of their bets still fits
        /// balance; doubling a seat costs its current bet.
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
                foreach (KeyValuePair<string, int> keyValue in seatBetDict)
                {
                    chipsRequired += keyValue.Value;
                    if (chipsRequired <= balance)
                    {
                        seatChosen.Add(keyValue.Key);
                    }
                }
                int betTotal = 0;
                bool hasError = false;
                foreach (string seatNo in seatChosen)
                {
                    int bet = seatBetDict[seatNo];
                    if (bet * 2 > singleBetLimit)
                    {
                        hasError = true;
                        continue;
                    }
                    seatBetDict[seatNo] = bet * 2;
                    UpdateChipsOnSeat(seatNo, bet * 2);
                    betTotal += bet;
                }
                if (chipsRequired > balance)
                {
                    UpdateStatusMsg(Constants_LCT.NOT_ENOUGH_POINTS);
                }
                if (hasError)
                {
                    UpdateStatusMsg(Constants_LCT.MAX_LIMIT_REACHED);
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
        /// Swaps the current board for the saved one: the current stake returns to balance and
        /// each saved seat is drawn and charged. Repeat is then disabled until it is offered again.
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
                foreach (KeyValuePair<string, int> keyValue in seatBetDict)
                {
                    currentBet += keyValue.Value;
                }
                balance += currentBet;
                inPlay -= currentBet;
                Clear();
                int prevBet = 0;
                foreach (KeyValuePair<string, int> keyValue in previousBet)
                {
                    seatBetDict[keyValue.Key] = keyValue.Value;
                    UpdateChipsOnSeat(keyValue.Key, keyValue.Value);
                    prevBet += keyValue.Value;
                }
                balance -= prevBet;
                inPlay += prevBet;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }

        /// <summary>
        /// Puts the selected chip on every seat of the row button with this group type, row flag
        /// and tab, so a three-seat row at chip 10 costs 30. Validation runs before any counter
        /// changes. Each seat raises the row's childBetValue at its own position in ConnectButtons.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string groupType, Action<Exception> onError)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            try
            {
                GroupBtnLCT group = groupBtn.Find(g => g._groupType.ToString() == groupType && g.row == row && g.tab == tab);
                int chips = betChipsController.curSelectedChip;
                ValidateMultiBet(group);
                group.GroupbetCount++;
                group.chipValueHistory.Add(chips);
                for (int i = 0; i < group.ConnectButtons.Length; i++)
                {
                    string seatNo = group.ConnectButtons[i];
                    GameObject.Find(seatNo).GetComponent<ButtonLCT>().groupBetCount++;
                    group.childBetValue[i]++;
                    int currentBet = 0;
                    seatBetDict.TryGetValue(seatNo, out currentBet);
                    seatBetDict[seatNo] = currentBet + chips;
                    UpdateChipsOnSeat(seatNo, currentBet + chips);
                }
                balance -= chips * group.ConnectButtons.Length;
                inPlay += chips * group.ConnectButtons.Length;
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
        #endregion

        #region Validations
        /// <summary>
        /// The balance check uses the chips added, the limit check the seat's total after the bet.
        /// </summary>
        void ValidateSingleBet(int bet, string seat, int total = -1)
        {
            if (bet > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (total < 0)
            {
                int held = 0;
                seatBetDict.TryGetValue(seat, out held);
                total = held + bet;
            }
            if (total > singleBetLimit)
            {
                throw new MaxLimitReachedException();
            }
        }

        /// <summary>
        /// The row's full cost, chip times its seats, must fit balance, and each seat must pass
        /// ValidateSingleBet.
        /// </summary>
        void ValidateMultiBet(GroupBtnLCT group)
        {
            int chips = betChipsController.curSelectedChip;
            if (chips * group.ConnectButtons.Length > balance)
            {
                throw new NotEnoughCoinsException();
            }
            foreach (string seat in group.ConnectButtons)
            {
                ValidateSingleBet(chips, seat);
            }
        }

        /// <summary>
        /// Throws when not even the first seat can be doubled.
        /// </summary>
        void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            foreach (KeyValuePair<string, int> keyValue in seatBetDict)
            {
                chipsRequired += keyValue.Value;
                if (chipsRequired <= balance)
                {
                    return;
                }
            }
            throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Throws when the saved board's total is more than the current balance.
        /// </summary>
        void ValidateRebet()
        {
            int prevBet = 0;
            foreach (KeyValuePair<string, int> keyValue in previousBet)
            {
                prevBet += keyValue.Value;
            }
            if (prevBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }
        #endregion

        /// <summary>
        /// Runs only during COUNTDOWN. A normal clear returns inPlay to balance; with betClr on a
        /// print device, inPlay is dropped without a refund, because the ticket paid for it.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (gameState != GameState.COUNTDOWN)
            {
                return;
            }
            if (!(deviceType == GameDeviceType.PRINT && betClr))
            {
                balance += inPlay;
            }
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(balance);
            Clear();
        }

        /// <summary>
        /// Takes back the last chip placed on one seat. A positive lastBet needs the seat in
        /// seatBetDict.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                int chips = seatBetDict[seat] - lastBet;
                seatBetDict[seat] = chips;
                OnUndo(seat, chips);
            }
            UpdateTotalBalanceGroup();
        }

        void OnUndo(string seat, int netChips)
        {
            ButtonLCT button = GameObject.Find(seat).GetComponent<ButtonLCT>();
            if (button)
            {
                button.OnUndo(netChips);
            }
        }

        /// <summary>
        /// Takes back a row bet: each {seat, bet} item is subtracted from its seat and the sum is
        /// refunded. Every seat listed must already be in seatBetDict.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            int returned = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject seat in betArray)
                {
                    int bet = seat.GetInt("bet");
                    string seatNo = seat.GetText("seat");
                    returned += bet;
                    int chips = seatBetDict[seatNo] - bet;
                    seatBetDict[seatNo] = chips;
                    OnUndo(seatNo, chips);
                }
            }
            balance += returned;
            inPlay -= returned;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            UpdateTotalBalanceGroup();
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Has each row button redraw itself from the bets on its seats.
        /// </summary>
        public void UpdateTotalBalanceGroup()
        {
            foreach (GroupBtnLCT item in groupBtn)
            {
                item.UpdateTotalAmount();
            }
        }

        /// <summary>
        /// StopAllCoroutines ends the countdown, the result wait and the message timer;
        /// STOP_COUNTDOWN then makes every bet and clear request return at once.
        /// </summary>
        public void StopGame()
        {
            StopAllCoroutines();
            audioManager.StopWheelSpin();
            gameState = GameState.STOP_COUNTDOWN;
        }

        public void ClearGame()
        {
            Clear();
            betChipsController.ResetChips();
            betChipsController.SelectChip(0);
        }

        /// <summary>
        /// Empties the board: seats, then rows, whose Clear turns clear, double and bet off once
        /// nothing is left.
        /// </summary>
        void Clear()
        {
            seatBetDict.Clear();
            foreach (ButtonLCT item in betButton)
            {
                item.Clear();
            }
            foreach (GroupBtnLCT item in groupBtn)
            {
                item.clearV();
                item.Clear();
            }
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, true);
        }
    }
}
