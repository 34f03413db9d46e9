/*
 * Runs one ten-seat spin round after another. The server's replies arrive through the
 * Update*Response methods, which set gameTime, gameState and gameSpinState. StartCountdown ticks
 * the time down, closes betting at 5 s and stops at zero. UpdateLuckyResponse starts
 * WaitForGameOver, which spins the wheel once the time is out; Highlight then marks the winner and
 * schedules EnableBettingState to open the next round. Bets are kept locally in seatBetDict, and
 * balance and inPlay are moved as each chip is placed; SendAllBetRequest sends the whole board in
 * one request. InitGame must run first, since it creates both bet dictionaries and wires the
 * buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;
using Sfs2X.Entities.Data;

namespace STW1
{
    /// <summary>
    /// The main class of STW1 ("SPIN2WIN TIMER"), modelled on TC1.Game: it sits on the game root,
    /// above its ten ButtonSTW seats ("0".."9"), its WheelSTW and HighlightSTW, and takes the
    /// server's events from UIManager. The result's third digit is the winning seat.
    /// </summary>
    public class GameSpin : MonoBehaviour, GameUtil.GameCentre
    {
        /// <summary>
        /// COUNTDOWN is the only state in which the bet, clear, double and repeat requests act.
        /// STOP_BETTING is set at 5 s or less, and STOP_COUNTDOWN at zero or by StopGame, which
        /// ends the countdown loop.
        /// </summary>
        GameState gameState;
        GameDeviceType deviceType;
        /// <summary>
        /// SPINNING from the lucky response until betting reopens, SESSION otherwise;
        /// UpdateResetResponse applies a reset at once only when it is SPINNING or the time is
        /// zero.
        /// </summary>
        GameSpinState gameSpinState;

        public GameObject drawTimePanel;
        public int totalGameTime;
        private int gameTime;
        /// <summary>
        /// True from InitGame until the first lucky response; while it holds, a reset reopens
        /// betting itself, because no HighlightWonNumber has yet scheduled EnableBettingState.
        /// </summary>
        private bool firstGame;

        public string gameName;
        public string gameID;

        public GameObject singleBetSlotPrefab;
        public GameObject singleBetContainer;

        public Button betBtn;                  // bet all button
        public Button clearBtn;                // clear button
        public Button rebetBtn;                // repeat last bet button
        public Button infoBtn;                 // panel button
        public Button doubleUpBtn;             // multiple bet x2
        public Button removeBtn;               // takes back the last bet

        public Sprite btnEnabled;

        public GameObject wheel;
        public GameObject highlight;
        public GameObject winDialog;
        public Text winTxt;
        /// <summary>
        /// Slot i shows entry i of spinHistoryDict; slots past the history's length keep their old
        /// text.
        /// </summary>
        public Text[] gamePlayHis;

        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public Text nextSpin;
        /// <summary>
        /// Raised over the board when betting stops and lowered again by UpdateMsg in COUNTDOWN.
        /// </summary>
        public Image ButtonBlocker;

        /// <summary>
        /// Holds the winning digit; StartWheelRotation hides it while the wheel turns and Highlight
        /// shows it again.
        /// </summary>
        public Text result;

        [HideInInspector]
        public SpinWheelnew spinScriptCS;

        /// <summary>
        /// Keyed 0, 1, 2... by position in the server's list, with key 0 the newest draw;
        /// UpdateSpinHistory rebuilds it whole each time.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// UpdateGameTimer changes gameTime only while holding this lock.
        /// </summary>
        private readonly object lock_ = new object();

        [Header("InfoPanel")]
        public InfoPanelNormal infoPanel;
        public Sprite rules;

        /// <summary>
        /// Seat name to that seat's absolute stake, which is what SendAllBetRequest sends. It is
        /// created in InitGame, so it is null before that.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// A copy of the last board that was submitted or played, which Repeat lays back down.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }

        /// <summary>
        /// Static, so it is shared by every GameSpin; DisableInputFields and ClrAction walk it.
        /// </summary>
        public static List<ButtonSTW> betButtons = new List<ButtonSTW>();
        // The chip a mouse click puts on a seat.
        public int defaultChip = 10;
        /// <summary>
        /// Reset sets it to defaultChip; it is the amount one click adds to a seat.
        /// </summary>
        public int curChip { get; set; }
        /// <summary>
        /// The stake placed this round, already taken out of balance. A clear gives it back; at 5 s
        /// on a print terminal and when betting reopens it is zeroed.
        /// </summary>
        public int inPlay { get; set; }
        public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

        /// <summary>
        /// Reads and writes GameController.Instance.playerBalance, so every change made here is
        /// shared with that controller.
        /// </summary>
        public float balance { get { return GameController.Instance.playerBalance; } set { GameController.Instance.playerBalance = value; } }
        public string gameNameR { get { return this.gameName; } }

        /// <summary>
        /// Set by the init, lucky and bonus responses; it decides whether WheelSTW shows the
        /// power-mode display.
        /// </summary>
        public bool powerSpinMode { get; set; }
        /// <summary>
        /// The win multiplier, passed to the win dialog, WheelSTW and each GameHistory entry; the
        /// init response forces it to 1 outside power mode.
        /// </summary>
        public int powerSpinValue { get; set; }

        /// <summary>
        /// A reset that arrived too early, held with hasData set until WaitForGameOver applies it
        /// through PopulateResetData.
        /// </summary>
        ResetData resetData;

        /// <summary>
        /// Set by UpdateBetResponse; the countdown reports it at 3 s on a normal terminal.
        /// </summary>
        bool betSaved;

        /// <summary>
        /// The running countdown. Each restart stops the old one first, so that only one tick loop
        /// moves gameTime.
        /// </summary>
        private Coroutine countdownTimerCo;

        // The seat the last bet went to, for the remove button.
        string lastBetSeat;

        private void Start()
        {
            // The win label stays hidden until Highlight shows a result.
            EnableWinLabel(false);
        }

        void Update()
        {
            // Input fields stay disabled unless one is actually selected.
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
            {
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                if (selected == null || !selected.GetComponent<InputField>())
                {
                    // This runs every frame in keyboard mode while nothing, or something other
                    // than an input field, is selected.
                    DisableInputFields();
                }
            }
        }

        public void DisableInputFields()
        {
            foreach (var btn in betButtons)
            {
                btn.DisableInputField();
            }
        }

        public void InitGame(string gID, GameDeviceType gdt)
        {
            // firstGame lets the first reset reopen betting; SESSION means a reset is held back
            // unless the time is already zero.
            firstGame = true;
            deviceType = gdt;
            gameID = gID;
            gameSpinState = GameSpinState.SESSION;

            // Only a print terminal has a bet button; a normal terminal sends its board when the
            // server stops betting.
            betBtn.gameObject.SetActive(deviceType == GameDeviceType.PRINT);
            drawTimePanel.SetActive(true);
            seatBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            // Rebuilds the ten seats before anything looks them up by name.
            InitSingleBetContainer();
            infoPanel.gameObject.SetActive(false);

            clearBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                DoubleBtnPressed();
            });
            removeBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                RemoveBtnPressed();
            });
            infoBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                InfoBtnPressed();
            });
            betBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_STW);
                BetBtnPressed();
            });

            // Every play button starts off, and betting turns each one back on as chips go down.
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REMOVE, false);
            highlight.GetComponent<HighlightSTW>().Reset();

            Reset();

            // The wheel must carry a "numberWheel" child with SpinWheelnew, or the cast throws
            // here.
            spinScriptCS = (SpinWheelnew)wheel.transform.Find("numberWheel").GetComponent(typeof(SpinWheelnew));

            winDialog.GetComponent<WindialogSTW>().EnableDialog(false);
            // On a print terminal this shows Double rather than Repeat at the start.
            SwitchDoubleBtn(true);

            DisableInputFields();
        }

        #region PopulateDataFromProtocol
        /// <summary>
        /// Applies the stored reset as if it had just arrived, with its own gameID as the round ID.
        /// It is only reached from WaitForGameOver after resetData has been checked.
        /// </summary>
        public void PopulateResetData()
        {
            UpdateResetResponse(resetData, resetData.gameID);
        }
        /// <summary>
        /// As TC1: a deduction covered only by balance plus in-play clears the board first.
        /// </summary>
        public void UpdateAdjustPointResponse(float data)
        {
            // Example: balance 50, inPlay 30, deduction 60. The balance alone falls short but 80
            // covers it, so the alert shows, the clear returns 30 (only in COUNTDOWN) and 60 is
            // then taken, leaving 20. If even balance plus inPlay falls short, the balance is left
            // unchanged.
            if (balance >= data)
            {
                balance -= data;
            }
            else if (balance + inPlay >= data)
            {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest(false);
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
        /// Sets the round state from the server's remaining time, places the wheel on the last
        /// result and starts the countdown.
        /// </summary>
        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, String spinID, String nextSpin, int totalGTime, string cardData)
        {
            // The gameTime parameter hides the field, so this is needed to set the field.
            this.gameTime = gameTime;
            this.totalGameTime = totalGTime;
            // Joining with 5 s or less left means betting is already closed.
            if (gameTime <= 5)
            {
                gameState = GameState.STOP_BETTING;
                DisableUI();
            }
            else
            {
                gameState = GameState.COUNTDOWN;
                EnableBettingState();
            }

            // Entry 0 is the most recent draw; its third digit sets the wheel, with no animation.
            UpdateSpinHistory(spinHistory);
            if (spinHistory.Count > 0)
            {
                string lucky = spinHistory[0].luckyNo;
                // The last draw's third digit, for example "3" from "123", is given to the wheel
                // script before it is placed without animation.
                spinScriptCS.temp = Convert.ToInt32(lucky.Substring(2, 1));
                spinScriptCS.startRotationImmediate(lucky.Substring(2, 1), 1);
            }
            ShowSpinHistory();

            // balance here is the parameter, which hides the property: the display shows the
            // server's figure, but GameController's balance is not set by this method.
            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);
            // Outside power mode the multiplier is 1.
            this.powerSpinMode = powerSpinMode;
            // Example: the server sends value 3 with mode off; the value is stored as 1 and the
            // wheel shows no power mode.
            this.powerSpinValue = powerSpinMode ? powerSpinValue : 1;
            wheel.GetComponent<WheelSTW>().ShowPowerModeBeforeSpin(this.powerSpinValue, powerSpinMode);
            // With no balance the password button is turned off; this tests the parameter, not the
            // property.
            if (balance <= 0)
            {
                UIManager.Instance.EnablePasswordButton(false);
            }
            UpdateNextSpinTxt(nextSpin);
            // Stops any countdown still running before a new one starts, so two loops never tick
            // the same time.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            countdownTimerCo = StartCoroutine(StartCountdown());
            gameSpinState = GameSpinState.SESSION;
        }
        /// <summary>
        /// The server's remaining time replaces the local value; the running countdown carries on
        /// from it at its next tick.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec);
        }

        /// <summary>
        /// Records the round and starts WaitForGameOver, which holds the spin until the countdown
        /// reaches zero.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            firstGame = false;

            powerSpinMode = powerSpinM;
            powerSpinValue = powerSpinV;

            UpdateSpinHistory(spinHistory);
            // inPlay at this moment is recorded as the round's stake, before EnableBettingState
            // zeroes it.
            UpdateGameHistory(gID, winAmount, inPlay, luckyNumber);
            StartCoroutine(WaitForGameOver(luckyNumber, winAmount, hasWin));
            // Set after the coroutine starts: if the time is already zero, WaitForGameOver has run
            // through before this line.
            gameSpinState = GameSpinState.SPINNING;
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }
        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
        }
        /// <summary>
        /// Each element holds a single key: the seat, whose value is the new stake.
        /// </summary>
        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
            {
                // Each element names one seat and its doubled stake; the seat's display is updated
                // before the dictionary.
                foreach (SFSObject seatsChip in seatsChipsDoubeArr)
                {
                    string seatNo = seatsChip.GetKeys()[0];
                    int chip = seatsChip.GetInt(seatNo);
                    UpdateChipsOnSeat(seatNo, chip);
                    seatBetDict[seatNo] = chip;
                }
            }
            // The server's balance and in-play figures replace the local ones.
            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }
        public void UpdateClearResponse(float bal, int betInplay)
        {
            // Only the display takes bal; the balance property keeps its value.
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear();
        }
        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
        }
        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            // Stored for the next spin's dialog, wheel display and history entry.
            powerSpinMode = powerMode;
            powerSpinValue = powerValue;
        }
        /// <summary>
        /// As TC1: a reset that arrives while betting is still open or before the spin is stored
        /// and applied by WaitForGameOver once the wheel turns.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            // A zero time or a spinning wheel means the reset belongs to the next round and can
            // apply now.
            if (gameTimeR == 0 || gameSpinState == GameSpinState.SPINNING)
            {
                // Only the first round after InitGame reopens betting here. Later rounds reopen
                // through the delayed EnableBettingState call in HighlightWonNumber.
                if (firstGame)
                    EnableBettingState();
                // Shows the next draw, the new round ID and the close button, and makes COUNTDOWN
                // the state.
                UpdateNextSpinTxt(rData.nextSpin);
                UIManager.Instance.header.EnableCloseGameBtn(true);
                UpdateRoomID(rData.gameID);
                gameState = GameState.COUNTDOWN;

                // Takes the new round's time, stops the old countdown, asks the server for the
                // current time and starts a fresh countdown.
                gameTime = rData.gameTime;
                UpdateTimer(gameTime);
                GameController.Instance.lagProcessed = false;
                highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
                CloseWinDialog();
                if (countdownTimerCo != null)
                {
                    StopCoroutine(countdownTimerCo);
                }
                SendCurrentTimeRequest();
                countdownTimerCo = StartCoroutine(StartCountdown());
                // Marks the reset as used, so WaitForGameOver does not apply it a second time.
                rData.hasData = false;
            }
            else
            {
                // Keeps this object; WaitForGameOver applies it after the wheel starts turning.
                resetData = rData;
                resetData.hasData = true;
            }
        }
        /// <summary>
        /// The server uses ticket ID "0" to signal failure, for claims and cancellations too.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
                // Prints a ticket only when printing is on for this terminal.
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }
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
                    // Prints every stored history entry whose ticket ID matches the claimed one.
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            // Refreshed on success and failure alike, so an open printer panel shows the server's
            // state.
            RefreshPrinterPanel();
        }
        public void UpdateAutoClaimResponse(bool autoC)
        {
            UpdateStatusMsg(autoC ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
        }
        public void UpdateClaimTodayTicketResponse(float bal)
        {
            UpdateBalance(bal);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                // With claim printing on, the whole history is loaded for an all-claim print.
                GameController.Instance.loadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }
            UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
            RefreshPrinterPanel();
        }
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }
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
                RefreshPrinterPanel();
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
        }
        /// <summary>
        /// Refreshes only on a print terminal whose printer panel is open.
        /// </summary>
        void RefreshPrinterPanel()
        {
            if (deviceType == GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
            {
                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
            }
        }
        /// <summary>
        /// A positive in-play amount from the server is taken as proof that the bet was stored.
        /// </summary>
        public void UpdateBetResponse(float bal, int betInplay)
        {
            // Each reply overwrites the flag, so a later reply with zero in play clears it.
            betSaved = betInplay > 0;
        }
        /// <summary>
        /// A normal terminal has no bet button, so its whole board is submitted when the server
        /// stops betting. A print terminal submits only through BetBtnPressed.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            // The blocker goes up without a new message, and the clear, double, info, repeat, bet
            // and remove buttons go off.
            DisableUI(false);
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
        /// The refused board is cleared, which returns inPlay to the balance if the state is still
        /// COUNTDOWN; then the server's balance is shown.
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
        /// A one-second tick, as TC1's: last chance at 15 s, betting closed at 5 s (a print terminal
        /// takes back its unsent stake then), the automatic submit reported at 3 s.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            // Ends at zero time or when StopGame sets STOP_COUNTDOWN.
            while (gameTime > 0 && (gameState == GameState.STOP_BETTING || gameState == GameState.COUNTDOWN))
            {
                yield return new WaitForSeconds(1);
                // Each pass waits at least one second and takes one second off. The checks below
                // test exact values, so a server time that jumps past 15 or 5 skips that step,
                // though the state still turns to STOP_BETTING.
                UpdateGameTimer(1, false);
                if (gameTime == 15)
                {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.FINAL_CHANCE);
                    UpdateStatusMsg(Constants.LAST_CHANCE);
                }
                if (gameTime == 5)
                {
                    if (deviceType == GameDeviceType.PRINT)
                    {
                        // On a print terminal the unsent stake goes back to the balance before the
                        // board is cleared.
                        balance += inPlay;
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        Clear();
                    }
                    DisableUI();
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET);
                }
                // Every tick at 5 s or less keeps betting closed, even when the exact 5 s step was
                // skipped.
                if (gameTime <= 5)
                {
                    gameState = GameState.STOP_BETTING;
                }
                if (gameTime == 3 && deviceType == GameDeviceType.NORMAL)
                {
                    UpdateStatusMsg(betSaved ? Constants.BET_ACCEPTED : Constants.BET_NOT_ACCEPTED);
                }
                if (gameTime <= 0)
                {
                    gameState = GameState.STOP_COUNTDOWN;
                }
            }
        }
        /// <summary>
        /// Clamps at zero so the countdown and WaitForGameOver never see a negative time.
        /// </summary>
        public void UpdateGameTimer(int seconds, bool hide)
        {
            // With hide set, the time changes but the display does not.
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
        /// Seats are named by their index in InitSingleBetContainer; a name with no seat returns
        /// null from Find, and the GetComponent call then throws.
        /// </summary>
        ButtonSTW GetSeat(string seatNo)
        {
            return singleBetContainer.transform.Find(seatNo).GetComponent<ButtonSTW>();
        }
        /// <summary>
        /// Setting chips also hides the win label.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            winTxt.text = string.Empty;
            EnableWinLabel(false);
            // The seat shows its new stake as given; the dictionary is kept by the caller.
            GetSeat(seatNo).valueUpdates(chip);
        }
        public void StartWheelRotation(string luckyNo, float totalWon)
        {
            WheelSTW wheelSTW = wheel.GetComponent<WheelSTW>();
            wheelSTW.CancelTweens();
            // Example: "123" gives "3", the winning seat.
            string digit = luckyNo.Substring(2, 1);
            AudioManager.Instance.wheelSpinSound.Play();
            result.gameObject.SetActive(false);
            result.text = digit;
            EnableWinLabel(false);
            // The wheel script takes the digit as a number before its animated spin starts.
            spinScriptCS.temp = int.Parse(digit);
            spinScriptCS.startRotation(digit, 1);
            // The center wheel animation runs only for a bonus player; Highlight returns it to
            // "idle".
            if (GameController.Instance.playerBonus)
            {
                wheelSTW.StartCenterWheelRotation("2xAnim");
            }
            // Highlight waits 5 s, which is taken as the length of the spin.
            StartCoroutine(Highlight(luckyNo, totalWon));
        }
        /// <summary>
        /// The newest draws' digits, one slot each.
        /// </summary>
        public void ShowSpinHistory()
        {
            // Draws past the number of slots are not shown.
            foreach (KeyValuePair<int, SpinHistory> de in spinHistoryDict)
            {
                if (de.Key < gamePlayHis.Length)
                {
                    gamePlayHis[de.Key].text = de.Value.luckyNo.Substring(2, 1);
                }
            }
        }
        #endregion Other

        #region SendRequest
        public void SendCurrentTimeRequest()
        {
            SFSObject data = new SFSObject();
            data.PutUtfString("cmd", "current_time");
            // Asks the server for the round's remaining time.
            SFSConnect.Instance.SendExtensionRequest("current_time", data);
        }
        /// <summary>
        /// As TC1: a print terminal submits only a non-empty board, as a ticket, and keeps it for
        /// repeat; a normal terminal always submits its board.
        /// </summary>
        public void SendAllBetRequest()
        {
            // One object for each seat, holding the seat name and its absolute stake.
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
            // spinID must be numeric: long.Parse throws on any other text.
            objWithArray.PutLong("game_id", long.Parse(GameController.Instance.spinID));

            switch (deviceType)
            {
                case GameDeviceType.PRINT:
                    if (seatBetDict.Count > 0)
                    {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        EnablePlayButton(ButtonType.BET, false);
                        // A copy, so later clears of the board leave the repeat data alone.
                        previousBet = new Dictionary<string, int>(seatBetDict);
                        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", objWithArray);
                    }
                    break;
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", objWithArray);
                    break;
            }
        }
        /// <summary>
        /// Adds one chip of the current value on top of whatever the seat already holds.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            // Example: chip 10 on a seat holding 30 asks for an absolute 40.
            SendBetRequest(seat, curChip + (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), onError);
        }
        /// <summary>
        /// Sets the seat to an absolute amount: its old stake is refunded and the new one charged.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            // Outside COUNTDOWN the request is dropped without an error.
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    // Example: a seat at 30 set to 40 checks an increase of 10 against the
                    // balance, then inPlay rises and balance falls by 10. A lower target gives a
                    // negative change, which passes the balance check and is refunded.
                    int oldBet = seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
                    ValidateSingleBet(currentBet - oldBet, currentBet);
                    inPlay += currentBet - oldBet;
                    balance -= currentBet - oldBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    seatBetDict[seat] = currentBet;
                    lastBetSeat = seat;
                    UpdateChipsOnSeat(seat, currentBet);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    // Validation throws before anything changes, so the board and balance stay as
                    // they were.
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Does nothing outside COUNTDOWN. Except on the print bet-button path, the in-play amount
        /// goes back to the balance before the board is cleared.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                // A print terminal's bet button sends the stake as a ticket, so it is not refunded
                // here.
                if (!(deviceType == GameDeviceType.PRINT && betClr))
                {
                    balance += inPlay;
                }
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(balance);
                Clear();

                // Once a previous bet exists, a print terminal swaps the double button for the
                // repeat button after a clear.
                if (previousBet.Count > 0)
                {
                    EnablePlayButton(ButtonType.REPEAT, true);
                    SwitchDoubleBtn(false);
                }
            }
        }
        /// <summary>
        /// Refunds lastBet and lowers the seat by that amount.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            // The refund comes first; with lastBet 0 nothing changes.
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0)
            {
                // The seat must be in seatBetDict, or the indexer throws; the seat is then given
                // its remaining total.
                seatBetDict[seat] -= lastBet;
                GetSeat(seat).OnUndo(seatBetDict[seat]);
            }
        }
        /// <summary>
        /// As TC1: seats are doubled in order while the running total of their stakes fits the
        /// balance; a seat that would pass the limit keeps its stake.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    // Example: balance 100 and stakes 40, 50, 20 in dictionary order. The running
                    // totals are 40, 90 and 110, so the first two seats are doubled and the third
                    // is not.
                    int chipsRequired = 0;
                    List<string> betList = new List<string>();
                    foreach (KeyValuePair<string, int> curBet in seatBetDict)
                    {
                        chipsRequired += curBet.Value;
                        if (chipsRequired <= balance)
                        {
                            betList.Add(curBet.Key);
                        }
                    }
                    if (betList.Count <= 0)
                    {
                        // With no seat affordable, the exception reaches onError and nothing
                        // changes.
                        throw new NotEnoughCoinsException();
                    }
                    int totalDeductedChips = 0;
                    bool validationFailed = false;
                    foreach (var seat in betList)
                    {
                        int prevChip = seatBetDict[seat];
                        // Example: limit 100 and stake 60 gives 120, so this seat is skipped and
                        // the others still double.
                        if (prevChip * 2 > GameController.Instance.singleBetLimit)
                        {
                            validationFailed = true;
                            continue;
                        }
                        seatBetDict[seat] = prevChip * 2;
                        UpdateChipsOnSeat(seat, prevChip * 2);
                        // Doubling costs the old stake once more.
                        totalDeductedChips += prevChip;
                    }
                    // Reports that some seats were left out for lack of balance.
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (validationFailed)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    // The balance and inPlay move once, by the total of all seats that doubled.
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
        /// Repeat replaces the board with previousBet, and turns itself off. As in TC1, the whole
        /// previous stake must fit in the balance as it stands, without the board it replaces.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    if (previousBet.Values.Sum() > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    // Each seat's display is zeroed before the old board is dropped.
                    foreach (var seat in seatBetDict.Keys.ToList())
                    {
                        UpdateChipsOnSeat(seat, 0);
                    }
                    // Example: balance 100, inPlay 30, previous board 50. The check passes,
                    // balance becomes 130 and inPlay 0, the board is laid down giving inPlay 50,
                    // and balance ends at 80.
                    balance += inPlay;
                    inPlay = 0;
                    seatBetDict.Clear();
                    foreach (KeyValuePair<string, int> prevBet in previousBet)
                    {
                        seatBetDict[prevBet.Key] = prevBet.Value;
                        UpdateChipsOnSeat(prevBet.Key, prevBet.Value);
                        inPlay += prevBet.Value;
                    }
                    balance -= inPlay;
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
        #endregion SendRequest

        #region ValidationMethods
        /// <summary>
        /// The balance must cover what the bet adds; the seat's new stake must keep within the
        /// single bet limit.
        /// </summary>
        public void ValidateSingleBet(int added, int finalBet)
        {
            // Only an increase is checked against the balance; the limit applies to the whole new
            // stake.
            if (added > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (finalBet > GameController.Instance.singleBetLimit)
            {
                throw new MaxLimitReachedException();
            }
        }
        #endregion ValidationMethods

        #region FunctionsForGame
        public void UpdateNextSpinTxt(string data)
        {
            nextSpin.text = data;
        }
        public void OnError(Exception e)
        {
            // A limit error names the limit; any other error is shown as not enough points.
            string msg = e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS;
            UpdateStatusMsg(msg);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(msg);
        }
        /// <summary>
        /// The ten seats "0".."9", made from the prefab; even seats are red.
        /// </summary>
        public void InitSingleBetContainer()
        {
            // Removes any seats built before, so the container holds only the new ten.
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }
            for (int index = 0; index < 10; index++)
            {
                var singleBetSlot = Instantiate(singleBetSlotPrefab);
                singleBetSlot.transform.SetParent(singleBetContainer.transform);
                singleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Seats 0, 2, 4, 6 and 8 are red.
                singleBetSlot.GetComponent<ButtonSTW>().redBtn = index % 2 == 0;
                singleBetSlot.GetComponent<ButtonSTW>().DisableInputField();
                // Child 1 shows the seat's number, and the name set next is what GetSeat finds.
                singleBetSlot.transform.GetChild(1).GetComponent<Text>().text = index.ToString();
                singleBetSlot.name = index.ToString();
            }
        }
        #endregion FunctionsForGame

        #region HighlightWonNumber
        public void HighlightWonNumber(string number, float totalWin)
        {
            if (totalWin > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);
                // Below 900 the win sound plays; at 900 or more Highlight throws coins instead.
                if (totalWin < 900)
                {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN);
                }
                winDialog.GetComponent<WindialogSTW>().SetWinData(totalWin.ToString(), powerSpinValue);
                // The dialog opens 1 s after the highlight.
                Invoke("ShowWinDialog", 1f);
            }
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
            // Betting reopens 3 s after the winning number is marked.
            Invoke("EnableBettingState", 3f);
        }
        public void ShowWinDialog()
        {
            winDialog.GetComponent<WindialogSTW>().EnableDialog(true);
            // The dialog closes itself after 3 s.
            Invoke("CloseWinDialog", 3);
        }
        public void CloseWinDialog()
        {
            winDialog.GetComponent<WindialogSTW>().DisableDia();
        }
        #endregion HighlightWonNumber

        #region UpdateUI
        /// <summary>
        /// As TC1's, with the remove button.
        /// </summary>
        public void EnablePlayButton(ButtonType type, bool enable)
        {
            Button button = null;
            // Any type not listed leaves button null, and the call does nothing.
            switch (type)
            {
                case ButtonType.CLEAR: button = clearBtn; break;
                case ButtonType.DOUBLE: button = doubleUpBtn; break;
                case ButtonType.INFO: button = infoBtn; break;
                case ButtonType.REPEAT: button = rebetBtn; break;
                case ButtonType.BET: button = betBtn; break;
                case ButtonType.REMOVE: button = removeBtn; break;
            }
            if (button == null)
            {
                return;
            }
            // Enabling sets the enabled sprite; disabling only turns off interaction and keeps the
            // sprite.
            if (enable)
            {
                button.GetComponent<Image>().sprite = btnEnabled;
            }
            button.interactable = enable;
        }
        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }
        private void UpdateGameHistory(string gameId, float winAmount, int inplay, string luckyNo)
        {
            GameHistory gameHistory = new GameHistory((float)inplay, (double)winAmount, gameId, powerSpinValue, luckyNo);
            // Inserted at index 0, so the newest round comes first.
            GameController.Instance.gameHistory.Insert(0, gameHistory);
        }
        private void UpdateSpinHistory(List<SpinHistory> spinArray)
        {
            // Keys 0 to n-1 follow the server's order.
            spinHistoryDict.Clear();
            int count = 0;
            foreach (SpinHistory tt in spinArray)
            {
                spinHistoryDict.Add(count, tt);
                count++;
            }
        }
        public void ClearHistory()
        {
            foreach (Text his in gamePlayHis)
            {
                his.text = string.Empty;
            }
            // Also empties GameController's shared history.
            GameController.Instance.gameHistory.Clear();
            spinHistoryDict.Clear();
        }
        public void UpdateInPlayChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }
        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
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
        /// The bets are sent first, then cleared with betClr set: that zeroes in-play without a
        /// refund, because the stake was taken from the balance when it was placed.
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
        /// <summary>
        /// Takes back the last chip put on the seat bet on last, as a right click on it would.
        /// </summary>
        public void RemoveBtnPressed()
        {
            if (gameState == GameState.COUNTDOWN && lastBetSeat != null && seatBetDict.ContainsKey(lastBetSeat))
            {
                SendClearSingleBetRequest(GetSeat(lastBetSeat).betHistory.LastOrDefault(), lastBetSeat);
            }
        }
        #endregion ButtonPressed

        #region CommonFunctions
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }
        /// <summary>
        /// A print terminal shows either Double or Repeat, never both. Other terminals leave both
        /// buttons alone.
        /// </summary>
        public void SwitchDoubleBtn(bool showDouble)
        {
            if (deviceType == GameDeviceType.PRINT)
            {
                doubleUpBtn.gameObject.SetActive(showDouble);
                rebetBtn.gameObject.SetActive(!showDouble);
            }
        }
        /// <summary>
        /// Waits until the countdown reaches zero, so a result that arrives early is never shown
        /// while betting is still open; a reset stored meanwhile is applied once the wheel turns.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, float winAmount, bool hasWin)
        {
            // Checks once a frame until the countdown reaches zero.
            while (gameTime > 0)
            {
                yield return null;
            }
            // Without a win the label is blanked.
            UpdateWonChips(hasWin ? winAmount.ToString() : string.Empty);
            highlight.GetComponent<HighlightSTW>().Reset();
            StartWheelRotation(lucky, winAmount);
            // A reset held during betting is applied right after the wheel starts.
            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }
        }
        /// <summary>
        /// The wheel stops within 5 s: then the winning number is highlighted and shown, the win
        /// marked, the balance and in-play brought up to date.
        /// </summary>
        private IEnumerator Highlight(string lucky, float totalWon)
        {
            // A fixed 5 s, with no signal from the wheel, stands for the end of the spin.
            yield return new WaitForSeconds(5f);
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.AFTER_SPIN_STW);
            WheelSTW wheelSTW = wheel.GetComponent<WheelSTW>();
            HighlightSTW highlightSTW = highlight.GetComponent<HighlightSTW>();
            highlight.SetActive(true);
            highlightSTW.ShowHighlightNumber(lucky);
            highlightSTW.ShowHighlightAnim();
            highlightSTW.PlayHighlightAnim();
            // Power-mode scaling is shown only after the spin.
            wheelSTW.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            result.gameObject.SetActive(true);
            HighlightWonNumber(lucky, totalWon);
            wheelSTW.StopCenterWheelRotation("idle");
            // 900 is the same line HighlightWonNumber uses for the win sound.
            if (totalWon >= 900)
            {
                wheelSTW.ThrowCoins();
            }
            EnableWinLabel(true);
            wheelSTW.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
            // The history was replaced by the lucky response and is shown once the wheel has
            // stopped.
            ShowSpinHistory();
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
        }
        /// <summary>
        /// With notification off, the blocker is raised without changing the status message. This
        /// is the server stop-betting path.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            // Stops any wheel tweens still running before betting closes.
            wheel.GetComponent<WheelSTW>().CancelTweens();
            DisableInputFields();
            // Set before UpdateMsg, so with notification on the message shows no more play and the
            // blocker goes up.
            gameState = GameState.STOP_BETTING;
            if (notification)
            {
                UpdateMsg();
            }
            else
            {
                ButtonBlocker.gameObject.SetActive(true);
            }
            UIManager.Instance.header.EnableCloseGameBtn(false);
            // Open info dialogs close, and UIManager's panel container is enabled.
            infoPanel.OnCloseInfoDialog();
            UIManager.Instance.EnablePanelContainer();
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.REMOVE, false);
        }
        /// <summary>
        /// Only the board is emptied; balance and inPlay are left to the caller.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            ClrAction();
        }
        public void UpdateBalance(float bal)
        {
            UIManager.Instance.header.UpdateBalance(bal.ToString());
        }
        public void UpdateRoomID(string roomid)
        {
            txtRoomID.text = roomid;
        }
        public void UpdateTimer(int sec)
        {
            // sec / 60 is integer division: 75 shows as "01:15".
            txtTimer.text = Mathf.Floor(sec / 60).ToString("00") + ":" + Mathf.Floor(sec % 60).ToString("00");
            // Three colours: 5 s or less, 15 s or less, and more than 15 s.
            if (sec <= 5)
            {
                txtTimer.color = new Color32(255, 0, 0, 255);
            }
            else if (sec <= 15)
            {
                txtTimer.color = new Color32(255, 157, 6, 255);
            }
            else
            {
                txtTimer.color = new Color32(244, 208, 16, 255);
            }
        }
        public void UpdateMsg()
        {
            // Any other state leaves the message and the blocker as they are.
            switch (gameState)
            {
                case GameState.STOP_BETTING:
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    ButtonBlocker.gameObject.SetActive(true);
                    break;
                case GameState.COUNTDOWN:
                    UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS);
                    ButtonBlocker.gameObject.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// Saves the board as previousBet before wiping it, so Repeat can replay the last round;
        /// an empty board keeps the older previousBet.
        /// </summary>
        private void EnableBettingState()
        {
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet = new Dictionary<string, int>(seatBetDict);
            }
            UpdateBalance(balance);
            wheel.GetComponent<WheelSTW>().ShowPowerModeOnReset();
            UpdateMsg();
            // inPlay is zeroed first, so the clear below refunds nothing: the stake has been played.
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            seatBetDict.Clear();
            // Acts only if gameState is COUNTDOWN at this point; UpdateInitResponse sets that
            // before calling here.
            SendClearRequest();
            gameSpinState = GameSpinState.SESSION;
        }
        public void Reset()
        {
            // Each round starts with the default chip.
            curChip = defaultChip;
        }
        /// <summary>
        /// Empties the history, the board and the chip choice, but not balance or inPlay.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }
        /// <summary>
        /// Stops every coroutine on this object, the countdown, the highlight and the wait for the
        /// result among them.
        /// </summary>
        public void StopGame()
        {
            // Stops the wheel's tweens and sound as well, and STOP_COUNTDOWN blocks further bets.
            wheel.GetComponent<WheelSTW>().CancelTweens();
            StopAllCoroutines();
            AudioManager.Instance.wheelSpinSound.Stop();
            gameState = GameState.STOP_COUNTDOWN;
        }
        /// <summary>
        /// Clears every seat; with nothing left on the board the play buttons go off.
        /// </summary>
        public void ClrAction()
        {
            foreach (var button in betButtons)
            {
                button.clear();
            }
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.REMOVE, false);
            // On a print terminal Repeat shows instead of Double once the board is empty, and Info
            // is turned back on.
            SwitchDoubleBtn(false);
            EnablePlayButton(ButtonType.INFO, true);
        }
        #endregion CommonFunctions
    }
}
