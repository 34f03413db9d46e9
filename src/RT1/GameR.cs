/*
 * Runs one round at a time on the client. Server replies come in through the Update...Response
 * methods, which set the timer, balance, history and round state. Seat and group clicks stage bets
 * locally, moving chips from balance to inPlay. A countdown coroutine ticks gameTime down, closes
 * betting at five seconds and ends at zero. That releases WaitForGameOver, which spins the ball,
 * lands it, shows the win and reopens betting a second later. A reset reply starts the next round
 * and copies the staged bets into the repeat set, either at once or after the spin has started.
 * gameState limits betting, clearing, doubling and repeating to COUNTDOWN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RT1 {
    /// <summary>
    /// The American roulette table of the room RT5, on the scene root "GameR". Seats "0" to "36"
    /// and "37" (00) are BetButtons; a group bet (split, street, corner, line, dozen...) is named
    /// by its numbers joined with '-' and pays by how many numbers it covers (ButtonSplits). Bets
    /// are held locally in seatBetDict and groupBetDict, each bet debits the shared balance and
    /// credits inPlay, and the board is sent when betting stops (normal device) or with the Bet
    /// button (print device). The lucky reply waits for the countdown to reach zero before the
    /// ball spins.
    /// </summary>
    public class GameR : MonoBehaviour, GameCentre {
        /// <summary>
        /// Bets, clears, doubles and repeats are accepted only in COUNTDOWN. StartCountdown moves
        /// the state to STOP_BETTING at 5 seconds and to STOP_COUNTDOWN at 0; StartWheelRotation
        /// sets SPINNING.
        /// </summary>
        private GameState gameState;
        private GameDeviceType deviceType;
        /// <summary>
        /// SESSION while a round is open, SPINNING from the start of the ball until
        /// EnableBettingState. UpdateResetResponse reads it to decide whether a reset applies at
        /// once.
        /// </summary>
        private GameSpinState gameSpinState;

        /// <summary>
        /// This list is static, so every GameR sees the same seats. GetSeat searches it linearly by
        /// GameObject name.
        /// </summary>
        public static List<BetButton> betButtons = new List<BetButton>();

        [Space]
        public GameObject drawTimePanel;
        public int totalGameTime;
        private int gameTime;
        /// <summary>
        /// True from InitGame until the first lucky reply. While it is true, a reset that is
        /// applied at once also reopens betting.
        /// </summary>
        private bool firstGame = false;
        public string gameName;
        public string gameID;

        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button muteBtn;
        public Button betButton;
        public Sprite muteOn;
        public Sprite muteOff;
        public Sprite BtnEnabled;
        public bool muteB;

        [Header("Wheel")]
        /// <summary>
        /// Holds one pocket per number, named as the seat ("37" is 00); the ball comes to rest on
        /// the pocket of the result.
        /// </summary>
        public Transform wheel;
        public BallR ballR;
        public Ball ball;
        public BonusSlot bonusSlot;
        public GameObject highlight;

        public Text txtInPlay;
        public Text winTxt;
        public Text txtTimer;
        public Text txtMsg;
        public Text WintxtMsg;
        public Text txtRoomID;
        public Text resultTxt;
        public Text splitIndicatorTxt;
        public Text groupBetTxt;
        public Text Balance;
        public Text currentDateT;
        public Text drawTime;
        public Text gameVersion;
        public Image ButtonBlocker;
        /// <summary>The last results, newest first.</summary>
        public Text[] gamePlayHis;

        public GameObject winDialog;
        public GameObject windialog2X;
        public GameObject balanceAnim;
        public Sprite rules;

        public GameObject betChipPrefab;
        public Transform buttonContainer;
        public Transform leftButtonContainer;
        public Transform midButtonContainer;
        public Transform rightButtonContainer;
        public GameObject[] selectedChip;
        public Sprite[] selectChipsSprites;
        public Transform chipHightLight;

        /// <summary>
        /// A reset held back while the timer is still running. It stays null until the first held
        /// reset, which is why WaitForGameOver tests for null before reading hasData.
        /// </summary>
        private ResetData resetData;
        /// <summary>
        /// Written by UpdateBetResponse. At 3 seconds a normal device reports its last value as
        /// accepted or not accepted.
        /// </summary>
        private bool betSaved = false;

        /// <summary>
        /// The staged bets of this round, keyed by seat number or by group key, each holding the
        /// chips on it. The previous dictionaries hold the last round's copies for Repeat.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> previousBet = new Dictionary<string, int>();
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();

        /// <summary>
        /// Taken only around the timer decrement in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        /// <summary>
        /// The chip value that every seat or group click bets. InitGame and Reset set it from the
        /// first chip in the tray.
        /// </summary>
        [HideInInspector]
        public int curChip { get; set; }

        /// <summary>
        /// Chips staged this round that have already been taken from balance. Every clear or refund
        /// path adds it back to balance and zeroes it.
        /// </summary>
        public int inPlay { get; set; }

        public int gameTimeR {
            get { return gameTime; }
            set { gameTime = value; }
        }

        /// <summary>
        /// Reads and writes GameController's playerBalance. Every debit and credit here is
        /// therefore the client's shared balance.
        /// </summary>
        public float balance {
            get { return GameController.Instance.playerBalance; }
            set { GameController.Instance.playerBalance = value; }
        }

        public bool powerSpinMode { get; set; }

        /// <summary>
        /// Forced to 1 whenever power spin mode is off. A value above 1 stops the bonus reel and
        /// selects the 2X win dialog.
        /// </summary>
        public int powerSpinValue { get; set; }

        public string gameNameR {
            get { return gameName; }
        }

        /// <summary>
        /// Results keyed by their position in the server's list, starting at 0, which
        /// ShowSpinHistory maps onto the gamePlayHis slots.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// The countdown currently running. It is kept so that ApplyReset can stop it before
        /// starting a new one.
        /// </summary>
        IEnumerator countdownTimerCo;

        public float totalBetWinChips { get; set; }

        void Start() {
            gameVersion.text = "V " + Application.version;
        }

        void Update() {
            // Keyboard shortcuts are read only in keyboard mode, and only while bets are open.
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard) {
                // A seat's input field stays open only while it has the focus.
                if (EventSystem.current.currentSelectedGameObject == null
                    || !EventSystem.current.currentSelectedGameObject.GetComponent<InputField>()) {
                    DisableInputFields();
                }
                if (gameState == GameState.COUNTDOWN)
                    UpdateKeyMapping();
            }
            // hh is the 12-hour hour, so tt supplies the AM or PM marker.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        private void UpdateKeyMapping() {
            // Only one shortcut acts per frame because of the else chain. C, D, R and Return do
            // what Clear, Double, Repeat and Bet do, without the button sounds, and Return does
            // nothing on a normal device.
            if (Input.GetKeyUp(KeyCode.C))
                ClearBtnPressed();
            else if (Input.GetKeyUp(KeyCode.D))
                DoubleBtnPressed();
            else if (Input.GetKeyUp(KeyCode.R))
                RepeatBtnPressed();
            else if (Input.GetKeyUp(KeyCode.Return))
                BetBtnPressed();
            else if (Input.GetKeyUp(KeyCode.Escape))
                UIManager.Instance.header.CloseTripleChance();
        }

        public void DisableInputFields() {
            foreach (BetButton button in betButtons) {
                button.DisableInputField();
            }
        }

        /// <summary>
        /// Wires the play buttons and the chip tray once per game load. The seat buttons register
        /// themselves from their Start, which runs once the table is shown.
        /// </summary>
        public void InitGame(string gID, GameDeviceType gdt) {
            // gameName is set to the game ID as well.
            firstGame = true;
            gameID = gID;
            gameName = gID;
            deviceType = gdt;
            gameSpinState = GameSpinState.SESSION;
            drawTimePanel.SetActive(true);
            // The Bet button is shown only on a print device; a normal device sends its bets when
            // betting stops.
            betButton.gameObject.SetActive(deviceType == GameDeviceType.PRINT);
            balanceAnim.SetActive(false);
            seatBetDict.Clear();
            groupBetDict.Clear();
            previousBet.Clear();
            previousGroupBet.Clear();

            clearBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_R);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_R);
                DoubleBtnPressed();
            });
            infoBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_R);
                InfoBtnPressed();
            });
            muteBtn.onClick.AddListener(() => { Mute(); });
            betButton.onClick.AddListener(() => {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BUTTON_R);
                BetBtnPressed();
            });
            // Every play button starts disabled. Staging bets, rebetting and ClrAction switch them
            // on again.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            highlight.SetActive(false);
            winDialog.SetActive(false);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            bonusSlot.Init();
            // The ball's free motion stays off until StartWheelRotation switches it on.
            ballR.enabled = false;
            UpdateResult(string.Empty);
            SplitIndicatorTxtUpdate(string.Empty);
            UpdateGroupBets();

            // The first chip is the current one until another is picked.
            foreach (GameObject chip in selectedChip) {
                chip.GetComponent<BetChip>().selected = false;
            }
            selectedChip[0].GetComponent<BetChip>().selected = true;
            curChip = selectedChip[0].GetComponent<BetChip>().chips;
            SetChipHighLightPos(selectedChip[0].transform);

            DisableInputFields();
            UIManager.Instance.EnablePanelContainer();
        }

        /// <summary>
        /// hasData is cleared before the reset is applied, so a held reset is used only once.
        /// </summary>
        private void PopulateResetData() {
            resetData.hasData = false;
            ApplyReset(resetData);
        }

        /// <summary>
        /// Starts the next round: the bets of the round just played become the repeat set, the
        /// countdown restarts from the reset's time and is then synced with the server.
        /// </summary>
        private void ApplyReset(ResetData rData) {
            // Stopping the old coroutine first keeps a single countdown ticking; two at once would
            // each take a second off per tick.
            if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();

            UIManager.Instance.header.EnableCloseGameBtn(true);

            // The entries are copied one by one into emptied dictionaries, so later changes to the
            // staged bets do not reach the repeat set.
            previousBet.Clear();
            previousGroupBet.Clear();
            foreach (KeyValuePair<string, int> pair in seatBetDict)
                previousBet.Add(pair.Key, pair.Value);
            foreach (KeyValuePair<string, int> pair in groupBetDict)
                previousGroupBet.Add(pair.Key, pair.Value);

            gameState = GameState.COUNTDOWN;

            UpdateNextSpinTxt(rData.nextSpin);
            UpdateRoomID(rData.gameID);

            // The reset's time replaces the local count. SendCurrentTimeRequest then asks the
            // server for its current second, which UpdateCurrentTimeResponse writes back.
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);

            GameController.Instance.lagProcessed = false;
            // A win dialog still open from the last spin is closed as the new round starts.
            CloseWinDialog();

            // Started only after gameTime and gameState are set. The loop tests both before its
            // first wait and ends at once on a time of 0 or a state other than COUNTDOWN or
            // STOP_BETTING.
            StartCoroutine(countdownTimerCo);

            SendCurrentTimeRequest();
        }

        /// <summary>
        /// When the balance alone cannot cover the deduction but balance plus inPlay can, the table
        /// bets are cleared and their chips refunded before the deduction is taken.
        /// </summary>
        public void UpdateAdjustPointResponse(float data) {
            // Example: balance 100, inPlay 50, deduction 120. 100 falls short but 150 covers it,
            // so the alert shows, the clear refunds 50 to make 150, and 30 is left after the
            // deduction. If balance and inPlay together still fall short, neither branch runs and
            // the balance stays as it was.
            if (balance >= data) {
                balance -= data;
            } else if (balance < data && balance + inPlay >= data) {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest();
                balance -= data;
            }
            UpdateBalance(balance);
            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
        }

        public void UpdateTransferPointResponse(float data) {
            balance += data;
            UpdateBalance(balance);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }

        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules,
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory,
            bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData) {
            // Inside this method balance is the parameter, not the property. The value is shown
            // and tested, but it is not written to GameController.
            this.gameTime = gameTime;
            totalGameTime = totalGameT;

            UpdateSpinHistory(spinHistory);
            ShowSpinHistory();
            // The newest result stays on the wheel until the next spin.
            if (spinHistory.Count > 0)
                UpdateResult(spinHistory[0].luckyNo);

            // Five seconds or less left on join means betting is already closed.
            if (gameTime <= 5) {
                gameState = GameState.STOP_BETTING;
                DisableUI();
            } else {
                gameState = GameState.COUNTDOWN;
                EnableBettingState();
            }

            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);

            this.powerSpinMode = powerSpinMode;
            // Forced to 1 when power spin is off, so the checks for a value above 1 skip the bonus
            // reel and the 2X dialog.
            this.powerSpinValue = powerSpinMode ? powerSpinValue : 1;

            if (balance <= 0) {
                UIManager.Instance.EnablePasswordButton(false);
            }
            UpdateNextSpinTxt(nextSpin);
            // A join with 5 seconds or less still ticks down in STOP_BETTING, so WaitForGameOver
            // is released when the count reaches zero.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
            gameSpinState = GameSpinState.SESSION;
        }

        /// <summary>
        /// The server's second replaces the local count; the running countdown continues from it on
        /// its next tick.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec) {
            gameTime = sec;
            UpdateTimer(sec);
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinAmount,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV) {
            // firstGame ends here, so later resets no longer reopen betting by themselves.
            firstGame = false;
            powerSpinMode = powerSpinM;
            powerSpinValue = powerSpinV;

            UpdateSpinHistory(spinHistory);
            // The history entry records inPlay as it stands when the result arrives, and winAmount
            // whether or not hasWin is set.
            UpdateGameHistory(gID, winAmount, inPlay, luckyNumber);
            // A losing result passes 0 as the win, so HighlightWonNumber takes its no-win branch.
            StartCoroutine(WaitForGameOver(luckyNumber, hasWin ? winAmount : 0));
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj) {
        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay) {
        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr) {
            if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0) {
                // Each element holds a single key, the seat, mapped to its new total, which
                // replaces the staged value.
                foreach (SFSObject seatsChipsDouble in seatsChipsDoubeArr) {
                    string key = seatsChipsDouble.GetKeys()[0];
                    int chip = seatsChipsDouble.GetInt(key);
                    seatBetDict[key] = chip;
                    UpdateChipsOnSeat(key, chip);
                }
            }
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClearResponse(float bal, int betInplay) {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear();
        }

        public void UpdateStopResponse(string cmd, SFSObject obj) {
        }

        /// <summary>
        /// A power spin shows the bonus reel, which stops on the multiplier with the result.
        /// </summary>
        public void UpdateBonusResponse(bool powerM, int powerV) {
            powerSpinMode = powerM;
            powerSpinValue = powerM ? powerV : 1;
            if (powerM) {
                bonusSlot.EnablePanle(true);
                // The reel keeps spinning until Highlight sets its stop flag, and Highlight does
                // that only for a value above 1.
                bonusSlot.spin = true;
            }
        }

        /// <summary>
        /// A reset is applied at once when the timer has run out or the ball is already spinning;
        /// otherwise it is kept and applied by WaitForGameOver once the spin has started.
        /// </summary>
        public void UpdateResetResponse(ResetData rData, string spinID) {
            // gameTimeR reads the same gameTime field. If a reset arrives with, say, 2 seconds
            // still on the timer, it is kept, and WaitForGameOver applies it once the count
            // reaches 0 and the spin starts.
            if (gameTimeR == 0 || gameSpinState == GameSpinState.SPINNING) {
                ApplyReset(rData);
                // Before any lucky reply nothing else reopens betting, so the first reset does.
                if (firstGame) {
                    EnableBettingState();
                }
            } else {
                // Only the latest reset is kept; a second one before the spin replaces the first.
                resetData = rData;
                resetData.hasData = true;
            }
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis) {
            // A ticket ID of "0" signals failure.
            if (ticketID == "0") {
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            } else {
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print) {
                    UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }

        public void UpdateClaimTicketResponse(string ticketID, float bal) {
            if (ticketID == "0") {
                UpdateStatusMsg(Constants.INVALID_CLAIM);
            } else {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint) {
                    // Every history entry whose ticket ID matches prints a claim slip. The ID is
                    // compared as text.
                    foreach (GameHistory ghd in GameController.Instance.gameHistory) {
                        if (ghd.ticketId.ToString() == ticketID) {
                            UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            // The printer panel is refreshed whether the claim succeeded or failed.
            RefreshPrinterPanel();
        }

        public void UpdateAutoClaimResponse(bool autoC) {
            UpdateStatusMsg(autoC ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
        }

        public void UpdateClaimTodayTicketResponse(float bal) {
            UpdateBalance(bal);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint) {
                // Printing the day's claimed tickets is handed to GameController.loadHistory with
                // the ALL_CLAIM type.
                GameController.Instance.loadHistory(PrinterComponents.PrintType.ALL_CLAIM);
            }
            UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
            RefreshPrinterPanel();
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj) {
        }

        public void UpdateDeleteResponse(string tid, float bal) {
            if (tid == "0") {
                UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
            } else {
                balance = bal;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants.TICKET_CANCELED);
                // Unlike a claim, the panel is refreshed only on a successful cancel, and before
                // the cancel slips print.
                RefreshPrinterPanel();
                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint) {
                    foreach (GameHistory ghd in GameController.Instance.gameHistory) {
                        if (ghd.ticketId.ToString() == tid) {
                            UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CANCEL, 0);
                        }
                    }
                }
            }
        }

        private void RefreshPrinterPanel() {
            // Only a print device whose printer panel is open refreshes it.
            if (deviceType == GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf) {
                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
            }
        }

        /// <summary>
        /// An empty accepted bet counts as not saved.
        /// </summary>
        public void UpdateBetResponse(float bal, int betInplay) {
            if (betInplay > 0) {
                betSaved = true;
            } else {
                betSaved = false;
                // SendClearRequest returns the staged chips only while gameState is COUNTDOWN; in
                // any other state this call changes nothing.
                SendClearRequest();
            }
        }

        /// <summary>
        /// A normal device sends its bets only once the server stops betting; a print device has
        /// already sent them through the Bet button.
        /// </summary>
        public void UpdateStopBettingResponse() {
            // Passing false raises the blocker without replacing the status message.
            DisableUI(false);
            if (deviceType == GameDeviceType.NORMAL)
                SendAllBetRequest();
        }

        public void UpdateBetErrorResponse() {
        }

        public void UpdateBetNotSavedResponse(float bal) {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            SendClearRequest();
            UpdateBalance(bal);
        }

        public IEnumerator StartCountdown() {
            // Ticks once a second while the round is counting down or closed for bets; reaching
            // zero ends the loop, which WaitForGameOver waits for.
            while (gameTime > 0 && (gameState == GameState.STOP_BETTING || gameState == GameState.COUNTDOWN)) {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1, false);
                // Example with gameTime 20: the ticks down to 16 only redraw the timer, 15 plays
                // the last chance, 5 closes betting and 3 reports the bet on a normal device.
                if (gameTime == 15) {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.FINAL_CHANCE);
                    UpdateStatusMsg(Constants.LAST_CHANCE);
                }
                if (gameTime == 5) {
                    // A print device hands the chips still on the table back to the balance, so
                    // unsent bets are not carried into the spin.
                    if (deviceType == GameDeviceType.PRINT) {
                        balance += inPlay;
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        Clear(true);
                    }
                    // DisableUI also sets STOP_BETTING. The check below keeps that state on every
                    // later tick, including joins that started below 5.
                    DisableUI();
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }
                if (gameTime <= 5)
                    gameState = GameState.STOP_BETTING;
                // A normal device reports whatever UpdateBetResponse last set betSaved to.
                if (gameTime == 3 && deviceType == GameDeviceType.NORMAL) {
                    UpdateStatusMsg(betSaved ? Constants.BET_ACCEPTED : Constants.BET_NOT_ACCEPTED);
                }
                // Leaving both counting states ends the loop, even if a later time reply raises
                // gameTime again.
                if (gameTime <= 0)
                    gameState = GameState.STOP_COUNTDOWN;
            }
        }

        /// <summary>
        /// Clamped at zero so that late or doubled decrements cannot drive the timer negative.
        /// </summary>
        public void UpdateGameTimer(int seconds, bool hide) {
            lock (lock_) {
                gameTime = gameTime - seconds;
                // Example: gameTime 0 minus 1 would give -1 and is set back to 0.
                if (gameTime < 0) gameTime = 0;
                if (!hide)
                    UpdateTimer(gameTime);
            }
        }

        /// <summary>
        /// Matching is by GameObject name, so a group key such as "1-2" finds no seat and gets
        /// null. Callers use that null to tell a group bet from a seat.
        /// </summary>
        private BetButton GetSeat(string seatNo) {
            foreach (BetButton b in betButtons) {
                if (b.name == seatNo)
                    return b;
            }
            return null;
        }

        private void UpdateChipsOnSeat(string seatNo, int chip) {
            winTxt.text = string.Empty;
            // Any change of stake hides the last win label.
            EnableWinLabel(false);
            BetButton seat = GetSeat(seatNo);
            if (seat)
                seat.valueUpdates(chip);
            else
                UpdateGroupBets();
        }

        /// <summary>
        /// Shows each group bet as its numbers and stake, one a line.
        /// </summary>
        private void UpdateGroupBets() {
            string text = string.Empty;
            foreach (KeyValuePair<string, int> pair in groupBetDict) {
                // Groups with a stake of 0 are skipped. {"1-2": 20, "4-5-6": 10} shows "1-2 : 20"
                // and "4-5-6 : 10".
                if (pair.Value > 0)
                    text += pair.Key + " : " + pair.Value + "\n";
            }
            groupBetTxt.text = text.TrimEnd('\n');
        }

        /// <summary>
        /// The odds label of a bet covering that many numbers (ButtonSplits).
        /// </summary>
        public static string SplitLabel(int numbers) {
            // Counts without a case, such as 7 to 11, 13 to 17 or above 18, give an empty label.
            switch (numbers) {
                case 1: return ButtonSplits.Single1;
                case 2: return ButtonSplits.Split2;
                case 3: return ButtonSplits.Street3;
                case 4: return ButtonSplits.Corner4;
                case 5: return ButtonSplits.TopLine5;
                case 6: return ButtonSplits.Line6;
                case 12: return ButtonSplits.Split12;
                case 18: return ButtonSplits.Split18;
            }
            return string.Empty;
        }

        public void SplitIndicatorTxtUpdate(string label) {
            splitIndicatorTxt.text = label;
        }

        public void SendCurrentTimeRequest() {
            SFSObject sfso = new SFSObject();
            sfso.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", sfso);
        }

        /// <summary>
        /// Every single seat goes into one bulk request as group GRP1; each group bet is listed as
        /// GRP plus its number count, with all of its numbers.
        /// </summary>
        public void SendAllBetRequest() {
            // Example: seats {"7": 10} and groups {"1-2-4-5": 20} give two elements: GRP1 with
            // seat 7 and bet 10, and GRP4 with seats 1, 2, 4 and 5 and bet 20.
            ISFSArray allBetsBulk = new SFSArray();

            foreach (KeyValuePair<string, int> pair in seatBetDict) {
                allBetsBulk.AddSFSObject(BetElement("GRP1", new[] { pair.Key }, pair.Value));
            }
            foreach (KeyValuePair<string, int> pair in groupBetDict) {
                string[] numbers = pair.Key.Split('-');
                allBetsBulk.AddSFSObject(BetElement("GRP" + numbers.Length, numbers, pair.Value));
            }

            SFSObject allBetRequest = new SFSObject();
            allBetRequest.PutSFSArray("bets", allBetsBulk);
            allBetRequest.PutUtfString("cmd", "bet");
            // GameController's spinID must parse as a long, or long.Parse throws before anything
            // is sent.
            allBetRequest.PutLong("game_id", long.Parse(GameController.Instance.spinID));

            switch (deviceType) {
                case GameDeviceType.PRINT:
                    // Only a print device with bets turns them into the repeat set and switches
                    // Bet off and Repeat on. The request itself is sent even when the board is
                    // empty.
                    if (seatBetDict.Count > 0 || groupBetDict.Count > 0) {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        EnablePlayButton(ButtonType.BET, false);
                        previousBet.Clear();
                        previousGroupBet.Clear();
                        foreach (KeyValuePair<string, int> pair in seatBetDict)
                            previousBet.Add(pair.Key, pair.Value);
                        foreach (KeyValuePair<string, int> pair in groupBetDict)
                            previousGroupBet.Add(pair.Key, pair.Value);
                    }
                    // A print device sends the bets as a ticket, a normal device as live bets.
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetRequest);
                    break;
                case GameDeviceType.NORMAL:
                    // A normal device sends the board when betting stops, even when it is empty.
                    SFSConnect.Instance.SendExtensionRequest("bet", allBetRequest);
                    break;
            }
        }

        /// <summary>
        /// Builds group_id, a seats array of one object per number, and a single bet value for the
        /// whole element.
        /// </summary>
        private static ISFSObject BetElement(string groupID, string[] numbers, int bet) {
            ISFSObject element = new SFSObject();
            ISFSArray seats = new SFSArray();
            element.PutText("group_id", groupID);
            foreach (string number in numbers) {
                ISFSObject seat = new SFSObject();
                seat.PutText("seat", number);
                seats.AddSFSObject(seat);
            }
            element.PutSFSArray("seats", seats);
            element.PutInt("bet", bet);
            return element;
        }

        public void SendBetRequest(string seat, Action<Exception> onError) {
            // Outside COUNTDOWN the click is ignored and no error is reported.
            if (gameState == GameState.COUNTDOWN) {
                try {
                    int bet = curChip;
                    // Validation throws before anything changes. A chip of 50 on seat "7" holding
                    // 9980 would make 10030, so MaxLimitReached goes to onError and the balance,
                    // inPlay and stake stay as they were.
                    ValidateSingleBet(bet, seat);

                    inPlay += bet;
                    balance -= bet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    int chipValues = 0;
                    if (seatBetDict.ContainsKey(seat))
                        chipValues = seatBetDict[seat];
                    chipValues += bet;
                    seatBetDict[seat] = chipValues;
                    UpdateChipsOnSeat(seat, chipValues);
                }
                catch (Exception e) {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Sets a seat to a typed amount: the old stake on it is refunded first and only the
        /// difference is charged.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError) {
            if (gameState == GameState.COUNTDOWN) {
                try {
                    int held = seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
                    // Example: a seat holds 30. Typing 50 validates 20 against the held 30,
                    // charges 20 and sets the seat to 50. Typing 10 gives -20, which passes the
                    // balance check, returns 20 to balance and takes 20 off inPlay.
                    ValidateSingleBet(currentBet - held, seat, held);

                    inPlay += currentBet - held;
                    balance -= currentBet - held;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    seatBetDict[seat] = currentBet;
                    UpdateChipsOnSeat(seat, currentBet);
                }
                catch (Exception e) {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// A group bet as the scene wires it: the numbers it covers, joined with '-' (e.g. "1-2" a
        /// split, "1-2-3" a street, "1-2-4-5" a corner).
        /// </summary>
        public void OnGroupBetClick(string group) {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_R);
            // The label comes from how many numbers the key has: "1-2-4-5" has 4, which gives
            // Corner4.
            SplitIndicatorTxtUpdate(SplitLabel(group.Split('-').Length));
            SendGroupBetRequest(group, OnError);
        }

        public void SendGroupBetRequest(string group, Action<Exception> onError) {
            if (gameState == GameState.COUNTDOWN) {
                try {
                    int bet = curChip;
                    // Groups have the same 10000 cap as seats, but the check is made here rather
                    // than in ValidateSingleBet.
                    int chipValues = groupBetDict.ContainsKey(group) ? groupBetDict[group] : 0;
                    if (bet > balance)
                        throw new NotEnoughCoinsException();
                    if (chipValues + bet > 10000)
                        throw new MaxLimitReachedException();

                    inPlay += bet;
                    balance -= bet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    groupBetDict[group] = chipValues + bet;
                    UpdateChipsOnSeat(group, chipValues + bet);
                    EnablePlayButton(ButtonType.DOUBLE, true);
                    EnablePlayButton(ButtonType.CLEAR, true);
                    EnablePlayButton(ButtonType.BET, true);
                    // Repeat is switched off once anything is staged; ClrAction turns it back on
                    // when the table is cleared.
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e) {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Acts only during COUNTDOWN and refunds inPlay into the balance. The betClr path on print
        /// devices skips the refund because the chips went onto a ticket.
        /// </summary>
        public void SendClearRequest(bool betClr = false) {
            if (gameState == GameState.COUNTDOWN) {
                // Example: on a print device with betClr set and inPlay 100, the balance is left
                // unchanged and inPlay drops to 0. In every other case the 100 goes back to
                // balance.
                if (!(deviceType == GameDeviceType.PRINT && betClr))
                    balance += inPlay;
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(balance);
                // Clear empties both dictionaries and resets every seat and the play buttons
                // through ClrAction.
                Clear();
            }
        }

        /// <summary>
        /// Refunds the undone chips, then lowers the seat or group total and redraws it.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool group) {
            // The refund runs before the check below, so a lastBet of 0 changes nothing. Example:
            // seat "7" holds 30 and lastBet is 20, so the balance gains 20 and the seat drops to
            // 10. With a lastBet of 30 the seat is removed and its button gets 0.
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
            if (lastBet > 0) {
                Dictionary<string, int> bets = group ? groupBetDict : seatBetDict;
                // The key must exist in the dictionary chosen by group, or the indexer throws
                // KeyNotFoundException.
                int bet = bets[seat] - lastBet;
                if (bet > 0)
                    bets[seat] = bet;
                else
                    bets.Remove(seat);
                BetButton button = GetSeat(seat);
                if (button)
                    button.valueUpdates(bet, true);
                else
                    UpdateGroupBets();
            }
        }

        /// <summary>
        /// Doubles every stake, seat by seat while the running total still fits the balance.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError) {
            if (gameState == GameState.COUNTDOWN) {
                try {
                    // Example: balance 50 with seat 7 at 20 and seat 8 at 40. The running total
                    // reaches 20 and includes 7, then 60 and leaves 8 out. Only seat 7 doubles, to
                    // 40, 20 is charged, the not-enough message shows because 60 is more than 50,
                    // and the balance ends at 30.
                    int chipsRequired = 0;
                    List<string> doubleBetSeats = new List<string>();
                    foreach (KeyValuePair<string, int> pair in seatBetDict) {
                        chipsRequired += pair.Value;
                        if (chipsRequired <= balance)
                            doubleBetSeats.Add(pair.Key);
                    }
                    foreach (KeyValuePair<string, int> pair in groupBetDict) {
                        chipsRequired += pair.Value;
                        if (chipsRequired <= balance)
                            doubleBetSeats.Add(pair.Key);
                    }
                    // When nothing fits, NotEnoughCoins is thrown before any stake is changed.
                    if (doubleBetSeats.Count <= 0)
                        throw new NotEnoughCoinsException();

                    int doubledChips = 0;
                    foreach (string seatNo in doubleBetSeats) {
                        // A key counts as a group when groupBetDict holds it, and as a seat
                        // otherwise.
                        bool group = groupBetDict.ContainsKey(seatNo);
                        int betAmount = group ? groupBetDict[seatNo] : seatBetDict[seatNo];
                        int newChip = betAmount * 2;
                        if (newChip > 10000)
                            throw new MaxLimitReachedException();
                        if (group)
                            groupBetDict[seatNo] = newChip;
                        else
                            seatBetDict[seatNo] = newChip;
                        UpdateChipsOnSeat(seatNo, newChip);
                        // Doubling charges the old stake once more.
                        doubledChips += betAmount;
                    }
                    // chipsRequired is the full total of every stake and is compared with the
                    // balance before the deduction.
                    if (chipsRequired > balance)
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);

                    balance -= doubledChips;
                    inPlay += doubledChips;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e) {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Current stakes are refunded, then the previous round's stakes are laid down and charged.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError) {
            if (gameState == GameState.COUNTDOWN) {
                try {
                    // Validation comes first, so a repeat that fails leaves the current stakes on
                    // the table.
                    ValidateRebet();
                    balance += inPlay;
                    inPlay = 0;
                    // Clear also switches the play buttons off through ClrAction; they are
                    // switched on again at the end.
                    Clear();

                    int chipNeed = 0;
                    foreach (KeyValuePair<string, int> pair in previousBet) {
                        seatBetDict[pair.Key] = pair.Value;
                        UpdateChipsOnSeat(pair.Key, pair.Value);
                        chipNeed += pair.Value;
                    }
                    // Group stakes are only recorded here and are drawn together by
                    // UpdateGroupBets after the loop.
                    foreach (KeyValuePair<string, int> pair in previousGroupBet) {
                        groupBetDict[pair.Key] = pair.Value;
                        chipNeed += pair.Value;
                    }
                    UpdateGroupBets();

                    // Example: balance 100, inPlay 30 and a previous total of 120. 120 fits within
                    // 130, so the balance becomes 130 and then 10, and inPlay becomes 120.
                    balance -= chipNeed;
                    inPlay += chipNeed;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    EnablePlayButton(ButtonType.DOUBLE, true);
                    EnablePlayButton(ButtonType.CLEAR, true);
                    EnablePlayButton(ButtonType.BET, true);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e) {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// The previous round's total must fit the balance plus what is on the table now, which is
        /// refunded first.
        /// </summary>
        public void ValidateRebet() {
            int chipsRequired = 0;
            foreach (KeyValuePair<string, int> pair in previousBet)
                chipsRequired += pair.Value;
            foreach (KeyValuePair<string, int> pair in previousGroupBet)
                chipsRequired += pair.Value;
            if (chipsRequired > balance + inPlay)
                throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// A chip may not exceed the balance, and a seat's total after adding it may not exceed
        /// 10000.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, int held = -1) {
            // The typed-amount path passes a difference that can be negative, which always passes
            // this check.
            if (bet > balance)
                throw new NotEnoughCoinsException();
            // A held value of -1 means the stake is looked up here; the typed-amount path passes
            // the stake it has already read.
            if (held < 0)
                held = seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
            // Example: 9990 held plus 20 makes 10010, which throws MaxLimitReached.
            if (held + bet > 10000)
                throw new MaxLimitReachedException();
        }

        /// <summary>
        /// muteB is the flag from before the toggle, so each AudioSource gets the old state, which
        /// is the opposite of the new mute state.
        /// </summary>
        public void Mute() {
            foreach (AudioSource item in FindObjectsOfType<AudioSource>()) {
                item.enabled = muteB;
            }
            muteB = !muteB;
            muteBtn.GetComponent<Image>().sprite = muteB ? muteOn : muteOff;
            AudioManager.Instance.Mute(!muteB);
        }

        /// <summary>
        /// The pocket's text: 37 is 00.
        /// </summary>
        public static string PocketName(string number) {
            return number == "37" ? "00" : number;
        }

        public void UpdateResult(string number) {
            resultTxt.text = PocketName(number);
        }

        public void UpdateBalance(string data) {
            Balance.text = data;
        }

        public void UpdateBalance(float bal) {
            // The table text uses "F" formatting, while the header gets the unformatted value.
            UpdateBalance(bal.ToString("F"));
            UIManager.Instance.header.UpdateBalance(bal.ToString());
        }

        public void OnError(Exception e) {
            // Any exception other than MaxLimitReached shows the not-enough-points message, not
            // only NotEnoughCoins.
            if (e is MaxLimitReachedException)
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            else
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }

        /// <summary>
        /// Spins the ball for three seconds, then lands it on the result's pocket and shows the
        /// result and the win.
        /// </summary>
        public void StartWheelRotation(string luckyNo, float totalWon) {
            // Both state fields change: gameSpinState lets a reset apply at once, and gameState
            // ends the countdown loop and blocks bets.
            gameSpinState = GameSpinState.SPINNING;
            gameState = GameState.SPINNING;
            AudioManager.Instance.wheelSpinSound.Play();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL_R);
            UpdateResult(string.Empty);
            highlight.SetActive(false);
            ball.fixPos = false;
            ballR.enabled = true;
            ballR.SetballParameters(200, 200, 5);
            StartCoroutine(Highlight(luckyNo, totalWon));
        }

        IEnumerator Highlight(string luckyNo, float totalWon) {
            yield return new WaitForSeconds(3);
            AudioManager.Instance.wheelSpinSound.Stop();
            ballR.enabled = false;
            // Transform.Find matches the pocket by child name, so a result of "37" lands on the
            // child named "37".
            ball.target = wheel.Find(luckyNo);
            ball.fixPos = true;
            if (powerSpinValue > 1) {
                // A power value of 3 stops the bonus reel at 2.
                bonusSlot.luckyNum = powerSpinValue - 1;
                bonusSlot.stop = true;
            }
            UpdateResult(luckyNo);
            PlayResultSounds(luckyNo);
            ShowSpinHistory();
            HighlightWonNumber(luckyNo, totalWon);
        }

        /// <summary>
        /// The colour of the pocket, then its number.
        /// </summary>
        private void PlayResultSounds(string luckyNo) {
            // The result must be numeric for int.Parse. 0 and 37 are green, a seat flagged red is
            // red, and any other number, including one with no seat, is black.
            int number = int.Parse(luckyNo);
            BetButton seat = GetSeat(luckyNo);
            if (number == 0 || number == 37)
                AudioManager.Instance.PlayEffects(AudioManager.Effects.GREEN);
            else if (seat && seat.red)
                AudioManager.Instance.PlayEffects(AudioManager.Effects.RED);
            else
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BLACK);
            AudioManager.Instance.PlayNumberSounds(number);
        }

        public void HighlightWonNumber(string number, float totalWin) {
            BetButton seat = GetSeat(number);
            // The highlight moves only when the number has a seat.
            if (seat) {
                highlight.transform.position = seat.transform.position;
                highlight.SetActive(true);
            }
            // Stored so that ShowWinDialog can show the amount.
            totalBetWinChips = totalWin;
            if (totalWin > 0) {
                UpdateWonChips(totalWin);
                EnableWinLabel(true);
                StartCoroutine(EnableWinMsgUpdate(totalWin));
                AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_R);
                balanceAnim.SetActive(true);
                UpdateBalance(balance);
                ShowWinDialog();
            } else {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_R);
                UpdateStatusMsg(Constants.TRY_AGAIN);
            }
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
            // Betting for the next round reopens one second after the result is shown.
            Invoke("EnableBettingState", 1);
        }

        IEnumerator EnableWinMsgUpdate(float totalWin) {
            // Three two-second cycles alternate the win message and the amount, six seconds in
            // all, and then clear the amount.
            for (int i = 0; i < 3; i++) {
                UpdateStatusWinAmount(string.Empty);
                UpdateStatusMsg(Constants.YOU_WIN);
                yield return new WaitForSeconds(1f);
                UpdateStatusMsg(string.Empty);
                UpdateStatusWinAmount(totalWin.ToString());
                yield return new WaitForSeconds(1f);
            }
            UpdateStatusWinAmount(string.Empty);
        }

        public void ShowWinDialog() {
            // A power value above 1 uses the 2X dialog with that value; otherwise the plain dialog
            // shows the amount.
            if (powerSpinValue > 1) {
                Windialog2X wd2X = windialog2X.GetComponent<Windialog2X>();
                wd2X.SetWinData(totalBetWinChips, powerSpinValue);
                wd2X.EnableDialog(true);
            } else {
                winDialog.transform.Find("winTxt").GetComponent<Text>().text = totalBetWinChips.ToString();
                winDialog.SetActive(true);
            }
            // Invoke finds the method by its name, so renaming CloseWinDialog or
            // EnableBettingState stops these delayed calls.
            Invoke("CloseWinDialog", 3);
        }

        public void CloseWinDialog() {
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            winDialog.SetActive(false);
        }

        public void EnablePlayButton(ButtonType bttonType, bool enable) {
            Button button = null;
            switch (bttonType) {
                case ButtonType.CLEAR:
                    button = clearBtn;
                    break;
                case ButtonType.DOUBLE:
                    button = doubleUpBtn;
                    break;
                case ButtonType.INFO:
                    button = infoBtn;
                    break;
                case ButtonType.REPEAT:
                    button = rebetBtn;
                    break;
                case ButtonType.BET:
                    button = betButton;
                    break;
            }
            // Button types without a case are ignored.
            if (button == null)
                return;
            // INFO keeps its own sprite. Disabling a button only turns interactable off and leaves
            // its sprite as it is.
            if (enable && bttonType != ButtonType.INFO)
                button.GetComponent<Image>().sprite = BtnEnabled;
            button.interactable = enable;
        }

        public void EnableWinLabel(bool enable) {
            winTxt.gameObject.SetActive(enable);
        }

        private void UpdateGameHistory(string gameId, float winAmount, int inplay, string luckyNo) {
            GameHistory gh = new GameHistory(inplay, winAmount, gameId, powerSpinValue, luckyNo);
            // Inserted at the front, so GameController's history lists the newest round first.
            GameController.Instance.gameHistory.Insert(0, gh);
        }

        private void UpdateSpinHistory(List<SpinHistory> spinArray) {
            spinHistoryDict.Clear();
            int i = 0;
            foreach (SpinHistory SH in spinArray) {
                // The keys follow the server list's order, starting at 0.
                spinHistoryDict.Add(i, SH);
                i++;
            }
        }

        public void ShowSpinHistory() {
            foreach (KeyValuePair<int, SpinHistory> sh in spinHistoryDict) {
                // Entries beyond the number of slots are ignored, and slots with no entry keep
                // their old text.
                if (sh.Key < gamePlayHis.Length)
                    gamePlayHis[sh.Key].text = PocketName(sh.Value.luckyNo);
            }
        }

        public void ClearHistory() {
            foreach (Text his in gamePlayHis)
                his.text = string.Empty;
            spinHistoryDict.Clear();
        }

        public void UpdateInPlayChips(int chips) {
            txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(float chips) {
            // A value of 0 empties the label rather than showing 0.00.
            winTxt.text = chips != 0 ? chips.ToString("F") : string.Empty;
        }

        public void ClearBtnPressed() {
            // Closing the open amount fields first stops a field from staying open over a cleared
            // seat.
            DisableInputFields();
            SendClearRequest();
        }

        public void RepeatBtnPressed() {
            SendRebetRequest(OnError);
        }

        public void InfoBtnPressed() {
            UIManager.Instance.EnableInfoPanel(gameID, rules);
        }

        public void DoubleBtnPressed() {
            SendDoubleRequest(OnError);
        }

        /// <summary>
        /// On print, the bets leave with the ticket, so the clear only zeroes inPlay and refunds
        /// nothing.
        /// </summary>
        public void BetBtnPressed() {
            // A normal device or an empty board returns at once, so Return does nothing on a
            // normal device.
            if (deviceType != GameDeviceType.PRINT || (seatBetDict.Count <= 0 && groupBetDict.Count <= 0))
                return;
            SendAllBetRequest();
            // The board is sent before the clear; clearing first would send an empty board.
            SendClearRequest(true);
        }

        public void UpdateNextSpinTxt(string nextSpin) {
            drawTime.text = nextSpin;
        }

        public void UpdateStatusMsg(string msg) {
            txtMsg.text = msg;
        }

        public void UpdateStatusWinAmount(string msg) {
            WintxtMsg.text = msg;
        }

        /// <summary>
        /// The lucky reply can arrive before the local countdown reaches zero, so the spin is held
        /// back until the timer finishes; a reset kept meanwhile is applied once the spin starts.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, float winAmount) {
            // Checked once a frame; the spin starts only when the countdown or a time reply brings
            // gameTime to 0.
            while (gameTime > 0) {
                yield return null;
            }
            UpdateWonChips(0);
            StartWheelRotation(lucky, winAmount);
            // resetData stays null until UpdateResetResponse has held a reset.
            if (resetData != null && resetData.hasData) {
                PopulateResetData();
            }
        }

        private void DisableUI(bool notification = true) {
            // The state is set first, so UpdateMsg takes its STOP_BETTING branch, showing no more
            // play and raising the blocker.
            gameState = GameState.STOP_BETTING;
            if (notification)
                UpdateMsg();
            else
                EnableBlocker(true);

            UIManager.Instance.header.EnableCloseGameBtn(false);
            UIManager.Instance.EnablePanelContainer();

            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            EnableWinLabel(false);
        }

        public void Clear(bool timeOver = false) {
            seatBetDict.Clear();
            groupBetDict.Clear();
            ClrAction(timeOver);
        }

        public void UpdateRoomID(string roomid) {
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Green above 15 seconds, yellow from 15 down to 6, and red at 5 or below, when betting
        /// closes.
        /// </summary>
        public void UpdateTimer(int sec) {
            // D1 prints at least one digit, so 0 shows as "0".
            txtTimer.text = sec.ToString("D1");
            if (sec <= 15 && sec > 5)
                txtTimer.color = Color.yellow;
            else if (sec <= 5)
                txtTimer.color = Color.red;
            else
                txtTimer.color = Color.green;
        }

        public void UpdateMsg() {
            // Any other state leaves the message and the blocker as they are.
            switch (gameState) {
                case GameState.STOP_BETTING:
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    EnableBlocker(true);
                    break;
                case GameState.COUNTDOWN:
                    UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS);
                    EnableBlocker(false);
                    break;
            }
        }

        public void EnableBlocker(bool enabled) {
            ButtonBlocker.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Opens a new round: the table is cleared, the last result's highlight and bonus reel put
        /// away.
        /// </summary>
        private void EnableBettingState() {
            // Repeat is offered only when the last round has a repeat set.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
            UpdateBalance(balance);
            UpdateMsg();
            // inPlay is zeroed before SendClearRequest, so that clear returns nothing: the chips
            // of the round just played stay spent. The clear acts only if gameState is COUNTDOWN,
            // which ApplyReset sets.
            inPlay = 0;
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            highlight.SetActive(false);
            balanceAnim.SetActive(false);
            // The bonus reel is reset and then set up again for the next power spin.
            bonusSlot.Reset();
            bonusSlot.Init();
            SplitIndicatorTxtUpdate(string.Empty);
            SendClearRequest();
            gameSpinState = GameSpinState.SESSION;
        }

        public void Reset() {
            // Only curChip goes back to the first chip; the selection flags and the chip highlight
            // are left as they are.
            curChip = selectedChip[0].GetComponent<BetChip>().chips;
        }

        public void ClearGame() {
            // The history, the staged bets and the chip value are cleared, in that order.
            ClearHistory();
            Clear();
            Reset();
        }

        public void StopGame() {
            // Stops the countdown, WaitForGameOver, Highlight and win-message coroutines and the
            // pending Invoke calls, so no EnableBettingState or CloseWinDialog fires afterwards.
            StopAllCoroutines();
            CancelInvoke();
            AudioManager.Instance.wheelSpinSound.Stop();
            gameState = GameState.STOP_COUNTDOWN;
        }

        /// <summary>
        /// Clears every seat and the group bets, and updates Repeat, Clear, Double and Bet.
        /// </summary>
        public void ClrAction(bool timeOver = false) {
            // The loop runs over a copy of the static list, so changes to betButtons during the
            // loop cannot break the enumeration.
            foreach (BetButton t in betButtons.ToArray()) {
                t.clear();
            }
            UpdateGroupBets();
            // Repeat is switched on when either previous dictionary holds a bet.
            EnablePlayButton(ButtonType.REPEAT, previousBet.Count > 0 || previousGroupBet.Count > 0);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
            EnablePlayButton(ButtonType.INFO, true);
        }

        public void SetChipHighLightPos(Transform chip) {
            chipHightLight.localPosition = chip.localPosition;
        }
    }
}
