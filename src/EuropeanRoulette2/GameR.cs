using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2{
	/// <summary>
	/// The European roulette table of the room RT6, on the scene root "GameR6". Every bet button
	/// (Button_RT for a number "0".."36", GroupButton_RT for a split, street, corner, line, dozen,
	/// column or even chance) keys its stake in seatBetDict by its name. ChangeState moves the table
	/// through INITIATED, COUNTDOWN, STOP_BETTING, SPINNING and SHOWING_RESULT; each bet debits the
	/// shared balance and credits inPlay, each clear reverses that. The board is sent when betting
	/// stops (normal device) or with the Bet button (print device); the lucky reply waits for the
	/// countdown to reach zero before the ball spins.
	/// </summary>
	[RequireComponent(typeof(AudioManager_RT))]
	public class GameR : MonoBehaviour, GameCentre {
		GameState gameState;
		GameDeviceType deviceType;

		[Header("Wheel Components")]
		/// <summary>Holds one pocket per number, named as the number; the ball rests on the result's.</summary>
		public Transform wheel;
		public Ball_RT ball;
		public BonusSlot bonusSlot;
		public GameObject highlight;

		[Header("Button Components")]
		/// <summary>The chip marker a bet button shows its stake on: a BetHightlight_RT whose child(0)
		/// Text is the stake and child(1) the label holding chipHighLightTxt.</summary>
		public GameObject betHighlightPrefab;
		public Button clearBtn;
		public Button repeatBtn;
		public Button doubleBtn;
		public Button betBtn;
		public Button infoBtn;
		public Sprite btnEnableSprite;
		public Sprite btnDiableSprite;

		[Header("Bet Chips")]
		public BetChipController_RT betChipsController;

		[Header("Timer Components")]
		public int gameTime;
		public int gameTimeR { get { return gameTime; } set { gameTime = value; } }
		public int totalGameTime;
		public string gameName;
		public string gameNameR { get { return gameName; } }
		public string gameID;
		bool firstGame;

		public Text timerTxt;
		public Text inplayTxt;
		public Text winTxt;
		public Text balanceTxt;
		public Text roomIDTxt;
		public Text statusMsgTxt;
		public Text resultTxt;
		/// <summary>The last results, newest first.</summary>
		public Text[] historyTxt;
		public GameObject buttonBlocker;
		public GameObject winDialog;
		public GameObject drawTimePanel;
		public Text drawTime;
		public Text currentDate;
		public GameObject balanceAnim;
		public Sprite rulesPage;

		public float balance { get { return GameController.Instance.playerBalance; } set { GameController.Instance.playerBalance = value; } }
		int inPlay;
		int singleBetLimit;
		bool betSaved;

		internal static List<Button_RT> betButtons = new List<Button_RT>();
		internal AudioManager_RT audioManager { get { return GetComponent<AudioManager_RT>(); } }

		/// <summary>
		/// The stake on each bet button this round, keyed by the button's name.
		/// </summary>
		public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
		/// <summary>
		/// The board of the last round played, which Repeat lays down again.
		/// </summary>
		public Dictionary<string, int> previousBetDict = new Dictionary<string, int>();
		private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

		public bool bonusSpin;
		public int bonusValue;
		float totalWinAmount;
		ResetData resetData;
		IEnumerator countdownTimerCo;
		IEnumerator waitForGame;
		private readonly object lock_ = new object();

		void Update () {
			currentDate.text = DateTime.Now.ToString("dd-MM-yyyy") + "   " + DateTime.Now.ToString("hh:mm:ss tt");
		}

		/// <summary>
		/// gameState is assigned before the switch, so code run from a case already sees the new
		/// phase. SHOWING_RESULT leads straight back into COUNTDOWN.
		/// </summary>
		void ChangeState(GameState gameS){
			gameState = gameS;
			switch(gameState){
				case GameState.INITIATED:
					firstGame = true;
					betBtn.gameObject.SetActive(deviceType == GameDeviceType.PRINT);
					drawTimePanel.SetActive(true);
					audioManager.StopWheelSpin();
					clearBtn.onClick.AddListener(() => { PlayMusic(Music.UNDO); OnClearBtnClick(); });
					doubleBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnDoubleBtnClick(); });
					repeatBtn.onClick.AddListener(() => { PlayMusic(Music.CHIPS); OnRepeatBtnClick(); });
					infoBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnInfoBtnClick(); });
					betBtn.onClick.AddListener(() => { OnBetBtnClick(); PlayMusic(Music.CHIPS); });
					EnableGameButtons(ButtonType.INFO, false);
					EnableGameButtons(ButtonType.CLEAR, false);
					EnableGameButtons(ButtonType.REPEAT, false);
					EnableGameButtons(ButtonType.DOUBLE, false);
					EnableGameButtons(ButtonType.BET, false);
					balanceAnim.SetActive(false);
					highlight.SetActive(false);
					winDialog.SetActive(false);
					ball.enabled = false;
					bonusSlot.Init();
					EnableBlocker(true);
					// Chip 0 is selected so that curSelectedChip has a value before any bet reads it.
					betChipsController.ResetChips();
					betChipsController.SelectChip(0);
					UpdateInPlayChips(0);
					UpdateWinChips(0);
					EnableWinLabel(false);
					UpdateResult(string.Empty);
					UpdateBalance(balance);
					UpdateStatusMsg(string.Empty);
					break;
				case GameState.COUNTDOWN:
					EnableGameButtons(ButtonType.INFO, true);
					break;
				case GameState.STOP_BETTING:
					PlayMusic(Music.NO_MORE_BET);
					UpdateStatusMsg(Constants.NO_MORE_PLAY);
					EnableBlocker(true);
					UIManager.Instance.header.EnableCloseGameBtn(false);
					UIManager.Instance.EnablePanelContainer();
					EnableGameButtons(ButtonType.INFO, false);
					EnableGameButtons(ButtonType.CLEAR, false);
					EnableGameButtons(ButtonType.REPEAT, false);
					EnableGameButtons(ButtonType.DOUBLE, false);
					EnableGameButtons(ButtonType.BET, false);
					EnableWinLabel(false);
					break;
				case GameState.SPINNING:
					highlight.SetActive(false);
					UpdateResult(string.Empty);
					break;
				case GameState.SHOWING_RESULT:
					EnableWinLabel(true);
					ShowSpinHistory();
					if(totalWinAmount > 0){
						UpdateStatusMsg(Constants.YOU_WIN);
						PlayMusic(Music.WIN);
						winDialog.transform.Find("winTxt").GetComponent<Text>().text = totalWinAmount.ToString();
						winDialog.SetActive(true);
						Invoke("CloseWinDialog", 3);
						balanceAnim.SetActive(true);
						if(totalWinAmount >= 900){
							PlayMusic(Music.COIN_ANIMATION);
						}
					}else{
						PlayMusic(Music.NO_WIN);
						UpdateStatusMsg(Constants.TRY_AGAIN);
					}
					UpdateBalance(balance);
					UIManager.Instance.header.EnableCloseGameBtn(true);
					ChangeState(GameState.COUNTDOWN);
					// Betting for the next round reopens one second after the result.
					Invoke("EnableBettingState", 1);
					break;
			}
		}

		void EnableBlocker(bool v){
			buttonBlocker.SetActive(v);
		}

		/// <summary>
		/// Reopens betting after a result or an early reset. inPlay is zeroed before
		/// SendClearRequest runs, so that call only clears the board.
		/// </summary>
		void EnableBettingState(){
			UpdateBalance(balance);
			PlayMusic(Music.PLACE_BETS);
			UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
			if(previousBetDict.Count > 0){
				EnableGameButtons(ButtonType.REPEAT, true);
			}
			inPlay = 0;
			seatBetDict.Clear();
			UpdateInPlayChips(inPlay);
			EnableBlocker(false);
			highlight.SetActive(false);
			balanceAnim.SetActive(false);
			bonusSlot.Reset();
			bonusSlot.Init();
			SendClearRequest();
		}

		/// <summary>
		/// deviceType must be set before ChangeState(INITIATED), which shows or hides the bet
		/// button by it.
		/// </summary>
		public void InitGame(string gID, GameDeviceType gt){
			audioManager.Mute(UIManager.Instance.muteB);
			deviceType = gt;
			gameID = gID;
			gameName = gID;
			ChangeState(GameState.INITIATED);
		}

		/// <summary>
		/// MaxLimitReachedException gets its own message; any other failure is reported as not
		/// enough points.
		/// </summary>
		public void OnError(Exception e){
			if(e is MaxLimitReachedException)
				UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			else
				UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
		}

		public void EnableGameButtons(ButtonType buttonType, bool enable){
			Button button = null;
			switch(buttonType){
				case ButtonType.BET: button = betBtn; break;
				case ButtonType.CLEAR: button = clearBtn; break;
				case ButtonType.REPEAT: button = repeatBtn; break;
				case ButtonType.DOUBLE: button = doubleBtn; break;
				case ButtonType.INFO: infoBtn.interactable = enable; return;
			}
			button.interactable = enable;
			button.image.sprite = enable ? btnEnableSprite : btnDiableSprite;
		}

		void OnClearBtnClick(){
			SendClearRequest();
		}
		void OnDoubleBtnClick(){
			SendDoubleRequest(OnError);
		}
		void OnRepeatBtnClick(){
			SendRebetRequest(OnError);
		}
		/// <summary>
		/// Sends the board as a ticket, then clears with betClr true, which keeps the stake
		/// deducted as the ticket's cost.
		/// </summary>
		public void OnBetBtnClick(){
			if(seatBetDict.Count <= 0)
				return;
			SendAllBetRequest();
			SendClearRequest(true);
		}
		void OnInfoBtnClick(){
			UIManager.Instance.EnableInfoPanel(gameID, rulesPage);
		}
		void UpdateInPlayChips(int data){
			inplayTxt.text = data.ToString();
		}
		void UpdateWinChips(float data){
			winTxt.text = data.ToString();
		}
		void EnableWinLabel(bool enable){
			winTxt.enabled = enable;
		}
		void UpdateBalance(float data){
			balanceTxt.text = data.ToString();
			UIManager.Instance.UpdateBalance(data);
		}
		public void UpdateRoomID(string roomid){
			roomIDTxt.text = roomid;
		}
		void UpdateNextSpinTxt(string data){
			drawTime.text = data;
		}
		public void UpdateStatusMsg(string msg){
			statusMsgTxt.text = msg;
		}
		void UpdateResult(string number){
			resultTxt.text = number;
		}
		void CloseWinDialog(){
			winDialog.SetActive(false);
		}

		/// <summary>
		/// Polls once per frame until the countdown reaches zero, so a lucky reply that arrives
		/// early is held until the round ends.
		/// </summary>
		IEnumerator WaitForGameOver(string lucky, float winAmount, bool hasWin){
			while(gameTime > 0){
				yield return null;
			}
			UpdateWinChips(hasWin ? winAmount : 0);
			StartLuckyDraw(lucky, hasWin ? winAmount : 0);
			// A reset that arrived while the round was still running is applied once the spin has
			// started, which moves the timer into the next round.
			if(resetData != null && resetData.hasData){
				PopulateResetData();
			}
		}

		/// <summary>
		/// Spins the ball for three seconds, then lands it on the result's pocket.
		/// </summary>
		void StartLuckyDraw(string winNum, float winAmount){
			totalWinAmount = winAmount;
			ChangeState(GameState.SPINNING);
			audioManager.StartWheelSpin();
			ball.enabled = true;
			ball.SetballParameters(200, 200, 5);
			StartCoroutine(Spin(winNum));
		}

		IEnumerator Spin(string winNum){
			yield return new WaitForSeconds(3);
			audioManager.StopWheelSpin();
			ball.enabled = false;
			ball.transform.position = wheel.Find(winNum).position;
			if(bonusSpin && bonusValue > 1){
				bonusSlot.luckyNum = bonusValue - 1;
				bonusSlot.stop = true;
			}
			UpdateResult(winNum);
			int number = int.Parse(winNum);
			Button_RT seat = GetButton(winNum);
			if(number == 0)
				PlayMusic(Music.GREEN);
			else
				PlayMusic(seat && seat.red ? Music.RED : Music.BLACK);
			audioManager.PlayNumberSounds(number);
			if(seat){
				highlight.transform.position = seat.transform.position;
				highlight.SetActive(true);
			}
			SpinComplete();
		}

		internal void SpinComplete(){
			ChangeState(GameState.SHOWING_RESULT);
		}

		/// <summary>
		/// Sounds are suppressed only while the table is INITIATED.
		/// </summary>
		public void PlayMusic(Music music){
			if(gameState != GameState.INITIATED){
				audioManager.PlayMusic(music);
			}
		}

		/// <summary>
		/// Starts the kept reset's round: the board just played becomes the repeat board, and the
		/// countdown restarts and is synced with the server.
		/// </summary>
		public void PopulateResetData(){
			resetData.hasData = false;
			UpdateNextSpinTxt(resetData.nextSpin);
			if(countdownTimerCo != null){
				StopCoroutine(countdownTimerCo);
			}
			countdownTimerCo = StartCountdown();
			if(seatBetDict.Count > 0){
				previousBetDict.Clear();
				foreach(var item in seatBetDict){
					previousBetDict.Add(item.Key, item.Value);
				}
			}
			UpdateRoomID(resetData.gameID);
			gameTime = resetData.gameTime;
			UpdateTimer(gameTime, TimeFormat.MIN_SEC);
			GameController.Instance.lagProcessed = false;
			gameState = GameState.COUNTDOWN;
			StartCoroutine(countdownTimerCo);
			SendCurrentTimeRequest();
		}

		public void UpdateAdjustPointResponse(float data){
			if(balance >= data){
				balance -= data;
			}else if(balance < data && balance + inPlay >= data){
				UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
				SendClearRequest();
				balance -= data;
			}
			UpdateBalance(balance);
			UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
		}

		public void UpdateTransferPointResponse(float data){
			balance += data;
			UpdateBalance(balance);
			UpdateStatusMsg("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// Sets up a table that joins mid-round: with five seconds or less left, betting is already
		/// closed. The newest history entry places the ball.
		/// </summary>
		public void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL,
			int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd,
			string spinID, string nextSpin, int totalGameT, string cardData){
			totalGameTime = totalGameT;
			UpdateNextSpinTxt(nextSpin);
			singleBetLimit = singleBetL;
			gameTime = gTime;
			UpdateSpinHistory(spinHistory);
			ShowSpinHistory();
			if(spinHistory.Count > 0){
				UpdateResult(spinHistory[0].luckyNo);
				ball.transform.position = wheel.Find(spinHistory[0].luckyNo).position;
			}
			if(gameTime <= 5){
				ChangeState(GameState.STOP_BETTING);
			}else{
				ChangeState(GameState.COUNTDOWN);
				EnableBettingState();
			}
			UpdateRoomID(spinID);
			UpdateTimer(gameTime, TimeFormat.MIN_SEC);
			UpdateInPlayChips(inplay);
			bonusSpin = powerSpinM;
			bonusValue = bonusSpin ? powerSpinV : 1;
			UpdateBalance(balance);
			countdownTimerCo = StartCountdown();
			StartCoroutine(countdownTimerCo);
		}

		public void UpdateCurrentTimeResponse(int sec){
			gameTime = sec;
			UpdateTimer(sec, TimeFormat.MIN_SEC);
		}

		/// <summary>
		/// A second lucky reply stops the first waiter, so only the latest result is spun.
		/// </summary>
		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV){
			firstGame = false;
			bonusSpin = powerSpinM;
			bonusValue = powerSpinV;
			UpdateSpinHistory(spinHistory);
			GameController.Instance.gameHistory.Insert(0, new GameHistory(inPlay, winAmount, gID, bonusValue, luckyNumber));
			if(waitForGame != null){
				StopCoroutine(waitForGame);
			}
			waitForGame = WaitForGameOver(luckyNumber, winAmount, hasWin);
			StartCoroutine(waitForGame);
		}

		public void UpdateCheckNetworkResponse(string cmd, SFSObject obj){
		}

		public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay){
		}

		public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr){
		}

		public void UpdateClearResponse(float bal, int betInplay){
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
			Clear();
		}

		public void UpdateStopResponse(string cmd, SFSObject obj){
		}

		/// <summary>
		/// A power spin shows the bonus reel, which stops on the multiplier with the result.
		/// </summary>
		public void UpdateBonusResponse(bool powerMode, int powerValue){
			bonusSpin = powerMode;
			bonusValue = powerMode ? powerValue : 1;
			if(powerMode){
				bonusSlot.EnablePanle(true);
				bonusSlot.spin = true;
			}
		}

		/// <summary>
		/// A zero timer means the last round has ended, so the reset is applied now. With time
		/// still left, it is kept in resetData and applied by WaitForGameOver after the spin starts.
		/// </summary>
		public void UpdateResetResponse(ResetData rData, string spinID){
			if(gameTimeR == 0){
				resetData = rData;
				PopulateResetData();
				// Before any lucky reply nothing else would reopen betting, so the first reset does.
				if(firstGame){
					EnableBettingState();
				}
			}else{
				resetData = rData;
				resetData.hasData = true;
			}
		}

		public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis){
			if(ticketID == "0"){
				UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
			}else{
				UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
				if(UIManager.Instance.Print){
					UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
				}
			}
			UpdateBalance(balance);
		}

		public void UpdateClaimTicketResponse(string ticketID, float bal){
			if(ticketID == "0"){
				UpdateStatusMsg(Constants.INVALID_CLAIM);
			}else{
				balance = bal;
				UpdateBalance(bal);
				UpdateStatusMsg(Constants.TICKET_CLAIMED);
				if(UIManager.Instance.Print && UIManager.Instance.claimPrint){
					foreach(GameHistory ghd in GameController.Instance.gameHistory){
						if(ghd.ticketId.ToString() == ticketID){
							UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CLAIM, 0);
						}
					}
				}
			}
			RefreshPrinterPanel();
		}

		public void UpdateAutoClaimResponse(bool autoC){
			UpdateStatusMsg(autoC ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
		}

		public void UpdateClaimTodayTicketResponse(float bal){
			UpdateBalance(bal);
			if(UIManager.Instance.Print && UIManager.Instance.claimPrint){
				GameController.Instance.loadHistory(PrinterComponents.PrintType.ALL_CLAIM);
			}
			UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
			RefreshPrinterPanel();
		}

		public void UpdateNotClaimedResponse(string cmd, SFSObject obj){
		}

		public void UpdateDeleteResponse(string tid, float bal){
			if(tid == "0"){
				UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
			}else{
				balance = bal;
				UpdateBalance(balance);
				UpdateStatusMsg(Constants.TICKET_CANCELED);
				RefreshPrinterPanel();
				if(UIManager.Instance.Print && UIManager.Instance.cancelPrint){
					foreach(GameHistory ghd in GameController.Instance.gameHistory){
						if(ghd.ticketId.ToString() == tid){
							UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CANCEL, 0);
						}
					}
				}
			}
		}

		void RefreshPrinterPanel(){
			if(deviceType == GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf){
				UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
			}
		}

		/// <summary>
		/// Zero in play means the server kept nothing, so the local board is cleared too.
		/// </summary>
		public void UpdateBetResponse(float bal, int betInplay){
			if(betInplay > 0){
				betSaved = true;
			}else{
				betSaved = false;
				SendClearRequest();
			}
		}

		public void UpdateBetErrorResponse(){
			UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
		}

		public void UpdateBetNotSavedResponse(float bal){
			UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
			SendClearRequest();
			UpdateBalance(bal);
		}

		/// <summary>
		/// Locks the bet buttons; on normal devices the whole board goes to the server as one bet.
		/// </summary>
		public void UpdateStopBettingResponse(){
			EnableBlocker(true);
			if(deviceType == GameDeviceType.NORMAL){
				SendAllBetRequest();
			}
		}

		/// <summary>
		/// Ticks once a second while the round counts down or is closed for bets: 15 is the last
		/// chance, 5 closes betting (a print device then takes its unsent chips back), 3 reports
		/// acceptance on normal devices, and 0 ends the loop.
		/// </summary>
		public IEnumerator StartCountdown(){
			while(gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING)){
				yield return new WaitForSeconds(1);
				UpdateGameTimer(1, false);
				if(gameTime == 15){
					PlayMusic(Music.FINAL_CHANCE);
					UpdateStatusMsg(Constants.LAST_CHANCE);
				}
				if(gameTime == 5){
					if(deviceType == GameDeviceType.PRINT){
						balance += inPlay;
						inPlay = 0;
						UpdateInPlayChips(inPlay);
						UpdateBalance(balance);
						Clear();
					}
					ChangeState(GameState.STOP_BETTING);
				}
				if(gameTime == 3 && deviceType == GameDeviceType.NORMAL){
					UpdateStatusMsg(betSaved ? Constants.BET_ACCEPTED : Constants.BET_NOT_ACCEPTED);
				}
				if(gameTime <= 0){
					ChangeState(GameState.STOP_COUNTDOWN);
				}
			}
		}

		/// <summary>
		/// Subtracts and clamps at zero, so an overshoot never leaves a negative time.
		/// </summary>
		public void UpdateGameTimer(int seconds, bool hide){
			lock(lock_){
				gameTime -= seconds;
				if(gameTime < 0)
					gameTime = 0;
				if(!hide)
					UpdateTimer(gameTime, TimeFormat.MIN_SEC);
			}
		}

		/// <summary>
		/// 125 seconds shows as "02:05"; the colour turns yellow from 15 and red from 5.
		/// </summary>
		void UpdateTimer(float secs, TimeFormat timeFormat){
			if(timeFormat == TimeFormat.MIN_SEC){
				float minutes = Mathf.Floor(secs / 60);
				float seconds = secs - minutes * 60;
				timerTxt.text = minutes.ToString("00") + ":" + seconds.ToString("00");
			}else{
				timerTxt.text = secs.ToString("00");
			}
			if(secs <= 15 && secs > 5)
				timerTxt.color = Color.yellow;
			else if(secs <= 5)
				timerTxt.color = Color.red;
			else
				timerTxt.color = Color.green;
		}

		public void SendCurrentTimeRequest(){
			SFSObject sfsObject = new SFSObject();
			sfsObject.PutUtfString("cmd", "current_time");
			SFSConnect.Instance.SendExtensionRequest("current_time", sfsObject);
		}

		/// <summary>
		/// Every bet of the board goes out with the numbers it covers: a single number as group
		/// GRP1, a group bet as GRP plus its number count. Normal devices send "bet"; print devices
		/// send "PRINTER_BET".
		/// </summary>
		public void SendAllBetRequest(){
			ISFSArray allBets = new SFSArray();
			foreach(var item in seatBetDict){
				string[] numbers = GetButton(item.Key).Numbers;
				ISFSObject betIso = new SFSObject();
				ISFSArray seats = new SFSArray();
				foreach(string number in numbers){
					ISFSObject seat = new SFSObject();
					seat.PutText("seat", number);
					seats.AddSFSObject(seat);
				}
				betIso.PutText("group_id", "GRP" + numbers.Length);
				betIso.PutSFSArray("seats", seats);
				betIso.PutInt("bet", item.Value);
				allBets.AddSFSObject(betIso);
			}
			ISFSObject allBetIso = new SFSObject();
			allBetIso.PutSFSArray("bets", allBets);
			allBetIso.PutUtfString("cmd", "bet");
			allBetIso.PutLong("game_id", long.Parse(GameController.Instance.spinID));
			switch(deviceType){
				case GameDeviceType.NORMAL:
					SFSConnect.Instance.SendExtensionRequest("bet", allBetIso);
					break;
				case GameDeviceType.PRINT:
					// A print ticket also becomes the next repeat board.
					if(seatBetDict.Count > 0){
						EnableGameButtons(ButtonType.REPEAT, true);
						previousBetDict.Clear();
						foreach(var item in seatBetDict){
							previousBetDict.Add(item.Key, item.Value);
						}
					}
					SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetIso);
					break;
			}
		}

		Button_RT GetButton(string seatNo){
			foreach(Button_RT b in betButtons){
				if(b.name == seatNo)
					return b;
			}
			return null;
		}

		/// <summary>
		/// Shows the stake on its button; placing chips hides the last round's win.
		/// </summary>
		private void UpdateChipsOnSeat(string seatNo, int chip){
			EnableWinLabel(false);
			GetButton(seatNo).ValueUpdates(chip);
			bool any = chip > 0 || seatBetDict.Count > 0;
			EnableGameButtons(ButtonType.CLEAR, any);
			EnableGameButtons(ButtonType.DOUBLE, any);
			EnableGameButtons(ButtonType.BET, any);
		}

		/// <summary>
		/// Adds the selected chip to the button's stake. A failed check changes nothing and goes
		/// to onError.
		/// </summary>
		public void SendBetRequest(string seat, Action<Exception> onError){
			if(gameState == GameState.COUNTDOWN){
				try{
					int chipToBet = betChipsController.curSelectedChip;
					ValidateSingleBet(chipToBet, seat);
					inPlay += chipToBet;
					balance -= chipToBet;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					int consumePerBet = 0;
					if(seatBetDict.ContainsKey(seat)){
						consumePerBet = seatBetDict[seat];
					}
					consumePerBet += chipToBet;
					seatBetDict[seat] = consumePerBet;
					UpdateChipsOnSeat(seat, consumePerBet);
					EnableGameButtons(ButtonType.REPEAT, false);
				}catch(Exception e){
					Debug.Log(e.ToString());
					onError(e);
				}
			}
		}

		/// <summary>
		/// Doubles the stakes, button by button while the running total still fits the balance;
		/// only the extra stake is charged.
		/// </summary>
		public void SendDoubleRequest(Action<Exception> onError){
			if(gameState == GameState.COUNTDOWN){
				try{
					int chipsRequired = 0;
					List<string> seatBets = new List<string>();
					foreach(var item in seatBetDict){
						chipsRequired += item.Value;
						if(chipsRequired <= balance){
							seatBets.Add(item.Key);
						}
					}
					if(seatBets.Count <= 0){
						throw new NotEnoughCoinsException();
					}
					int prevDoubleBets = 0;
					bool maxReached = false;
					foreach(var item in seatBets){
						int prevBet = seatBetDict[item];
						int currentBet = prevBet * 2;
						if(currentBet > singleBetLimit){
							maxReached = true;
							continue;
						}
						seatBetDict[item] = currentBet;
						UpdateChipsOnSeat(item, currentBet);
						prevDoubleBets += prevBet;
					}
					if(chipsRequired > balance){
						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
					}
					if(maxReached){
						UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
					}
					balance -= prevDoubleBets;
					inPlay += prevDoubleBets;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
				}catch(Exception e){
					onError(e);
				}
			}
		}

		/// <summary>
		/// Refunds and empties the current board, then lays down previousBetDict button by button.
		/// Repeat is then disabled until the next snapshot.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError){
			if(gameState == GameState.COUNTDOWN){
				try{
					ValidateRebet();
					balance += inPlay;
					inPlay = 0;
					Clear();
					int prevRebetMoney = 0;
					foreach(var item in previousBetDict){
						seatBetDict[item.Key] = item.Value;
						UpdateChipsOnSeat(item.Key, item.Value);
						prevRebetMoney += item.Value;
					}
					balance -= prevRebetMoney;
					inPlay += prevRebetMoney;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					EnableGameButtons(ButtonType.REPEAT, false);
				}catch(Exception e){
					onError(e);
				}
			}
		}

		/// <summary>
		/// The chip must fit the balance, and the button's total after it the bet limit.
		/// </summary>
		private void ValidateSingleBet(int bet, string seat){
			int validation = bet;
			if(validation > balance){
				throw new NotEnoughCoinsException();
			}
			if(seatBetDict.ContainsKey(seat)){
				validation += seatBetDict[seat];
			}
			if(validation > singleBetLimit){
				throw new MaxLimitReachedException();
			}
		}

		/// <summary>
		/// The replayed board must fit the balance plus the board now on the table, which is
		/// refunded first.
		/// </summary>
		public void ValidateRebet(){
			int prevRebetMoney = 0;
			foreach(var item in previousBetDict){
				prevRebetMoney += item.Value;
			}
			if(prevRebetMoney > balance + inPlay){
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// Acts only in COUNTDOWN. A clear returns inPlay to the balance, except with betClr on a
		/// print device, where the ticket already paid for it. Either way the board is emptied.
		/// </summary>
		public void SendClearRequest(bool betClr = false){
			if(gameState == GameState.COUNTDOWN){
				if(!(deviceType == GameDeviceType.PRINT && betClr)){
					balance += inPlay;
				}
				inPlay = 0;
				UpdateInPlayChips(inPlay);
				UpdateBalance(balance);
				Clear();
			}
		}

		/// <summary>
		/// Takes one button's whole stake back (its undo), while betting is open.
		/// </summary>
		public void SendClearSingleBetRequest(string seat){
			if(gameState == GameState.COUNTDOWN && seatBetDict.ContainsKey(seat)){
				int lastBet = seatBetDict[seat];
				seatBetDict.Remove(seat);
				balance += lastBet;
				inPlay -= lastBet;
				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);
				UpdateChipsOnSeat(seat, 0);
			}
		}

		void UpdateSpinHistory(List<SpinHistory> dt){
			spinHistoryDict.Clear();
			int i = 0;
			foreach(var item in dt){
				spinHistoryDict.Add(i, item);
				i++;
			}
		}

		void ShowSpinHistory(){
			foreach(var item in spinHistoryDict){
				if(item.Key < historyTxt.Length)
					historyTxt[item.Key].text = item.Value.luckyNo;
			}
		}

		/// <summary>
		/// StopAllCoroutines also stops the countdown and the lucky waiter; STOP_COUNTDOWN then
		/// keeps the requests that need COUNTDOWN from acting.
		/// </summary>
		public void StopGame(){
			StopAllCoroutines();
			CancelInvoke();
			audioManager.StopWheelSpin();
			gameState = GameState.STOP_COUNTDOWN;
		}

		public void ClearGame(){
			foreach(Text his in historyTxt)
				his.text = string.Empty;
			spinHistoryDict.Clear();
			Clear();
			betChipsController.ResetChips();
			betChipsController.SelectChip(0);
		}

		private void Clear(){
			seatBetDict.Clear();
			foreach(Button_RT b in betButtons){
				b.ValueUpdates(0);
			}
			EnableGameButtons(ButtonType.CLEAR, false);
			EnableGameButtons(ButtonType.DOUBLE, false);
			EnableGameButtons(ButtonType.BET, false);
			EnableGameButtons(ButtonType.INFO, true);
		}
	}
}
