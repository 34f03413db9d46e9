/*
 * Runs one round-based betting table in Unity. It keeps the player's stakes in local dictionaries
 * (per seat, per group, and a snapshot of the last round) and moves chips between the balance held
 * on GameController and the in-play total. Player actions go through the Send* and Validate*
 * methods, which act only during COUNTDOWN, check the balance and a 10000 cap per seat, and then
 * redraw the seat chips. Handlers named Update*Response apply incoming results such as init,
 * reset, lucky number, ticket and clear. A coroutine counts gameTime down once a second and closes
 * betting at 5. When gameTime reaches 0, WaitForGameOver spins the two wheels, highlights the
 * two-digit result and applies any reset that was held back during the spin. InitGame must run
 * first, because it creates the dictionaries, wires the buttons and builds the chip overlays.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Core;
using System.Linq;
using PrinterComponents;
using Aptitude;
using GameUtil;

namespace JJ1
{
	/// <summary>
	/// Seat and group buttons are matched by GameObject name, so every seat key stored in the
	/// dictionaries must equal the name of an active scene object. UpdateChipsOnSeat, OnUndo and
	/// the multi-bet code look seats up with GameObject.Find.
	/// </summary>
	public class GameJoker : MonoBehaviour, GameUtil.GameCentre
	{
		/// <summary>
		/// Gates every player action: the Send* bet methods and SendClearRequest do nothing unless
		/// this is COUNTDOWN, and StartCountdown keeps looping only while it is COUNTDOWN or
		/// STOP_BETTING.
		/// </summary>
		private GameUtil.GameState gameState;
		private GameUtil.GameDeviceType deviceType;
		/// <summary>
		/// Set to SPINNING when a lucky response arrives and back to SESSION when a round opens.
		/// UpdateResetResponse reads it to decide whether to apply a reset at once or hold it in
		/// resetData.
		/// </summary>
		private GameUtil.GameSpinState gameSpinState;

		/// <summary>
		/// Shared by every instance of the class. DisableInputFields, ClrAction and DisablePlay
		/// walk these lists, so buttons that are not registered here are never cleared or blocked
		/// by this class.
		/// </summary>
		public static List<ButtonJJ> betButtons = new List<ButtonJJ>();
		public static List<GroupButtonJJ> grpBetButtons = new List<GroupButtonJJ>();

		[Space]
		public GameObject drawTimePanel;

		/// <summary>
		/// Round length reported by the init response. It is stored only; the countdown works from
		/// gameTime.
		/// </summary>
		public int totalGameTime;

		/// <summary>
		/// Seconds left in the current round. UpdateGameTimer lowers it under lock_, and it is
		/// replaced outright by current-time, init and reset responses. The values 15, 5, 3 and 0
		/// trigger steps in StartCountdown.
		/// </summary>
		private int gameTime;

		/// <summary>
		/// Separate from the public FirstGame below. It is true from InitGame until the first lucky
		/// response, and while it is true UpdateResetResponse also opens betting through
		/// EnableBettingState.
		/// </summary>
		private bool firstGame = false;

		public string gameName;

		public string gameID;

		public GameObject betSlotInfoLayer;
		public Button clearBtn;
		public Button rebetBtn;
		public Button infoBtn;
		public Button doubleUpBtn;
		public Button muteBtn;
		public Button betButton;
		public Sprite muteOn;
		public Sprite muteOff;
		public Sprite BtnEnabled;
		public GameObject wheel;
		public GameObject highlight;

		private Animator infoAnimator;
		public Text txtInPlay;
		public Text winTxt;
		public Text winNameTxt;
		public Text txtTimer;
		public Text txtMsg;
		public Text WintxtMsg;
		public Text txtRoomID;
		public Image ButtonBlocker;
		public Image ButtonBlocker2;
		public Transform Result;
		public Transform[] gamePlayHis;
		public Sprite[] CardSuiteI;
		public Sprite[] CardValueI;
		public Sprite normalSprite;
		public Sprite betSprite;
		public Sprite winSprite;
		public Sprite normalPlayWinBG;
		public Sprite wonPlayWinBG;
		public Image playWinWI;
		public Text Balance;
		public InstructionPanel instructionPanel;

		public Transform chipHighlight;
		public GameObject[] selectedChip;
		public Button[] randomButtons;
		public Sprite randSpritesDisabled;
		/// <summary>
		/// Set in Start and cleared on each reset; nothing in this class branches on it.
		/// </summary>
		public bool FirstGame;

		public GameObject chipVPrefab;

		public Transform rowButtonPanel;
		public Transform columnButtonPanel;
		public Transform betButtonContainer;
		public GameObject winDialogPrefab;

		public GameObject windialog2X;
		public GameObject minBetPopUp;

		[HideInInspector]
		public GameObject spinWheelCtrl0;

		[HideInInspector]
		public SpinWheelnew spinScriptCS0;

		[HideInInspector]
		public GameObject spinWheelCtrl1;

		[HideInInspector]
		public SpinWheelnew spinScriptCS1;

		[Header("Info Panel")]
		public InfoPanelNormal infoPanel;

		public Sprite rules;

		public GameObject betChipPrefab;

		public Text currentDateT;
		public Text drawTime;

		public bool muteB;

		public BonusSprites powerValSprite;

		public GameObject balanceAnim;
		private GameUtil.ResetData resetData;
		private bool betSaved = false;
		public Text gameVersion;

		/// <summary>
		/// Seat name to total chips staked on that seat this round. Keys are also GameObject names,
		/// and entries may hold 0 after a rebet or undo.
		/// </summary>
		public Dictionary<string, int> seatBetDict { get; set; }

		/// <summary>
		/// Group button name to chips staked on the group as one bet; SendAllBetRequest expands
		/// each entry into its connected seats.
		/// </summary>
		public Dictionary<string, int> groupBetDict { get; set; }

		/// <summary>
		/// Snapshot of seatBetDict taken when a round resets (and for printer bets, when bets are
		/// sent); SendRebetRequest restores it.
		/// </summary>
		public Dictionary<string, int> previousBet { get; set; }

		public Dictionary<string, int> previousGroupBet { get; set; }

		/// <summary>
		/// Guards the read-modify-write of gameTime in UpdateGameTimer.
		/// </summary>
		private readonly object lock_ = new object();

		[HideInInspector]
		public int curChip { get; set; }

		/// <summary>
		/// Seat counts for the random-bet buttons, matched by index in initRandomBetUI, so
		/// randomButtons must not hold more than four buttons.
		/// </summary>
		private int[] randomBetValues = { 4, 6, 8, 10 };

		public int inPlay { get; set; }

		public int gameTimeR
		{
			get { return gameTime; }
			set { gameTime = value; }
		}

		/// <summary>
		/// Forwards to GameController.Instance.playerBalance, so every deduction or refund here
		/// changes that shared value directly.
		/// </summary>
		public float balance
		{
			get { return GameController.Instance.playerBalance; }
			set { GameController.Instance.playerBalance = value; }
		}
		public bool powerSpinMode { get; set; }

		public int powerSpinValue { get; set; }

		public string gameNameR
		{
			get { return gameName; }
		}

		/// <summary>
		/// Keyed by the position in the received list; the key is also the index into gamePlayHis,
		/// so a list longer than gamePlayHis cannot be shown in full.
		/// </summary>
		private Dictionary<int, GameUtil.SpinHistory> spinHistoryDict = new Dictionary<int, GameUtil.SpinHistory>();

		/// <summary>
		/// Holds the running countdown enumerator so it can be stopped before a new one starts; two
		/// live countdowns would each subtract a second per tick.
		/// </summary>
		IEnumerator countdownTimerCo;
		private int tripleBetTabIndex;

		/// <summary>
		/// Returns null when no Result transform is assigned.
		/// </summary>
		public Transform GetResult()
		{
			Transform result = null;
			if (this.Result)
			{
				result = this.Result.transform;
			}
			return result;
		}

		public Sprite[] chipSprite { get; set; }

		public GameObject winDialog { get; set; }
		public float singleBetWinChips { get; set; }
		public float doubleBetWinChips { get; set; }
		public float totalBetWinChips { get; set; }

		/// <summary>
		/// The version label gets its text but stays hidden.
		/// </summary>
		void Start()
		{
			gameVersion.gameObject.SetActive(false);
			FirstGame = true;
            UpdateGameVersion();
		}

        void UpdateGameVersion()
        {
            gameVersion.text = "V "+ Application.version;
        }

		/// <summary>
		/// Runs each frame. In keyboard mode, focus on anything other than an InputField closes the
		/// seat input fields, and key shortcuts apply only during COUNTDOWN. The clock label is
		/// rewritten every frame.
		/// </summary>
		void Update()
		{
			if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
			{
				if (EventSystem.current.currentSelectedGameObject != null)
				{
					if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
					{
						DisableInputFields();
					}
					if (gameState == GameUtil.GameState.COUNTDOWN)
					{
						UpdateKeyMapping();
					}
				}
				else
				{
					DisableInputFields();
				}
			}
			// Uses a 12-hour clock with an AM/PM marker.
			currentDateT.text = System.DateTime.Now.ToString("dd-MM-yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");
		}

		/// <summary>
		/// Handles at most one key per frame because of the else-if chain. Arrow keys follow
		/// Unity's Selectable navigation from the focused object and act only when the neighbour
		/// carries a ButtonJJ. Update calls this only when something is selected, so
		/// currentSelectedGameObject is non-null here.
		/// </summary>
		private void UpdateKeyMapping()
		{
			if (Input.GetKeyUp(KeyCode.LeftArrow))
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
				if (nextSelectable != null)
				{
					if (nextSelectable.GetComponent<ButtonJJ>())
					{
						nextSelectable.GetComponent<ButtonJJ>().numberSelection();
					}
				}
			}
			else if (Input.GetKeyUp(KeyCode.RightArrow))
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
				if (nextSelectable != null)
				{
					if (nextSelectable.GetComponent<ButtonJJ>())
					{
						nextSelectable.GetComponent<ButtonJJ>().numberSelection();
					}
				}
			}
			else if (Input.GetKeyUp(KeyCode.UpArrow))
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
				if (nextSelectable != null)
				{
					if (nextSelectable.GetComponent<ButtonJJ>())
					{
						nextSelectable.GetComponent<ButtonJJ>().numberSelection();
					}
				}
			}
			else if (Input.GetKeyUp(KeyCode.DownArrow))
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
				if (nextSelectable != null)
				{
					if (nextSelectable.GetComponent<ButtonJJ>())
					{
						nextSelectable.GetComponent<ButtonJJ>().numberSelection();
					}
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
			else if (Input.GetKeyUp(KeyCode.Return) && deviceType == GameUtil.GameDeviceType.PRINT)
			{
				BetBtnPressed();
			}
			else if (Input.GetKeyUp(KeyCode.Escape))
			{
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
			UIManager.Instance.header.CloseTripleChance();
		}

		public void DisableInputFields()
		{
			foreach (ButtonJJ button in betButtons)
			{
				button.DisableInputField();
			}
		}

		/// <summary>
		/// Prepares the table for one game id and device type. It builds the empty bet
		/// dictionaries, wires the button listeners, disables the action buttons, selects the first
		/// chip, locates both wheels and creates a hidden chip overlay on every row, column and
		/// seat button. Nothing else in the class is usable until this has run.
		/// </summary>
		public void InitGame(string gID, GameUtil.GameDeviceType gdt)
		{
			firstGame = true;
			gameID = gID;
			deviceType = gdt;
			gameSpinState = GameUtil.GameSpinState.SESSION;
			// Both device types show the draw-time panel; only PRINT shows the manual Bet button.
			switch (deviceType)
			{
				case GameUtil.GameDeviceType.PRINT:
					drawTimePanel.SetActive(true);
					betButton.gameObject.SetActive(true);
					break;
				case GameUtil.GameDeviceType.NORMAL:
					drawTimePanel.SetActive(true);
					betButton.gameObject.SetActive(false);
					break;
			}
			balanceAnim.SetActive(false);
			// The dictionaries are created here, so any bet or response handler called before
			// InitGame would hit null.
			seatBetDict = new Dictionary<string, int>();
			groupBetDict = new Dictionary<string, int>();
			previousBet = new Dictionary<string, int>();
			previousGroupBet = new Dictionary<string, int>();
			minBetPopUp.SetActive(false);
			infoPanel.gameObject.SetActive(false);


			clearBtn.onClick.AddListener(() =>
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
				ClearBtnPressed();
			});
			rebetBtn.onClick.AddListener(() =>
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
				RepeatBtnPressed();
			});
			doubleUpBtn.onClick.AddListener(() =>
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
				DoubleBtnPressed();
			});
			infoBtn.onClick.AddListener(() =>
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
				InfoBtnPressed();
			});
			muteBtn.onClick.AddListener(() => { this.Mute(); });
			betButton.onClick.AddListener(() =>
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
				BetBtnPressed();
			});
			playWinWI.sprite = normalPlayWinBG;
			// All action buttons start non-interactive until bets or a snapshot make them useful.
			EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
			EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
			EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
			EnablePlayButton(GameUtil.ButtonType.BET, false);
			highlight.SetActive(false);

			infoAnimator = infoBtn.GetComponent<Animator>();
			// The first chip is the default selection: it is flagged, made visible, spun
			// continuously and placed under the highlight, and its value becomes curChip.
			selectedChip[0].GetComponent<BetChip>().selected = true;


			foreach (GameObject chipImg in selectedChip)
			{
				chipImg.GetComponent<Image>().enabled = false;
			}
			selectedChip[0].GetComponent<Image>().enabled = true;
			// Rotates the chip image 360 degrees every 8 seconds in a loop.
			LeanTween.rotateAroundLocal(selectedChip[0].transform.GetChild(0).gameObject, Vector3.back, 360, 8f).setLoopType(LeanTweenType.animationCurve);
			chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
			curChip = selectedChip[0].GetComponent<BetChip>().chips;
			// Section 4 is passed as the random-bet section, so every random button draws from
			// GameController's section4Slots.
			initRandomBetUI(randomButtons, randomBetValues, 4);
			// Caches the face sprite of each chip, in the same order as selectedChip.
			chipSprite = new Sprite[selectedChip.Length];
            for (int csi = 0; csi < selectedChip.Length; csi++)
            {
                chipSprite[csi] = selectedChip[csi].transform.GetChild(0).GetComponent<Image>().sprite;
            }
			// The wheels are found by child name, so renaming "outerWheel" or "midWheel" in the
			// scene breaks this lookup.
			spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
			spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
			spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
			spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

			// Set row slot buttons
			for (int i = 0; i < rowButtonPanel.childCount; i++)
			{
				GameObject rowchip = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
				rowchip.transform.localPosition = new Vector3(0, 0);
				rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = rowchip;
				rowchip.GetComponent<Image>().enabled = false;
				rowchip.transform.GetChild(0).GetComponent<Text>().text = "Play";
				rowchip.transform.GetChild(0).GetComponent<Text>().color = Color.white;
			}

			// Set column slot buttons
			for (int i = 0; i < columnButtonPanel.childCount; i++)
			{
				GameObject colunmchip = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
				columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = colunmchip;
				colunmchip.transform.localPosition = new Vector3(17.5f, -7.5f);
				colunmchip.GetComponent<Image>().enabled = false;
				colunmchip.transform.GetChild(0).GetComponent<Text>().text = "Play";
				colunmchip.transform.GetChild(0).GetComponent<Text>().color = Color.white;

			}

			// Set bet slot buttons
			for (int i = 0; i < betButtonContainer.childCount; i++)
			{
				GameObject betchip = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
				betchip.transform.localPosition = new Vector3(-10, -10);
				betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = betchip;
				betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().DisableInputField();

				betchip.GetComponent<Image>().enabled = false;
				betchip.transform.GetChild(0).GetComponent<Text>().text = "Play";
			}
			// A single win dialog is created and reused every round; ShowWinDialog and
			// CloseWinDialog only toggle it.
			winDialog = Instantiate(winDialogPrefab);
			winDialog.GetComponent<WinDialogJJ>().EnableDialog(false);
			winDialog.transform.SetParent(betSlotInfoLayer.transform);
			winDialog.transform.localScale = new Vector3(1, 1, 1);
			windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

			DisableInputFields();

			UIManager.Instance.EnablePanelContainer();
		}

		/// <summary>
		/// Applies a reset that UpdateResetResponse held back while a spin was running. It restarts
		/// the countdown, snapshots this round's stakes for Repeat, enables Repeat if there were
		/// any, loads the timer and ids from resetData, and asks for the current time. It reads
		/// resetData, so it is only called after a reset was stored.
		/// </summary>
		private void PopulateResetData()
		{
			if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
			countdownTimerCo = StartCountdown();

			UIManager.Instance.header.EnableCloseGameBtn(true);

			highlight.GetComponent<HighLightJJ>().Reset();
			if (FirstGame)
			{
				FirstGame = false;
			}

			// The snapshot is rebuilt from scratch each round, so a round with no stakes leaves
			// Repeat with nothing to restore.
			previousBet.Clear();
			previousGroupBet.Clear();

			if (seatBetDict.Count > 0)
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, true);

				foreach (KeyValuePair<string, int> pair in seatBetDict)
					previousBet.Add(pair.Key, pair.Value);
			}
			if (groupBetDict.Count > 0)
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, true);

				foreach (KeyValuePair<string, int> pair in groupBetDict)
					previousGroupBet.Add(pair.Key, pair.Value);
			}

			// COUNTDOWN must be set before the coroutine starts, otherwise StartCountdown's loop
			// condition fails on its first check.
			gameState = GameUtil.GameState.COUNTDOWN;

			UpdateNextSpinTxt(resetData.nextSpin);
			UpdateRoomID(resetData.gameID);

			gameTime = resetData.gameTime;
			UpdateTimer(gameTime);

			GameController.Instance.lagProcessed = false;
			CloseWinDialog();

			// Stops and restarts the enumerator assigned above so exactly one countdown runs.
			StopCoroutine(countdownTimerCo);
			StartCoroutine(countdownTimerCo);

			// Asks for the current time so gameTime can be corrected from the response.
			SendCurrentTimeRequest();

			// Marks the stored reset as used so WaitForGameOver does not apply it again.
			resetData.hasData = false;
		}

		/// <summary>
		/// Takes an adjustment off the balance. If the balance covers it, it is subtracted. If only
		/// balance plus inPlay covers it, the table is cleared first, which during COUNTDOWN
		/// returns inPlay to the balance, and then the amount is subtracted. Example: balance 50,
		/// inPlay 100, data 120: the clear makes the balance 150, and the deduction leaves 30. When
		/// even balance plus inPlay is short, the balance stays as it is.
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
		/// Adds a credited amount to the balance and reports it.
		/// </summary>
		public void UpdateTransferPointResponse(float data)
		{
			balance += data;
			UpdateBalance(balance);
			Debug.Log(data);
			UpdateStatusMsg("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// Brings the table in line with the state delivered on entry: time left, round history,
		/// wheel positions, balance, in-play chips, power-spin data and next draw time. It then
		/// starts the countdown. With 5 seconds or fewer left, betting is treated as already
		/// closed.
		/// </summary>
		public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules,
			int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory,
			bool gameStarted, GameUtil.PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData)
		{
			this.gameTime = gameTime;
			gameState = GameUtil.GameState.COUNTDOWN;
			totalGameTime = totalGameT;
			if (gameTime <= 5)
			{
				gameState = GameUtil.GameState.STOP_BETTING;
				DisableUI();
			}
			else
			{
				gameState = GameUtil.GameState.COUNTDOWN;
			}
			string luckyNumber = string.Empty;
			int bonusN;

			int i = 0;
			spinHistoryDict.Clear();
			i = 0;
			// Rebuilds the history from the list. Only entry 0 moves the wheels: its first digit
			// sets the outer wheel and its second digit sets the middle wheel, without animation.
			// Each luckyNo needs at least two digit characters.
			foreach (GameUtil.SpinHistory sh in spinHistory)
			{
				luckyNumber = sh.luckyNo;
				bonusN = sh.bonusSpin;
				spinHistoryDict.Add(i, sh);
				if (i == 0)
				{
					Debug.Log(luckyNumber + " lucky");
					int c1 = Convert.ToInt32(luckyNumber.Substring(0, 1));
					int c2 = Convert.ToInt32(luckyNumber.Substring(1, 1));
					int c3 = Convert.ToInt32(luckyNumber.Substring(0, 1));
					spinScriptCS0.temp = c1;
					spinScriptCS1.temp = c2;
					spinScriptCS0.startRotationImmediate(luckyNumber.Substring(0, 1), 1);
					spinScriptCS1.startRotationImmediate(luckyNumber.Substring(1, 1), 2);
				}

				i++;
			}
			ShowSpinHistory();

			// Final decision on betting. A closed round keeps the blockers up. An open round goes
			// through EnableBettingState, which zeroes inPlay, empties seatBetDict and shows the
			// place-bets message.
			if (gameTime <= 5)
			{
				gameState = GameUtil.GameState.STOP_BETTING;
				DisableUI();
				// Betting has closed, so the blockers stay up; an open round below drops them.
				EnableBlocker(true);
			}
			else
			{
				gameState = GameUtil.GameState.COUNTDOWN;
				EnableBlocker(false);
				EnableBettingState();
			}

			UpdateBalance(balance);
			UpdateRoomID(spinID);
			UpdateTimer(gameTime);
			UpdateInPlayChips(inplay);

			// With power mode off, powerSpinValue is forced to 1. ShowWinDialog treats only values
			// above 1 as a power win.
			if (powerSpinMode == true)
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

			// A balance of zero or less disables the password button in UIManager.
			if (balance <= 0)
			{
				UIManager.Instance.EnablePasswordButton(false);
			}
			UpdateNextSpinTxt(nextSpin);
			countdownTimerCo = StartCountdown();
			StartCoroutine(countdownTimerCo);
			gameSpinState = GameUtil.GameSpinState.SESSION;
		}

		/// <summary>
		/// Replaces the local countdown with the time reported in the response; StartCountdown's
		/// next tick continues from this value.
		/// </summary>
		public void UpdateCurrentTimeResponse(int sec)
		{
			gameTime = sec;
			UpdateTimer(sec);
		}

		/// <summary>
		/// Takes in a round result. It records the power-spin values, replaces the spin history,
		/// logs a game-history entry with the current inPlay, and starts WaitForGameOver, which
		/// spins only once gameTime reaches 0. Setting SPINNING makes a reset arriving meanwhile
		/// apply at once in UpdateResetResponse.
		/// </summary>
		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float BetAmount, float winAmount, GameUtil.TotalWinAmount totalWinAmount,
			List<GameUtil.SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
		{
			firstGame = false;
			powerSpinMode = powerSpinM;
			powerSpinValue = powerSpinV;

			UpdateSpinHistory(spinHistory);
			UpdateGameHistory(gID, winAmount, inPlay, luckyNumber);
			StartCoroutine(WaitForGameOver(luckyNumber, winAmount, totalWinAmount.singleWin, totalWinAmount.doubleWin, totalWinAmount.tripleWin, hasWin));
			gameSpinState = GameUtil.GameSpinState.SPINNING;
		}

		public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
		{
		}

		public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
		{

		}

		/// <summary>
		/// Each object in the array holds one key, the seat, mapped to its new chip count. Remove
		/// followed by Add overwrites any existing stake. The balance shown is the stored one, not
		/// bal.
		/// </summary>
		public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
		{

			if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
			{
				foreach (SFSObject seatsChipsDouble in seatsChipsDoubeArr)
				{
					var keysSeat = seatsChipsDouble.GetKeys();
					string key = keysSeat[0];
					int chip = seatsChipsDouble.GetInt(key);
					UpdateChipsOnSeat(key, chip);
					seatBetDict.Remove(key);
					seatBetDict.Add(key, chip);
				}
			}

			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);

		}

		/// <summary>
		/// Shows the given balance and in-play values, then empties both dictionaries and clears
		/// every button through Clear.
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

		public void UpdateBonusResponse(bool powerM, int powerV)
		{
			powerSpinMode = powerM;
			powerSpinValue = powerV;
		}

		/// <summary>
		/// Starts the next round at once when the timer is already at 0 or a spin is in progress.
		/// It restarts the countdown, snapshots stakes into previousBet and previousGroupBet, and
		/// loads the new time and ids. Otherwise rData is kept, and WaitForGameOver applies it
		/// through PopulateResetData after the spin.
		/// </summary>
		public void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
		{
			if (gameTimeR == 0 || gameSpinState == GameUtil.GameSpinState.SPINNING)
			{
				if (firstGame)
				{
					EnableBettingState();
				}
				// Discards any running countdown before building a fresh one, so ticks never
				// double up.
				if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
				countdownTimerCo = StartCountdown();
				Debug.Log(spinID + " new Spin id");

				UIManager.Instance.header.EnableCloseGameBtn(true);

				highlight.GetComponent<HighLightJJ>().Reset();
				if (FirstGame)
				{
					FirstGame = false;
				}

				previousBet.Clear();
				previousGroupBet.Clear();

				if (seatBetDict.Count > 0)
				{
					foreach (KeyValuePair<string, int> pair in seatBetDict)
						previousBet.Add(pair.Key, pair.Value);
				}
				if (groupBetDict.Count > 0)
				{
					foreach (KeyValuePair<string, int> pair in groupBetDict)
						previousGroupBet.Add(pair.Key, pair.Value);
				}

				gameState = GameUtil.GameState.COUNTDOWN;

				UpdateNextSpinTxt(rData.nextSpin);
				UpdateRoomID(rData.gameID);

				gameTime = rData.gameTime;
				UpdateTimer(gameTime);

				GameController.Instance.lagProcessed = false;
				CloseWinDialog();

				StopCoroutine(countdownTimerCo);
				StartCoroutine(countdownTimerCo);

				SendCurrentTimeRequest();
				// resetData is still null if no reset was ever deferred.
				if (resetData != null)
					resetData.hasData = false;
			}
			else
			{
				// Keeps a reference to the response object and flags it for PopulateResetData.
				resetData = rData;
				resetData.hasData = true;
			}
		}
		public void UpdateHistoryResponse(string cmd, SFSObject obj)
		{
		}

		/// <summary>
		/// A ticket id of "0" means the bet was not saved. Otherwise the id is shown and, with
		/// printing on, the ticket is printed as BETSAVED. The balance label is updated in both
		/// cases.
		/// </summary>
		public void UpdateBetSavedResponse(GameUtil.GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
		{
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

            string now = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");
            UpdateBalance(balance);
        }

		/// <summary>
		/// "0" means the claim was rejected. On success the balance is replaced by bal, and with
		/// claim printing on, every history entry whose ticketId text equals ticketID is printed.
		/// On printer devices an open printer panel is refreshed whether or not the claim
		/// succeeded.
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
					{
						foreach (GameUtil.GameHistory ghd in GameController.Instance.gameHistory)
						{
							if (ghd.ticketId.ToString() == ticketID)
							{
								UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CLAIM, 0);
							}
						}
					}
				}
			}
			if (deviceType == GameUtil.GameDeviceType.PRINT)
			{
				if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
				{
					UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
				}
			}
		}

		/// <summary>
		/// Reports the auto-claim setting in the status line.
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
		/// Shows the new balance after claiming all tickets of the day. With claim printing on, it
		/// asks GameController to load history for an ALL_CLAIM print.
		/// </summary>
		public void UpdateClaimTodayTicketResponse(float bal)
		{
			UpdateBalance(bal);
			if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
			{
				Aptitude.GameController.Instance.loadHistory(PrinterComponents.PrintType.ALL_CLAIM);
			}
			UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
			if (deviceType == GameUtil.GameDeviceType.PRINT)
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

		/// <summary>
		/// "0" means the cancel failed. On success the balance becomes bal, an open printer panel
		/// is refreshed, and with cancel printing on, each matching history entry is printed as
		/// CANCEL.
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
				if (deviceType == GameUtil.GameDeviceType.PRINT)
				{
					if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
					{
						UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
					}
				}
				if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
				{
					{
						foreach (GameUtil.GameHistory ghd in GameController.Instance.gameHistory)
						{
							if (ghd.ticketId.ToString() == tid)
							{
								UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CANCEL, 0);
							}
						}
					}
				}
			}
			Debug.Log(balance);
			Debug.Log(tid + " delete ticket");
		}

		/// <summary>
		/// Each object carries "seat" text and "bet" int. The seat's stake is overwritten and
		/// redrawn. The balance shown is the stored one, not bal.
		/// </summary>
		public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
		{
			if (seatsChipsArr != null && seatsChipsArr.Count > 0)
			{
				foreach (SFSObject seatsChips in seatsChipsArr)
				{
					string AppX = seatsChips.GetText("seat");
					int AppY = seatsChips.GetInt("bet");
					UpdateChipsOnSeat(AppX, AppY);
					seatBetDict.Remove(AppX);
					seatBetDict.Add(AppX, AppY);
				}
			}
			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);
		}

		/// <summary>
		/// Applies a single-seat clear. A remaining lastBet of 0 or less removes the seat. A
		/// positive one overwrites the stake and redraws the seat through OnUndo.
		/// </summary>
		public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
		{
			balance = bal;
			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);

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
		/// <summary>
		/// Overwrites each listed seat with its "bet" value and redraws it.
		/// </summary>
		public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
		{
			if (bets != null && bets.Count > 0)
			{
				foreach (SFSObject bt in bets)
				{
					int betC = bt.GetInt("bet");
					string seat = bt.GetText("seat");
					UpdateChipsOnSeat(seat, betC);
					seatBetDict.Remove(seat);
					seatBetDict.Add(seat, betC);
				}
			}

			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);
		}

		/// <summary>
		/// Sets each listed seat to its remaining "bet". The seat is removed first and re-added
		/// only when the value is positive, so emptied seats leave the dictionary. When no seats
		/// remain, Clear and Double are disabled.
		/// </summary>
		public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
		{
			if (undobets != null && undobets.Count > 0)
			{
				foreach (SFSObject undobt in undobets)
				{
					int bet = undobt.GetInt("bet");
					string se = undobt.GetText("seat");
					UpdateChipsOnSeat(se, bet);
					seatBetDict.Remove(se);
					if (bet > 0)
					{
						seatBetDict.Add(se, bet);
					}
				}
			}
			Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);
			if (seatBetDict.Count <= 0)
			{
				EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
			}
		}
		/// <summary>
		/// Same overwrite-and-redraw as the other array responses, for random bets.
		/// </summary>
		public void UpdateRandomBetResponse(ISFSArray randomBets, float bal, int betInplay)
		{
			if (randomBets != null && randomBets.Count > 0)
			{
				foreach (SFSObject randomBt in randomBets)
				{
					int randomBet = randomBt.GetInt("bet");
					string seat = randomBt.GetText("seat");
					UpdateChipsOnSeat(seat, randomBet);
					seatBetDict.Remove(seat);
					seatBetDict.Add(seat, randomBet);
				}
			}
			UpdateBalance(balance);
			UpdateInPlayChips(betInplay);
		}

		public void UpdatePaySlipResponse(string cmd, SFSObject obj)
		{
		}

		/// <summary>
		/// A positive betInplay marks the round's bets as saved, which StartCountdown reports at 3
		/// seconds. Zero or less clears the table locally.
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

		/// <summary>
		/// Closes betting without the status message (DisableUI(false) raises the blockers only).
		/// Normal devices send all stakes now; printer devices rely on the Bet button having sent
		/// them already.
		/// </summary>
		public void UpdateStopBettingResponse()
		{
			DisableUI(false);
			switch (deviceType)
			{
				case GameUtil.GameDeviceType.PRINT:
					break;
				case GameUtil.GameDeviceType.NORMAL:
					SendAllBetRequest();
					break;
			}
		}

		public void UpdateBetErrorResponse()
		{
		}

		/// <summary>
		/// Reports rejection, clears the table locally and shows the given balance.
		/// </summary>
		public void UpdateBetNotSavedResponse(float bal)
		{
			UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
			SendClearRequest();
			UpdateBalance(bal);
		}

		/// <summary>
		/// Ticks once a second while the round is open or closing. After each wait, one second is
		/// taken off gameTime, then the trigger points are checked. At 15 a last-chance alert
		/// plays. At 5, printer devices refund unsent stakes and betting closes. At 3, normal
		/// devices report whether bets were saved. At 0 the state becomes STOP_COUNTDOWN, which
		/// ends the loop. Triggers test exact values, so a time sync that jumps past one skips that
		/// step, although any value at or below 5 still sets STOP_BETTING.
		/// </summary>
		public IEnumerator StartCountdown()
		{
			while (gameTime > 0 && (gameState == GameUtil.GameState.STOP_BETTING || gameState == GameUtil.GameState.COUNTDOWN))
			{
				yield return new WaitForSeconds(1);
				UpdateGameTimer(1, false);
				if (gameTime == 15)
				{
					AudioManager.Instance.PlayEffects(AudioManager.Effects.FINAL_CHANCE);
					UpdateStatusMsg(Constants.LAST_CHANCE);
				}
				if (gameTime == 5)
				{
					switch (deviceType)
					{
						case GameUtil.GameDeviceType.PRINT:
							{
								// On printer devices, stakes still on the table at close were
								// never submitted, so they go back to the balance and the seats
								// are cleared in timeOver mode.
								balance += inPlay;
								seatBetDict.Clear();
								inPlay = 0;
								UpdateInPlayChips(inPlay);
								UpdateBalance(balance);
								Clear(true);
								break;
							}
					}
				}
				if (gameTime <= 5)
				{
					gameState = GameUtil.GameState.STOP_BETTING;
					if (gameTime == 5)
					{
						DisableUI();
						wheel.GetComponent<WheelJJ>().CancelTweens();
						AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET);
						UpdateStatusMsg(Constants.NO_MORE_PLAY);
					}
				}
				if (gameTime == 3)
				{
					if (deviceType == GameUtil.GameDeviceType.NORMAL)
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
				}
				if (gameTime <= 0)
				{
					gameState = GameUtil.GameState.STOP_COUNTDOWN;
				}
			}
		}
		/// <summary>
		/// Subtracts seconds but never goes below 0. When hide is true the label is left as it is.
		/// </summary>
		public void UpdateGameTimer(int seconds, bool hide)
		{
			lock (lock_)
			{
				gameTime = gameTime - seconds;
				if (gameTime < 0) gameTime = 0;

				if (!hide)
				{
					UpdateTimer(gameTime);
				}
			}
		}

		/// <summary>
		/// Redraws one seat or group button with its new total, and hides any win label and win
		/// background, since a stake change means a new round. seatNo must name an active
		/// GameObject that carries one of the two button scripts.
		/// </summary>
		private void UpdateChipsOnSeat(string seatNo, int chip)
		{
			int length = seatNo.Length;
			winTxt.text = string.Empty;
			EnableWinLabel(false);
			SwitchSpritePlayWin(false);

			if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
			{
				ButtonJJ script = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
				script.valueUpdates(chip);
			}
			else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
			{
				GroupButtonJJ gscript = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
				gscript.valueUpdates(chip);
			}
		}

		/// <summary>
		/// Turns a two-digit result into wheel stops and starts the spin. The first digit, modulo
		/// 3, gives the outer wheel segment, and the second digit, modulo 4, gives the middle wheel
		/// segment. Example: "75" gives outer 7 % 3 = 1 and middle 5 % 4 = 1. The raw digits go
		/// into temp, the centre wheel plays the bonus or idle animation, and Highlight takes over
		/// from there.
		/// </summary>
		public void StartWheelRotation(string luckyNo, float totalWon, float single, float doubleW, float triple)
		{
			CancelTweens();
			Debug.Log(luckyNo + " : lucky number");
			string c = luckyNo.Substring(0, 1);

			Debug.Log("c1:" + c);
			int first = int.Parse(c.ToString());
			c = luckyNo.Substring(1, 1);

			int second = int.Parse(c.ToString());

			c = luckyNo.Substring(1, 1);

			int third = int.Parse(c.ToString());

			AudioManager.Instance.wheelSpinSound.Play();
			UpdateResult(string.Empty);
			// Digits 0-9 fold onto three outer segments: 0,3,6,9 give 0; 1,4,7 give 1; 2,5,8 give
			// 2.
			switch (first)
			{
				case 0:
				case 3:
				case 6:
				case 9:
					first = 0;
					break;
				case 1:
				case 4:
				case 7:
					first = 1;
					break;
				case 2:
				case 5:
				case 8:
					first = 2;
					break;
			}
			// Digits 0-9 fold onto four middle segments: 0,4,8 give 0; 1,5,9 give 1; 2,6 give 2;
			// 3,7 give 3.
			switch (second)
			{
				case 0:
				case 4:
				case 8:
					second = 0;
					break;
				case 1:
				case 5:
				case 9:
					second = 1;
					break;
				case 2:
				case 6:
					second = 2;
					break;
				case 3:
				case 7:
					second = 3;
					break;
			}

			// temp receives the unreduced digit, while startRotation receives the folded segment
			// index.
			spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
			spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));
			spinScriptCS0.startRotation(first.ToString(), 1);
			spinScriptCS1.startRotation(second.ToString(), 2);
			if (GameController.Instance.playerBonus)
			{
				wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
			}
			else
			{
				wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
			}
			// mid and inner are empty, so Highlight later works on luckyNo alone.
			StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
		}

		/// <summary>
		/// Writes every stored history entry into the gamePlayHis slot whose index equals its key.
		/// </summary>
		public void ShowSpinHistory()
		{
			string luckyNumber = "";
			foreach (KeyValuePair<int, GameUtil.SpinHistory> sh in spinHistoryDict)
			{
				luckyNumber = sh.Value.luckyNo;
				int bonus = sh.Value.bonusSpin;
				string dTime = sh.Value.drawTime;
				UpdateGamePlayHistory(sh.Key, luckyNumber, bonus, dTime);
			}
		}

		/// <summary>
		/// Requests the current time; the response comes back through UpdateCurrentTimeResponse.
		/// </summary>
		public void SendCurrentTimeRequest()
		{
			SFSObject sfso = new SFSObject();
			sfso.PutUtfString("cmd", "current_time");
			SFSConnect.Instance.SendExtensionRequest("current_time", sfso);
		}

		/// <summary>
		/// Packs every stake into one "bets" array. Each seat becomes {group_id "GRP1", seats
		/// [seat], bet}. Each group becomes {group_id "GRP" plus the count of its connected seats,
		/// seats listing those seats, bet}. The request is sent as "PRINTER_BET" on printer devices
		/// and as "bet" on normal ones, with game_id parsed from GameController's spinID, which
		/// must be numeric. Example: {"37": 20} becomes {group_id:"GRP1", seats:[{seat:"37"}],
		/// bet:20}.
		/// </summary>
		public void SendAllBetRequest()
		{
			ISFSArray allBetsBulk = new SFSArray();

			foreach (KeyValuePair<string, int> pair in seatBetDict)
			{
				ISFSObject seatsB = new SFSObject();
				ISFSObject bet = new SFSObject();
				ISFSArray seats = new SFSArray();

				bet.PutText("group_id", "GRP1");
				seatsB.PutText("seat", pair.Key);
				seats.AddSFSObject(seatsB);

				bet.PutSFSArray("seats", seats);
				bet.PutInt("bet", pair.Value);
				allBetsBulk.AddSFSObject(bet);
			}

			SFSObject allBetRequest = new SFSObject();
			allBetRequest.PutSFSArray("bets", allBetsBulk);
			allBetRequest.PutUtfString("cmd", "bet");
			allBetRequest.PutLong("game_id", long.Parse(GameController.Instance.spinID));

			// The group snapshot is taken on every device type; the seat snapshot below is taken
			// only for printer devices, because normal devices snapshot on reset.
			if (groupBetDict.Count > 0)
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
				EnablePlayButton(GameUtil.ButtonType.BET, false);

				previousGroupBet.Clear();

				foreach (KeyValuePair<string, int> pair in groupBetDict)
					previousGroupBet.Add(pair.Key, pair.Value);
			}



			if (groupBetDict.Count > 0)
			{
				foreach (KeyValuePair<string, int> bet in groupBetDict)
				{
					// Group keys must name active GroupButtonJJ objects; their ConnectButtons
					// supply the seat list sent for the group.
					GroupButtonJJ grp = GameObject.Find(bet.Key).GetComponent<GroupButtonJJ>();
					ISFSObject seatGroups = new SFSObject();
					ISFSArray seats = new SFSArray();
					seatGroups.PutText("group_id", "GRP" + grp.ConnectButtons.Length);
					foreach(string gr in grp.ConnectButtons){
					ISFSObject seatsB = new SFSObject();
					seatsB.PutText("seat", gr);
					seats.AddSFSObject(seatsB);
					}
					seatGroups.PutSFSArray("seats", seats);
					seatGroups.PutInt("bet", bet.Value);
					allBetsBulk.AddSFSObject(seatGroups);
				}
			}
			switch (deviceType)
			{
				case GameUtil.GameDeviceType.PRINT:
					if (seatBetDict.Count > 0)
					{
						EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
						EnablePlayButton(GameUtil.ButtonType.BET, false);

						previousBet.Clear();

						foreach (KeyValuePair<string, int> pair in seatBetDict)
							previousBet.Add(pair.Key, pair.Value);
					}
					SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetRequest);
					break;
				case GameUtil.GameDeviceType.NORMAL:
					SFSConnect.Instance.SendExtensionRequest("bet", allBetRequest);
					break;
			}

		}

        /// <summary>
        /// Places curChip on every seat connected to a row or column group button, as local state
        /// only. ValidateMultiBet runs first and throws before any state changes. Counters and
        /// parent links on the group and each seat are then updated, and each seat's stake grows by
        /// curChip. Example: curChip 10 on a row with three seats costs 30, taken from the balance
        /// and added to inPlay.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					// for row and column slots
					int betAmount = 0;
					ISFSArray betArray = new SFSArray();

					int chipValues = curChip;

					ValidateMultiBet(section, row, tab, name);

					GroupButtonJJ grpBet = GameObject.Find(name).GetComponent<GroupButtonJJ>();
					grpBet.GroupbetCount++;
					grpBet.chipValueHistory.Add(curChip);

					// The row or column flag decides which digit of the seat name indexes
					// childBetValue on the latest parent group: the first digit for rows, the
					// second for columns. Seat names must start with digit characters.
					foreach (string value in grpBet.ConnectButtons)
					{
						ButtonJJ connectBet = GameObject.Find(value).GetComponent<ButtonJJ>();
						connectBet.groupBetCount++;
						connectBet.parentName.Add(name);
						connectBet.lastbetGroup = row;

						if (connectBet.lastbetGroup)
						{

							GameObject.Find(connectBet.parentName[connectBet.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(connectBet.name.Substring(0, 1))]++;
						}
						else
						{

							GameObject.Find(connectBet.parentName[connectBet.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(connectBet.name.Substring(1, 1))]++;

						}

						// chipValues is reset for each seat so stakes do not carry over between
						// seats.
						chipValues = curChip;
						if (seatBetDict.ContainsKey(value))
						{
							chipValues += seatBetDict[value];
						}
						UpdateChipsOnSeat(value, chipValues);
						seatBetDict[value] = chipValues;

						betAmount += curChip;
					}
					balance -= betAmount;
					inPlay += betAmount;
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
		}

        /// <summary>
        /// Adds one curChip to a seat. Validation happens before any balance change, so a rejected
        /// bet leaves everything untouched and reports through onError.
        /// </summary>
        public void SendBetRequest(string seat, Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					int bet = curChip;
					ValidateSingleBet(bet, seat, false);

					inPlay += bet;
					balance -= bet;

					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);

					int chipValues = 0;
					if (seatBetDict.ContainsKey(seat))
					{
						chipValues = seatBetDict[seat];
					}
					chipValues += bet;
					seatBetDict[seat] = chipValues;
					UpdateChipsOnSeat(seat, chipValues);
				}
				catch (Exception e)
				{
					Debug.Log(e.ToString());
					onError(e);
				}
			}
		}

		/// <summary>
		/// Sets a seat to an absolute amount instead of adding to it. Only the difference is
		/// checked against the balance, while the cap check sees the full new total. The old stake
		/// is refunded and the new one charged. Example: a seat holds 30 and currentBet is 50: 20
		/// is validated, 30 is refunded and 50 is charged, a net cost of 20.
		/// </summary>
		public void SendBetRequest(string seat, int currentBet, Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat, false);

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

		/// <summary>
		/// Returns staked chips to the balance and empties the table, during COUNTDOWN only. The
		/// exception is betClr on printer devices: those bets were just submitted by BetBtnPressed,
		/// so inPlay is zeroed without a refund.
		/// </summary>
		public void SendClearRequest(bool betClr = false)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				SFSObject sfso = new SFSObject();
				sfso.PutUtfString("cmd", "clear");


				switch (deviceType)
				{
					case GameUtil.GameDeviceType.PRINT:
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
							ClearGroupButtonValue();
						}
						break;
					case GameUtil.GameDeviceType.NORMAL:
						balance += inPlay;
						inPlay = 0;
						UpdateInPlayChips(inPlay);
						UpdateBalance(balance);
						break;
				}
				Clear();
			}

		}

		/// <summary>
		/// Takes lastBet off one seat or group and refunds it at once, without a state check. With
		/// a positive lastBet the key must already exist in the chosen dictionary. Example: a seat
		/// holds 50 and lastBet is 10: the balance gains 10, the seat keeps 40, and OnUndo redraws
		/// it with 40.
		/// </summary>
		public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
		{
			SFSObject sfso = new SFSObject();
			sfso.PutText("seatno", seat);
			sfso.PutInt("lastbet", lastBet);
			sfso.PutUtfString("cmd", "clrsb");
			balance += lastBet;
			inPlay -= lastBet;

			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
			if (lastBet > 0)
			{
				if (Group)
				{
					int betG = groupBetDict[seat];
					Debug.Log(betG + " netCHip" + seat + " " + groupBetDict[seat]);
					betG -= lastBet;
					groupBetDict[seat] = betG;
					OnUndo(seat, betG);
				}
				else
				{
					int bet = seatBetDict[seat];
					bet -= lastBet;
					seatBetDict[seat] = bet;
					OnUndo(seat, bet);
				}

			}
		}
		/// <summary>
		/// Doubles stakes as far as the balance allows. Stakes are added up in the dictionaries'
		/// enumeration order, seats first and then groups, and each entry joins the list while the
		/// running total still fits the balance. Example: balance 100 with stakes 40, 50, 30: the
		/// running totals are 40 and 90 (both fit) and then 120 (does not fit), so the first two
		/// are doubled and 90 is charged. A seat whose doubled value would pass 10000 stays as it
		/// is.
		/// </summary>
		public void SendDoubleRequest(Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					ValidateDoubleBet();

					SFSObject sfso = new SFSObject();
					sfso.PutUtfString("cmd", "double");

					int chipsRequired = 0;
					List<string> doubleBetSeats = new List<string>();
					foreach (KeyValuePair<string, int> pair in seatBetDict)
					{
						chipsRequired += pair.Value;
						if (chipsRequired <= balance)
							doubleBetSeats.Add(pair.Key);
					}

					foreach (KeyValuePair<string, int> pair in groupBetDict)
					{
						chipsRequired += pair.Value;
						if (chipsRequired <= balance)
							doubleBetSeats.Add(pair.Key);
					}
					Debug.Log("chipsRequired after: " + chipsRequired);

					int doubledChips = 0;
					bool invalidD = false;
					// betAmount is the stake before doubling, which is also the extra amount
					// charged for that seat.
					foreach (string seatNo in doubleBetSeats)
					{
						bool invalid = false;
						int betAmount = 0;

						if (seatBetDict.ContainsKey(seatNo))
						{
							betAmount = seatBetDict[seatNo];
						}
						else
						{
							betAmount = groupBetDict[seatNo];
						}

						int newChip = betAmount * 2;

						Debug.Log("doubledChips: " + newChip + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);

						// A doubled stake over 10000 leaves that seat as it is; the other seats are
						// still doubled and charged.
						if (newChip > 10000)
							invalid = true;

						if (!invalid)
						{
							UpdateChipsOnSeat(seatNo, newChip);
                            // isGroupKey decides which dictionary receives the doubled value.
                            if (isGroupKey(seatNo))
                            {
                                groupBetDict[seatNo] = newChip;
                            }
                            else
                            {
                                seatBetDict[seatNo] = newChip;
                            }
                            doubledChips += betAmount;
						}
						else
						{
							invalidD = invalid;
						}
					}

					Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
					// The not-enough message appears whenever some stakes could not be doubled,
					// while the ones that fit are still charged below.
					if (chipsRequired > balance)
					{

						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
					}


					if (invalidD)
					{
						UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
					}


					balance -= doubledChips;
					inPlay += doubledChips;

					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					UpdateTotalBalanceGroup();
				}
				catch (Exception e)
				{
					onError(e);

				}

			}
		}

		/// <summary>
		/// Adds curChip to a group stake. The cap check looks up seat in seatBetDict while the
		/// stake is stored in groupBetDict under seat, and the chip shown is on the GroupName
		/// object.
		/// </summary>
		public void SendGroupBetRequest(string seat, string GroupName, Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					int bet = curChip;
					ValidateSingleBet(bet, seat, true);

					inPlay += bet;
					balance -= bet;

					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);

					int chipValues = 0;
					if (groupBetDict.ContainsKey(seat))
					{
						chipValues = groupBetDict[seat];
					}
					chipValues += bet;
					groupBetDict[seat] = chipValues;
					UpdateChipsOnSeat(GroupName, chipValues);
				}
				catch (Exception e)
				{
					Debug.Log(e.ToString());
					onError(e);
				}
			}
		}

		/// <summary>
		/// Replaces the random stakes in a section. When new bets exist, the seats that already
		/// held stakes are removed and blanked. prevRandBets is refunded, and each new seat is set
		/// to its bet if within the limit for its name length: 1 character for singles, 2 for
		/// doubles, 3 for triples. Example: 20 already staked and four new bets of 10 give a refund
		/// of 20 and a charge of 40. betArray must not be null.
		/// </summary>
		public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				if (betArray.Count > 0)
				{
					foreach (string s in prevBetSeatList)
					{
						seatBetDict.Remove(s);
						UpdateChipsOnSeat(s, 0);
					}
				}

				SFSObject randomBetRequest = new SFSObject();
				randomBetRequest.PutSFSArray ("bets", betArray);
				randomBetRequest.PutInt("section", section);

				randomBetRequest.PutInt("tab_index", tripleBetTabIndex);
				randomBetRequest.PutUtfString("cmd", "randomBet");

				balance += prevRandBets;
				inPlay -= prevRandBets;
				int betAmount = 0;
				bool invalidS = false;
				if (betArray != null && betArray.Count > 0)
				{
					foreach (SFSObject bt in betArray)
					{
						bool invalid = false;
						int Chcount = bt.GetInt("bet");
						string seat = bt.GetText("seat");
						// Seat names of any other length pass without a limit check.
						switch (seat.Length)
						{
							case 1:
								if (Chcount > GameController.Instance.singleBetLimit)
								{
									invalid = true;
								}
								break;
							case 2:
								if (Chcount > GameController.Instance.doubleBetLimit)
								{
									invalid = true;
								}
								break;
							case 3:
								if (Chcount > GameController.Instance.tripleBetLimit)
									invalid = true;
								break;
						}
						if (!invalid)
						{
							seatBetDict[seat] = Chcount;
							UpdateChipsOnSeat(seat, Chcount);
							betAmount += Chcount;
						}
						else
						{
							invalidS = invalid;
						}
					}
				}

				balance -= betAmount;
				inPlay += betAmount;
				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);

				if (invalidS)
				{
					UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
				}
			}
		}

        /// <summary>
        /// Puts last round's stakes back on the table. All current stakes are refunded and their
        /// seats blanked, seatBetDict is emptied, and then every entry of previousBet and
        /// previousGroupBet is placed and its total charged. Example: 30 on the table and 50 in the
        /// snapshot: the balance gains 30 and then loses 50. Groups not in the snapshot remain in
        /// groupBetDict with 0.
        /// </summary>
        public void SendRebetRequest(Action<System.Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				try
				{
					ValidateRebet();
					int balNeed = 0;
					int chipNeed = 0;
					List<string> seatToDel = new List<string>();
					List<string> groupSeatToDel = new List<string>();

					ValidateRebet();

					foreach (KeyValuePair<string, int> pair in seatBetDict)
					{
						balNeed += pair.Value;
						seatToDel.Add(pair.Key);
					}
					foreach (string s in seatToDel)
					{
						seatBetDict[s] = 0;
						UpdateChipsOnSeat(s, 0);
					}
					groupSeatToDel = new List<string>();
					foreach (KeyValuePair<string, int> pair in groupBetDict)
					{
						balNeed += pair.Value;
						groupSeatToDel.Add(pair.Key);
					}
					foreach (string s in groupSeatToDel)
					{
						groupBetDict[s] = 0;
						UpdateChipsOnSeat(s, 0);
					}

					// Refund first, so the charge below draws on a balance that already includes
					// the cleared stakes.
					balance += balNeed;
					inPlay -= balNeed;

					seatBetDict.Clear();

					foreach (KeyValuePair<string, int> pair in previousBet)
					{
						int chip = pair.Value;
						string s = pair.Key;
						UpdateChipsOnSeat(s, chip);
						seatBetDict[s] = chip;
						chipNeed += chip;
					}
					foreach (KeyValuePair<string, int> pair in previousGroupBet)
					{
						int chip = pair.Value;
						string s = pair.Key;
						UpdateChipsOnSeat(s, chip);
						groupBetDict[s] = chip;
						chipNeed += chip;
					}

					balance -= chipNeed;
					inPlay += chipNeed;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
				}
				catch (Exception e)
				{
					onError(e);
				}
			}
		}

		/// <summary>
		/// Removes the listed amounts from seats, as an undo of a multi-seat bet. Each "seat" must
		/// already be in seatBetDict; its stake is lowered by "bet", the total is refunded, and the
		/// seats and group totals are redrawn. Clear and Double are disabled only when seatBetDict
		/// has no entries.
		/// </summary>
		public void SendUndoGroupBetRequest(ISFSArray betArray)
		{
			SFSObject sfso = new SFSObject();

			int lastBet = 0;
			sfso.PutSFSArray("undobets", betArray);
			sfso.PutUtfString("cmd", "clrmb");
			int bet = 0;
			if (betArray != null && betArray.Count > 0)
			{
				foreach (SFSObject seat in betArray)
				{
					int b = seat.GetInt("bet");
					string s = seat.GetText("seat");
					bet += b;
					lastBet = seatBetDict[s];
					lastBet -= b;
					seatBetDict[s] = lastBet;
					OnUndo(s, lastBet);
				}
			}
			balance += bet;
			inPlay -= bet;
			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
			UpdateTotalBalanceGroup();
			if (seatBetDict.Count <= 0)
			{
				EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
			}
		}

		/// <summary>
		/// Runs the same running-total selection as SendDoubleRequest and throws only when no entry
		/// fits at all: either the first stake already exceeds the balance, or nothing is staked.
		/// </summary>
		public void ValidateDoubleBet()
		{
			int chipsRequired = 0;
			List<string> doubleBetSeats = new List<string>();
			foreach (KeyValuePair<string, int> pair in seatBetDict)
			{
				chipsRequired += pair.Value;
				if (chipsRequired <= balance)
					doubleBetSeats.Add(pair.Key);
			}

			foreach (KeyValuePair<string, int> pair in groupBetDict)
			{
				chipsRequired += pair.Value;
				if (chipsRequired <= balance)
					doubleBetSeats.Add(pair.Key);
			}
			if (doubleBetSeats.Count <= 0)
				throw new NotEnoughCoinsException();
		}

		/// <summary>
		/// Checks a row or column bet before placing it. A row covers seats j+tab for j = 0 to 2
		/// and needs curChip times 3 in the balance. A column covers seats tab+j for j = 0 to 3 and
		/// needs curChip times 4. Each seat must also stay within the 10000 cap. Example: a row
		/// with tab 7 and curChip 10 checks seats "07", "17" and "27" and needs a balance of 30.
		/// </summary>
		public void ValidateMultiBet(int section, bool row, int tab, string name)
		{
			int betAmount = curChip * 10;
			string seatName = null;
			if (row)//0 1 2
			{
				for (int j = 0; j < 3; j++)
				{
					betAmount = curChip * 3;
					if (betAmount > balance)
					{
						throw new NotEnoughCoinsException();
					}
					seatName = j + "" + tab;
					try
					{
						ValidateSingleBet(curChip, seatName, false);
					}
					catch (Exception e)
					{
						Debug.Log(e.ToString());
						throw e;
					}
				}
			}
			else
			{
				for (int j = 0; j < 4; j++)
				{
					betAmount = curChip * 4;
					if (betAmount > balance)
					{
						throw new NotEnoughCoinsException();
					}
					seatName = tab + "" + j;
					try
					{
						ValidateSingleBet(curChip, seatName, false);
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
		/// Throws NotEnoughCoinsException when not even one random chip is affordable. Candidate
		/// seats come from GameController for sections 1, 2 and 4. Section 3 uses a 100-slot window
		/// starting at tripleBetTabIndex times 100. Stakes already on those seats count as
		/// available, because placing random bets refunds them. section must be 1 to 4, and
		/// randBetChip must not exceed the number of candidates.
		/// </summary>
		public void ValidateRandBet(int section, int randBetChip)
		{
			List<string> sections = null;
			List<string> randomBetSeat = new List<string>();
			int startIndex = 0;
			int endIndex = 0;
			if (section == 1)
			{
				startIndex = 0;
				endIndex = GameController.Instance.section1Slots.Count;
				sections = new List<string>(GameController.Instance.section1Slots);
			}
			else if (section == 2)
			{
				startIndex = 0;
				endIndex = GameController.Instance.section2Slots.Count;
				sections = new List<string>(GameController.Instance.section2Slots);
			}
			else if (section == 3)
			{
				startIndex = (tripleBetTabIndex * 100);
				endIndex = ((tripleBetTabIndex + 1) * 100);
				sections = new List<string>();
				for (int csi = startIndex; csi < endIndex; csi++)
				{
					sections.Add(GameController.Instance.section3Slots[csi] + "");
				}
			}
			else if (section == 4)
			{
				startIndex = 0;
				endIndex = GameController.Instance.section4Slots.Count;
				sections = new List<string>(GameController.Instance.section4Slots);
			}
			int betAlreadyPlaced = 0;
			foreach (string secSt in sections)
			{
				if (seatBetDict.ContainsKey(secSt))
				{
					betAlreadyPlaced += seatBetDict[secSt];
				}
			}
			// Draws distinct seats by removing each pick from the pool; only the number of picks
			// matters here, since GenRandomBet draws its own seats.
			for (int i = 0; i < randBetChip; i++)
			{
				int rd = UnityEngine.Random.Range(0, sections.Count);
				string s = sections[rd];
				randomBetSeat.Add(s);
				sections.Remove(s);
			}
			int coins = 0;
			int BetSeatCounter = 0;
			ISFSArray bets = new SFSArray();
			// Example: curChip 10, balance 15 and 10 already staked in the section give a budget
			// of 25, so two of three picks fit and no exception is thrown.
			foreach (string seat in randomBetSeat)
			{
				coins += curChip;
				if (coins <= balance + betAlreadyPlaced)
				{
					BetSeatCounter++;
				}
			}
			if (BetSeatCounter <= 0)
			{
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// Throws when the snapshot total exceeds the balance. Stakes currently on the table are
		/// not counted, even though SendRebetRequest refunds them before charging.
		/// </summary>
		public void ValidateRebet()
		{
			int availBalance = 0;
			foreach (KeyValuePair<string, int> pair in seatBetDict)
			{
				availBalance += pair.Value;
			}
			int chipsRequired = 0;
			foreach (KeyValuePair<string, int> pair in previousBet)
			{
				chipsRequired += pair.Value;
			}

			foreach (KeyValuePair<string, int> pair in groupBetDict)
			{
				availBalance += pair.Value;
			}
			foreach (KeyValuePair<string, int> pair in previousGroupBet)
			{
				chipsRequired += pair.Value;
			}
			if (chipsRequired > balance)
				throw new NotEnoughCoinsException();
		}

		/// <summary>
		/// Two checks for adding bet to seat: the bet itself must not exceed the balance, and the
		/// seat's new total must stay at or below 10000. Example: a seat holding 9995 plus a bet of
		/// 10 gives 10005 and throws MaxLimitReachedException.
		/// </summary>
		public void ValidateSingleBet(int bet, string seat, bool groupB = false)
		{
			int chipValues = bet;
			if (chipValues > balance)
				throw new NotEnoughCoinsException();

			if (seatBetDict.ContainsKey(seat))
			{
				chipValues += seatBetDict[seat];
			}

			if (chipValues > 10000)
				throw new MaxLimitReachedException();
		}

		/// <summary>
		/// Needs curChip times 5 in the balance, then checks seats "0" to "9" against the 10000 cap
		/// with curChip each.
		/// </summary>
		private void ValidateOEBet(int section, bool row, int tab, string name)
		{
			int betAmount = curChip * 5;

			if (betAmount > balance)
			{
				throw new NotEnoughCoinsException();
			}

			List<string> seatsToBid = new List<string>();
			seatsToBid.Clear();

			for (int i = 0; i < 10; i++)
			{
				string s = null;
				if (name == "E")
				{
					s = i + "";
					seatsToBid.Add(s);
				}
				else
				{
					s = i + "";
					seatsToBid.Add(s);
				}
			}

			foreach (string seat in seatsToBid)
			{
				int chipValues = curChip;
				try
				{
					ValidateSingleBet(chipValues, seat, false);
				}
				catch (Exception e)
				{
					Debug.Log(e.ToString());
					throw e;
				}
			}
		}

		/// <summary>
		/// Each AudioSource is set to the current muteB before the flag flips, so the sources
		/// follow the old value. Example: muteB false disables the sources, flips to true, shows
		/// muteOn and calls AudioManager.Mute(false).
		/// </summary>
		public void Mute()
		{
			AudioSource[] AS = FindObjectsOfType<AudioSource>();
			foreach (AudioSource item in AS)
			{
				item.enabled = muteB;
			}
			muteB = !muteB;
			if (muteB)
			{
				muteBtn.GetComponent<Image>().sprite = muteOn;
			}
			else
			{
				muteBtn.GetComponent<Image>().sprite = muteOff;
			}
			AudioManager.Instance.Mute(!muteB);
		}

		/// <summary>
		/// A two-digit number shows two images: the first digit indexes CardValueI for child 0 and
		/// the second indexes CardSuiteI for child 1, so each array needs an entry for every digit
		/// that can arrive. An empty string hides both.
		/// </summary>
		public void UpdateResult(string number)
		{
			if (number != string.Empty)
			{
				this.Result.GetChild(0).GetComponent<Image>().enabled = true;
				this.Result.GetChild(1).GetComponent<Image>().enabled = true;
				int card = int.Parse(number.Substring(0, 1));
				int suite = int.Parse(number.Substring(1, 1));


				this.Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[card];
				this.Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suite];
			}
			else
			{
				this.Result.GetChild(0).GetComponent<Image>().enabled = false;
				this.Result.GetChild(1).GetComponent<Image>().enabled = false;
			}
		}

		/// <summary>
		/// randomChip is copied out of the loop so each listener captures its own value; a lambda
		/// capturing the loop counter would read its final value instead.
		/// </summary>
		private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
		{
			for (int i = 0; i < randButtons.Length; i++)
			{
				int randomChip = secRandBetChips[i];
				randButtons[i].onClick.AddListener(() => RandBet(section, randomChip));
			}
		}
		/// <summary>
		/// Walks every active GroupButtonJJ in the scene, not just those in grpBetButtons.
		/// </summary>
		public void ClearGroupButtonValue()
		{
			GroupButtonJJ[] group = FindObjectsOfType(typeof(GroupButtonJJ)) as GroupButtonJJ[];
			foreach (GroupButtonJJ item in group)
			{
				item.clearV();
			}
		}

		/// <summary>
		/// Asks every active GroupButtonJJ in the scene to recompute its total.
		/// </summary>
		public void UpdateTotalBalanceGroup()
		{
			GroupButtonJJ[] group = FindObjectsOfType(typeof(GroupButtonJJ)) as GroupButtonJJ[];

			foreach (GroupButtonJJ item in group)
			{
				item.UpdateTotalAmount();
			}
		}

		public void UpdateBalance(string data)
		{
			Balance.text = data;
		}

		/// <summary>
		/// Places a random bet and warns when not every pick could be funded. When validation
		/// threw, OnError has already posted a message, and the NOT_ENOUGH_POINTS message here
		/// replaces it.
		/// </summary>
		public void RandBet(int section, int randomChip)
		{
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);

			GameUtil.RandomBet randomBet = GenRandomBet(section, randomChip, OnError);
			bool show = false;
			bool partial = false;

			switch (randomBet)
			{
				case GameUtil.RandomBet.FULL:
					show = true;
					break;
				case GameUtil.RandomBet.PARTIAL:
					show = true;
					partial = true;
					break;
				case GameUtil.RandomBet.NONE:
					show = false;
					break;
			}

			if (!show || partial)
			{
				Debug.Log("show warning");
				UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
			}
		}

		/// <summary>
		/// Builds a random bet for one section. Validation runs first. Then the stakes already on
		/// candidate seats are summed and those seats collected, chip distinct seats are drawn, and
		/// picks are kept while the running curChip total fits balance plus the existing stakes.
		/// The kept picks go to SendRandomBetRequest. Example: balance 15, 10 already placed,
		/// curChip 10 and chip 3: 10 and 20 fit within 25 but 30 does not, so two bets are placed
		/// and the result is PARTIAL.
		/// </summary>
		public GameUtil.RandomBet GenRandomBet(int section, int chip, Action<System.Exception> onError)
		{
			int betAmount = 0;
			ISFSArray bets = new SFSArray();
			int betAlreadyPlaced = 0;
			try
			{
				ValidateRandBet(section, chip);
				List<string> sections = null;
				List<string> randomBetSeat = new List<string>();
				int startIndex = 0;
				int endIndex = 0;
				if (section == 1)
				{
					startIndex = 0;
					endIndex = GameController.Instance.section1Slots.Count;
					sections = new List<string>(GameController.Instance.section1Slots);
				}
				else if (section == 2)
				{
					startIndex = 0;
					endIndex = GameController.Instance.section2Slots.Count;
					sections = new List<string>(GameController.Instance.section2Slots);
				}
				else if (section == 3)
				{
					startIndex = (tripleBetTabIndex * 100);
					endIndex = ((tripleBetTabIndex + 1) * 100);
					sections = new List<string>();
					for (int csi = startIndex; csi < endIndex; csi++)
					{
						sections.Add(GameController.Instance.section3Slots[csi] + "");
					}
				}
				else if (section == 4)
				{
					startIndex = 0;
					endIndex = GameController.Instance.section4Slots.Count;
					sections = new List<string>(GameController.Instance.section4Slots);
				}
				List<string> alreadySeat = new List<string>();
				foreach (string seat in sections)
				{
					if (seatBetDict.ContainsKey(seat))
					{
						betAlreadyPlaced += seatBetDict[seat];
						alreadySeat.Add(seat);
					}
				}
				for (int i = 0; i < chip; i++)
				{
					int rd = UnityEngine.Random.Range(0, sections.Count);
					string s = sections[rd];
					randomBetSeat.Add(s);
					sections.Remove(s);
				}

				foreach (string seat in randomBetSeat) //randomSelected slots
				{
					betAmount += curChip;
					if (betAmount <= balance + betAlreadyPlaced)
					{
						ISFSObject bet = new SFSObject();

						bet.PutText("seat", seat);
						bet.PutInt("bet", curChip);
						bets.AddSFSObject(bet);
					}
				}
				SendRandomBetRequest(section, bets, tripleBetTabIndex, betAlreadyPlaced, alreadySeat, betAmount, betAlreadyPlaced);
			}
			catch (Exception e)
			{
				onError(e);
			}
			// FULL when every chosen seat was affordable, PARTIAL when only some were, NONE
			// otherwise, including when validation threw.
			if (bets.Count == chip)
			{
				return GameUtil.RandomBet.FULL;
			}
			else if (bets.Count > 0)
			{
				return GameUtil.RandomBet.PARTIAL;
			}
			else
			{
				return GameUtil.RandomBet.NONE;
			}
		}

        /// <summary>
        /// Maps exceptions to status text: MaxLimitReachedException gives the limit message, and
        /// any other exception, including unexpected ones, is reported as not enough points.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
		}

        /// <summary>
        /// Gives every random button the disabled sprite; interactivity is not changed.
        /// </summary>
        public void OnClearLeftRandom()
		{
			int disabledRandomCount = 0;
			foreach (Button b in randomButtons)
			{
				b.GetComponent<Image>().sprite = randSpritesDisabled;
				disabledRandomCount++;
			}
		}

		public GameObject GetSeatBySeatNo(string seatNo)
		{
			return GameObject.Find(seatNo);
		}

		/// <summary>
		/// Marks the winning seat, named by the first two characters of number, by enabling the
		/// Outline on child 0 and animating child 1. With a win, the message flashes, the balance
		/// animation shows and the win dialog opens 4 seconds later. Either way, ButtonBlocker2 is
		/// lifted, close and info are re-enabled, and EnableBettingState runs 1 second later.
		/// </summary>
		public void HighlightWonNumber(string number, float totalWin, float s, float d, float t)
		{
			singleBetWinChips = 0;
			totalBetWinChips = 0;
			string c = number.Substring(0, 1);

			string c2 = number.Substring(1, 1);

			string fstSeat = c + c2;

			GameObject gObjF = GameObject.Find(fstSeat);

			gObjF.transform.GetChild(0).GetComponent<UnityEngine.UI.Outline>().enabled = true;
			gObjF.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();

			totalBetWinChips = totalWin;

			if (totalBetWinChips > 0)
			{
				StartCoroutine(EnableWinMsgUpdate(totalWin));
				SwitchSpritePlayWin(true);

				AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_JJ);

				balanceAnim.SetActive(true);
				StartCoroutine(winHighLight(totalWin,number));
			}
			else
			{
				UpdateStatusMsg(Constants.TRY_AGAIN);
			}

			ButtonBlocker2.gameObject.SetActive(false);
			UIManager.Instance.header.EnableCloseGameBtn(true);
			EnablePlayButton(GameUtil.ButtonType.INFO, true);
			// Invoke calls by method name, so renaming EnableBettingState silently stops the next
			// round from opening.
			Invoke("EnableBettingState", 1);
		}

		/// <summary>
		/// Alternates YOU_WIN and the amount three times, one second each, and ends with both
		/// labels empty about 6 seconds later.
		/// </summary>
		IEnumerator EnableWinMsgUpdate(float totalWin)
		{
			UpdateStatusWinAmount(string.Empty);


			UpdateStatusMsg(Constants.YOU_WIN);
			yield return new WaitForSeconds(1f);
			UpdateStatusMsg(string.Empty);
			UpdateStatusWinAmount(totalWin.ToString());
			yield return new WaitForSeconds(1f);
			UpdateStatusWinAmount(string.Empty);

			UpdateStatusMsg(Constants.YOU_WIN);
			yield return new WaitForSeconds(1f);
			UpdateStatusMsg(string.Empty);
			UpdateStatusWinAmount(totalWin.ToString());
			yield return new WaitForSeconds(1f);
			UpdateStatusWinAmount(string.Empty);

			UpdateStatusMsg(Constants.YOU_WIN);
			yield return new WaitForSeconds(1f);
			UpdateStatusMsg(string.Empty);
			UpdateStatusWinAmount(totalWin.ToString());
			yield return new WaitForSeconds(1f);
			UpdateStatusMsg(string.Empty);
			UpdateStatusWinAmount(string.Empty);
		}

		/// <summary>
		/// The win look uses green text and the won background. The normal look resets colours and
		/// background but leaves the win label's visibility to EnableWinLabel.
		/// </summary>
		public void SwitchSpritePlayWin(bool b)
		{
			if (b)
			{
				playWinWI.sprite = wonPlayWinBG;
				winTxt.color = Color.green;
				winTxt.gameObject.SetActive(true);
				winNameTxt.color = Color.green;
			}
			else
			{
				playWinWI.color = Color.white;
				winTxt.color = Color.black;
				winNameTxt.color = Color.black;
				playWinWI.sprite = normalPlayWinBG;
			}
		}

		/// <summary>
		/// Waits 4 seconds after the win highlight before showing the dialog.
		/// </summary>
		private IEnumerator winHighLight(float seat, string bet)
		{
			yield return new WaitForSeconds(4);
			ShowWinDialog();
		}

		/// <summary>
		/// A powerSpinValue above 1 opens the 2X dialog with the multiplier; otherwise the standard
		/// dialog shows the totals. It auto-closes after 3 seconds, and CloseWinDialog picks the
		/// dialog by the same test, so the value at close time decides which one is hidden.
		/// </summary>
		public void ShowWinDialog()
		{
			if (powerSpinValue > 1)
			{
				Windialog2X wd2X = windialog2X.GetComponent<Windialog2X>();
				wd2X.SetWinData(totalBetWinChips, powerSpinValue);
				wd2X.EnableDialog(true);
			}
			else
			{
				WinDialogJJ wd = winDialog.GetComponent<WinDialogJJ>();
				wd.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), string.Empty);
				wd.EnableDialog(true);
			}
			Invoke("CloseWinDialog", 3);
		}

		public void CloseWinDialog()
		{
			if (powerSpinValue > 1)
			{
				windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
			}
			else
			{
				winDialog.GetComponent<WinDialogJJ>().EnableDialog(false);
			}
		}

		/// <summary>
		/// Enabling swaps in the BtnEnabled sprite; disabling only turns off interactivity and
		/// keeps the current sprite. Info never changes sprite.
		/// </summary>
		public void EnablePlayButton(GameUtil.ButtonType bttonType, bool enable)
		{
			switch (bttonType)
			{
				case GameUtil.ButtonType.CLEAR:
					if (enable)
					{
						clearBtn.GetComponent<Image>().sprite = BtnEnabled;
					}
					clearBtn.interactable = enable;
					break;
				case GameUtil.ButtonType.DOUBLE:
					if (enable)
					{
						doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
					}
					doubleUpBtn.interactable = enable;
					break;
				case GameUtil.ButtonType.INFO:
					infoBtn.interactable = enable;
					break;
				case GameUtil.ButtonType.REPEAT:
					if (enable)
					{
						rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
					}
					rebetBtn.interactable = enable;
					break;
				case GameUtil.ButtonType.BET:
					if (enable)
					{
						betButton.GetComponent<Image>().sprite = BtnEnabled;
					}
					betButton.interactable = enable;
					break;
			}
		}

		public void EnableWinLabel(bool enable)
		{
			winTxt.gameObject.SetActive(enable);
		}

		public void EnableScoreAnim()
		{
		}

		/// <summary>
		/// Inserts "JJ" into the middle of the id: ids of two or more characters are split at
		/// length/2, rounded down, and shorter ids get "JJ" appended. Example: "12345" becomes
		/// "12JJ345". Entries go in at index 0, so the history lists the newest first.
		/// </summary>
		private void UpdateGameHistory(string gameId, float winAmount, int inplay, string luckyNo)
		{
			if (gameId.ToString().Length >= 2)
			{
				int numberOfChars = (gameId.Length) / 2;
				string half1 = gameId.Substring(0, numberOfChars);
				string half2 = gameId.Substring(numberOfChars, gameId.Length - numberOfChars);
				gameId = half1+"JJ"+half2;
			}
			else
			{
				gameId = gameId + "JJ";
			}

			int bonusSpin = powerSpinValue;

			GameUtil.GameHistory gh = new GameUtil.GameHistory(inplay, winAmount, gameId, bonusSpin, luckyNo);
			GameController.Instance.gameHistory.Insert(0, gh);
		}
		/// <summary>
		/// Replaces the stored history, keyed by list position, without redrawing it.
		/// </summary>
		private void UpdateSpinHistory(List<GameUtil.SpinHistory> spinArray)
		{
			spinHistoryDict.Clear();
			int i = 0;
			foreach (GameUtil.SpinHistory SH in spinArray)
			{
				spinHistoryDict.Add(i, SH);		
				i++;
			}
		}

		/// <summary>
		/// Blanks the win label and writes the amount back 11 seconds later.
		/// </summary>
		IEnumerator updateWin(int win)
		{
			Debug.Log(win + " win");
			winTxt.text = string.Empty;
			yield return new WaitForSeconds(11);
			winTxt.text = win.ToString();
		}

		/// <summary>
		/// Walks the ten history slots, then empties spinHistoryDict.
		/// </summary>
		public void ClearHistory()
		{
			for (int i = 0; i < 10; i++)
			{
				UpdateGamePlayHistory(i,string.Empty,0,string.Empty);
			}
			spinHistoryDict.Clear();
		}

		public void UpdateInPlayChips(int chips)
		{
			txtInPlay.text = chips.ToString();
		}

		/// <summary>
		/// Acts only on two-character data. The first digit picks the card value sprite and the
		/// second the suite sprite, and dTime fills the time label. With bonus play on, the power
		/// sprite index is bonus minus 1, with bonus 0 also using index 0; for example, bonus 3
		/// uses index 2. index must be within gamePlayHis.
		/// </summary>
		public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
		{
			if(data.Length == 2)
			{
				int s = int.Parse(data.Substring(0, 1));
				int r = int.Parse(data.Substring(1, 1));

				if (gamePlayHis.Length > 0)
				{

                gamePlayHis[index].GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = CardValueI[s];
				gamePlayHis[index].GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[r];
				gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Text>().text = dTime;
				if (GameController.Instance.playerBonus)
				{
					// Show power spin outcome
					gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = powerValSprite.bonusSprites[bonus == 0 ? 0 : bonus - 1];
				}
				else
				{
					gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = powerValSprite.bonusSprites[0];
				}
				}
			}
		}

		/// <summary>
		/// Shows a non-empty whole-number string in fixed-point format with the culture's default
		/// decimals; an empty string clears the label.
		/// </summary>
		public void UpdatePlayForChips(string chips)
		{
			txtInPlay.text = chips != string.Empty ? int.Parse(chips).ToString("F") : string.Empty;
		}

		/// <summary>
		/// A zero win shows an empty label instead of 0.
		/// </summary>
		public void UpdateWonChips(float chips)
		{
			winTxt.text = chips != 0 ? chips.ToString("F") : string.Empty;
		}

		public void GameHistoryItemClicked(string a)
		{
			infoPanel.GetComponent<InfoPanel>().GHClicked(a);
		}

		public void OnHistoryPressed(bool useDate = false)
		{
			infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(useDate);
		}

		public void ClearBtnPressed()
		{
			DisableInputFields();
			SendClearRequest();
		}

		public void RepeatBtnPressed()
		{
			SendRebetRequest(OnError);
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
		/// Sends all stakes first, then clears with betClr true. On printer devices this zeroes
		/// inPlay without a refund, because the chips now belong to the submitted ticket.
		/// </summary>
		public void BetBtnPressed()
		{
			SendAllBetRequest();
			SendClearRequest(true);
		}

		public void UpdateNextSpinTxt(string nextSpin)
		{
			drawTime.text = nextSpin;
		}

		public void CancelTweens()
		{
			wheel.GetComponent<WheelJJ>().CancelTweens();
		}

		public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelJJ>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
		}

		public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset();
		}

		public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelJJ>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
		}

		public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelJJ>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
		}

		public void UpdateStatusMsg(string msg)
		{
			txtMsg.text = msg;
		}

		public void UpdateStatusWinAmount(string msg)
		{
			WintxtMsg.text = msg;
		}

		public void ShowInstructionpanel()
		{
			instructionPanel.gameObject.SetActive(true);
		}

		void hideInstruction()
		{
			instructionPanel.gameObject.SetActive(false);
		}

		public void EnableMinBetPopup(bool enable)
		{
			minBetPopUp.SetActive(enable);
		}

		/// <summary>
		/// Polls every frame until the countdown reaches 0, then shows the round's win amount (or
		/// 0), resets the highlight and starts the spin. A reset that arrived early is applied
		/// right after the spin starts.
		/// </summary>
		IEnumerator WaitForGameOver(string lucky, float winAmount, float singleWin, float doubleWin, float tripleWin, bool hasWin)
		{
			while (gameTime > 0)
			{
				yield return null;
			}
			if (hasWin)
			{
				UpdateWonChips(winAmount);
			}
			else
			{
				UpdateWonChips(0);
			}
			highlight.GetComponent<HighLightJJ>().Reset();
			StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);

			if (resetData != null)
			{
				if (resetData.hasData)
				{
					PopulateResetData();
				}
			}
		}

		/// <summary>
		/// Shows the result cards 3 seconds after being called.
		/// </summary>
		private void ShowResultTxt(string number, float totalWin)
		{
			StartCoroutine(resJJ(number, totalWin));
		}

		IEnumerator resJJ(string number, float totalWin)
		{
			yield return new WaitForSeconds(3f);
			UpdateResult(number);
		}

		/// <summary>
		/// Reveals the result on a timeline measured from the spin start. At 5 s the highlight
		/// appears, the centre wheel stops and the card reveal is scheduled. At 6 s the power mode
		/// scales. At 8 s the result and frame show, the cards appear and HighlightWonNumber runs.
		/// A total win of 900 or more also throws coins.
		/// </summary>
		IEnumerator Highlight(string outer, string mid, string inner, float totalWon, float single, float doubleW, float triple)
		{
			yield return new WaitForSeconds(5);

			highlight.SetActive(true);

			// mid is empty, so the cards show the lucky number itself.
			ShowResultTxt(outer + mid, totalWon);
			wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
			yield return new WaitForSeconds(1);
			ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
			if (totalWon > 0)
			{
				SwitchSpritePlayWin(true);
			}
			yield return new WaitForSeconds(2);
			this.Result.gameObject.SetActive(true);
			highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
			highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();

			if (totalWon > 0)
			{
				highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
			}

			HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

			if (totalWon >= 900)
			{
				wheel.GetComponent<WheelJJ>().ThrowCoins();
			}

			if (totalWon > 0)
			{
				EnableScoreAnim();

			}

			EnableWinLabel(true);
			ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue); // on result show power mode
			ShowSpinHistory();
		}

		/// <summary>
		/// Locks the table for the closing seconds. It hides the result cards, blocks every bet
		/// button, disables all action buttons and the close button, and closes the info panel.
		/// With notification on, UpdateMsg shows the no-more-play text and raises the blockers;
		/// otherwise only the blockers go up.
		/// </summary>
		private void DisableUI(bool notification = true)
		{
			this.Result.GetChild(0).GetComponent<Image>().enabled = false;
			this.Result.GetChild(1).GetComponent<Image>().enabled = false;
			DisablePlay(true);
			// The state is set before UpdateMsg so that it takes the STOP_BETTING branch.
			gameState = GameUtil.GameState.STOP_BETTING;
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

			EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
			EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
			EnablePlayButton(GameUtil.ButtonType.INFO, false);
			EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
			EnablePlayButton(GameUtil.ButtonType.BET, false);

			EnableWinLabel(false);
			SwitchSpritePlayWin(false);
		}

        /// <summary>
        /// Only these seven fixed names count as group keys; SendDoubleRequest writes every other
        /// key to seatBetDict.
        /// </summary>
        private bool isGroupKey(string key)
        {
            bool ig = false;
            if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
            {
                ig = true;
            }
            else
            {
                ig = false;
            }

            return ig;

        }

		/// <summary>
		/// Redraws a seat or group with its remaining stake after an undo; seatNo must name an
		/// active object with one of the two button scripts.
		/// </summary>
		private void OnUndo(string seatNo, int chip)
		{
			int length = seatNo.Length;

			if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
			{
				ButtonJJ script = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
				script.OnUndo(chip);
			}
			else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
			{
				GroupButtonJJ gscript = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
				gscript.OnUndo(chip);
			}
		}

		/// <summary>
		/// Empties both stake dictionaries and resets every button; timeOver is passed on to the
		/// buttons and decides the Info state.
		/// </summary>
		public void Clear(bool timeOver = false)
		{
			seatBetDict.Clear();
			groupBetDict.Clear();
			ClrAction(timeOver);
		}

		/// <summary>
		/// The local label uses fixed-point format, while the header receives the default float
		/// text.
		/// </summary>
		public void UpdateBalance(float bal)
		{
			UpdateBalance(bal.ToString("F"));
			UIManager.Instance.header.UpdateBalance(bal.ToString());
		}


		/// <summary>
		/// Same middle-split as the game history ids: "98765432" becomes "9876JJ5432", and a single
		/// character gets "JJ" appended.
		/// </summary>
		public void UpdateRoomID(string roomid)
		{
			if (roomid.Length >= 2)
			{
				int numberOfChars = (roomid.Length) / 2;
				string half1 = roomid.Substring(0, numberOfChars);
				string half2 = roomid.Substring(numberOfChars, roomid.Length - numberOfChars);
				roomid = half1 + "JJ" + half2;
			}
			else
			{
				roomid = roomid + "JJ";
			}
			txtRoomID.text = roomid;
		}

		/// <summary>
		/// Green above 15 seconds, yellow from 15 down to 6, red at 5 or less; "D1" prints at least
		/// one digit.
		/// </summary>
		public void UpdateTimer(int sec)
		{
			txtTimer.text = sec.ToString("D1");

			if (sec <= 15 && sec > 5)
			{
				txtTimer.color = Color.yellow;
			}
			else if (sec <= 5)
			{
				txtTimer.color = Color.red;
			}
			else
			{
				txtTimer.color = Color.green;
			}
		}

		/// <summary>
		/// true shows place-your-chips, plays the cue and lowers both blockers; false shows
		/// no-more-play and raises them.
		/// </summary>
		public void UpdateMsg(bool flag)
		{
			Debug.Log("UpdateMsg: " + flag);
			UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
			if (!flag)
			{
				ButtonBlocker.gameObject.SetActive(true);
				ButtonBlocker2.gameObject.SetActive(true);
			}
			else
			{
				AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS);
				ButtonBlocker.gameObject.SetActive(false);
				ButtonBlocker2.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Picks the message and blocker state from gameState; any state other than STOP_BETTING or
		/// COUNTDOWN leaves both unchanged.
		/// </summary>
		public void UpdateMsg()
		{
			switch (gameState)
			{
				case GameUtil.GameState.STOP_BETTING:
					UpdateStatusMsg(Constants.NO_MORE_PLAY);
					EnableBlocker(true);
					break;
				case GameUtil.GameState.COUNTDOWN:
					UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
					AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS);
					EnableBlocker(false);
					break;
			}
		}

		/// <summary>
		/// ButtonBlocker2 is checked before use because it may be unassigned; ButtonBlocker is
		/// assumed to be set.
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
		/// Opens a fresh betting round. Repeat is enabled if a snapshot exists, and the power-mode
		/// display and message are reset. inPlay is zeroed and seatBetDict emptied before
		/// SendClearRequest, so the clear refunds nothing: last round's stakes were already spent.
		/// It is called by name through Invoke.
		/// </summary>
		private void EnableBettingState()
		{
			if (previousBet.Count > 0 || previousGroupBet.Count > 0)
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
			}
			UpdateBalance(balance);
			ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
			UpdateMsg();
			inPlay = 0;
			seatBetDict.Clear();
			UpdateInPlayChips(inPlay);
			EnableBlocker(false);
			wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset();
			SendClearRequest();
			gameSpinState = GameUtil.GameSpinState.SESSION;
		}

		/// <summary>
		/// Restores curChip to the first chip's value; the chip highlight is left where it is.
		/// </summary>
		public void Reset()
		{
			curChip = selectedChip[0].GetComponent<BetChip>().chips;
		}

		public void ClearGame()
		{
			ClearHistory();
			Clear();
			Reset();
		}

		/// <summary>
		/// Stops every coroutine on this object, including the countdown and any pending highlight.
		/// STOP_COUNTDOWN then makes all bet and clear requests do nothing.
		/// </summary>
		public void StopGame()
		{
			wheel.GetComponent<WheelJJ>().CancelTweens();
			StopAllCoroutines();
			AudioManager.Instance.wheelSpinSound.Stop();
			gameState = GameUtil.GameState.STOP_COUNTDOWN;
		}

		/// <summary>
		/// Clears every registered seat and group button and recomputes the button states. Called
		/// from Clear after both dictionaries are emptied, chipsPlaced comes out 0 there, so Clear
		/// and Double end disabled. Repeat follows whether a snapshot exists.
		/// </summary>
		public void ClrAction(bool timeOver = false)
		{
			int chipsPlaced = 0;

			foreach (ButtonJJ t in betButtons)
			{
				t.clear(timeOver);
				if (seatBetDict.ContainsKey(t.seat))
				{
					chipsPlaced += seatBetDict[t.seat];
				}
			}

			foreach (GroupButtonJJ t in grpBetButtons)
			{
				t.clear(timeOver);
				if (seatBetDict.ContainsKey(t.seat))
				{
					chipsPlaced += seatBetDict[t.seat];
				}
			}

			if (previousBet.Count > 0 || previousGroupBet.Count > 0)
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
			}
			else
			{
				EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
			}

			if (chipsPlaced <= 0)
			{
				EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
			}

			if (timeOver)
			{
				EnablePlayButton(GameUtil.ButtonType.INFO, false);
			}
			else
			{
				EnablePlayButton(GameUtil.ButtonType.INFO, true);
			}
			// Info follows timeOver alone (no enable after this block).
		}

		/// <summary>
		/// Passes the same flag to every registered seat and group button.
		/// </summary>
		public void DisablePlay(bool enable)
		{
			foreach (ButtonJJ t in betButtons)
			{
				t.clearPlay(enable);
			}

			foreach (GroupButtonJJ t in grpBetButtons)
			{
				t.clearPlay(enable);
			}
		}

	}
}
