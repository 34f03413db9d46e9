/*
 * Runs the client side of one betting table whose draw is read as two digits. It builds the
 * single-digit seats (0–9) and the two-digit seats (00–99) and keeps a local ledger of chips per
 * seat in seatBetDict. As the player bets, doubles, repeats, undoes or picks random seats, chips
 * move between balance (held by GameController) and inPlay. Server callbacks named Update*Response
 * bring round data in: the init and reset replies set the remaining seconds and start
 * StartCountdown, which ticks gameTime down once a second, closes betting at 5 and ends at 0. The
 * Bet button sends the board as a PRINTER_BET extension request and then empties it without
 * refund, and a lucky-number reply waits for 0 before spinning the wheels, highlighting the won
 * seats and showing any win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Util;

using Aptitude;
using GameUtil;

namespace DC1{
/// <summary>
/// Implements GameCentre, whose Update*Response methods are the entry points for server results;
/// the ones with empty bodies leave this table unchanged.
/// </summary>
public class GameDC: MonoBehaviour, GameCentre{
	/// <summary>
	/// Full round length in seconds; UpdateTimer divides the elapsed time by it to fill the timer
	/// bar, and UpdateInitResponse sets it from the server.
	/// </summary>
	public int totalGameTime;
	/// <summary>
	/// Static, so every GameDC instance shares this one list. ClrAction and DisableInputFields walk
	/// it, and revertUISelectionSystem indexes its first ten entries for seats it cannot reach by
	/// object name.
	/// </summary>
	public static List<BetButtonDC> betButtons = new List<BetButtonDC>();
	//Data Members
	 private GameState gameState;
	private bool firstGame;
	/// <summary>
	/// Seconds left in the current round. StartCountdown and UpdateGameTimer count it down, server
	/// replies overwrite it, and WaitForGameOver polls it until it reaches 0.
	/// </summary>
	private int gameTime;
	/// <summary>
	/// Serialises the subtract-and-clamp in UpdateGameTimer.
	/// </summary>
	private readonly object lock_ = new object();
	public string gameName;
	public string gameID;

	
		/// <summary>
		/// Chips on each seat this round, keyed by seat number string. The key length of 1, 2 or 3
		/// characters selects singleBetLimit, doubleBetLimit or tripleBetLimit. For the seats built
		/// here, the same strings are the GameObject names that GameObject.Find uses to reach each
		/// BetButtonDC.
		/// </summary>
		public Dictionary<string, int> seatBetDict { get; set; }
		/// <summary>
		/// Copy of the board taken by SendAllBetRequest when Bet is pressed with chips down;
		/// SendRebetRequest restores it and ValidateRebet prices it.
		/// </summary>
		public Dictionary<string, int> previousBet { get; set; }

		/// <summary>
		/// Value of the currently selected chip; each manual, row, column and random bet puts this
		/// many chips on every seat it touches. InitGame and Reset take it from selectedChip[0].
		/// </summary>
		[HideInInspector]
		public int curChip { get; set; }

		//Prefabs
		public UnityEngine.Sprite redImg;

		public UnityEngine.Sprite greenImg;

		public UnityEngine.Sprite redSelectedImg;

		public UnityEngine.Sprite greenSelectedImg;

		public UnityEngine.Sprite wonImg;

		public Sprite myNumberWonImg;

		public UnityEngine.GameObject singleBetSlotPrefab;

		public UnityEngine.GameObject doubleBetSlotPrefab;

		public UnityEngine.GameObject chipHighLight;

		public GameObject betSlotInfoPrefab;
		public GameObject totalPlayInfoPrefab;
		public GameObject betSlotInfoRPrefab;
		public GameObject totalPlayInfoRPrefab;

		public UnityEngine.GameObject rowSelectRightPrefab;

		public UnityEngine.GameObject rowSelectLeftPrefab;

		public UnityEngine.GameObject colSelectUpPrefab;

		public UnityEngine.GameObject betSlotInfoLayer;

		public UnityEngine.GameObject singleBetContainer;

		public UnityEngine.GameObject doubleBetContainer;


		/// <summary>
		/// Chips placed this round and not yet submitted. Each placement moves chips from balance
		/// to here. Clearing and the 5-second mark move them back, while the Bet button zeroes it
		/// without refund.
		/// </summary>
		public int inPlay { get; set; }
		/// <summary>
		/// Reads and writes GameController.Instance.playerBalance directly, so every deduction or
		/// refund here changes the controller's balance; UpdateBalance only redraws the header.
		/// </summary>
		public float balance {
			get{
				return GameController.Instance.playerBalance;
			}
			set{
				GameController.Instance.playerBalance = value;
			}
		}

		public Sprite[] randSpritesDisabled;
		public Sprite[] randSpritesEnabled;

		public Button clearBtn;

		public Button rebetBtn;

		public Button infoBtn;

		public Button doubleUpBtn;

		public Button betBtn;

		public Sprite betBtnEnabled;

		public Sprite clearBtnEnabled;

		public Sprite rebetBtnEnabled;

		public Sprite infoBtnEnabled;

		public Sprite doubleUpBtnEnabled;

		public Button[] secLeftRandom;

		public GameObject insuffBalanceBox;

		public GameObject insuffBalanceBoxR;

		public GameObject wheel;

		public Text winTxt;

		public GameObject highlight;

		private Animator infoAnimator;

		public int gameTimeR {
			get {
				return gameTime;
			}
			set {
				gameTime = value;
			}
		}

		public string gameNameR {
			get {
				return gameName;
			}
		}

		// slot UI for single bet
		public GameObject betSlotInfoUI { get; private set;  }
		// slot UI for total play
		public GameObject totalPlayInfoUI { get; private set;  }
		// slot UI for row play
		public GameObject betSlotInfoRUI { get; private set; }
		// slot UI for total play in row
		public GameObject totalPlayInfoRUI { get; private set;  }

		public GameObject winSingleBetSlotInfoUI { get; private set;  }

		public GameObject winDoubleBetSlotInfoUI { get; private set;  }

		public bool powerSpinMode { get; set;  }

		public int powerSpinValue { get; set;  }


		public Text txtInPlay;
		public Text txtTimer;
		public Text txtMsg;
		
		public Text txtRoomID;

		public Image ButtonBlocker;

		public Image ButtonBlocker2;

		public Text nextSpin;

		public Text Result;

		public Text[] gamePlayHis;

		public Text[] spinTime;

		public Text HandIDTxt;

		public Text playchiptxt;

		public Text wonchiptxt;

		/// <summary>
		/// Returns null when the Result label is unassigned; Unity's overloaded bool test also
		/// treats a destroyed label as missing.
		/// </summary>
		public Transform GetResult(){
			Transform resultTransform = null;
			if(Result){
				resultTransform = Result.transform;
			}
			return resultTransform;
		}

		public GameObject winDialog { get; set;  }

		[HideInInspector]
		public GameObject spinWheelCtrl2;
		[HideInInspector]
		public SpinWheelnew spinScriptCS2;
		[HideInInspector]
		public GameObject spinWheelCtrl3;
		[HideInInspector]
		public SpinWheelnew spinScriptCS3;

		public Animator blinkAnimator;

		public GameObject infoPanel;

		public GameObject winDialogPrefab;

		public GameObject windialog2X;

		public Image leftTxt;

		public GameObject winDialogTint;

		public GameObject[] selectedChip;

		public Image timerBg;

		public Text currentDate;

		public Text currentTime;

		public GameObject balanceAnim;

		/// <summary>
		/// Win amounts for the current result, zeroed and refilled by HighlightWonNumber;
		/// totalBetWinChips also decides the coin throw in Highlight and the amount ShowWinDialog
		/// shows.
		/// </summary>
		public float singleBetWinChips { get; set; }
		public float doubleBetWinChips { get; set; }
		public float totalBetWinChips { get; set; }

		public Text gameVersion;
		/// <summary>
		/// History entries keyed 0, 1, 2 and so on in the order the server sent them.
		/// ShowSpinHistory writes entry k to labels k and k+6, and UpdateInitResponse rests the
		/// wheels on entry 0.
		/// </summary>
		private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
		/// <summary>
		/// Seat counts for the random-bet buttons, paired by index with secLeftRandom; RandBet maps
		/// each count back to a randSpritesEnabled index.
		/// </summary>
		int[] sec2RandBetChips = {5, 10, 15, 20, 25, 50, 75};
		/// <summary>
		/// Picks a 100-seat slice of section3Slots for section 3 random bets: tab t covers indexes
		/// t*100 to t*100+99.
		/// </summary>
		int tripleBetTabIndex;

		/// <summary>
		/// Handle of the running StartCountdown, so UpdateResetResponse can stop it before starting
		/// the next one; two live countdowns would each subtract a second per tick.
		/// </summary>
		private Coroutine countdownTimerCo;

		// Use this for initialization
		void Start () {
			// The version label is filled but kept hidden, and the win label stays hidden until
			// Highlight shows it.
			gameVersion.gameObject.SetActive(false);
			UpdateGameVersion();
			EnableWinLabel(false);
		}

		private void UpdateGameVersion(){
			gameVersion.text = "V " + Application.version;
		}
		
		// Update is called once per frame
		void Update () {
			// Only in keyboard mode. Focus on anything but an InputField turns off all seat input
			// fields, and shortcuts are read only while the round is in COUNTDOWN.
			if(UIManager.Instance.inputType == UIManager.InputType.Keyboard){
				if (EventSystem.current.currentSelectedGameObject != null) {
					if(!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>()){
						DisableInputFields();
					}
					if (gameState == GameState.COUNTDOWN) {
						UpdateKeyMapping ();
					}
				}else{
					DisableInputFields();
				}
			}
			// Clock labels refresh every frame; hh with tt gives a 12-hour clock.
			currentDate.text = DateTime.Now.ToString ("dd-MM-yyyy");
			currentTime.text = DateTime.Now.ToString ("hh:mm:ss tt");
		}

		private void UpdateKeyMapping(){

			// Tab swaps boards. When the focused object sits under a one-character seat, focus
			// jumps to seat 00, and under a two-character seat to seat 0; both are found by name,
			// so both objects must exist.
			if(Input.GetKeyUp(KeyCode.Tab)){
				if(EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonDC>()){
					BetButtonDC button = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonDC>();
					switch(button.seat.Length){
					case 1:
						GameObject.Find("00").GetComponent<BetButtonDC>().numberSelection();
						break;
					case 2:
						GameObject.Find("0").GetComponent<BetButtonDC>().numberSelection();
						break;
					}
				}
			}else if(Input.GetKeyUp(KeyCode.LeftArrow)){
				// Arrow keys follow Unity's Selectable navigation from the focused object and
				// select the neighbour only if it is a bet seat; the focused object must carry a
				// Selectable.
				Selectable select = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
				if(select!= null && select.GetComponent<BetButtonDC>()){
					select.GetComponent<BetButtonDC>().numberSelection();
				}
			}else if(Input.GetKeyUp(KeyCode.RightArrow)){
				Selectable select = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
				if(select!= null && select.GetComponent<BetButtonDC>()){
					select.GetComponent<BetButtonDC>().numberSelection();
				}
			}else if(Input.GetKeyUp(KeyCode.UpArrow)){
				Selectable select = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
				if(select != null && select.GetComponent<BetButtonDC>()){
					select.GetComponent<BetButtonDC>().numberSelection();
				}
			}else if(Input.GetKeyUp(KeyCode.DownArrow)){
				Selectable select = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
				if(select!=null && select.GetComponent<BetButtonDC>()){
					select.GetComponent<BetButtonDC>().numberSelection();
				}
			}else if(Input.GetKeyUp(KeyCode.C)){
				// Letter shortcuts mirror the on-screen buttons and Return submits. Escape closes
				// the info panel first and leaves the game only when the panel is already closed.
				ClearBtnPressed();
			}else if(Input.GetKeyUp(KeyCode.D)){
				DoubleBtnPressed();
			}else if(Input.GetKeyUp(KeyCode.R)){
				RepeatBtnPressed();
			}else if(Input.GetKeyUp(KeyCode.I)){
				InfoBtnPressed();
			}else if(Input.GetKeyUp(KeyCode.Return)){
				BetBtnPressed();
			}else if(Input.GetKeyUp(KeyCode.Escape)){
				if(infoPanel.activeSelf){
					infoPanel.SetActive(false);
				}else{
					Quit();
				}
			}
		}

		/// <summary>
		/// Leaving the game is handed to the header's CloseTripleChance.
		/// </summary>
		private void Quit(){
			UIManager.Instance.header.CloseTripleChance();
		}

	/// <summary>
	/// Turns off the input field on every seat in betButtons; Update calls it whenever keyboard
	/// focus is not on an InputField.
	/// </summary>
	public void DisableInputFields(){
		foreach(var bet in betButtons ){
			bet.DisableInputField();
		}
	}

	/// <summary>
	/// Must run before any server reply. It creates seatBetDict and previousBet, builds both seat
	/// grids, wires the five buttons, fetches infoAnimator, creates the overlays and finds the two
	/// wheel scripts that UpdateInitResponse and later calls use. UnityEvent.AddListener appends,
	/// so running it twice on one object would make each press fire twice.
	/// </summary>
	public void InitGame(string gID,GameDeviceType gdt){
		firstGame = true;
		gameID = gID;
		seatBetDict = new Dictionary<string, int>();
		previousBet = new Dictionary<string, int>();

		InitSingleBetContainer();
		InitDoubleBetContainer();

		infoPanel.SetActive(false);


		clearBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
			ClearBtnPressed();				
		});

		rebetBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
			RepeatBtnPressed();
		});

		doubleUpBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
			DoubleBtnPressed();
		});

		infoBtn.onClick.AddListener(()=> {
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
			InfoBtnPressed();
		});

		betBtn.onClick.AddListener(() => {
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
			BetBtnPressed();
		});


		// Play buttons start disabled; EnablePlayButton swaps in the enabled sprite only when it
		// enables a button.
		balanceAnim.SetActive (false);
		EnablePlayButton (ButtonType.CLEAR, false);
		EnablePlayButton (ButtonType.REPEAT, false);
		EnablePlayButton (ButtonType.DOUBLE, false);
		EnablePlayButton (ButtonType.BET, false);
		highlight.SetActive (false);
		infoAnimator = infoBtn.GetComponent<Animator> ();

		InitSlotInfo ();
		initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);

		// Chip 0 is the default: it is scaled to normal size, marked selected, the chip highlight
		// moves onto it, and curChip takes its value.
		selectedChip [0].transform.localScale = new Vector3 (1f, 1f, 1f);
		selectedChip [0].GetComponent<BetChip>().selected = true;
		chipHighLight.transform.position = selectedChip [0].transform.position;
		selectedChip [0].GetComponent<BetChip> ().SelectChip (2);
		curChip = selectedChip [0].GetComponent<BetChip> ().chips;
		// The wheel object needs children named midWheel and innerWheel; their SpinWheelnew
		// scripts show the first and second digit of each lucky number.
		spinWheelCtrl2 = wheel.transform.Find ("midWheel").gameObject;
		spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent (typeof(SpinWheelnew));
		spinWheelCtrl3 = wheel.transform.Find ("innerWheel").gameObject;
		spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent (typeof(SpinWheelnew));
		// One win dialog is created per table under betSlotInfoLayer and destroyed in OnDestroy.
		winDialog = (GameObject)Instantiate (winDialogPrefab);
		winDialog.transform.SetParent (betSlotInfoLayer.transform);
		winDialog.transform.localScale = new Vector3 (1f, 1f, 1f);
		windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);
		DisableInputFields ();

		UIManager.Instance.EnablePanelContainer ();
	}
		/// <summary>
		/// Deducts an admin adjustment. If balance alone covers it, it is subtracted. If only
		/// balance plus inPlay covers it, an alert is shown and the board is cleared with refund,
		/// which SendClearRequest does only during COUNTDOWN, and the amount is then subtracted.
		/// Example: balance 30, inPlay 50, data 60: the refund raises balance to 80 and 20 is left.
		/// If neither covers it, balance is not changed.
		/// </summary>
		public void UpdateAdjustPointResponse(float data){
			if(balance >= data){
				balance-=data;
			}else if(balance<data && (balance + inPlay) >=data){
				UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
				SendClearRequest(false);
				balance -=data;
			}
			UpdateBalance(balance);
			Debug.Log(data);
			UpdateStatusMsg ("Rs." + data + " has been deducted from your balance.");
		}

		/// <summary>
		/// Credits a transfer to the shared balance and reports it.
		/// </summary>
		public void UpdateTransferPointResponse(float data){
			balance+=data;
			UpdateBalance(balance);
			Debug.Log(data);
			UpdateStatusMsg ("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// Starts or rejoins a round. The parameters balance and gameTime shadow the property and
		/// field, so this.gameTime stores the time while UpdateBalance(balance) only displays the
		/// server value without writing it to GameController. With 5 or fewer seconds left betting
		/// is closed at once; otherwise the COUNTDOWN state is kept. The countdown coroutine is
		/// started last, after timer, board and labels are in place.
		/// </summary>
		public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, 
			bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData) {
			this.gameTime = gameTime;
		gameState = GameState.COUNTDOWN ;
		totalGameTime = totalGameT;
		if(gameTime<=5){
			gameState = GameState.STOP_BETTING;
			DisableUI();
		}else{
			EnableInfoAnimation(true);
			gameState = GameState.COUNTDOWN;
		}
		string prevLucky = String.Empty;
		int cnt = 0;
		spinHistoryDict.Clear();
		// Rebuilds the history dictionary in server order. The first entry rests the wheels,
		// putting its first digit on the mid wheel and its second on the inner wheel, so "47"
		// gives 4 and 7. Convert.ToInt32 throws if either character is not a digit, and a lucky
		// number shorter than two characters makes Substring throw.
		foreach(var spinHis in spinHistory){
			spinHistoryDict.Add(cnt, spinHis);
			if(cnt == 0){
				prevLucky = spinHis.luckyNo;
				int single = System.Convert.ToInt32(prevLucky.Substring(0,1));
				int random = System.Convert.ToInt32(prevLucky.Substring(1,1));
				spinScriptCS2.temp = single;
				spinScriptCS3.temp = random;
				spinScriptCS2.startRotationImmediate(prevLucky.Substring(0,1), 2);
				spinScriptCS3.startRotationImmediate(prevLucky.Substring(1,1), 3);
			}
			cnt ++;
		}
		ShowSpinHistory();
		if(gameTime<=5){
			gameState = GameState.STOP_BETTING;
			DisableUI();
		}else{
			EnableInfoAnimation(true);
			gameState = GameState.COUNTDOWN;
		}
		UpdateBalance(balance);
		UpdateRoomID(spinID);

		UpdateTimer(gameTime);
		UpdateInPlayChips(inplay);
		UpdateMsg();
		// powerSpinValue falls back to 1 when power mode is off, so the 2x dialog, which opens
		// only above 1, stays closed.
		if(powerSpinMode){
			this.powerSpinValue = powerSpinValue;
		}else{
			this.powerSpinValue = 1;
		}
		Debug.Log("powerSpinMode: "+powerSpinMode);
		Debug.Log("powerSpinValue: "+powerSpinValue);
		ShowPowerModeBeforeSpin (powerSpinMode, powerSpinValue);

		if(balance <= 0){
			UIManager.Instance.EnablePasswordButton(false);
		}

		UpdateNextSpinTxt(nextSpin);

		countdownTimerCo = StartCoroutine(StartCountdown());
	}

	/// <summary>
	/// Resyncs the remaining seconds with the server; the running countdown continues from the new
	/// value.
	/// </summary>
	public void UpdateCurrentTimeResponse(int sec){
		gameTime = sec;
		UpdateTimer(sec);
	}

	/// <summary>
	/// Stores the power-spin settings, replaces the history and records the round, then defers the
	/// spin: WaitForGameOver holds the wheel until the local countdown reaches 0.
	/// </summary>
	public void UpdateLuckyResponse(string luckyNumber,bool hasWin, float BetAmount, float winAmount, TotalWinAmount totalWinAmount, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV){
		firstGame = false;
		powerSpinMode = powerSpinM;
		powerSpinValue = powerSpinV;
		UpdateSpinHistory(spinHistory);

		// Records the stake the server took for this game; inPlay is 0 by now.
		UpdateGameHistory(gID, winAmount, BetAmount, luckyNumber);
		StartCoroutine(WaitForGameOver(luckyNumber, winAmount,totalWinAmount.singleWin,totalWinAmount.doubleWin,totalWinAmount.tripleWin,hasWin));
	}

	public void UpdateCheckNetworkResponse(string cmd, SFSObject obj){
		
	}

	public void UpdateBettingResponse(ISFSObject dt,float bal, int betInplay){
	}

	/// <summary>
	/// Each element holds a single key, the seat, whose int value is the doubled chip count; only
	/// the first key is read. Remove followed by Add overwrites the seat. The header shows the
	/// shared balance, not bal.
	/// </summary>
	public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr){
		if(seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0) {
			foreach (SFSObject seat in seatsChipsDoubeArr) {
				string[] keys = seat.GetKeys();
				var key = keys[0];
				var val = seat.GetInt(key);
				UpdateChipsOnSeat(key, val);
				seatBetDict.Remove (key);
				seatBetDict.Add (key, val);
			}
		}
		UpdateBalance(balance);
		UpdateInPlayChips(betInplay);
	}

	/// <summary>
	/// Shows the server's balance and inPlay, then clears the board without a further refund.
	/// </summary>
	public void UpdateClearResponse(float bal, int betInplay){
		UpdateBalance(bal);
		UpdateInPlayChips(betInplay);
		Clear();
	}

	public void UpdateStopResponse(string cmd, SFSObject obj){
	}

	public void UpdateBonusResponse(bool powerM, int powerV){
		powerSpinMode = powerM;
		powerSpinValue = powerV;
	}

	/// <summary>
	/// Opens a new round. Repeat comes back when a submitted board exists, and inPlay is zeroed
	/// without refund. The seats and win overlays are cleared, and the state returns to COUNTDOWN
	/// with the server's time. The old countdown is stopped before the new one starts, so only one
	/// decrements gameTime.
	/// </summary>
	public void UpdateResetResponse(ResetData rData, string spinID){
		if(previousBet.Count > 0){
			EnablePlayButton(ButtonType.REPEAT, true);
		}
		inPlay = 0;
		// ClrAction runs before seatBetDict.Clear here, so if chips were still recorded it leaves
		// Clear, Double and Bet as they were.
		ClrAction();
		UpdateMsg();
		seatBetDict.Clear();

			UpdateInPlayChips (inPlay);
			UpdateBalance(balance);

		UIManager.Instance.header.EnableCloseGameBtn(true);

		Debug.Log("reset powerSpinMode: "+powerSpinMode);
		Debug.Log("reset powerSpinValue: "+powerSpinValue);
		ShowPowerModeOnReset(powerSpinMode, powerSpinValue);

		UpdateNextSpinTxt(rData.nextSpin);

		winSingleBetSlotInfoUI.SetActive(false);
		winDoubleBetSlotInfoUI.SetActive(false);

		UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));

		gameState = GameState.COUNTDOWN;
		UpdateRoomID(rData.gameID);
		gameTime = rData.gameTime;
		UpdateTimer(gameTime);
		GameController.Instance.lagProcessed = false;

		EnableInfoAnimation(true);

		highlight.GetComponent<HighLightDC>().StopHighlightAnim();

		CloseWinDialog();

		if(countdownTimerCo != null){
			StopCoroutine(countdownTimerCo);
		}

		countdownTimerCo = StartCoroutine(StartCountdown());
	}

	public void UpdateHistoryResponse(string cmd, SFSObject obj){

	}

	/// <summary>
	/// A ticket id of "0" is the failure value; any other id is reported and, with printing on,
	/// printed. The balance shown is the server's parameter, which shadows the property.
	/// </summary>
	public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis){
		if (ticketID == "0") {
			UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
		} else {
			UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
			if(UIManager.Instance.Print){
				UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
			}
		}
		string nextSpinHistory = DateTime.Now.ToString ("MM-dd-yyyy hh:mm tt");

		UpdateBalance(balance);
	}

	/// <summary>
	/// "0" means the claim was refused. On success the shared balance takes the server value, and
	/// when claim printing is on, every gameHistory entry whose ticketId text equals the id is
	/// printed. An open info panel is refreshed in both cases.
	/// </summary>
	public void UpdateClaimTicketResponse(string ticketID, float bal){
		if(ticketID == "0"){
			UpdateStatusMsg(Constants.INVALID_CLAIM);
		}else{

			balance = bal;
			UpdateBalance(bal);
			UpdateStatusMsg(Constants.TICKET_CLAIMED);
			if(UIManager.Instance.Print && UIManager.Instance.claimPrint){
				foreach (var ticket in GameController.Instance.gameHistory) {
					if(ticket.ticketId.ToString() == ticketID){
						UIManager.Instance.printJob.CreateData(ticket, PrinterComponents.PrintType.CLAIM, 0);
					}
				}
			}
		}

		if(infoPanel.activeSelf){
			infoPanel.GetComponent<InfoPanel>().RefreshInfoPanel(true);
		}

	}

	public void UpdateAutoClaimResponse(bool autoC){
		if(autoC){
			UpdateStatusMsg("AUTO CLAIM ENABLED");
		}else{
			UpdateStatusMsg("AUTO CLAIM DISABLED");
		}
	}

	/// <summary>
	/// Shows the server balance after claiming today's tickets; this path passes bal to the header
	/// only and does not assign the balance property.
	/// </summary>
	public void UpdateClaimTodayTicketResponse(float bal){
		UpdateBalance(bal);
		UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
		if(infoPanel.activeSelf){
			infoPanel.GetComponent<InfoPanel>().RefreshInfoPanel(true);
		}
	}

	public void UpdateNotClaimedResponse(string cmd, SFSObject obj){

	}

	/// <summary>
	/// "0" means the cancel was refused. Otherwise the balance takes the server value, an open info
	/// panel is refreshed, and matching gameHistory tickets are printed when cancel printing is on.
	/// </summary>
	public void UpdateDeleteResponse(string tid, float bal){
		if(tid == "0"){
			UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
		}else{
			balance = bal;
			UpdateBalance(balance);
				UpdateStatusMsg(Constants.TICKET_CANCELED);
				if(infoPanel.activeSelf){
					infoPanel.GetComponent<InfoPanel>().RefreshInfoPanel(true);
				}
				if(UIManager.Instance.Print && UIManager.Instance.cancelPrint){
					foreach (var ticket in GameController.Instance.gameHistory) {
						if(ticket.ticketId.ToString() == tid){
							UIManager.Instance.printJob.CreateData(ticket, PrinterComponents.PrintType.CANCEL, 0);
						}
					}
			}
		}
		Debug.Log(balance);
		Debug.Log(tid + " delete ticket");
	}

	/// <summary>
	/// Overwrites each seat with the server's "bet" for that "seat" after a repeat; the header
	/// shows the shared balance, not bal.
	/// </summary>
	public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay){
		if(seatsChipsArr != null && seatsChipsArr.Count > 0) {
			foreach (SFSObject seatsChipsObj in seatsChipsArr) {
				string s = seatsChipsObj.GetText("seat");
				int r = seatsChipsObj.GetInt("bet");
				UpdateChipsOnSeat(s, r);
				seatBetDict.Remove(s);
				seatBetDict.Add(s, r);
			}
		}

		UpdateBalance(balance);
		UpdateInPlayChips(betInplay);

	}

	/// <summary>
	/// Reply to a single-seat undo, where lastBet is what remains on the seat. A value of 0 or less
	/// clears the seat's button and drops it from the ledger. A positive value overwrites the
	/// ledger and is shown through OnUndo. Either way the shared balance first takes bal.
	/// </summary>
	public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay){
		balance = bal;
		if(lastBet <= 0){
			revertUISelectionSystem(seatNo);
		}
		UpdateBalance(balance);
		UpdateInPlayChips(betInplay);

		if (seatBetDict.ContainsKey (seatNo) && lastBet <= 0) {
			seatBetDict.Remove (seatNo);
		}

		if(lastBet > 0){
			seatBetDict.Remove (seatNo);
			seatBetDict.Add (seatNo, lastBet);
			OnUndo (seatNo, lastBet);
		}
	}

	/// <summary>
	/// Overwrites each listed seat with the server's amount; the header shows the shared balance.
	/// </summary>
	public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal){
		if(bets != null && bets.Count > 0) {
			foreach (SFSObject rndObj in bets) {
				int bet = rndObj.GetInt ("bet");
				string seatNo = rndObj.GetText ("seat");
				UpdateChipsOnSeat(seatNo, bet);
				seatBetDict.Remove(seatNo);
				seatBetDict.Add(seatNo, bet);
			}
		}

		UpdateBalance(balance);
		UpdateInPlayChips(betInplay);
	}

	/// <summary>
	/// Reply to a group undo. Seats left with 0 or fewer chips drop out of the ledger and the
	/// others are overwritten; once the ledger is empty, Clear and Double are disabled.
	/// </summary>
	public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay){
		if(undobets != null && undobets.Count > 0) {
			foreach (SFSObject undos in undobets) {
				int bet = undos.GetInt("bet");
				string seat = undos.GetText("seat");
				UpdateChipsOnSeat(seat, bet);
				seatBetDict.Remove(seat);
				if(bet >0 ){
					seatBetDict.Add(seat, bet);
				}

			}
		}
		Debug.Log ("OnExtensionResponse : clrmb Ack..... "+betInplay);
		UpdateBalance(balance);
		UpdateInPlayChips(betInplay);

		if(seatBetDict.Count <= 0){
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
		}
	}

	/// <summary>
	/// Same overwrite as the other array replies, but the header shows bal from the server.
	/// </summary>
	public void UpdateRandomBetResponse(ISFSArray betsArray, float bal, int betInplay){
		if(betsArray != null && betsArray.Count > 0) {
			foreach (SFSObject rndObj in betsArray) {
				int bet = rndObj.GetInt ("bet");
				string seatNo = rndObj.GetText ("seat");
				UpdateChipsOnSeat(seatNo, bet);
				seatBetDict.Remove(seatNo);
				seatBetDict.Add(seatNo, bet);
			}
		}
		UpdateBalance(bal);
		UpdateInPlayChips(betInplay);
	}

	public void UpdatePaySlipResponse(string cmd, SFSObject obj){
	}

	public void UpdateBetResponse(float bal, int betInplay){
	}

	/// <summary>
	/// Server-side close of betting: DisableUI(false) raises the blocker without posting the
	/// no-more-play message.
	/// </summary>
	public void UpdateStopBettingResponse(){
		DisableUI(false);
	}

	public void UpdateBetErrorResponse(){
		UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
	}

	/// <summary>
	/// The server refused the submission. The board is cleared with a refund of whatever is in
	/// play, which happens only during COUNTDOWN, and the server balance is shown.
	/// </summary>
	public void UpdateBetNotSavedResponse(float bal){
		UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
		SendClearRequest(false);
		UpdateBalance(bal);
	}
	//End Network operations

	//Countdown Methods
	public IEnumerator StartCountdown(){
		// Loops while time remains and the round is betting or closing; reaching 0 sets
		// STOP_COUNTDOWN and ends it. Each pass waits one second before UpdateGameTimer subtracts
		// it. Example with 20 s left: after 5 ticks gameTime is 15 and the last-chance sound
		// plays. After 15 ticks it is 5 and the board is refunded and locked, and after 20 the
		// loop ends.
		while(gameTime>0 && (gameState == GameState.STOP_BETTING || gameState == GameState.COUNTDOWN)){ //Wait for play state
			yield return new WaitForSeconds(1); //Wait 1 second
			UpdateGameTimer(1,false); //Update timer
			UpdateTimer(gameTime);
			if(gameTime == 15){ //Check for last chance time
				AudioManager.Instance.PlayEffects(AudioManager.Effects.FINAL_CHANCE);
				UpdateStatusMsg(Constants.LAST_CHANCE);
			}
			// At exactly 5 s, chips never submitted with Bet go back to the balance and the board
			// is emptied; Clear(true) then disables the play buttons because the ledger is empty.
			// A countdown that starts below 5 never passes this step.
			if(gameTime == 5){ //Check game over time
				balance += inPlay; //Return inPlay balance
				seatBetDict.Clear(); //Clear chips on board
				inPlay = 0;
				UpdateInPlayChips(inPlay);
				UpdateBalance(balance);
				Clear(true);
			}
			// From 5 s on betting stays closed; DisableUI and the no-more-bets sound run only at
			// the tick that reaches 5.
			if (gameTime <= 5) {
				gameState = GameState.STOP_BETTING;
				if (gameTime == 5) {
					DisableUI ();
					AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET);
					UpdateStatusMsg (Constants.NO_MORE_PLAY);
				}
			}
			if(gameTime <= 0){
				gameState = GameState.STOP_COUNTDOWN;
			}
		}
	}

	/// <summary>
	/// Subtracts and clamps at 0, so the loop and WaitForGameOver see 0 rather than a negative
	/// value; hide skips the redraw. StartCountdown passes false and then redraws once more with
	/// UpdateTimer.
	/// </summary>
	public void UpdateGameTimer(int seconds, bool hide){
		lock(lock_){
			gameTime -=seconds;
			if(gameTime < 0){
				gameTime = 0;
			}
			if(!hide){
				UpdateTimer(gameTime);
			}
		}
	}
	//End Countdown Methods

	//Custom Methods
	private void UpdateChipsOnSeat(string seatNo, int chip){
	// Finds the seat by GameObject name and shows its new total, blanking and hiding any earlier
	// win label. GameObject.Find returns null for an unknown name, and GetComponent on that null
	// then throws.
	int len = seatNo.Length;
	winTxt.text = string.Empty;
	EnableWinLabel(false);
	if(GameObject.Find(seatNo).GetComponent<BetButtonDC>()){
		BetButtonDC bet = GameObject.Find(seatNo).GetComponent<BetButtonDC>();
		bet.valueUpdates(chip, false);
	}
	}
	/// <summary>
	/// Splits the lucky number: the first digit drives the mid wheel and the second the inner
	/// wheel, and outer repeats the first digit. Example "47": outer 4, mid 4, inner 7, and
	/// Highlight later assembles "447". ShowResultTxt schedules the result reveal before the wheels
	/// start, and the centre animation is the 2x one when the player bonus is set.
	/// </summary>
	public void StartWheelRotation(string luckyNo, float totalWon, float single, float doubleW, float triple){
		wheel.GetComponent<WheelDC>().CancelTweens();

		string strOuter = luckyNo.Substring(0, 1);
		int outer = int.Parse(""+strOuter);
		strOuter = luckyNo.Substring(0, 1);
		int mid = int.Parse(""+strOuter);
		strOuter = luckyNo.Substring(1, 1);
		int inner = int.Parse(""+strOuter);
		AudioManager.Instance.wheelSpinSound.Play();
		Result.text = " ";
		spinScriptCS2.temp = mid;
		spinScriptCS3.temp = inner;
		ShowResultTxt(luckyNo, totalWon);
		spinScriptCS2.startRotation (mid+"", 2);
		spinScriptCS3.startRotation (inner+"", 3);

		if (Aptitude.GameController.Instance.playerBonus) {
			wheel.GetComponent<WheelDC>().StartCenterWheelRotation("2xAnim");
		} else {
			wheel.GetComponent<WheelDC>().StartCenterWheelRotation ("centreWheelAnim");
		}
		StartCoroutine(Highlight(outer+"", mid+"",inner+"", totalWon,single,doubleW,triple));
	}

	/// <summary>
	/// Writes each entry to two label slots with its draw time: slot k gets the first two
	/// characters and slot k+6 the second character. Example: entry 2 holding "47" shows "47" in
	/// slot 2 and "7" in slot 8. With the twelve slots ClearHistory clears, keys 0 to 5 fit.
	/// </summary>
	public void ShowSpinHistory(){
		string prevLucky = String.Empty;
		foreach(var keyPair in spinHistoryDict){
			prevLucky = keyPair.Value.luckyNo;
			string drawTime = keyPair.Value.drawTime;
			string prevSingle = prevLucky.Substring(0,2);
			string prevRandom = prevLucky.Substring(1,1);

			UpdateGamePlayHistory(keyPair.Key, prevSingle, drawTime);
			UpdateGamePlayHistory(keyPair.Key + 6, prevRandom, drawTime);
		}
	}

	//Methods to send requests to server

	public void SendAllBetRequest(){
		// Snapshots the board into previousBet for Repeat and disables Bet. It then sends each
		// seat as a seat/bet object in the "bets" array of a PRINTER_BET extension request.
		// game_id comes from GameController.spinID through Int64.Parse, which throws on a
		// non-numeric id. previousBet is cleared even when the board is empty, so submitting an
		// empty board empties the Repeat snapshot.
		ISFSArray betData = new SFSArray ();
		previousBet.Clear ();
		if(seatBetDict.Count >0){
			EnablePlayButton (ButtonType.REPEAT, true);
			EnablePlayButton (ButtonType.BET, false);
			previousBet.Clear ();
			foreach(KeyValuePair<string, int> kvp in seatBetDict){
				previousBet.Add (kvp.Key, kvp.Value);
			}
		}

		foreach(KeyValuePair<string, int> kvp in seatBetDict){

			SFSObject betObj = new SFSObject ();
			betObj.PutText ("seat", kvp.Key);
			betObj.PutInt ("bet", kvp.Value);
			betData.AddSFSObject (betObj);
		}

		SFSObject sfsObject = new SFSObject ();
		sfsObject.PutSFSArray ("bets", betData);
		sfsObject.PutUtfString ("cmd", "bet");
		sfsObject.PutLong("game_id", Int64.Parse(GameController.Instance.spinID));
		SFSConnect.Instance.SendExtensionRequest ("PRINTER_BET", sfsObject);
	}

	/// <summary>
	/// Adds curChip to each of the ten seats in one row or column. For section 2, row r gives seats
	/// r0 to r9 and column c gives 0c, 1c up to 9c. Section 3 adds tab*100 and pads to three
	/// digits, so tab 2, row 3 gives 230 to 239. ValidateMultiBet checks all ten seats before any
	/// chip is placed, and errors go to onError; a section other than 2 or 3 leaves seatNo null and
	/// also ends there.
	/// </summary>
	public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError){
		if (gameState == GameState.COUNTDOWN) {
			try{
				int totalChips = 0;
				ISFSArray betData = new SFSArray ();
				int reqChips = curChip;
				string seatNo = null;
				ValidateMultiBet(section, row, tab, name);
				
				for (int i = 0; i < 10; i++) {
					seatNo = null;
					if (row) {
						if (section == 2) {
							seatNo = (i + Convert.ToInt32 (name) * 10).ToString ("D2");
						}else if(section == 3){
							int mult = tab == 0 ? 0:tab * 100;
							seatNo = (mult + (i + Convert.ToInt32(name) * 10)).ToString("D3");
						}
					} else {
						if (section == 2) {
							seatNo = ((i * 10) + Convert.ToInt32 (name)).ToString ("D2");
						}else if(section == 3){
							int mult = tab == 0 ? 0:tab * 100;
							seatNo = (mult + ((i * 10) + Convert.ToInt32 (name))).ToString ("D3");
						}
					}

					reqChips = curChip;
					if (seatBetDict.ContainsKey (seatNo)) {
						reqChips += seatBetDict [seatNo];
					}
					UpdateChipsOnSeat (seatNo, reqChips);
					seatBetDict [seatNo] = reqChips;
					totalChips += curChip;
				}
					
				balance -= totalChips;
				inPlay+=totalChips;
				UpdateBalance (balance);

				UpdateInPlayChips(inPlay);
			}catch(Exception e){
				Debug.Log(e.ToString());
				onError(e);
			}
		}
	}

	/// <summary>
	/// Adds one curChip to a seat after ValidateSingleBet, moving the chips from balance to inPlay.
	/// Example: seat "35" holding 20 with curChip 10 ends at 30, with balance down 10 and inPlay up
	/// 10.
	/// </summary>
	public void SendBetRequest(string seat, Action<Exception> onError){
		if (gameState == GameState.COUNTDOWN) {
			try{
				int betChips = curChip;
				ValidateSingleBet(betChips, seat);
					inPlay+= betChips;
					balance -= betChips;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					int finalChips = 0;
					if (seatBetDict.ContainsKey (seat)) {
						finalChips = seatBetDict [seat];
					}
					finalChips += betChips;
					seatBetDict [seat] = finalChips;
					UpdateChipsOnSeat (seat, finalChips);
			}catch(Exception e){
				Debug.Log(e.ToString());
				onError(e);
			}
		}
	}

	/// <summary>
	/// Sets a seat to an absolute amount. Only the difference is validated: seat "7" holding 10 set
	/// to 25 checks 15 against balance and 15+10=25 against the seat limit. The old amount is
	/// refunded and the new one charged, so balance falls by 15 in total.
	/// </summary>
	public void SendBetRequest(string seat, int currentBet, Action<Exception> onError){
		if (gameState == GameState.COUNTDOWN) {
			try{
				ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
				if (seatBetDict.ContainsKey (seat)) {
					inPlay -= seatBetDict [seat];
					balance += seatBetDict [seat];
				}
				inPlay+= currentBet;
				balance -= currentBet;
				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);
				seatBetDict [seat] = currentBet;
				UpdateChipsOnSeat (seat, currentBet);
			}catch(Exception e){
				Debug.Log(e.ToString());
				onError(e);
			}
		}
	}

	/// <summary>
	/// Acts only during COUNTDOWN. betClr true drops inPlay without refund, because Bet has just
	/// submitted those chips and they already left the balance; false returns inPlay to balance.
	/// Either way Clear empties the ledger and the seat UI.
	/// </summary>
	public void SendClearRequest(bool betClr = false){
		if (gameState == GameState.COUNTDOWN) {
			SFSObject sfsObject = new SFSObject ();
			sfsObject.PutUtfString ("cmd", "clear");

			if(betClr){
				inPlay = 0;
				UpdateInPlayChips(inPlay);
				UpdateBalance(balance);
			}else{
				balance += inPlay;
				inPlay = 0;
				UpdateInPlayChips(inPlay);
				UpdateBalance(balance);
			}
			Clear ();
		}
	}

	/// <summary>
	/// Undoes lastBet chips from one seat locally, without checking gameState. With a positive
	/// lastBet the seat must already be in seatBetDict, or the indexer throws. The remaining
	/// amount, possibly 0, stays in the ledger and is shown through OnUndo.
	/// </summary>
	public void SendClearSingleBetRequest(int lastBet, string seat, bool group){
		SFSObject sfsObject = new SFSObject ();
		sfsObject.PutText ("seatno", seat);
		sfsObject.PutInt ("lastbet", lastBet);
		sfsObject.PutUtfString ("cmd", "clrsb");
		balance += lastBet;
		inPlay -= lastBet;
		UpdateBalance (balance);
		UpdateInPlayChips(inPlay);
		if (lastBet > 0) {
			int listVal = seatBetDict[seat];
			listVal -= lastBet;
			seatBetDict[seat] = listVal;
			OnUndo (seat, listVal);
		}
	}

	/// <summary>
	/// Doubles as many seats as the balance allows. Seats are taken in dictionary order while the
	/// running total of their bets fits the balance, and each is doubled only if twice its bet
	/// stays within its limit; the extra chips move to inPlay. Example: balance 100 with seats of
	/// 30, 50 and 40 gives totals 30, 80 and 120. The first two double to 60 and 100 and 80 is
	/// charged; NOT_ENOUGH_POINTS shows because 120 exceeds 100. The local curChip shadows the
	/// property.
	/// </summary>
	public void SendDoubleRequest(Action<Exception> onError){
		if (gameState == GameState.COUNTDOWN) {
			try{
				ValidateDoubleBet();
				SFSObject sfsObject = new SFSObject ();
				sfsObject.PutUtfString ("cmd", "double");
				int chipsRequired = 0;
				List<string> seatList = new List<string>();
				foreach(KeyValuePair<string, int> kvp in seatBetDict){
					chipsRequired += kvp.Value;
					if(chipsRequired <= balance){
						seatList.Add (kvp.Key);
					}
				}
				Debug.Log("chipsRequired after: "+chipsRequired);
				int inPlayChip = 0;
				bool maxLimitReached = false;
				foreach(string seat in seatList){
					bool seatMaxLimitReached = false;
					int curChip = 0;
					if(seatBetDict.ContainsKey(seat)){
						curChip = seatBetDict[seat];
					}
					int doubledChips = curChip * 2;
					Debug.Log("doubledChips: "+doubledChips+",tripleBetLimit: "+GameController.Instance.tripleBetLimit);
					switch (seat.Length) {
					case 1:
						if (doubledChips > GameController.Instance.singleBetLimit) {
							seatMaxLimitReached = true;
						}
						break;
					case 2:
						if (doubledChips > GameController.Instance.doubleBetLimit) {
							seatMaxLimitReached = true;
						}
						break;
					case 3:
						if (doubledChips > GameController.Instance.tripleBetLimit) {
							seatMaxLimitReached = true;
						}
						break;
					}
					if(!seatMaxLimitReached){
						UpdateChipsOnSeat(seat, doubledChips);
						seatBetDict[seat] = doubledChips;
						inPlayChip += curChip;
					}else{
						maxLimitReached = seatMaxLimitReached;
					}
				}

				Debug.Log("chipsRequired: "+chipsRequired+", balance: "+balance);
				if(chipsRequired > balance){
					UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
				}

				if(maxLimitReached){
					UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
				}

				balance -= inPlayChip;
				inPlay += inPlayChip;
				UpdateBalance(balance);
				UpdateInPlayChips (inPlay);
			}catch(Exception e){
				onError(e);
			}
		}
	}

	/// <summary>
	/// Replaces the bets on one random section. When picks exist, every seat of that section found
	/// in the ledger is removed and zeroed, manual bets included, and prevRandBets is refunded.
	/// Each pick within its seat limit is then placed and charged; picks over the limit are skipped
	/// and reported with MAX_LIMIT_REACHED.
	/// </summary>
	public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet){
		if (gameState == GameState.COUNTDOWN) {
			if(betArray.Count > 0){
				foreach(string prevBetSeat in prevBetSeatList){
					seatBetDict.Remove(prevBetSeat);
					UpdateChipsOnSeat(prevBetSeat, 0);
				}
			}
			SFSObject sfsObject = new SFSObject ();
			sfsObject.PutSFSArray ("bets", betArray);
			sfsObject.PutInt ("section", section);
			sfsObject.PutInt ("tab_index", tripleBetTabIndex);
			sfsObject.PutUtfString ("cmd", "randomBet");
			balance += prevRandBets;
			inPlay -= prevRandBets;
			int totalChips = 0;
			bool anyMaxLimitReached = false;
			if (betArray != null && betArray.Count > 0) {
				foreach (SFSObject seatsChipsObj in betArray) {
					bool maxLimitReached = false;
					int bet = seatsChipsObj.GetInt("bet");
					string seatNo = seatsChipsObj.GetText("seat");
					switch (seatNo.Length) {
					case 1:
						if (bet > GameController.Instance.singleBetLimit) {
							maxLimitReached = true;
						}
						break;
					case 2:
						if (bet > GameController.Instance.doubleBetLimit) {
							maxLimitReached = true;
						}
						break;
					case 3:
						if (bet > GameController.Instance.tripleBetLimit) {
							maxLimitReached = true;
						}
						break;
					}
					if(!maxLimitReached){
						seatBetDict[seatNo] = bet;
						UpdateChipsOnSeat(seatNo, bet);
						totalChips += bet;
					}else{
						anyMaxLimitReached = maxLimitReached;
					}
				}
			}
			balance -= totalChips;
			inPlay += totalChips;
			UpdateBalance(balance);
			UpdateInPlayChips (inPlay);
			if(anyMaxLimitReached){
				UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			}
		}

	}

	/// <summary>
	/// Puts the last submitted board back. ValidateRebet first requires previousBet's total to fit
	/// the current balance. The present board is then refunded and zeroed, the ledger rebuilt from
	/// previousBet, and its total charged. Example: board 20, previous 50, balance 60: the refund
	/// gives 80 and the charge leaves 30. Repeat stays disabled until the next Bet or reset.
	/// </summary>
	public void SendRebetRequest(Action<Exception> onError){
		if (gameState == GameState.COUNTDOWN) {
			try{
				ValidateRebet();
				int currentBet = 0;
				int prevBet = 0;
				List<string> currentSeatList = new List<string>();
				foreach(var item in seatBetDict){
					currentBet += item.Value;
					currentSeatList.Add(item.Key);
				}
				foreach(var rs in currentSeatList){
					seatBetDict[rs] = 0;
					UpdateChipsOnSeat(rs, 0);
				}

				balance += currentBet;
				inPlay -= currentBet;
				seatBetDict.Clear();
				foreach(var item in previousBet){
					int chip = item.Value;
					string seatNo = item.Key;
					UpdateChipsOnSeat(seatNo, chip);
					seatBetDict[seatNo] = chip;
					prevBet += chip;
				}
				balance -= prevBet;
				inPlay += prevBet;

				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);

				EnablePlayButton (ButtonType.REPEAT, false);
			}catch(Exception e){
				onError(e);
			}
		}
	}

	/// <summary>
	/// Undoes a group of bets locally: each listed seat is reduced by its bet and shown through
	/// OnUndo, and the total is refunded. Every listed seat must be in the ledger or the indexer
	/// throws, and reduced seats stay in it even at 0.
	/// </summary>
	public void SendUndoGroupBetRequest(ISFSArray betArray){
		SFSObject sfsObject = new SFSObject ();
		int curBetChips = 0;
		sfsObject.PutSFSArray ("undobets", betArray);
		sfsObject.PutUtfString ("cmd", "clrmb");
		int totalChips = 0;
		curBetChips = 0;
		if(betArray !=null && betArray.Count > 0) {
			foreach (SFSObject rndObj in betArray) {
				int bet = rndObj.GetInt("bet");
				string seatNo = rndObj.GetText("seat");
				totalChips += bet;
				curBetChips = seatBetDict[seatNo];
				curBetChips -= bet;
				seatBetDict[seatNo] = curBetChips;
				OnUndo(seatNo, curBetChips);
			}
		}
		balance += totalChips;
		inPlay -= totalChips;
		UpdateBalance(balance);
		UpdateInPlayChips(inPlay);

		if(seatBetDict.Count <= 0){
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
		}

	}

	/// <summary>
	/// Uses the running-total rule of SendDoubleRequest. With non-negative amounts it throws
	/// NotEnoughCoinsException only when the board is empty or the first seat in dictionary order
	/// already exceeds the balance.
	/// </summary>
	public void ValidateDoubleBet(){
		int chipsRequired = 0;
		List<string> seatList = new List<string>();
		foreach(KeyValuePair<string, int> kvp in seatBetDict){
			chipsRequired += kvp.Value;
			if(chipsRequired <= balance){
				seatList.Add (kvp.Key);
			}
		}
		if(seatList.Count<=0){
			throw new NotEnoughCoinsException();
		}
	}

	/// <summary>
	/// Checks ten seats' worth of curChip against the balance, then each seat of the row or column
	/// against its limit through ValidateSingleBet. Seat numbers are built as in
	/// SendBetArrayRequest, and the first failure is rethrown.
	/// </summary>
	public void ValidateMultiBet(int section, bool row, int tab, string name){
		int totalChips = curChip * 10;
		string seatNo = null;
		if(totalChips > balance){
			throw new NotEnoughCoinsException();
		}
		for (int i = 0; i < 10; i++) {
			int reqChips = curChip;
			seatNo = null;
			if (row) {
				if (section == 2) {
					seatNo = (i + Convert.ToInt32 (name) * 10).ToString ("D2");
				} else if (section == 3) {
					int mult = tab == 0 ? 0:tab * 100;
					seatNo = (mult + (i + Convert.ToInt32(name) * 10)).ToString("D3");
				}
			} else {
				if (section == 2) {
					seatNo = ((i * 10) + Convert.ToInt32 (name)).ToString ("D2");
				} else if (section == 3) {
					int mult = tab == 0 ? 0:tab * 100;
					seatNo = (mult + ((i * 10) + Convert.ToInt32 (name))).ToString ("D3");
				}
			}
			try{
				ValidateSingleBet(reqChips, seatNo);
			}catch(Exception e){
				Debug.Log(e.ToString());
				throw e;
			}
		}
	}

	/// <summary>
	/// Checks that at least one random pick is affordable. The section's seats come from
	/// GameController, and for section 3 they are the slice chosen by tripleBetTabIndex. Chips
	/// already on them count as spendable because GenRandomBet refunds them. The k-th pick costs k
	/// times curChip in total. Example: curChip 10, balance 25 and 10 already on the section give a
	/// budget of 35, so 3 picks fit.
	/// </summary>
	public void ValidateRandBet(int section, int randBetChip){

		List<string> seatNoList = null;
		List<string> randomSeatNoList = new List<string>();

		int curTabBegin = 0;
		int curTabEnd = 0;

		if (section == 1) {
			curTabBegin = 0;
			curTabEnd = Aptitude.GameController.Instance.section1Slots.Count;
			seatNoList = new List<string>(Aptitude.GameController.Instance.section1Slots);
		} else if (section == 2) {
			curTabBegin = 0;
			curTabEnd = Aptitude.GameController.Instance.section2Slots.Count;
			seatNoList = new List<string>(Aptitude.GameController.Instance.section2Slots);
		} else if (section == 3) {
			curTabBegin = tripleBetTabIndex * 100;
			curTabEnd = (tripleBetTabIndex + 1) * 100;

			seatNoList = new List<string>();
			for (int i = curTabBegin; i < curTabEnd; i++) {
				seatNoList.Add (Aptitude.GameController.Instance.section3Slots[i] + "");
			}
		} else if (section == 4) {
			curTabBegin = 0;
			curTabEnd = Aptitude.GameController.Instance.section4Slots.Count;
			seatNoList = new List<string>(Aptitude.GameController.Instance.section4Slots);
		}
		int tempIndex = 0;
		foreach (string seat in seatNoList) {
			if (seatBetDict.ContainsKey (seat)) {
				tempIndex += seatBetDict [seat];
			}
		}
		// Random.Range with int arguments excludes the upper bound, and each drawn seat is removed
		// so none repeats. A count above the seat total empties the list, and the next draw then
		// throws.
		for (int i = 0; i < randBetChip; i++) {
			int tmpIndex = UnityEngine.Random.Range(0, seatNoList.Count);
			string seatNo = seatNoList [tmpIndex];
			randomSeatNoList.Add (seatNo);
			seatNoList.Remove (seatNo);
		}

		int reqChips = 0;
		int betCount = 0;

		foreach (string ran in randomSeatNoList) {
			reqChips += curChip;
			if (reqChips <= balance + tempIndex) {
				betCount++;
			} 
		}

		if(betCount <= 0){
			throw new NotEnoughCoinsException();
		}
	}

	/// <summary>
	/// Throws when the previous board's total exceeds the current balance.
	/// </summary>
	public void ValidateRebet(){
		int toBeClearedChips = 0;
		foreach(KeyValuePair<string, int> kvp in seatBetDict){
			toBeClearedChips += kvp.Value;
		}

		int prevBet = 0;
		foreach(KeyValuePair<string, int> kvp in previousBet){
			prevBet += kvp.Value;
		}

		if(prevBet > balance){
			throw new NotEnoughCoinsException();

		}
	}

	/// <summary>
	/// Makes two checks. The new chips alone must fit the balance, and the seat's total after
	/// adding them must stay within the limit for its number of digits. Example: seat "7" holding
	/// 40 with a bet of 20 compares 20 with balance and 60 with singleBetLimit. Seat strings of
	/// other lengths skip the limit check.
	/// </summary>
	public void ValidateSingleBet(int bet, string seat, bool groupB = false){
		int reqChips = bet;
		if (reqChips > balance){
			throw new NotEnoughCoinsException();
		}
		if(seatBetDict.ContainsKey(seat)){
			reqChips = reqChips + seatBetDict[seat];
		}
		switch (seat.Length) {
		case 1:
			if (reqChips > GameController.Instance.singleBetLimit) {
				throw new MaxLimitReachedException();
			}
			break;
		case 2:
			if (reqChips > GameController.Instance.doubleBetLimit) {
				throw new MaxLimitReachedException();
			}
			break;
		case 3:	
			if (reqChips > GameController.Instance.tripleBetLimit) {
				throw new MaxLimitReachedException();
			}
			break;
		}
		
	}

	private void ValidateOEBet(int section, bool row, int tab, string name){
		int totalChips = curChip * 5;
		if(totalChips > balance){
			throw new NotEnoughCoinsException();
		}
		List<string> seatList = new List<string>();
		seatList.Clear();
		for (int i = 0; i < 10; i++) {

			string seat = null;
			if (name == "E") {
				seat = i.ToString();
				seatList.Add (seat);				
			} else {
				seat = i.ToString();
				seatList.Add (seat);
			}
		}
		foreach (string seatNo in seatList) {

			int reqChips = curChip;
			try{
				ValidateSingleBet(reqChips, seatNo);
			}catch(Exception e){
				Debug.Log(e.ToString());
				throw e;
			}
		}
	}

	/// <summary>
	/// Creates the hover and win overlays once, hidden, under betSlotInfoLayer at unit scale; both
	/// win overlays reuse the single-bet prefab, and OnDestroy removes them all.
	/// </summary>
	public void InitSlotInfo(){

		// slot UI for single bet
		betSlotInfoUI = (GameObject)Instantiate(betSlotInfoPrefab);
		betSlotInfoUI.SetActive (false);
		betSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
		betSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

		//win
		winSingleBetSlotInfoUI = (GameObject)Instantiate(betSlotInfoPrefab);
		winSingleBetSlotInfoUI.SetActive (false);
		winSingleBetSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
		winSingleBetSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

		winDoubleBetSlotInfoUI = (GameObject)Instantiate(betSlotInfoPrefab);
		winDoubleBetSlotInfoUI.SetActive (false);
		winDoubleBetSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
		winDoubleBetSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

		// slot UI for total play
		totalPlayInfoUI = (GameObject)Instantiate(totalPlayInfoPrefab);
		totalPlayInfoUI.SetActive (false);
		totalPlayInfoUI.transform.SetParent (betSlotInfoLayer.transform);
		totalPlayInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

		// slot UI for row play
		betSlotInfoRUI = (GameObject)Instantiate(betSlotInfoRPrefab);
		betSlotInfoRUI.SetActive (false);		
		betSlotInfoRUI.transform.SetParent (betSlotInfoLayer.transform);
		betSlotInfoRUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

		// slot UI for total play in row
		totalPlayInfoRUI = (GameObject)Instantiate(totalPlayInfoRPrefab);
		totalPlayInfoRUI.SetActive (false);		
		totalPlayInfoRUI.transform.SetParent (betSlotInfoLayer.transform);
		totalPlayInfoRUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
	}

	public void UpdateNextSpinTxt(String data){
			nextSpin.text = data;
	}

		/// <summary>
		/// Binds each random button to RandBet with its own seat count. randomChip and randButton
		/// are copied inside the loop so each lambda keeps its own values instead of sharing i.
		/// secRandBetChips needs at least as many entries as randButtons.
		/// </summary>
		private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section){
			int i = 0; 
			foreach(var btn in randButtons){
				int randomChip = secRandBetChips[i];
				Button randButton = randButtons[i];
				btn.onClick.AddListener (() => {
					RandBet(section, randomChip, randButton);
				});
				i++;
			}
		}

	/// <summary>
	/// Runs a random bet and updates the pressed button. FULL and PARTIAL light it with the sprite
	/// for its seat count, where 5 to 100 map to indexes 0 to 7. For section 2, all random buttons
	/// are reset first so only the latest stays lit. NONE and PARTIAL post NOT_ENOUGH_POINTS.
	/// </summary>
	public void RandBet(int section, int randomChip, Button button){
		AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
		RandomBet randomBetResult = GenRandomBet (section, randomChip, OnError);
		bool enableBtm = false;
		bool showWarning = false;
		switch (randomBetResult) {
		case RandomBet.FULL:
			enableBtm = true;
			break;
		case RandomBet.PARTIAL:
			enableBtm = true;
			showWarning = true;
			break;
		case RandomBet.NONE:
			enableBtm = false;
			break;
		}

		if (enableBtm) {
			if(section == 2){
				OnClearLeftRandom();
			}
			switch(randomChip){
			case 5:
				button.GetComponent<Image>().sprite = randSpritesEnabled[0];
				break;
			case 10:
				button.GetComponent<Image>().sprite = randSpritesEnabled[1];
				break;
			case 15:
				button.GetComponent<Image>().sprite = randSpritesEnabled[2];
				break;
			case 20:
				button.GetComponent<Image>().sprite = randSpritesEnabled[3];
				break;
			case 25:
				button.GetComponent<Image>().sprite = randSpritesEnabled[4];
				break;
			case 50:
				button.GetComponent<Image>().sprite = randSpritesEnabled[5];
				break;
			case 75:
				button.GetComponent<Image>().sprite = randSpritesEnabled[6];
				break;
			case 100:
				button.GetComponent<Image>().sprite = randSpritesEnabled[7];
				break;
			}
		}

		if (!enableBtm || showWarning) {
			Debug.Log("show warning");
			UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
		}

	}

	/// <summary>
	/// Draws chip distinct seats from the section and puts curChip on each while the running cost
	/// fits the balance plus the chips already on the section. It then hands the array and that
	/// refund amount to SendRandomBetRequest. The cost depends only on how many seats are taken,
	/// not which, so the count that passed ValidateRandBet equals the count built here even though
	/// the seats are drawn again. Validation errors go to onError and nothing is placed.
	/// </summary>
	public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError){
		int reqChips = 0;
		ISFSArray betArray = new SFSArray ();
		int prevBet = 0;
		try{
			ValidateRandBet(section, chip);

			List<string> seatNoList = null;
			List<string> randomSeatNoList = new List<string>();

			int curTabBegin = 0;
			int curTabEnd = 0;
			if (section == 1) {
				curTabBegin = 0;
				curTabEnd = Aptitude.GameController.Instance.section1Slots.Count;
				seatNoList = new List<string>(Aptitude.GameController.Instance.section1Slots);
			} else if (section == 2) {
				curTabBegin = 0;
				curTabEnd = Aptitude.GameController.Instance.section2Slots.Count;
				seatNoList = new List<string>(Aptitude.GameController.Instance.section2Slots);
			} else if (section == 3) {
				curTabBegin = tripleBetTabIndex * 100;
				curTabEnd = (tripleBetTabIndex + 1) * 100;

				seatNoList = new List<string>();
				for (int i = curTabBegin; i < curTabEnd; i++) {
					seatNoList.Add (Aptitude.GameController.Instance.section3Slots[i] + "");
				}
			} else if (section == 4) {
				curTabBegin = 0;
				curTabEnd = Aptitude.GameController.Instance.section4Slots.Count;
				seatNoList = new List<string>(Aptitude.GameController.Instance.section4Slots);
			}
			List<string> prevBetSeatList = new List<string>();
			foreach (string seat in seatNoList) {
				if (seatBetDict.ContainsKey (seat)) {
					prevBet += seatBetDict [seat];
					prevBetSeatList.Add (seat);
				}
			}
			for (int i = 0; i < chip; i++) {
				int tmpIndex = UnityEngine.Random.Range(0, seatNoList.Count);
				string seatNo = seatNoList [tmpIndex];
				randomSeatNoList.Add (seatNo);
				seatNoList.Remove (seatNo);
			}

			reqChips = 0;

			foreach (string ran in randomSeatNoList) {
				reqChips += curChip;
				if (reqChips <= balance + prevBet) {
					SFSObject betObj = new SFSObject ();
					betObj.PutText ("seat", ran);
					betObj.PutInt ("bet", curChip);
					betArray.AddSFSObject (betObj);
				} 
			}
			SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, reqChips, prevBet);
		}catch(Exception e){
			onError(e);
		}

		// FULL means every pick fit. PARTIAL means some were added. NONE means none were,
		// including when validation threw.
		if(betArray.Count == chip){
			return RandomBet.FULL;
		}else if(betArray.Count > 0){
			return RandomBet.PARTIAL;
		}else{
			return RandomBet.NONE;
		}

	}

	/// <summary>
	/// Clears a seat's button. A name whose object has a BetButtonDC is cleared directly. Otherwise
	/// "50" and "100" to "900" map to betButtons 0 to 9, and any other name falls back to index 0.
	/// GameObject.Find must still return an object, or GetComponent throws.
	/// </summary>
	private void revertUISelectionSystem(string seatNo){
		if(GameObject.Find(seatNo).GetComponent<BetButtonDC>()){
			BetButtonDC bet = GameObject.Find(seatNo).GetComponent<BetButtonDC>();
			bet.clear();
		}else{
			int buttonIndex = 0;
			if(seatNo == "50"){
				buttonIndex = 0;
			}else if(seatNo == "100"){
				buttonIndex = 1;
			}else if(seatNo == "200"){
				buttonIndex = 2;
			}else if(seatNo == "300"){
				buttonIndex = 3;
			}else if(seatNo == "400"){
				buttonIndex = 4;
			}else if(seatNo == "500"){
				buttonIndex = 5;
			}else if(seatNo == "600"){
				buttonIndex = 6;
			}else if(seatNo == "700"){
				buttonIndex = 7;
			}else if(seatNo == "800"){
				buttonIndex = 8;
			}else if(seatNo == "900"){
				buttonIndex = 9;
			}
			BetButtonDC button = betButtons[buttonIndex];
			button.clear();
		}
	}

	/// <summary>
	/// MaxLimitReachedException gets the max-limit alert; any other exception, not only
	/// NotEnoughCoinsException, is shown as not enough points.
	/// </summary>
	public void OnError(Exception e){
		if (e is MaxLimitReachedException) {
			UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			UIManager.Instance.alertDialog.SetActive(true);
			UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
		} else {
			UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
			UIManager.Instance.alertDialog.SetActive(true);
			UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
		}
	}

	/// <summary>
	/// Restores the idle sprite on each random button by index, so randSpritesDisabled needs an
	/// entry for every button.
	/// </summary>
	public void OnClearLeftRandom(){
		int i = 0;
		foreach(var btn in secLeftRandom){
			btn.GetComponent<Image>().sprite = randSpritesDisabled[i];
			i++;
		}
	}

	/// <summary>
	/// Rebuilds the ten single seats named "0" to "9", the names that GameObject.Find and the Tab
	/// key rely on. Odd digits are red and flagged redBtn, and even digits are green.
	/// </summary>
	public void InitSingleBetContainer(){
		foreach(Transform child in singleBetContainer.transform){
			Destroy(child.gameObject);
		}
		for(int i = 0; i < 10; i++){
			GameObject singleBetSlot = (GameObject)Instantiate (singleBetSlotPrefab);
			singleBetSlot.transform.SetParent (singleBetContainer.transform);
			singleBetSlot.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			singleBetSlot.transform.GetChild(0).GetComponent<Text>().fontSize = 40;
			if (i % 2 != 0) {
				singleBetSlot.GetComponent<BetButtonDC>().redBtn = true;
				singleBetSlot.GetComponent<Image> ().sprite = redImg;
			} else {
				singleBetSlot.GetComponent<Image> ().sprite = greenImg;
			}
		singleBetSlot.GetComponent<BetButtonDC>().DisableInputField();
		singleBetSlot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
		singleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
		singleBetSlot.name = i.ToString();
		}
	}

		/// <summary>
		/// Rebuilds the hundred two-digit seats, named "00" to "99" while the label shows the
		/// unpadded number. colorTag flips every ten seats, so colours alternate along each row and
		/// swap between rows: 0 to 9 have odd seats red, 10 to 19 even seats red, and so on.
		/// Example: seat 23 lies in a "red"-tagged row and is odd, so it is red.
		/// </summary>
		public void InitDoubleBetContainer(){
		foreach(Transform child in doubleBetContainer.transform){
			Destroy(child.gameObject);
		}

		string colorTag = string.Empty;

		for(int i = 0; i < 100; i++){
			if(i % 10 == 0){
				colorTag = colorTag == string.Empty ? "red" : string.Empty;
			}
			GameObject doubleBetSlot = (GameObject)Instantiate (doubleBetSlotPrefab);
			doubleBetSlot.transform.SetParent (doubleBetContainer.transform);
			doubleBetSlot.transform.GetChild(0).GetComponent<Text>().fontSize = 20;
			doubleBetSlot.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			if(colorTag == string.Empty){
				if(i % 2 == 0){
					doubleBetSlot.GetComponent<BetButtonDC> ().redBtn = true;
					doubleBetSlot.GetComponent<Image> ().sprite = redImg;
				}else{
					doubleBetSlot.GetComponent<Image> ().sprite = greenImg;
				}
			}else{
				if(i % 2 == 0){
					doubleBetSlot.GetComponent<Image> ().sprite = greenImg;
				}else{
					doubleBetSlot.GetComponent<BetButtonDC> ().redBtn = true;
					doubleBetSlot.GetComponent<Image> ().sprite = redImg;
				}
			}
		doubleBetSlot.GetComponent<BetButtonDC>().DisableInputField();
		doubleBetSlot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
		doubleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
		doubleBetSlot.name = i.ToString("D2");
		}
	}

	public GameObject GetSeatBySeatNo(string seatNo){
		return GameObject.Find(seatNo);
	}

		/// <summary>
		/// Marks the winning seats for a three-character number whose last two characters name the
		/// double seat and whose last character names the single seat, so "447" gives seats 47 and
		/// 7. A seat with a win gets myNumberWonImg, the win overlay above it when betPriceMap has
		/// its digit count, and the win particles; otherwise it gets wonImg. A positive total posts
		/// YOU_WIN, plays the win sound only under 900 and schedules ShowWinDialog.
		/// </summary>
		public void HighlightWonNumber(string number,float totaWin, float s, float d, float t){
			singleBetWinChips = 0;
			doubleBetWinChips = 0;
			totalBetWinChips = 0;
			string doubleBetNum = number.Substring(1,2);
			string singleBetNum = number.Substring(2,1);
			GameObject doubleBetWonObj = doubleBetContainer.transform.Find(doubleBetNum).gameObject;
			GameObject singleBetWonObj = singleBetContainer.transform.Find(singleBetNum).gameObject;
			Aptitude.GameController gCtrl = Aptitude.GameController.Instance;

			singleBetWinChips = s;
			doubleBetWinChips = d;
			totalBetWinChips = totaWin;

			Vector3 infoPos = new Vector3(0.5f, 0.7f, 0);


			if(singleBetWinChips>0){
				string seatNo = singleBetWonObj.GetComponent<BetButtonDC>().seat;
				// The Bet button and the 5 s tick empty seatBetDict before the result, so the seat
				// is looked up with a guard (as AB1 does) rather than the throwing indexer.
				int chipVal = seatBetDict.ContainsKey(seatNo) ? seatBetDict[seatNo] : 0;
				singleBetWonObj.GetComponent<Image>().sprite = myNumberWonImg;
				if(gCtrl.betPriceMap.ContainsKey(seatNo.Length)){
					winSingleBetSlotInfoUI.SetActive(true);
					winSingleBetSlotInfoUI.transform.position = singleBetWonObj.transform.position + infoPos;
					winSingleBetSlotInfoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = seatNo;
					winSingleBetSlotInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = chipVal.ToString();
					winSingleBetSlotInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = singleBetWinChips.ToString();
				}
				UIManager.Instance.PlayWinPS(singleBetWonObj.transform, 1);
			}else{
				singleBetWonObj.GetComponent<Image>().sprite = wonImg;
			}

			if(doubleBetWinChips>0){
				string seatNo = doubleBetWonObj.GetComponent<BetButtonDC>().seat;
				int chipVal = seatBetDict.ContainsKey(seatNo) ? seatBetDict[seatNo] : 0;

				doubleBetWonObj.GetComponent<Image>().sprite = myNumberWonImg;
				if(gCtrl.betPriceMap.ContainsKey(seatNo.Length)){
					winDoubleBetSlotInfoUI.SetActive(true);
					winDoubleBetSlotInfoUI.transform.position = doubleBetWonObj.transform.position + infoPos;
					winDoubleBetSlotInfoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = seatNo;
					winDoubleBetSlotInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = chipVal.ToString();
					winDoubleBetSlotInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = doubleBetWinChips.ToString();
				}
				UIManager.Instance.PlayWinPS(doubleBetWonObj.transform, 2);
			}else{
				doubleBetWonObj.GetComponent<Image>().sprite = wonImg;
			}
			if(totalBetWinChips>0){
				UpdateStatusMsg (Constants.YOU_WIN);
				if(totalBetWinChips < 900f){
					AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN);
				}

				balanceAnim.SetActive (true);
				StartCoroutine (ShowWinDialog ());
			}
			ButtonBlocker2.gameObject.SetActive (false);
			UIManager.Instance.header.EnableCloseGameBtn(true);
			EnablePlayButton (ButtonType.INFO, true);
		}

	/// <summary>
	/// Waits 3 s and opens the 2x dialog only for a power value above 1, then schedules
	/// CloseWinDialog 7 s later, 10 s after the call.
	/// </summary>
	private IEnumerator ShowWinDialog(){
		yield return new WaitForSeconds (3f);
		if(powerSpinValue > 1){
			Windialog2X dialog = windialog2X.GetComponent<Windialog2X> ();
			dialog.SetWinData (totalBetWinChips, powerSpinValue);
			dialog.EnableDialog (true);
		}
		Invoke ("CloseWinDialog", 7f);
	}

	/// <summary>
	/// Acts only for power values above 1, the case in which ShowWinDialog opens the dialog.
	/// </summary>
	public void CloseWinDialog(){
		if (powerSpinValue > 1) {
			windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);
		}
	}

	/// <summary>
	/// Sets interactable on the chosen button; the enabled sprite is applied only when enabling,
	/// and disabling leaves the current sprite.
	/// </summary>
	public void EnablePlayButton(ButtonType bttonType, bool enable){
		switch(bttonType){
		case ButtonType.CLEAR:
			if(enable){
					clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
			}
				clearBtn.interactable = enable;
			break;
		case ButtonType.DOUBLE:
			if(enable){
					doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
			}
			doubleUpBtn.interactable = enable;
			break;
		case ButtonType.INFO:
			if(enable){
					infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
			}
			infoBtn.interactable = enable;
			break;
		case ButtonType.REPEAT:
			if(enable){
					rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
			}
			rebetBtn.interactable = enable;
			break;
		case ButtonType.BET:
			if(enable){
					betBtn.GetComponent<Image>().sprite = betBtnEnabled;
			}
			betBtn.interactable = enable;
			break;
		}
	}

	public void EnableInfoAnimation(bool enable){
		if (enable) {
			infoAnimator.CrossFade ("InfoBtnAnimation", 0);
		} else {
			infoAnimator.CrossFade ("InfoIdleAnimation", 0);
		}
	}

	public void EnableWinLabel(bool enable){
		winTxt.gameObject.SetActive (enable);
	}

		/// <summary>
		/// Builds the history id by inserting "DC" at the middle: "12345" becomes "12DC345", and a
		/// one-character id gets "DC" appended. The entry goes to the front of gameHistory with the
		/// current powerSpinValue.
		/// </summary>
		private void UpdateGameHistory(string gameId, float winAmount, float inplay, string luckyNo){
			if(gameId.ToString().Length >= 2){
				int length = gameId.Length / 2;
				string prefix = gameId.Substring(0, length);
				string postfix = gameId.Substring(length, gameId.Length - length);
				gameId = prefix + "DC" + postfix;
			}else{
				gameId = gameId + "DC";
			}
			int powerVal = powerSpinValue;

			GameHistory gameHis = new GameHistory(inplay, winAmount, gameId, powerVal, luckyNo);
			GameController.Instance.gameHistory.Insert (0, gameHis);
		}

		/// <summary>
		/// Replaces the history with the server list keyed in list order; the labels change later,
		/// when Highlight calls ShowSpinHistory.
		/// </summary>
		private void UpdateSpinHistory(List<SpinHistory> spinArray){
			spinHistoryDict.Clear();
			int index = 0;
			foreach(var spinHis in spinArray){
				spinHistoryDict.Add(index, spinHis);
				index++;
			}
		}

	private IEnumerator updateWin(int win){
		Debug.Log(win + " win");
		winTxt.text = string.Empty;
		yield return new WaitForSeconds(11f);
		winTxt.text = win.ToString ();
	}

		/// <summary>
		/// Because the ledger is emptied first, ClrAction always finds 0 chips here and disables
		/// Clear, Double and Bet.
		/// </summary>
		public void Clear(bool timeOver = false){
			seatBetDict.Clear();
			ClrAction(timeOver);
		}

		/// <summary>
		/// Blanks the twelve result labels; the time labels keep their text because
		/// UpdateGamePlayHistory writes a time only when one is given.
		/// </summary>
		public void ClearHistory(){
			for(int i = 0; i < 12; i++){
				UpdateGamePlayHistory(i, string.Empty);
			}
			spinHistoryDict.Clear();
			
		}

		public void UpdateInPlayChips(int chips){
			txtInPlay.text = (chips).ToString ();
		}

		/// <summary>
		/// A null or blank time leaves the existing time label unchanged.
		/// </summary>
		public void UpdateGamePlayHistory(int index, string data, string time = ""){
			gamePlayHis [index].text = data;
			if(time != null && time.Trim().Length != 0){
				spinTime [index].text = time;
			}
		}

		public void UpdatePlayForChips( string chips){
			playchiptxt.text = chips;
		}

		public void UpdateWonChips(string chips){
			winTxt.text = chips;
		}

		public void GameHistoryItemClicked(string a){
			infoPanel.GetComponent<InfoPanel>().GHClicked(a);
		}

		public void OnHistoryPressed(bool useDate = false){
			infoPanel.GetComponent<InfoPanel> ().OnHistoryPressed (useDate);
		}

		/// <summary>
		/// Clearing from the button or the C key always refunds what is in play.
		/// </summary>
		public void ClearBtnPressed(){
			DisableInputFields();
			SendClearRequest(false);
		}

		public void RepeatBtnPressed(){
			SendRebetRequest(OnError);
		}

		public void InfoBtnPressed(){
			infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
		}

		public void DoubleBtnPressed(){
			SendDoubleRequest(OnError);
		}
		/// <summary>
		/// The board must be sent before it is cleared, since SendClearRequest empties seatBetDict;
		/// true drops inPlay without refund because the chips now belong to the submitted ticket.
		/// </summary>
		private void BetBtnPressed(){
			SendAllBetRequest();
			SendClearRequest(true);
		}

		public void UpdateResult(String data){
			Result.text = data;
		}

		/// <summary>
		/// Each call schedules HideMsg 3 s later.
		/// </summary>
		public void UpdateStatusMsg(String msg){
			txtMsg.text = msg;
			Invoke ("HideMsg", 3f);
		}

		public void UpdateTimerBar(float time){
			timerBg.fillAmount = time;
		}

		private void HideMsg(){
			txtMsg.text = string.Empty;
		}

		public void CancelTweens(){
			wheel.GetComponent<WheelDC> ().CancelTweens ();
		}

	public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue){
		wheel.GetComponent<WheelDC>().ShowPowerModeAfterSpin(powerSpinValue,powerSpinMode);
	}

	public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue){
		wheel.GetComponent<WheelDC>().ShowPowerModeOnReset(powerSpinValue,powerSpinMode);
	}

	public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue){
		wheel.GetComponent<WheelDC>().ShowPowerModeBeforeSpin(powerSpinValue,powerSpinMode);
	}

	public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue){
		wheel.GetComponent<WheelDC>().ScalePowerModeOnSpin(powerSpinValue,powerSpinMode);
	}

	/// <summary>
	/// Destroys the overlays and win dialog this table instantiated under betSlotInfoLayer.
	/// </summary>
	private void OnDestroy(){
		Destroy (winDialog);
		Destroy (betSlotInfoUI);

		Destroy (winSingleBetSlotInfoUI);
		Destroy (winDoubleBetSlotInfoUI);

		Destroy (totalPlayInfoUI);
		Destroy (betSlotInfoRUI);
		Destroy (totalPlayInfoRUI);
	}

	/// <summary>
	/// Polls every frame until the countdown reaches 0, then shows the win amount or a blank,
	/// resets the highlight and starts the spin. If gameTime is already 0, the spin starts
	/// immediately.
	/// </summary>
	private IEnumerator WaitForGameOver(string lucky, float winAmount, float singleWin, float doubleWin, float tripleWin, bool hasWin){
			while(gameTime>0){
				yield return null;
			}
		if (hasWin) {
			UpdateWonChips (winAmount.ToString());
		} else {
			UpdateWonChips ("");
		}
			highlight.GetComponent<HighLightDC> ().Reset ();
			StartWheelRotation (lucky, winAmount, singleWin, doubleWin, tripleWin);
	}

	/// <summary>
	/// Hides the result label with the number already set, so Res can pop it in after the wheels
	/// have turned.
	/// </summary>
	void ShowResultTxt(string number, float totalWin){
		Result.gameObject.SetActive (false);
		Result.text = number;
		EnableWinLabel (false);
		StartCoroutine (Res(number, totalWin));
	}

	/// <summary>
	/// Eight real-time seconds after the spin starts, unaffected by Time.timeScale unlike
	/// Highlight's waits. It calls the clear path, which acts only during COUNTDOWN, stops the spin
	/// sound, scales the result label from 0 to full size in 0.3 s, and redraws balance and inPlay.
	/// </summary>
	private IEnumerator Res(string number, float totalWin){
		yield return new WaitForSecondsRealtime (8f);
		ClearBtnPressed ();
		AudioManager.Instance.wheelSpinSound.Stop ();
		LeanTween.cancel(Result.gameObject);
		LeanTween.scale (Result.gameObject, new Vector3 (0f, 0f, 0f), 0f).setOnComplete(()=> {
			Result.gameObject.SetActive (true);
			LeanTween.scale (Result.gameObject, new Vector3 (1f, 1f, 1f), 0.3f);
		});
		UpdateBalance (balance);
		UpdateInPlayChips (inPlay);
				}

		/// <summary>
		/// Reveals the result in steps. 5 s after the spin the highlight appears, 1 s later the mid
		/// digit with the power-mode scale, and 1.6 s later the inner digit, the won seats and the
		/// wheel stop, 7.6 s in all. totalBetWinChips is only set by HighlightWonNumber, so the
		/// coin throw for 900 or more must follow it.
		/// </summary>
		private IEnumerator Highlight(string outer, string mid, string inner, float totalWon, float single, float doubleW, float triple){
			yield return new WaitForSeconds(5f);

			highlight.SetActive(true);
			yield return new WaitForSeconds(1f);

			highlight.GetComponent<HighLightDC>().midHighlight.SetActive(true);
			AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL2);
			highlight.GetComponent<HighLightDC>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
			ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
			yield return new WaitForSeconds(1.6f);

			highlight.GetComponent<HighLightDC>().innerHighlight.SetActive(true);
			AudioManager.Instance.PlayEffects(AudioManager.Effects.WHEEL2);
			highlight.GetComponent<HighLightDC>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
			highlight.GetComponent<HighLightDC>().PlayHighlightAnim();
			HighlightWonNumber(outer+mid+inner , totalWon, single, doubleW, triple);
			wheel.GetComponent<WheelDC>().StopCenterWheelRotation("wheelinneranimationidle");
			if(totalBetWinChips >= 900f){
				wheel.GetComponent<WheelDC> ().ThrowCoins ();
			}
			EnableWinLabel(true);
					//Show Power Mode After spin is complete.
			ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
			ShowSpinHistory();
		}

	/// <summary>
	/// Closes betting: seat input fields and every play button, Info included, are disabled, the
	/// info dialog closes, the close-game button hides and the time label turns red. With
	/// notification true, UpdateMsg posts NO_MORE_PLAY and raises the blocker, since gameState is
	/// already STOP_BETTING; with false only the blocker rises.
	/// </summary>
	void DisableUI(bool notification = true){
		DisableInputFields();
		gameState = GameState.STOP_BETTING;
		if(notification){
			UpdateMsg();
		}else{
			EnableBlocker(true);
		}
		UIManager.Instance.header.EnableCloseGameBtn(false);
		infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
		UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
		EnablePlayButton(ButtonType.CLEAR, false);
		EnablePlayButton(ButtonType.DOUBLE, false);
		EnablePlayButton(ButtonType.INFO, false);
		EnablePlayButton(ButtonType.REPEAT, false);
		EnablePlayButton(ButtonType.BET, false);
		EnableInfoAnimation(false);
	}

	/// <summary>
	/// Shows a seat's reduced amount through BetButtonDC.OnUndo; the seat object must exist by
	/// name.
	/// </summary>
	void OnUndo(string seatNo, int chip){
		
		int len = seatNo.Length;
		len = seatNo.Length;
		if(GameObject.Find(seatNo).GetComponent<BetButtonDC>()){
			BetButtonDC bet = GameObject.Find(seatNo).GetComponent<BetButtonDC>();
			bet.OnUndo(chip);
		}
	}

		/// <summary>
		/// Only redraws the header; the stored value is the balance property.
		/// </summary>
		public void UpdateBalance(float bal){
			UIManager.Instance.header.UpdateBalance(bal.ToString());
		}

		/// <summary>
		/// Inserts "DC" at the middle of the id in the same way as UpdateGameHistory.
		/// </summary>
		public void UpdateRoomID(string roomid){
			if(roomid.Length >= 2){
				int length = roomid.Length / 2;
				string prefix = roomid.Substring(0, length);
				string postfix = roomid.Substring(length, roomid.Length - length);
				roomid = prefix + "DC" + postfix;
			}else{
				roomid = roomid + "DC";
			}
			txtRoomID.text = roomid;
		}

		/// <summary>
		/// Shows mm:ss and colours the timer: above 15 s green with white text, 6 to 15 s yellow, 5
		/// s or less red. sec/60 is integer division, so 75 gives "01:15". The bar fills with
		/// elapsed over total time, so 45 s left of 60 gives 0.25.
		/// </summary>
		public void UpdateTimer(int sec){
			if(txtTimer != null){
				string min = Mathf.Floor (sec / 60).ToString("00");
				string secs = Mathf.Floor(sec % 60).ToString ("00");
				txtTimer.text = min + ":" + secs;
				if (sec <= 15 && sec >5) {
					timerBg.color = Color.yellow; 
					txtTimer.color = new Color(255,237,0,255);
				} else if (sec <= 5) {
					timerBg.color = Color.red; 
					txtTimer.color = Color.red;
				} else {
					timerBg.color = Color.green;
					txtTimer.color = Color.white;
				}

				float progress = (float) totalGameTime - (float)sec;
				UpdateTimerBar(progress/totalGameTime);
			
			}
		}

		/// <summary>
		/// States other than STOP_BETTING and COUNTDOWN post nothing and leave the blocker as it
		/// is.
		/// </summary>
		public void UpdateMsg(){
			
			switch(gameState){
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

		/// <summary>
		/// ButtonBlocker must be assigned, while ButtonBlocker2 is skipped when unset.
		/// </summary>
		public void EnableBlocker(bool enabled){
			Debug.Log("enable blocker");
			if(enabled){
				ButtonBlocker.gameObject.SetActive (true);
				if(ButtonBlocker2){
					ButtonBlocker2.gameObject.SetActive (true);
				}
			}else{
				ButtonBlocker.gameObject.SetActive (false);
				if(ButtonBlocker2){
					ButtonBlocker2.gameObject.SetActive (false);
				}
			}
		}

		/// <summary>
		/// Resets curChip to the first chip's value; which chip is drawn as selected is not changed
		/// here.
		/// </summary>
		public void Reset(){
			curChip = selectedChip [0].GetComponent<BetChip>().chips;
		}

		/// <summary>
		/// Empties history labels, board and chip value; balance and inPlay are not touched.
		/// </summary>
		public void ClearGame(){
			ClearHistory();
			Clear();
			Reset ();
		}

		/// <summary>
		/// Stops every coroutine on this object, including the countdown, the win waits and the
		/// reveal, and sets STOP_COUNTDOWN so a restarted StartCountdown exits at once. Calls
		/// scheduled with Invoke, such as HideMsg, still run.
		/// </summary>
		public void StopGame(){
			wheel.GetComponent<WheelDC>().CancelTweens();
			StopAllCoroutines();
			AudioManager.Instance.wheelSpinSound.Stop();
			gameState = GameState.STOP_COUNTDOWN;
		}

		/// <summary>
		/// Clears every seat button and sums the chips the ledger still holds for them; when
		/// nothing remains, Clear, Double and Bet are disabled. Random buttons return to idle and
		/// Info is re-enabled.
		/// </summary>
		public void ClrAction(bool timeOver = false){
			int toBeClearedChips = 0;
			Aptitude.GameController gCtrl = Aptitude.GameController.Instance;
			foreach(var button in betButtons){
				button.clear();
				if(seatBetDict.ContainsKey(button.seat)){
					toBeClearedChips += seatBetDict[button.seat];
				}
			}
			OnClearLeftRandom();
			if(toBeClearedChips <= 0){
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);
				EnablePlayButton(ButtonType.BET, false);
			}
			EnablePlayButton(ButtonType.INFO, true);
		}

	/// <summary>
	/// Applies a server push for one seat: the shared balance takes the integer "balance", the
	/// inPlay label shows "inplay", and the seat is overwritten with "bet".
	/// </summary>
	public void UIUpdate(ISFSObject dt){
		int betValue = dt.GetInt ("bet");
		int section = dt.GetInt("section");
		string seatNo = dt.GetText ("seatno");
		balance = dt.GetInt ("balance");
		UpdateBalance (balance);
		UpdateInPlayChips(dt.GetInt("inplay"));
		seatBetDict [seatNo] = betValue;
		int len = seatNo.Length;
		if(GameObject.Find(seatNo).GetComponent<BetButtonDC>()){
			BetButtonDC bet = GameObject.Find(seatNo).GetComponent<BetButtonDC>();
			bet.valueUpdates(betValue, false);
		}
	}
	}
}
