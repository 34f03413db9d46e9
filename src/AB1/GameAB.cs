/*
 * Runs one table of a two-wheel number game in Unity. It builds three bet grids (slots A0-A9,
 * B0-B9 and 00-99), keeps each seat's stake in seatBetDict and moves chips between balance and
 * inPlay as bets are placed, doubled, tripled, repeated, randomised, undone or cleared.
 * StartCountdown ticks gameTime once a second and switches gameState from COUNTDOWN to
 * STOP_BETTING at five seconds, and most bet methods act only in COUNTDOWN. Server replies come in
 * through the Update...Response methods; a lucky-number reply waits for the timer to reach zero,
 * then spins both wheels, highlights the winning slots and, about twelve seconds later, opens the
 * next round. InitGame must run first, because it creates the dictionaries, slots, dialogs and
 * wheel references the other methods rely on.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using System;
using OnBarcode.Barcode;
using OnBarcode.Barcode.WinForms;
using GameUtil;

namespace AB1
{
	public class GameAB : MonoBehaviour, GameUtil.GameCentre
	{

		/// <summary>
		/// Phase of the round, set by StartCountdown, DisableUI and the response handlers. The bet,
		/// clear and key-mapping paths act only while it is COUNTDOWN.
		/// </summary>
		GameUtil.GameState gameState;
		/// <summary>
		/// Set once in InitGame. PRINT devices submit through the bet button as PRINTER_BET, and
		/// NORMAL devices submit through UpdateStopBettingResponse.
		/// </summary>
		GameUtil.GameDeviceType deviceType;
		/// <summary>
		/// SESSION between rounds and SPINNING from a lucky-number reply until EnableBettingState
		/// runs. UpdateResetResponse applies a reset at once only in SESSION or at zero time;
		/// otherwise it stores the reset in resetData.
		/// </summary>
		GameUtil.GameSpinState gameSpinState;
		[Space]
		public GameObject drawTimePanel;//Retail device layer
		/// <summary>
		/// Round length in seconds, taken from UpdateInitResponse. UpdateTimer divides by it to
		/// fill the timer bar, so it must be nonzero before the first timer update.
		/// </summary>
		public int totalGameTime=0;
		/// <summary>
		/// Seconds left in the round. UpdateGameTimer lowers it under lock_, and the init, reset
		/// and current-time replies overwrite it.
		/// </summary>
		private int gameTime;
		[HideInInspector]
		public int curChip { get; set; }// SELECTED CHIP
		/// <summary>
		/// Chips staked this round. Every local stake moves the same amount from balance to inPlay,
		/// and every refunding clear moves it back.
		/// </summary>
		public int inPlay { get; set; } // IN PLAY
		public int gameTimeR
		{
			get{ return gameTime; }
			set{ gameTime = value; }
		}

		public string gameName;
		public string gameID;
		/// <summary>
		/// True from InitGame until the first lucky-number reply. While it is true, a reset reply
		/// also runs EnableBettingState.
		/// </summary>
		private bool firstGame;

		public string gameNameR
		{
			get{ return gameName; }
		}
		/// <summary>
		/// Reads and writes playerBalance on the shared GameController, so every local stake change
		/// shows wherever that controller's balance is read.
		/// </summary>
		public float balance 
		{ 
			get { return GameController.Instance.playerBalance; } 
			set { GameController.Instance.playerBalance = value; }
		}



		public bool powerSpinMode { get; set; }
		public int powerSpinValue { get; set; }
		/// <summary>
		/// Stake per seat key for the current round. The key is also the scene object name that the
		/// chip display looks up, and its length (1, 2 or 3) picks the single, double or triple bet
		/// limit.
		/// </summary>
		public Dictionary<string, int> seatBetDict { get; set; }
		/// <summary>
		/// Stakes of the last settled or submitted round, used by the repeat button.
		/// EnableBettingState, the PRINT branch of SendAllBetRequest and the end of Highlight
		/// refill it.
		/// </summary>
		public Dictionary<string, int> previousBet { get; set; }

		public Sprite andarImg;
		public Sprite baharImg;
		public Sprite redImg;
		public Sprite greenImg;
		public Sprite redSelectedImg;
		public Sprite greenSelectedImg;
		public Sprite andarSelectedImg;
		public Sprite baharSelectedImg;
		public Sprite wonImg;
		public Sprite myNumberWonImg;
		public GameObject andarBetSlotPrefab;
		public GameObject baharBetSlotPrefab;
		public GameObject doubleBetSlotPrefabR;
		public GameObject doubleBetSlotPrefabG; 
		public GameObject chipHighLight;
		public GameObject betSlotInfoPrefab;
		public GameObject totalPlayInfoPrefab;
		public GameObject betSlotInfoRPrefab;
		public GameObject totalPlayInfoRPrefab;
		public GameObject rowSelectRightPrefab;
		public GameObject rowSelectLeftPrefab;
		public GameObject colSelectUpPrefab;
		public GameObject betSlotInfoLayer;
		public GameObject andarBetContainer;
		public GameObject baharBetContainer;
		public GameObject doubleBetContainer;
		public Sprite[] randSpritesDisabled;
		public Sprite[] randSpritesEnabled;
		public Button clearBtn;
		public Button rebetBtn;
		public Button infoBtn;
		public Button doubleUpBtn;
		public Button tripleUpBtn;
		public Button betBtn;
		public Sprite btnEnabled;

		public GameObject betSlotInfoUI { get; private set; }
		/// <summary>
		/// Static, so the instance that last ran InitSlotInfo owns it; OnDestroy destroys it along
		/// with the instance panels.
		/// </summary>
		public static GameObject totalPlayInfoUI { get; private set; }
		public GameObject betSlotInfoRUI { get; private set; }
		public static GameObject totalPlayInfoRUI { get; set; }

		public GameObject winSingleBetSlotInfoUI { get; private set; }
		public GameObject winDoubleBetSlotInfoUI { get; private set; }
		[Space]
		public Sprite rules;
		public Button[] secLeftRandom;
		public GameObject insuffBalanceBox;
		public GameObject insuffBalanceBoxR;
		public GameObject wheel;
		public Text winTxt;
		public Text winNameTxt;

		public GameObject highlight;
		public GameObject winDialog { get; set; }
		public float andarBetWinChips{ get; set; }
		public float baharBetWinChips{ get; set; }
		public float doubleBetWinChips{ get; set; }
		public float totalBetWinChips{ get; set; }

		public Text txtInPlay;
		public Text txtTimer;
		public Text txtMsg;
		public Text txtRoomID;
		public Image ButtonBlocker;
		public Image ButtonBlocker2;
		public Text nextSpin; 
		public Text Result;

		public Transform[] gamePlayHis;

		public GameObject[] selectedChip;
		public bool showChiphighlight;
		[HideInInspector]
		public GameObject spinWheelCtrl2;
		[HideInInspector]
		public SpinWheelnew spinScriptCS2;    
		[HideInInspector]
		public GameObject spinWheelCtrl3;        
		[HideInInspector]
		public SpinWheelnew spinScriptCS3;   
		/// <summary>
		/// Guards the gameTime decrement in UpdateGameTimer.
		/// </summary>
		private readonly object lock_ = new object();
		public Animator blinkAnimator;
		public InfoPanelNormal infoPanel;

		public GameObject winDialogPrefab;
		public GameObject windialog2X;

		public Image leftTxt;
		public GameObject winDialogTint;

		public Image timerBg;
		public Text currentDate;
		public Text currentTime;
		public GameObject winFrameAnim;
		public BonusSprites powerSpinImg;
		public GameObject balanceAnim;

		public Text gameVersion;
		public GameObject[] notResBtns;
		/// <summary>
		/// Past spins keyed by their position in the server list. ShowSpinHistory writes each key
		/// into the history row of that index, and rows only exist for keys 0 to 9.
		/// </summary>
		private Dictionary<int, GameUtil.SpinHistory> spinHistoryDict = new Dictionary<int, GameUtil.SpinHistory> ();
		/// <summary>
		/// Seat counts for the random-bet buttons in secLeftRandom, matched by index.
		/// initRandomBetUI reads one entry per button, so the array needs at least as many entries
		/// as there are buttons.
		/// </summary>
		private int[] sec2RandBetChips = { 5, 10, 15, 20, 25, 50, 75};


		/// <summary>
		/// Reset that arrived while a spin was pending. WaitForGameOver applies it through
		/// PopulateResetData once the wheels start, then hasData is cleared.
		/// </summary>
		private GameUtil.ResetData resetData;
		/// <summary>
		/// Set by UpdateBetResponse. At three seconds left on NORMAL devices the countdown shows
		/// the saved or failed message from it.
		/// </summary>
		private bool betSaved = false;
		/// <summary>
		/// Picks the block of 100 triple seats (index*100 to index*100+99 of section3Slots) that
		/// section-3 random bets draw from.
		/// </summary>
		private int tripleBetTabIndex = 0;

		#region UNITY_CALL_BACK_REGION
		/// <summary>
		/// Fills and then hides the version label and hides the win label. InitGame, not Start,
		/// builds the table.
		/// </summary>
		void Start () 
		{
			gameVersion.gameObject.SetActive (false);
			UpdateGameVersion ();
			EnableWinLabel (false);
		}

		private void UpdateGameVersion()
		{
				gameVersion.text="V "+Application.version;
		}
		/// <summary>
		/// With keyboard input, closes the bet input fields unless an InputField has focus, and
		/// maps shortcut keys only during COUNTDOWN while something is selected. The date and clock
		/// labels refresh every frame.
		/// </summary>
		void Update () 
		{
			if (UIManager.Instance.inputType == UIManager.InputType.Keyboard) 
			{
				if (EventSystem.current.currentSelectedGameObject != null) 
				{
					if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField> ()) 
					{
						DisableInputFields ();
					}

					if (gameState == GameUtil.GameState.COUNTDOWN) 
					{
						UpdateKeyMapping ();
					}

				} 
				else 
				{
					DisableInputFields ();
				}
			}

			currentDate.text = DateTime.Now.ToString ("dd-MM-yyyy");
			currentTime.text = DateTime.Now.ToString ("hh:mm:ss tt");
		}



		/// <summary>
		/// Tab jumps to the first slot of the next grid: from ANDAR to double slot 00, from BAHAR
		/// to A0 and from DOUBLE to B0. Arrow keys follow Unity's selectable navigation but select
		/// only bet slots. The method assumes a selected object exists, which Update checks before
		/// calling it.
		/// </summary>
		private void UpdateKeyMapping()
		{
			if (Input.GetKeyUp (KeyCode.Tab)) 
			{
				// Tab acts only when the selected object's parent carries BetButtonAB, that is,
				// when focus is inside a bet slot.
				if (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonAB> ())
				{
					BetButtonAB betButton = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonAB> ();
					switch (betButton.buttonSection) 
					{
					case BetButtonAB.ButtonSection.ANDAR:
						GameObject.Find ("00").GetComponent<BetButtonAB> ().numberSelection ();
					break;

					case BetButtonAB.ButtonSection.BAHAR:
						GameObject.Find ("A0").GetComponent<BetButtonAB> ().numberSelection ();
					break;

					case BetButtonAB.ButtonSection.DOUBLE:
						GameObject.Find ("B0").GetComponent<BetButtonAB> ().numberSelection ();
					break;
					}


				}
			} 
			else if (Input.GetKeyUp (KeyCode.LeftArrow)) 
			{
				Selectable nextSelectable =  EventSystem.current.currentSelectedGameObject.GetComponent<Selectable> ().FindSelectableOnLeft ();

				if (nextSelectable != null && nextSelectable.GetComponent<BetButtonAB> ())
				{
					nextSelectable.GetComponent<BetButtonAB> ().numberSelection ();
				}
			}
			else if (Input.GetKeyUp (KeyCode.RightArrow)) 
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable> ().FindSelectableOnRight ();

				if (nextSelectable != null && nextSelectable.GetComponent<BetButtonAB> ())
				{
					nextSelectable.GetComponent<BetButtonAB> ().numberSelection ();
				}
			}
			else if (Input.GetKeyUp (KeyCode.UpArrow))
			{
				Selectable nextSelectable =  EventSystem.current.currentSelectedGameObject.GetComponent<Selectable> ().FindSelectableOnUp ();

				if (nextSelectable != null && nextSelectable.GetComponent<BetButtonAB> ())
				{
					nextSelectable.GetComponent<BetButtonAB> ().numberSelection ();
				}

			}
			else if (Input.GetKeyUp (KeyCode.DownArrow)) 
			{
				Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable> ().FindSelectableOnDown ();

				if (nextSelectable != null && nextSelectable.GetComponent<BetButtonAB> ())
				{
					nextSelectable.GetComponent<BetButtonAB> ().numberSelection ();
				}

			}
			else if(Input.GetKeyUp(KeyCode.C))
			{
				ClearBtnPressed ();
			}
			else if(Input.GetKeyUp(KeyCode.D))
			{
				DoubleBtnPressed ();
			}
			else if(Input.GetKeyUp(KeyCode.R))
			{
				RepeatBtnPressed ();
			}
			else if(Input.GetKeyUp(KeyCode.I))
			{
				InfoBtnPressed ();
			}
			else if(Input.GetKeyUp(KeyCode.Return) && deviceType == GameUtil.GameDeviceType.PRINT)
			{
				BetBtnPressed ();
			}
			else if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(infoPanel.gameObject.activeSelf)
				{
					infoPanel.gameObject.SetActive (false); 
				}
				else
				{
					Quit ();
				}
			}
		}

		#endregion UNITY_CALL_BACK_REGION

		#region Publically Available functions
		private void Quit ()
		{
			UIManager.Instance.header.CloseTripleChance ();
		}

		/// <summary>
		/// Walks the static betButtons list shared by all instances; a slot not in that list keeps
		/// its input field.
		/// </summary>
		public void DisableInputFields()
		{
			foreach (BetButtonAB button in betButtons)
			{
				button.DisableInputField ();
			}
		}


		/// <summary>
		/// Prepares a table: it sets the device mode, creates the bet dictionaries, rebuilds all
		/// three grids, wires the buttons, creates the info and win UI and finds both wheel
		/// scripts. Listeners are added, not replaced, so a second call makes each click run its
		/// handler twice.
		/// </summary>
		public void InitGame(string gID,GameUtil.GameDeviceType gdt)
		{
			firstGame = true;
			gameID = gID;
			deviceType = gdt;
			gameSpinState = GameUtil.GameSpinState.SESSION;

			// Both modes show the draw-time panel. Only PRINT shows the bet button, because NORMAL
			// submits automatically at stop-betting.
			switch (deviceType)
			{
			case GameUtil.GameDeviceType.PRINT:
				drawTimePanel.SetActive (true); //Retail device layer
				betBtn.gameObject.SetActive (true); 
				break;
			case GameUtil.GameDeviceType.NORMAL:
				drawTimePanel.SetActive (true); //Retail device layer
				betBtn.gameObject.SetActive (false);
				break;
			}


			balanceAnim.SetActive (false);
			seatBetDict = new Dictionary<string, int> ();
			previousBet = new Dictionary<string, int> ();
			winFrameAnim.SetActive (false);
			InitAndarBetContainer ();
			InitBaharBetContainer ();
			InitDoubleBetContainer ();
			infoPanel.gameObject.SetActive (false);

			clearBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					ClearBtnPressed (); 
				});
			rebetBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					RepeatBtnPressed (); 
				});
			doubleUpBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					DoubleBtnPressed ();  
				});
			tripleUpBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					TripleBtnPressed ();  
				});
			infoBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					InfoBtnPressed (); 
				});
			betBtn.onClick.AddListener (() => 
				{
					AudioManager.Instance.PlayMusic (AudioManager.Music.INFO_AB);
					BetBtnPressed (); 
				});

			// All play buttons start disabled; they are enabled later as bets and rounds allow.
			EnablePlayButton (GameUtil.ButtonType.BET, false);
			EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
			EnablePlayButton (GameUtil.ButtonType.REPEAT, false);
			EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
			EnablePlayButton (GameUtil.ButtonType.TRIPLE, false);

			highlight.SetActive (false);

			InitSlotInfo ();	
			// Wires the random buttons to section 2, whose seats come from
			// GameController.section2Slots.
			initRandomBetUI (secLeftRandom, sec2RandBetChips, 2);

			// Selects the first chip so that curChip has a value before any bet is placed.
			selectedChip [0].GetComponent<BetChipAB> ().SelectChip (selectedChip [0].GetComponent<BetChipAB> ().chips);
			curChip = selectedChip [0].GetComponent<BetChipAB> ().chips;

			//Spinning Wheel 
			spinWheelCtrl2 = wheel.transform.Find ("midWheel").gameObject;
			// The mid wheel receives the first digit of the lucky number and the inner wheel the
			// second, as set in StartWheelRotation.
			spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent (typeof(SpinWheelnew));              
			spinWheelCtrl3 = wheel.transform.Find ("innerWheel").gameObject;
			spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent (typeof(SpinWheelnew));


			// One win dialog per game, parented to betSlotInfoLayer and stretched by zero offsets
			// to fill it; OnDestroy removes it.
			winDialog = Instantiate (winDialogPrefab);
			winDialog.GetComponent<WinDialogAB> ().EnableDialog (false);
			winDialog.transform.SetParent (betSlotInfoLayer.transform);
			winDialog.transform.localScale = new Vector3 (1, 1, 1);
			winDialog.GetComponent<RectTransform> ().offsetMin = new Vector3 (0, 0, 0);
			winDialog.GetComponent<RectTransform> ().offsetMax = new Vector3 (0, 0, 0);


			windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);


			highlight.GetComponent<HighlightAB> ().Reset ();
			wheel.GetComponent<WheelAB> ().Reset ();
			DisableInputFields ();
			UIManager.Instance.EnablePanelContainer ();
		}

		/// <summary>
		/// Creates the hover and win info panels from prefabs, all hidden, under betSlotInfoLayer.
		/// Three panels come from betSlotInfoPrefab: one for placed bets and one each for
		/// single-grid and double-grid wins, so both kinds of win can show together.
		/// </summary>
		public void InitSlotInfo()
		{
			//SLOT UI INIT
			betSlotInfoUI = Instantiate (betSlotInfoPrefab);
			betSlotInfoUI.SetActive (false);
			betSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
			betSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			//SINGLE BET WON SLOT UI INIT
			winSingleBetSlotInfoUI = Instantiate (betSlotInfoPrefab);
			winSingleBetSlotInfoUI.SetActive (false);
			winSingleBetSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
			winSingleBetSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			//DOUBLE BET WON SLOT UI INIT
			winDoubleBetSlotInfoUI = Instantiate (betSlotInfoPrefab);
			winDoubleBetSlotInfoUI.SetActive (false);
			winDoubleBetSlotInfoUI.transform.SetParent (betSlotInfoLayer.transform);
			winDoubleBetSlotInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			//TOTAL PLAYED UI ININT
			totalPlayInfoUI = Instantiate (totalPlayInfoPrefab);
			totalPlayInfoUI.SetActive (false);
			totalPlayInfoUI.transform.SetParent (betSlotInfoLayer.transform);
			totalPlayInfoUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);


			//SLOT UI INIT RETAIL
			betSlotInfoRUI = Instantiate (betSlotInfoRPrefab);
			betSlotInfoRUI.SetActive (false);
			betSlotInfoRUI.transform.SetParent (betSlotInfoLayer.transform);
			betSlotInfoRUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			//TOTAL PLAYED UI ININT RETAIL
			totalPlayInfoRUI = Instantiate (totalPlayInfoRPrefab);
			totalPlayInfoRUI.SetActive (false);
			totalPlayInfoRUI.transform.SetParent (betSlotInfoLayer.transform);
			totalPlayInfoRUI.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		}

		public void UpdateNextSpinTxt(string data) 
		{
			nextSpin.text = data;
		}

		/// <summary>
		/// Copies the loop values into locals before building each lambda so that each button keeps
		/// its own count and button; capturing i directly would give every listener the final value
		/// of i.
		/// </summary>
		private void initRandomBetUI(Button[] randButtons,int[] secRandBetChips, int section)
		{
			for (int i = 0; i < randButtons.Length; i++) 
			{
				int randomChip = secRandBetChips [i];
				Button randButton = randButtons [i];
				randButtons [i].onClick.AddListener (() => 
					{ 
						RandBet (section, randomChip, randButton); 
					});
			}
		}

		/// <summary>
		/// Plays a sound, stakes random seats through GenRandomBet and, if any seat was staked,
		/// resets the section-2 button sprites and lights the pressed one. A PARTIAL or NONE result
		/// leaves NOT_ENOUGH_POINTS in the status line, even after a max-limit error, while the
		/// alert dialog keeps the text OnError set.
		/// </summary>
		public void RandBet(int section, int randomChip, Button button)
		{
			AudioManager.Instance.PlayMusic (AudioManager.Music.BUTTON_AB);
			GameUtil.RandomBet randomBet = GenRandomBet (section, randomChip, OnError);
			bool sendRequest = false;
			bool showWarning = false;
			switch (randomBet) 
			{
			case GameUtil.RandomBet.FULL:
				sendRequest = true;
				break;
			case GameUtil.RandomBet.PARTIAL:
				sendRequest = true;
				showWarning = true;
				break;
			case GameUtil.RandomBet.NONE:
				sendRequest = false;
				break;
			}

			if (sendRequest) 
			{
				if (section == 2) 
				{
					OnClearLeftRandom ();
				} 
				else 
				{
					
				}

				// Maps the count to its enabled sprite by index. The 100 case reads an eighth
				// sprite, and counts not listed leave the sprite unchanged.
				switch (randomChip) 
				{
				case 5:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [0];
					break;
				case 10:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [1];
					break;
				case 15:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [2];
					break;
				case 20:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [3];
					break;
				case 25:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [4];
					break;
				case 50:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [5];
					break;
				case 75:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [6];
					break;
				case 100:
					button.GetComponent<Image> ().sprite = randSpritesEnabled [7];
					break;
				}
			}

			if (!sendRequest || showWarning) 
			{
				Debug.Log ("show warning");
				UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
			}
		}


		/// <summary>
		/// Shared error handler for bet actions. MaxLimitReachedException shows the limit message;
		/// any other exception is reported as not enough points, both in the status line and in the
		/// alert dialog.
		/// </summary>
		public void OnError(Exception e) 
		{
			if (e is MaxLimitReachedException) 
			{
				UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
				UIManager.Instance.alertDialog.SetActive (true);
				UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText (Constants.MAX_LIMIT_REACHED);
			}
			else 
			{
				UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
				UIManager.Instance.alertDialog.SetActive (true);
				UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
			}
		}

		/// <summary>
		/// Restores each section-2 random button to its disabled sprite by position, so
		/// randSpritesDisabled needs one entry per button.
		/// </summary>
		public void OnClearLeftRandom()
		{
			int count = 0;
			foreach (Button r in secLeftRandom)
			{
				r.GetComponent<Image> ().sprite = randSpritesDisabled [count];
				count++;
			}
		}

		/// <summary>
		/// Rebuilds ten slots named A0 to A9 with the digit as label; HighlightWonNumber finds the
		/// winner by that name. Unity's Destroy takes effect at the end of the frame, so the old
		/// children still exist while the new ones are added.
		/// </summary>
		public void InitAndarBetContainer()
		{
			foreach (Transform child in andarBetContainer.transform) 
			{
				Destroy (child.gameObject);
			}

			for (int x = 0; x < 10; x++) 
			{
				GameObject betSlot = Instantiate (andarBetSlotPrefab);
				betSlot.transform.SetParent (andarBetContainer.transform);
				betSlot.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				betSlot.GetComponent<BetButtonAB> ().buttonSection = BetButtonAB.ButtonSection.ANDAR;
				betSlot.GetComponent<BetButtonAB> ().DisableInputField ();
				betSlot.GetComponent<Image> ().sprite = andarImg;
				betSlot.GetComponent<Animator> ().enabled = false;
				betSlot.transform.GetChild(0).gameObject.SetActive(false);
				betSlot.transform.GetChild(1).GetComponent<Text> ().text = x.ToString ();
				betSlot.transform.GetChild(2).GetComponent<Text> ().text = string.Empty;
				betSlot.name ="A"+x;

			}
		}

		/// <summary>
		/// Same as the ANDAR grid with names B0 to B9. The winning B slot is the first digit of the
		/// lucky number and the winning A slot is the second.
		/// </summary>
		public void InitBaharBetContainer()
		{
			foreach (Transform child in baharBetContainer.transform) 
			{
				Destroy (child.gameObject);
			}

			for (int x = 0; x < 10; x++) 
			{
				GameObject betSlot = Instantiate (baharBetSlotPrefab);
				betSlot.transform.SetParent (baharBetContainer.transform);
				betSlot.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				betSlot.GetComponent<BetButtonAB> ().buttonSection = BetButtonAB.ButtonSection.BAHAR;
				betSlot.GetComponent<BetButtonAB> ().DisableInputField ();
				betSlot.GetComponent<Image> ().sprite = baharImg;
				betSlot.GetComponent<Animator> ().enabled = false;
				betSlot.transform.GetChild(0).gameObject.SetActive(false);
				betSlot.transform.GetChild(1).GetComponent<Text> ().text = x.ToString ();
				betSlot.transform.GetChild(2).GetComponent<Text> ().text = string.Empty;
				betSlot.name ="B"+x;
			}
		}

		/// <summary>
		/// Builds 100 slots named 00 to 99 in a red and green checkerboard. tempColorHolder flips
		/// at every multiple of ten, so rows 00-09, 20-29 and so on put red on odd numbers, and
		/// rows 10-19, 30-39 and so on put red on even numbers: 00 is green, 01 red, 10 red, 11
		/// green.
		/// </summary>
		public void InitDoubleBetContainer()
		{
			foreach (Transform child in doubleBetContainer.transform) 
			{
				Destroy (child.gameObject);
			}

			string tempColorHolder = string.Empty;

			for (int x = 0; x < 100; x++) 
			{
				if (x % 10 == 0) 
				{
					// Toggles between "red" and empty every ten slots; the value only decides
					// which parity gets the red prefab.
					tempColorHolder = (tempColorHolder == string.Empty) ? "red" : string.Empty;
				}

				GameObject betSlot = null;

				if (tempColorHolder == string.Empty)
				{
					if (x % 2 == 0) 
					{
						//RED
						betSlot = Instantiate (doubleBetSlotPrefabR);
						// redBtn lets the end of Highlight restore the red label colour for this
						// slot.
						betSlot.GetComponent<BetButtonAB> ().redBtn = true;
						betSlot.GetComponent<Image> ().sprite = redImg;
						betSlot.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (255, 0, 255, 255);
					}
					else 
					{
						//Green
						betSlot = Instantiate (doubleBetSlotPrefabG);
						betSlot.GetComponent<Image> ().sprite = greenImg;
						betSlot.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (50, 200, 50, 255); ;
					}
				}
				else 
				{
					if (x % 2 == 0) 
					{
						//Green
						betSlot = Instantiate (doubleBetSlotPrefabG);
						betSlot.GetComponent<Image> ().sprite = greenImg;
						betSlot.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (50, 200, 50, 255); ;
					}
					else 
					{
						//RED
						betSlot = Instantiate (doubleBetSlotPrefabR);
						betSlot.GetComponent<BetButtonAB> ().redBtn = true;
						betSlot.GetComponent<Image> ().sprite = redImg;
						betSlot.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (255, 0, 255, 255);
					}
				}

				betSlot.transform.SetParent (doubleBetContainer.transform);
				betSlot.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				betSlot.GetComponent<BetButtonAB> ().buttonSection = BetButtonAB.ButtonSection.DOUBLE;
				betSlot.GetComponent<BetButtonAB> ().DisableInputField ();
				betSlot.transform.GetChild(0).gameObject.SetActive(false);
				betSlot.transform.GetChild(1).GetComponent<Text> ().text = x.ToString ();
				betSlot.transform.GetChild(2).GetComponent<Text> ().text = string.Empty;
				betSlot.transform.GetChild(1).GetComponent<Outline> ().enabled = true;
				// D2 pads to two digits, so slot 5 is named 05, matching the two-character lucky
				// number that HighlightWonNumber looks up.
				betSlot.name = x.ToString("D2");
			}
		}

		/// <summary>
		/// Searches the whole scene by object name and returns null when nothing matches.
		/// </summary>
		public GameObject GetSeatBySeatNo(string seatNo)
		{
			GameObject seat = GameObject.Find (seatNo);
			return seat;
		}

		/// <summary>
		/// Plays Win on each grid slot that paid and Lucky on the others, and places an info panel
		/// with seat, stake and win over each paying slot. For number 37 the slots are double 37,
		/// A7 from the second digit and B3 from the first. Highlight passes its single, doubleW and
		/// triple arguments here as the andar, bahar and double wins, in that order. A number
		/// shorter than two characters throws in Substring.
		/// </summary>
		public void HighlightWonNumber (string number, float totaWin, float andarWin, float baharWin, float doubleWin)
		{
			andarBetWinChips = 0;
			baharBetWinChips = 0;
			doubleBetWinChips = 0;
			totalBetWinChips = 0;

			string section2Number = number.Substring(1,1);
			string section1Number = number.Substring (0, 1);
			string section3Number = number;

			GameObject doubleWonSlot = doubleBetContainer.transform.Find(section3Number).gameObject;
			GameObject andarWonSlot = andarBetContainer.transform.Find("A"+section2Number).gameObject;
			GameObject bahartWonSlot = baharBetContainer.transform.Find("B"+section1Number).gameObject;
			GameController gameController = GameController.Instance;

			andarBetWinChips = andarWin;
			baharBetWinChips = baharWin;
			doubleBetWinChips = doubleWin;
			totalBetWinChips = totaWin;
			Vector3 slotPos = new Vector3 (0.5f, 0.7f, 0);

			if (andarBetWinChips > 0)
			{
				andarWonSlot.GetComponent<Animator> ().enabled = true;

				andarWonSlot.GetComponent<Animator> ().StopPlayback ();
				andarWonSlot.GetComponent<Animator> ().Play ("Win");

				string key = andarWonSlot.GetComponent<BetButtonAB> ().seat;
				int tempUsed = 0;

				if (seatBetDict.ContainsKey (key)) 
				{
					tempUsed = seatBetDict [key];
				}


				// betPriceMap is keyed by seat length. When that length has no entry, the slot
				// still animates but no panel is shown.
				if (gameController.betPriceMap.ContainsKey (key.Length)) 
				{
					winSingleBetSlotInfoUI.SetActive (true);
					winSingleBetSlotInfoUI.transform.position = andarWonSlot.transform.position + slotPos;
					winSingleBetSlotInfoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = key;
					winSingleBetSlotInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = tempUsed.ToString ();
					winSingleBetSlotInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = andarBetWinChips.ToString ();
				}
			}
			else 
			{
				andarWonSlot.GetComponent<Animator> ().enabled = true;
				andarWonSlot.GetComponent<Animator> ().Play ("Lucky");
			}


			// The andar and bahar wins share winSingleBetSlotInfoUI, so when both pay, the panel
			// ends up over the B slot showing the bahar figures.
			if (baharBetWinChips > 0)
			{
				string key = bahartWonSlot.GetComponent<BetButtonAB> ().seat;
				int tempUsed = 0;
				if (seatBetDict.ContainsKey (key)) 
				{
					tempUsed = seatBetDict [key];
				}

				bahartWonSlot.GetComponent<Animator> ().enabled = true;

				bahartWonSlot.GetComponent<Animator> ().StopPlayback ();
				bahartWonSlot.GetComponent<Animator> ().Play ("Win");


				if (gameController.betPriceMap.ContainsKey (key.Length)) 
				{
					winSingleBetSlotInfoUI.SetActive (true);
					winSingleBetSlotInfoUI.transform.position = bahartWonSlot.transform.position + slotPos;
					winSingleBetSlotInfoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = key;
					winSingleBetSlotInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = tempUsed.ToString ();
					winSingleBetSlotInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = baharBetWinChips.ToString ();
				}
			}
			else 
			{
				bahartWonSlot.GetComponent<Animator> ().enabled = true;
				bahartWonSlot.GetComponent<Animator> ().Play ("Lucky");
			}

			if (doubleBetWinChips > 0) 
			{
				Debug.Log (number);
				string key = doubleWonSlot.GetComponent<BetButtonAB> ().seat;
				int tempUsed = 0;
				if (seatBetDict.ContainsKey (key)) 
				{
					tempUsed = seatBetDict [key];
				}

				doubleWonSlot.GetComponent<Animator> ().enabled = true;

				doubleWonSlot.GetComponent<Animator> ().StopPlayback ();
				doubleWonSlot.GetComponent<Animator> ().Play ("Win");

				// The double slot's nested first child is switched on for a win and off otherwise;
				// the label turns black in both cases.
				doubleWonSlot.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
				doubleWonSlot.transform.GetChild (1).GetComponent<Text> ().color = Color.black;


				if (gameController.betPriceMap.ContainsKey (key.Length)) 
				{
					winDoubleBetSlotInfoUI.SetActive (true);
					winDoubleBetSlotInfoUI.transform.position = doubleWonSlot.transform.position + slotPos;
					winDoubleBetSlotInfoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = key;
					winDoubleBetSlotInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = tempUsed.ToString ();
					winDoubleBetSlotInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = doubleBetWinChips.ToString ();
				}
			}
			else 
			{
				doubleWonSlot.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
				doubleWonSlot.transform.GetChild (1).GetComponent<Text> ().color = Color.black;

				doubleWonSlot.GetComponent<Animator> ().enabled = true;
				doubleWonSlot.GetComponent<Animator> ().Play ("Lucky");
			}

			// On a win: frame, win label, wheel win animation, balance animation and, three
			// seconds later, the win dialog.
			if (totalBetWinChips > 0) 
			{
				EnableWinFrame ();
				EnableWinLabel (true);
				wheel.GetComponent<WheelAB>().CancelTweens();
				wheel.GetComponent<WheelAB> ().ShowWinAnim (true);
				UpdateStatusMsg (Constants.YOU_WIN);
				balanceAnim.SetActive (true);
				StartCoroutine (ShowWinDialog ());
			} 
			else 
			{
				UpdateStatusMsg (Constants.GOOD_LUCK_NEXT);
				wheel.GetComponent<WheelAB>().ShowWinAnim(false);
			}
			ButtonBlocker2.gameObject.SetActive (false);
			UIManager.Instance.header.EnableCloseGameBtn (true);
			EnablePlayButton (GameUtil.ButtonType.INFO, true);
			// EnableBettingState runs five seconds after the highlight to open the next round.
			// Invoke uses the method name as a string, so renaming that method silently stops this
			// call.
			Invoke ("EnableBettingState", 5);
		}

		/// <summary>
		/// Shows the frame for four seconds; HideWinFrame is also called by name through Invoke.
		/// </summary>
		private void EnableWinFrame()
		{
			winFrameAnim.SetActive (true);
			Invoke ("HideWinFrame", 4);
		}

		private void HideWinFrame()
		{
			winFrameAnim.SetActive (false);
		}


		/// <summary>
		/// FindObjectsOfType returns only active GroupBtnAB objects, so an inactive group button
		/// keeps its previous state.
		/// </summary>
		public void EnableArrayBtn(GroupBtnAB.ButtonStateG state)
		{
			GroupBtnAB[] groupBtn = GameObject.FindObjectsOfType<GroupBtnAB>();
			foreach (GroupBtnAB btn in groupBtn)
			{
				btn.UpdateState (state);

			}
		}

		/// <summary>
		/// Waits three seconds, fills the dialog from the win fields as they are at that moment,
		/// shows it and closes it three seconds later.
		/// </summary>
		private IEnumerator ShowWinDialog()
		{
			yield return new WaitForSeconds (3);
			WinDialogAB winDlg = winDialog.GetComponent<WinDialogAB> ();
			winDlg.SetWinData (totalBetWinChips.ToString (), andarBetWinChips.ToString (), baharBetWinChips.ToString (), doubleBetWinChips.ToString ());
			winDlg.EnableDialog (true);
			Invoke ("CloseWinDialog", 3);
		}

		public void CloseWinDialog()
		{
			winDialog.GetComponent<WinDialogAB> ().EnableDialog (false);
		}

		/// <summary>
		/// Sets interactable on the chosen button and swaps in the enabled sprite only when
		/// enabling; disabling keeps whatever sprite is current. Button types not listed, INFO
		/// aside, are ignored.
		/// </summary>
		public void EnablePlayButton(GameUtil.ButtonType bttonType, bool enable)
		{

			switch (bttonType) 
			{
			case GameUtil.ButtonType.CLEAR:
				if (enable) 
				{
					clearBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				clearBtn.interactable = enable;
				break;

			case GameUtil.ButtonType.DOUBLE:
				if (enable) 
				{
					doubleUpBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				doubleUpBtn.interactable = enable;
				break;

			case GameUtil.ButtonType.TRIPLE:
				if (enable) 
				{
					tripleUpBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				tripleUpBtn.interactable = enable;
				break;

			case GameUtil.ButtonType.INFO:
				if (enable) 
				{
					infoBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				infoBtn.interactable = enable;
				break;

			case GameUtil.ButtonType.REPEAT:
				if (enable) 
				{
					rebetBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				rebetBtn.interactable = enable;
				break;

			case GameUtil.ButtonType.BET:
				if (enable) 
				{
					betBtn.GetComponent<Image> ().sprite = btnEnabled;
				}

				betBtn.interactable = enable;
				break;
			}


		}

		public void EnableInfoAnimation(bool enable)
		{
		}

		public void EnableWinLabel(bool enable) 
		{
			winTxt.gameObject.SetActive (enable);
		}

		/// <summary>
		/// Fills history row index with the first digit, second digit, whole number and time, so
		/// data 37 shows 3, 7 and 37. An empty data string or an index of 10 or more leaves the row
		/// unchanged, and data shorter than two characters throws.
		/// </summary>
		public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "") {
			if (index < 10 && data != string.Empty) 
			{
				gamePlayHis [index].GetChild (0).GetComponent<Text>().text = data.Substring(0,1);
				gamePlayHis [index].GetChild (1).GetComponent<Text>().text = data.Substring(1,1);
				gamePlayHis [index].GetChild (2).GetComponent<Text>().text = data; 
				gamePlayHis [index].GetChild (4).GetComponent<Text>().text = time; 
				if(GameController.Instance.playerBonus)
				{
					// Bonus 0 and 1 both show bonusSprites[0], and bonus n above 1 shows
					// bonusSprites[n-1]. Without playerBonus the first sprite shows whatever the
					// bonus.
					gamePlayHis [index].GetChild (3).GetComponent<Image>().sprite = powerSpinImg.bonusSprites[(bonus==0)? 0 : bonus-1];
				}
				else
				{
					gamePlayHis [index].GetChild (3).GetComponent<Image>().sprite = powerSpinImg.bonusSprites[0];
				}
			}
		}

		public void UpdateWonChips(string chips) 
		{
			winTxt.text = chips;
		}

		#region BTN_PRESS
		public void ClearBtnPressed()
		{

			DisableInputFields ();
			SendClearRequest (false);
		}

		public void RepeatBtnPressed()
		{
			SendRebetRequest (OnError);
		}

		public void InfoBtnPressed()
		{
			UIManager.Instance.EnableInfoPanel (gameID, rules);
		}

		public void DoubleBtnPressed()
		{
			SendDoubleRequest (OnError);
		}

		public void TripleBtnPressed()
		{
			SendTripleRequest (OnError);
		}

		/// <summary>
		/// SendAllBetRequest must read seatBetDict before the clear empties it. The clear runs with
		/// betClr true, which zeroes inPlay without refunding it, so on PRINT devices the submitted
		/// stake stays deducted from balance.
		/// </summary>
		public void BetBtnPressed()
		{
			SendAllBetRequest ();
			SendClearRequest (true);
		}
		#endregion

		public void UpdateResult(string data)
		{
			this.Result.text = data;
		}

		/// <summary>
		/// Inserts DC in the middle of the id: abcd becomes abDCcd, abc becomes aDCbc (mid is 1), x
		/// becomes xDC and an empty id becomes DC.
		/// </summary>
		public void UpdateRoomID(string roomid)
		{
			if (roomid.Length >= 2) 
			{
				int mid = roomid.Length / 2;
				string a = roomid.Substring (0, mid);
				string b = roomid.Substring (mid, roomid.Length - mid);

				roomid = a + "DC" + b;
			}
			else 
			{
				roomid = roomid + "DC";
			}

			txtRoomID.text = roomid;
		}

		/// <summary>
		/// Colours the timer green above 15 seconds, yellow from 15 down to 6 and red at 5 or less.
		/// It then drains the bar by the elapsed share: with totalGameTime 60 and sec 45, t is 15
		/// and the fill is 1 - 0.25 = 0.75.
		/// </summary>
		public void UpdateTimer(int sec)
		{
			txtTimer.text = sec.ToString ("D2");
			if (sec <= 15 && sec > 5) 
			{
				timerBg.color = Color.yellow;
				txtTimer.color = Color.yellow;
			}
			else if(sec <= 5)
			{
				timerBg.color = new Color32 (214,21,24,255);
				txtTimer.color = new Color32 (214,21,24,255);
			}
			else
			{
				timerBg.color = Color.green;
				txtTimer.color = Color.green;
			}

			float t = totalGameTime - sec;
			UpdateTimerBar(t / totalGameTime);
		}

		public void UpdateInPlayChips(int inp)
		{
			txtInPlay.text = Convert.ToString (inp);
		}

		/// <summary>
		/// Applies the blockers and status text for the current gameState; any other state changes
		/// nothing.
		/// </summary>
		public void UpdateMsg()
		{

			switch (gameState) 
			{
			case GameUtil.GameState.STOP_BETTING: 
				ButtonBlocker.gameObject.SetActive (true);
				ButtonBlocker2.gameObject.SetActive (true);
				UpdateStatusMsg (Constants.NO_MORE_PLAY);
				break;

			case GameUtil.GameState.COUNTDOWN:
				UpdateStatusMsg (Constants.PLACE_YOUR_CHIPS);
				AudioManager.Instance.PlayEffects (AudioManager.Effects.PLACE_BETS);
				ButtonBlocker.gameObject.SetActive (false);
				ButtonBlocker2.gameObject.SetActive (false);
				EnableWinLabel (false);
				break;
			}
		}

		/// <summary>
		/// ButtonBlocker2 is null-checked before use; ButtonBlocker is expected to be assigned.
		/// </summary>
		public void EnableBlocker(bool enabled) 
		{
			if (enabled) 
			{
				ButtonBlocker.gameObject.SetActive (true);
				if(ButtonBlocker2)
				ButtonBlocker2.gameObject.SetActive (true);
			}
			else 
			{
				if(ButtonBlocker2)
				ButtonBlocker2.gameObject.SetActive (false);
				ButtonBlocker.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Opens a new round. Any stakes are copied into previousBet for repeat, the balance and
		/// power-mode display are refreshed, inPlay and the stakes are zeroed, the blockers are
		/// lifted and the spin state returns to SESSION. inPlay is zeroed before SendClearRequest,
		/// so that call adds nothing back and the settled stakes stay deducted.
		/// </summary>
		void EnableBettingState()
		{
			// Repeat is enabled only when the round had stakes; otherwise previousBet keeps the
			// older round.
			if (seatBetDict.Count > 0) 
			{
				EnablePlayButton (GameUtil.ButtonType.REPEAT, true);
				EnablePlayButton (GameUtil.ButtonType.BET, false);
				previousBet.Clear ();
				foreach(KeyValuePair<string, int> bet in seatBetDict)
				{
					previousBet.Add (bet.Key, bet.Value);
				}
			}
			UpdateBalance (balance);
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			UpdateMsg ();
			inPlay = 0;
			seatBetDict.Clear ();
			EnableBlocker(false);
			UpdateInPlayChips (inPlay);
			wheel.GetComponent<WheelAB> ().ShowPowerModeOnReset ();
			SendClearRequest ();
			gameSpinState = GameUtil.GameSpinState.SESSION;
		}

		/// <summary>
		/// Sets the text and restarts the blink animation; when a handler calls this several times,
		/// the last message is the one left showing.
		/// </summary>
		public void UpdateStatusMsg(string msg) 
		{
			txtMsg.text = msg;
			blinkAnimator.Play ("BlinkAB");
		}

		/// <summary>
		/// time is the elapsed fraction, 0 to 1; the bar shows the remaining share.
		/// </summary>
		public void UpdateTimerBar(float time)
		{
			timerBg.fillAmount = 1 - time;
		}

		void HideMsg() 
		{
			txtMsg.text = string.Empty;
		}

		public void CancelTweens()
		{
			wheel.GetComponent<WheelAB> ().CancelTweens ();
		}

		public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
		{
			// The argument order swaps here: WheelAB takes the value first and the mode second.
			wheel.GetComponent<WheelAB> ().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
		}

		/// <summary>
		/// Both arguments are ignored; the wheel resets its power display in every case.
		/// </summary>
		public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelAB> ().ShowPowerModeOnReset ();
		}

		public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
		{
			// Passes the value before the mode, as WheelAB expects.
			wheel.GetComponent<WheelAB> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
		}

		public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
		{
			wheel.GetComponent<WheelAB> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
		}

		/// <summary>
		/// Destroys the dialog and info panels that InitGame and InitSlotInfo created under
		/// betSlotInfoLayer, including the two static ones.
		/// </summary>
		void OnDestroy()
		{
			Destroy (winDialog);
			Destroy (betSlotInfoUI);
			Destroy (winSingleBetSlotInfoUI);
			Destroy (winDoubleBetSlotInfoUI);
			Destroy (totalPlayInfoUI);
			Destroy (betSlotInfoRUI);
			Destroy (totalPlayInfoRUI);

		}


		#region CLEAR_ACTION
		/// <summary>
		/// Clears every slot's display, adds up the cleared chips from seatBetDict, resets the
		/// random buttons and sets the play buttons. Clear empties seatBetDict before calling this,
		/// so on that path clearedChips is 0 and Clear and Double end up disabled.
		/// </summary>
		public void clrAction(bool timeOver = false)
		{
			int clearedChips = 0;
			foreach (BetButtonAB button in betButtons) 
			{
				button.Clear ();
				if (seatBetDict.ContainsKey (button.seat)) 
				{
					clearedChips += seatBetDict [button.seat];
				}
			}

			OnClearLeftRandom ();

			if (clearedChips <= 0) 
			{
				EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
			}

			if (previousBet.Count > 0)
			{
				EnablePlayButton (GameUtil.ButtonType.REPEAT, true);
			}

			// timeOver is true from the five-second mark on PRINT devices, where the info button
			// is disabled.
			if (timeOver) 
			{
				EnablePlayButton (GameUtil.ButtonType.INFO, false);
			} 
			else 
			{
				EnablePlayButton (GameUtil.ButtonType.INFO, true);
			}
		}

		/// <summary>
		/// Clears a seat's display after its stake falls to zero. When the named object has no
		/// BetButtonAB, names 50 and 100 to 900 map to notResBtns 0 to 9 and any other name uses
		/// index 0. The name must exist in the scene, or GetComponent on Find's null throws.
		/// </summary>
		private void revertUISelectionSystem(string seatNo)
		{
			if (GameObject.Find (seatNo).GetComponent<BetButtonAB> ()) 
			{
				//IF BTN USES (DRAG TYPE)
				BetButtonAB seatBtn = GameObject.Find (seatNo).GetComponent<BetButtonAB> ();
				seatBtn.Clear ();

			}
			else 
			{
				int btnIndex = 0;
				if (seatNo == "50") { btnIndex = 0; }
				else if (seatNo == "100") { btnIndex = 1; }
				else if (seatNo == "200") { btnIndex = 2; }
				else if (seatNo == "300") { btnIndex = 3; }
				else if (seatNo == "400") { btnIndex = 4; }
				else if (seatNo == "500") { btnIndex = 5; }
				else if (seatNo == "600") { btnIndex = 6; }
				else if (seatNo == "700") { btnIndex = 7; }
				else if (seatNo == "800") { btnIndex = 8; }
				else if (seatNo == "900") { btnIndex = 9; }


				var seatBtn = notResBtns [btnIndex].GetComponent<BetButtonAB> ();

				seatBtn.Clear ();

			}
		}


		/// <summary>
		/// Applies a stored reset once the spin has started: it restarts the countdown from the
		/// stored time, hides the win panels, updates the room id and timer, asks for the current
		/// time and marks the data used. It follows the same steps as the SESSION branch of
		/// UpdateResetResponse.
		/// </summary>
		private void PopulateResetData()
		{
			if (countdownTimerCo != null) 
			{
				StopCoroutine (countdownTimerCo);
			}

			// A fresh iterator is needed because a finished or stopped one cannot start again from
			// the top.
			countdownTimerCo = StartCountdown ();
			UIManager.Instance.header.EnableCloseGameBtn (true);
			Debug.Log (nextSpin + " ext spin");
			gameState = GameUtil.GameState.COUNTDOWN;
			Debug.Log ("reset powerSpinMode: " + powerSpinMode);
			Debug.Log ("reset powerSpinValue: " + powerSpinValue);


			UpdateNextSpinTxt (resetData.nextSpin);

			winSingleBetSlotInfoUI.SetActive (false);
			winDoubleBetSlotInfoUI.SetActive (false);
			UpdateTxtColor (leftTxt, new Color32 (255, 255, 255, 255));

			UpdateRoomID (resetData.gameID);
			gameTime = resetData.gameTime;
			UpdateTimer (gameTime);
			GameController.Instance.lagProcessed = false;
			EnableInfoAnimation (true);
			highlight.GetComponent<HighlightAB>().StopHighlightAnim();
			CloseWinDialog ();
			EnableArrayBtn (GroupBtnAB.ButtonStateG.ENABLE);
			StopCoroutine (countdownTimerCo);
			StartCoroutine (countdownTimerCo);
			SendCurrentTimeRequest ();
			resetData.hasData = false;
		}

		#endregion CLEAR_ACTION
		#region SERVER_CALLS
		/// <summary>
		/// Deducts an adjustment. If balance covers it, it is deducted directly. If only balance
		/// plus inPlay covers it, an alert shows, the stakes are cleared back (during COUNTDOWN)
		/// and then it is deducted: balance 50, inPlay 100 and data 120 give 150 - 120 = 30. If
		/// neither covers it, balance is left as it was, but the deducted message still shows.
		/// </summary>
		public void UpdateAdjustPointResponse(float data) 
		{
			if (balance >= data) 
			{
				balance = balance - data;
			}
			else if (balance < data && (balance + inPlay) >= data)
			{
				UIManager.Instance.ShowAlertDialog ("Insufficient Balance..\nContact admin.");
				SendClearRequest ();
				balance = balance - data;
			}
			UpdateBalance (balance);
			Debug.Log (data);
			UpdateStatusMsg ("Rs." + data + " has been deducted from your balance.");
		}

		/// <summary>
		/// Adds the transferred amount to the shared balance and reports it in the status line.
		/// </summary>
		public void UpdateTransferPointResponse(float data) 
		{
			balance = balance + data;
			UpdateBalance(balance);
			Debug.Log (data);
			UpdateStatusMsg ("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// Loads full state on entry: timer lengths, spin history with both wheels snapped to the
		/// first entry's digits, and then betting or stop-betting depending on the time left. The
		/// balance, powerSpinMode and powerSpinValue parameters hide the properties of the same
		/// names, so they only reach the display and the wheel; GameController's balance and the
		/// power properties are not written here.
		/// </summary>
		public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,  List<GameUtil.SpinHistory> spinHistory, bool gameStarted, GameUtil.PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT,string cardData)
		{
			this.gameTime = gameTime;
			this.totalGameTime = totalGameT;
			int count = 0;
			spinHistoryDict.Clear ();
			foreach (GameUtil.SpinHistory data in spinHistory)
			{
				string luckyNumber = data.luckyNo;
				spinHistoryDict.Add (count, data);
				if (count == 0) 
				{
					// The first entry's first digit goes to the middle wheel and its second digit
					// to the inner wheel; 37 sets 3 and 7.
					int section2Number = Convert.ToInt32 (luckyNumber.Substring (0, 1));
					int section1Number = Convert.ToInt32 (luckyNumber.Substring (1, 1));

					spinScriptCS2.temp = section2Number;
					spinScriptCS3.temp = section1Number;

					spinScriptCS2.startRotationImmediate(luckyNumber.Substring (0, 1),2);
					spinScriptCS3.startRotationImmediate(luckyNumber.Substring (1, 1),3);
				}
				count++;
			}
			ShowSpinHistory ();

			// Joining with five seconds or fewer left matches the countdown's stop point, so
			// betting is closed at once.
			if (gameTime <= 5) 
			{
				gameState = GameUtil.GameState.STOP_BETTING;
				DisableUI ();
				EnableArrayBtn (GroupBtnAB.ButtonStateG.DISABLE);
			} 
			else 
			{
				EnableInfoAnimation (true);
				gameState = GameUtil.GameState.COUNTDOWN;
				EnableBettingState ();
				EnableArrayBtn (GroupBtnAB.ButtonStateG.ENABLE);
			}
			UpdateBalance (balance);
			UpdateRoomID (spinID);
			UpdateTimer (gameTime);
			UpdateInPlayChips(inplay);
			ShowPowerModeBeforeSpin (powerSpinMode, powerSpinValue);
			UpdateNextSpinTxt (nextSpin);
			if (balance <= 0) 
			{
				UIManager.Instance.EnablePasswordButton (false);
			}


			// Starts a fresh countdown from the gameTime just set.
			countdownTimerCo = StartCountdown ();
			StartCoroutine (countdownTimerCo);
			gameSpinState = GameUtil.GameSpinState.SESSION;
		}

		/// <summary>
		/// Overwrites local time with the server's; the running countdown carries on from this
		/// value.
		/// </summary>
		public void UpdateCurrentTimeResponse(int sec) 
		{
			gameTime = sec;
			UpdateTimer (sec);
		}

		/// <summary>
		/// Stores the result's power mode, replaces the history and starts WaitForGameOver, which
		/// holds the spin until the local countdown reaches zero. A newer result stops the older
		/// wait. Setting SPINNING makes later reset replies wait in resetData.
		/// </summary>
		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float BetAmount, float winAmount,GameUtil.TotalWinAmount totalWinValue ,List<GameUtil.SpinHistory> spinHistory, float bal, string gID,bool powerSpinM,int powerSpinV) 
		{
			firstGame = false;
			powerSpinValue = powerSpinV;
			powerSpinMode = powerSpinM;
			Debug.Log (luckyNumber + " : lucky number");
			UpdateSpinHistory (spinHistory);
			if (waitForGame != null) 
			{
				StopCoroutine (waitForGame);
			}
			Debug.Log (totalWinValue.andarWin + " Amdar");
			Debug.Log (totalWinValue.baharWin + " bagar");
			waitForGame = WaitForGameOver (luckyNumber, winAmount,totalWinValue.andarWin ,totalWinValue.baharWin ,totalWinValue.doubleWin, hasWin);
			StartCoroutine (waitForGame);

			gameSpinState = GameUtil.GameSpinState.SPINNING;

		}

		public void UpdateCheckNetworkResponse(string cmd, SFSObject obj) 
		{

		}

		/// <summary>
		/// UIUpdate already sets balance from the object; the bal argument then sets the display
		/// again.
		/// </summary>
		public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
		{
			UIUpdate(dt);
			UpdateBalance (bal);
			UpdateInPlayChips (betInplay); 
		}

		/// <summary>
		/// Each array element holds one key, the seat, mapped to its new total. Remove then Add
		/// replaces any earlier stake.
		/// </summary>
		public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr) 
		{
			if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
			{
				foreach (SFSObject obj in seatsChipsDoubeArr)
				{
					string [] keySet = obj.GetKeys ();
					string key = keySet [0];
					int chip = obj.GetInt (key);
					UpdateChipsOnSeat (key, chip);
					seatBetDict.Remove (key);
					seatBetDict.Add (key, chip);
				}
			}
			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);
		}

		/// <summary>
		/// Shows the server's totals, then wipes the history, stakes and displays and reselects the
		/// first chip value.
		/// </summary>
		public void UpdateClearResponse(float bal, int betInplay)
		{
			UpdateBalance(bal);
			UpdateInPlayChips (betInplay);
			ClearGame ();
		}

		public void UpdateStopResponse(string cmd, SFSObject obj) 
		{
		}

		public void UpdateBonusResponse(bool powerMode, int powerValue) 
		{
		}

		/// <summary>
		/// Applies a new round at once when the timer is zero or no spin is running; otherwise it
		/// stores the reset for WaitForGameOver so that the spin animation is not cut short.
		/// </summary>
		public void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
		{
			if (gameTimeR == 0 || gameSpinState == GameUtil.GameSpinState.SESSION) 
			{
				if (firstGame) 
				{
					EnableBettingState ();
				}


				if (countdownTimerCo != null) 
				{
					StopCoroutine (countdownTimerCo);
				}

				countdownTimerCo = StartCountdown ();
				UIManager.Instance.header.EnableCloseGameBtn (true);
				gameState = GameUtil.GameState.COUNTDOWN;
				Debug.Log ("reset powerSpinMode: " + powerSpinMode);
				Debug.Log ("reset powerSpinValue: " + powerSpinValue);
			

				UpdateNextSpinTxt (rData.nextSpin);

				winSingleBetSlotInfoUI.SetActive (false);
				winDoubleBetSlotInfoUI.SetActive (false);
				UpdateTxtColor (leftTxt, new Color32 (255, 255, 255, 255));

				UpdateRoomID (rData.gameID);
				gameTime = rData.gameTime;
				UpdateTimer (gameTime);
				GameController.Instance.lagProcessed = false;
				EnableInfoAnimation (true);
				highlight.GetComponent<HighlightAB>().StopHighlightAnim();
				CloseWinDialog ();
				EnableArrayBtn (GroupBtnAB.ButtonStateG.ENABLE);
				StopCoroutine (countdownTimerCo);
				StartCoroutine (countdownTimerCo);
				SendCurrentTimeRequest ();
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
		/// A ticket id of "0" marks a failed save; otherwise the slip is printed when printing is
		/// on. Stakes are cleared either way, so a later clear refunds nothing.
		/// </summary>
		public void UpdateBetSavedResponse(GameUtil.GameHistory ticketData, float balance, string ticketID,string nextSpinHis)
		{
			if (ticketID == "0") 
			{
				UpdateStatusMsg (Constants.TICKET_SAVED_FAILED);
			}
			else
			{
				UpdateStatusMsg (Constants.TICKET_SAVED + ticketID);
				if (UIManager.Instance.Print)
				{
					UIManager.Instance.printJob.CreateData(ticketData,PrinterComponents.PrintType.BETSAVED);
				}

			}

			seatBetDict.Clear ();
			string time = DateTime.Now.ToString ("MM-dd-yyyy hh:mm tt");


		}

		/// <summary>
		/// A ticket id of "0" marks an invalid claim. Otherwise the balance is replaced, a claim
		/// slip is printed for each history entry whose id text matches, and an open printer panel
		/// is refreshed.
		/// </summary>
		public void UpdateClaimTicketResponse(string ticketID, float bal)
		{
			if (ticketID == "0") 
			{
				UpdateStatusMsg (Constants.INVALID_CLAIM);
			}
			else
			{
				balance = bal;
				UpdateBalance (bal);
				UpdateStatusMsg (Constants.TICKET_CLAIMED);
				if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
				{
					foreach (GameUtil.GameHistory hist in GameController.Instance.gameHistory)
					{
						if (hist.ticketId.ToString() == ticketID)
						{
							UIManager.Instance.printJob.CreateData(hist,PrinterComponents.PrintType.CLAIM);
						}
					}
				}
                if (deviceType == GameUtil.GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                }
			}
		}

		public void UpdateAutoClaimResponse(bool autoC) 
		{	
			if(autoC)
			{
				UpdateStatusMsg("AUTO CLAIM ENABLED");
			}
			else
			{
				UpdateStatusMsg("AUTO CLAIM DISABLED");
			}
		}

		/// <summary>
		/// Updates the balance; when claim printing is on, reloads history to print all claims, and
		/// refreshes an open printer panel on PRINT devices.
		/// </summary>
		public void UpdateClaimTodayTicketResponse(float bal) 
		{
			UpdateBalance (bal);
			if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
			{
				GameController.Instance.loadHistory (PrinterComponents.PrintType.ALL_CLAIM);
			}

			UIManager.Instance.UpdateStatusMsg (Constants.ALL_TICKETS_CLAIMED);
            if (deviceType == GameUtil.GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
            {
                UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
            }
		}

		public void UpdateNotClaimedResponse(string cmd, SFSObject obj) 
		{
		}

		/// <summary>
		/// A tid of "0" marks a failed cancel. Otherwise the balance is replaced, an open printer
		/// panel is refreshed and a cancel slip is printed for each matching history entry.
		/// </summary>
		public void UpdateDeleteResponse(string tid, float bal) 
		{
			if (tid == "0") 
			{
				UpdateStatusMsg (Constants.TICKET_CANCEL_FAILED);
			}
			else
			{
				balance = bal;
				UpdateBalance (balance);
				UpdateStatusMsg (Constants.TICKET_CANCELED);
                if (deviceType == GameUtil.GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
                {
                    UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel(true);
                }
				if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
				{
					foreach (GameUtil.GameHistory hist in GameController.Instance.gameHistory)
					{
						if (hist.ticketId.ToString() == tid)
						{
							UIManager.Instance.printJob.CreateData(hist, PrinterComponents.PrintType.CANCEL);
						}
					}
				}
			}
			Debug.Log (balance);
			Debug.Log (tid + " delete ticket");
		}

		/// <summary>
		/// Each element carries seat and bet; the seat's total is replaced, not added to.
		/// </summary>
		public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
		{
			if (seatsChipsArr != null && seatsChipsArr.Count > 0)
			{
				//"bet", "seat"
				foreach (SFSObject obj in seatsChipsArr)
				{
					string seat = obj.GetText ("seat");
					int bet = obj.GetInt ("bet");
					UpdateChipsOnSeat(seat, bet);
					seatBetDict.Remove(seat);
					seatBetDict.Add(seat, bet);
				}
			}
			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);
		}

		/// <summary>
		/// lastBet is the seat's remaining stake after an undo: zero or less clears the slot and
		/// drops the key, and above zero sets the total and shows the undo.
		/// </summary>
		public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
		{
			if (lastBet <= 0) 
			{
				revertUISelectionSystem (seatNo);
			}
			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);
			if(seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
				seatBetDict.Remove(seatNo);

			if (lastBet > 0) 
			{
				seatBetDict.Remove (seatNo);
				seatBetDict.Add (seatNo, lastBet);
				OnUndo (seatNo, lastBet);
			}
		}

		/// <summary>
		/// Sets each listed seat to its server total, then refreshes the group info display.
		/// </summary>
		public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
		{
			if (bets != null && bets.Count > 0)
			{
				foreach (SFSObject bet in bets)
				{
					int betVal = bet.GetInt ("bet");
					string seatVal = bet.GetText ("seat");
					UpdateChipsOnSeat (seatVal, betVal);
					seatBetDict.Remove (seatVal);
					seatBetDict.Add (seatVal, betVal);
				}
			}
			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);

			GroupBtnAB.RefreshInfoUI ();
		}

		/// <summary>
		/// A bet of zero removes the seat's key, so when every seat is emptied, Clear and Double
		/// are disabled.
		/// </summary>
		public void UpdateClrMbResponse(ISFSArray undobets, float bal, int betInplay)
		{
			if (undobets != null && undobets.Count > 0)
			{
				foreach (SFSObject bet in undobets)
				{
					int betVal = bet.GetInt ("bet");
					string seatVal = bet.GetText ("seat");

					UpdateChipsOnSeat (seatVal, betVal);
					seatBetDict.Remove (seatVal);
					if (betVal > 0) 
					{
						seatBetDict.Add (seatVal, betVal);
					}

				}
			}

			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);
			GroupBtnAB.RefreshInfoUI ();

			if (seatBetDict.Count <= 0) 
			{
				EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
			}
		}

		public void UpdateRandomBetResponse (ISFSArray betsArray, float bal, int betInplay)
		{
			if (betsArray != null && betsArray.Count > 0) 
			{
				foreach (SFSObject obj in betsArray)
				{
					int chip = obj.GetInt ("bet");
					string seatVal = obj.GetText ("seat");
					UpdateChipsOnSeat (seatVal, chip);
					seatBetDict.Remove (seatVal);
					seatBetDict.Add (seatVal, chip);
				}
			}

			UpdateBalance (bal);
			UpdateInPlayChips (betInplay);
		}

		public void UpdatePaySlipResponse(string cmd, SFSObject obj) 
		{

		}

		/// <summary>
		/// A positive in-play total means the server kept the bet; zero or less clears the local
		/// stakes back to balance.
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
				SendClearRequest ();
			}
		}

		public void UpdateBetErrorResponse() 
		{
			UpdateStatusMsg (Constants.BET_NOT_ACCEPTED);
		}

		public void UpdateBetNotSavedResponse(float bal) 
		{
			UpdateStatusMsg (Constants.BET_NOT_ACCEPTED);
			SendClearRequest ();
			UpdateBalance (bal);
		}

		/// <summary>
		/// Closes betting with blockers but no status message. On NORMAL devices the stakes are
		/// submitted here; PRINT devices submit through the bet button.
		/// </summary>
		public void UpdateStopBettingResponse()
		{
			DisableUI (false);
			switch (deviceType) 
			{
			case GameUtil.GameDeviceType.NORMAL:
				SendAllBetRequest ();
				break;
			}
		}
		#endregion

		#region CLIENT_REQUEST

		/// <summary>
		/// Sends the clear SINGLE bet request.
		/// </summary>
		/// <param name="lastBet">Last bet.</param>
		/// <param name="seat">Seat</param>
		/// <param name="Group">Group</param>
		public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
		{
			// Undoes lastBet chips from seat locally: returns them to balance, lowers inPlay and
			// the seat total, and shows the new total, so a seat of 30 with lastBet 10 becomes 20.
			// With a positive lastBet the seat must already be in seatBetDict, or the lookup
			// throws. No game-state check is made.
			ISFSObject data = new SFSObject();
			data.PutText ("seatno", seat);//area
			data.PutInt ("lastbet", lastBet);
			data.PutUtfString ("cmd", "clrsb");
			balance = balance + lastBet;
			inPlay = inPlay - lastBet;
			UpdateBalance (balance);
			UpdateInPlayChips (inPlay);

			if (lastBet > 0) 
			{
				int total = seatBetDict [seat];
				total = total - lastBet;
				seatBetDict [seat] = total;
				OnUndo (seat, total);
			}
		}

		public void UpdateBalance(float bal)
		{
			UIManager.Instance.UpdateBalance (bal);
		}

		public void SendUndoGroupBetRequest (ISFSArray betArray)
		{
			// Returns the group's chips to balance and lowers each seat by its share. A seat
			// reduced to 0 keeps its key, so the Count check below disables Clear and Double only
			// when no seats were listed at all.
			ISFSObject data = new SFSObject();
			int intVal = 0;
			data.PutSFSArray ("undobets", betArray);
			data.PutUtfString ("cmd", "clrmb");
			int groupValue = 0;

			intVal = 0;
			if (betArray != null && betArray.Count > 0)
			{
				foreach (SFSObject bet in betArray)
				{
					int betVal = bet.GetInt ("bet");
					string seatVal = bet.GetText ("seat");

					groupValue += betVal;

					intVal = seatBetDict [seatVal];
					intVal = intVal - betVal;

					seatBetDict [seatVal] = intVal;

					OnUndo (seatVal, intVal);
				}
			}

			balance = balance + groupValue;
			inPlay = inPlay - groupValue;

			UpdateBalance (balance);
			UpdateInPlayChips (inPlay);
			GroupBtnAB.RefreshInfoUI ();

			if (seatBetDict.Count <= 0) 
			{
				EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
				EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
			}
		}
		/// <summary>
		/// Doubles each seat while the running sum of original stakes fits in balance, taking seats
		/// in seatBetDict's enumeration order; once the sum passes balance, every later seat is
		/// skipped. A doubled stake over its length's limit is skipped too. With balance 25 and
		/// three stakes of 10, the sums are 10, 20 and 30, so two seats become 20, 20 moves to
		/// inPlay and the not-enough-points message shows.
		/// </summary>
		public void SendDoubleRequest(Action<Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					ValidateDoubleBet ();
					ISFSObject obj = new SFSObject ();
					obj.PutUtfString ("cmd", "double");
					int chipsRequired = 0;
					List<string> validSeats = new List<string> ();
					foreach (KeyValuePair<string, int> pair in seatBetDict) 
					{
						chipsRequired = chipsRequired + pair.Value;
						if (chipsRequired <= balance) 
						{
							validSeats.Add (pair.Key);
						}
					}
					Debug.Log ("chipsRequired after: " + chipsRequired);
					int doubledValue = 0;
					bool showWarning = false;


					foreach (string seat in validSeats) 
					{
						bool betMaxLimitReached = false;
						int bet = 0;
						if (seatBetDict.ContainsKey (seat)) 
						{
							bet = seatBetDict [seat];
						}

						int tempChip = bet * 2;
						Debug.Log ("doubledChips: " + tempChip + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
						switch (seat.Length) 
						{
						case 1:
							if (tempChip > GameController.Instance.singleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;

						case 2:
							if (tempChip > GameController.Instance.doubleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;

						case 3:
							if (tempChip > GameController.Instance.tripleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;
						}

						if (!betMaxLimitReached) 
						{
							UpdateChipsOnSeat (seat, tempChip);
							seatBetDict [seat] = tempChip;
							doubledValue = doubledValue + bet;
						}
						else
						{
							showWarning = betMaxLimitReached;
						}
					}

					Debug.Log ("chipsRequired: " + chipsRequired + ", balance: " + balance);

					if (chipsRequired > balance) 
					{
						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
					}

					// When both apply, the limit message is shown last and stays.
					if (showWarning) 
					{
						UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
					}

					balance = balance - doubledValue;
					inPlay = inPlay + doubledValue;
					UpdateBalance (balance);
					UpdateInPlayChips (inPlay);
				} 
				catch (Exception e) 
				{
					onError (e);
				}
			}
		}

		/// <summary>
		/// Same selection as Double, with each seat counted at its extra cost: twice the original
		/// bet for each tripled seat, for example 10 becomes 30 and 20 more is taken from the balance.
		/// </summary>
		public void SendTripleRequest(Action<Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					// ValidateTripleBet tests single stakes, not the doubled extra cost used
					// below, so it can pass when no seat fits: a stake of 10 with balance 15
					// passes validation, but 20 exceeds 15 and nothing is tripled.
					ValidateTripleBet ();
					ISFSObject obj = new SFSObject ();
					obj.PutUtfString ("cmd", "triple");
					int chipsRequired = 0;
					List<string> validSeats = new List<string> ();
					foreach (KeyValuePair<string, int> pair in seatBetDict) 
					{
						chipsRequired = chipsRequired + pair.Value * 2;
						if (chipsRequired <= balance) 
						{
							validSeats.Add (pair.Key);
						}
					}
					Debug.Log ("chipsRequired after: " + chipsRequired);
					int doubledValue = 0;
					bool showWarning = false;


					foreach (string seat in validSeats) 
					{
						bool betMaxLimitReached = false;
						int bet = 0;
						if (seatBetDict.ContainsKey (seat)) 
						{
							bet = seatBetDict [seat];
						}

						int tempChip = bet * 3;
						Debug.Log ("tripledChips: " + tempChip + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
						switch (seat.Length) 
						{
						case 1:
							if (tempChip > GameController.Instance.singleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;

						case 2:
							if (tempChip > GameController.Instance.doubleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;

						case 3:
							if (tempChip > GameController.Instance.tripleBetLimit) 
							{
								betMaxLimitReached = true;
							}
						break;
						}

						if (!betMaxLimitReached) 
						{
							UpdateChipsOnSeat (seat, tempChip);
							seatBetDict [seat] = tempChip;
							doubledValue = doubledValue + bet * 2;
						}
						else
						{
							showWarning = betMaxLimitReached;
						}
					}

					Debug.Log ("chipsRequired: " + chipsRequired + ", balance: " + balance);

					if (chipsRequired > balance) 
					{
						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
					}

					if (showWarning) 
					{
						UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
					}

					balance = balance - doubledValue;
					inPlay = inPlay + doubledValue;
					UpdateBalance (balance);
					UpdateInPlayChips (inPlay); 
				} 
				catch (Exception e) 
				{
					onError (e);
				}
			}
		}

		public void SendHistoryRequest()
		{
		}

		public void SendPaySlipRequest()
		{
			// Sends the paySlip extension request only during COUNTDOWN.
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				ISFSObject data = new SFSObject ();
				data.PutUtfString ("cmd", "paySlip"); // PAYSLIP
				Aptitude.SFSConnect.Instance.SendExtensionRequest ("paySlip", data); 
			}
		}

		/// <summary>
		/// Replaces the current stakes with previousBet: every current stake is refunded, then the
		/// previous total is charged. ValidateRebet compares the previous total with balance before
		/// that refund, so balance 20, current 30 and previous 40 is refused even though 50 would
		/// be free. Per-seat limits are not checked again.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError) 
		{
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					ValidateRebet ();
					int inPlayChips = 0;
					int totalChips = 0;
					List<string> tempSeatNo = new List<string> ();
					List<string> previousBetSeatNo = new List<string> ();
					foreach (KeyValuePair<string, int> pair in seatBetDict) 
					{
						inPlayChips = inPlayChips + pair.Value;
						tempSeatNo.Add (pair.Key);
					}

					// Slots are zeroed first so that seats missing from previousBet end up blank.
					foreach (string seatKey in tempSeatNo) 
					{
						seatBetDict [seatKey] = 0;
						UpdateChipsOnSeat (seatKey, 0);
					}

					balance = balance + inPlayChips;
					inPlay = inPlay - inPlayChips;

					seatBetDict.Clear ();

					foreach (KeyValuePair<string, int> pair in previousBet) 
					{
						int value = pair.Value;
						string key = pair.Key;
						UpdateChipsOnSeat (key, value);

						seatBetDict [key] = value;
						totalChips = totalChips + value;
					}

					balance = balance - totalChips;
					inPlay = inPlay + totalChips;


					UpdateBalance (balance);
					UpdateInPlayChips (inPlay); 

					EnablePlayButton (GameUtil.ButtonType.REPEAT, false);
				} 
				catch (Exception e) 
				{
					onError (e);
				}
			}
		}

		/// <summary>
		/// SINGLE bet.
		/// </summary>
		/// <param name="seat">Seat.</param>
		public void SendBetRequest(string seat, Action<Exception> onError)
		{	
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					int chips = curChip;
					ValidateSingleBet (chips, seat);
					inPlay = inPlay + chips;
					balance = balance - chips;
					UpdateBalance (balance);
					UpdateInPlayChips (inPlay);

					int currentChip = 0;
					if (seatBetDict.ContainsKey (seat)) 
					{
						currentChip = seatBetDict [seat];
					}
					currentChip = currentChip + chips;
					seatBetDict [seat] = currentChip;

					UpdateChipsOnSeat (seat, currentChip);
					
				} 
				catch (Exception e) 
				{
					Debug.Log ((e).ToString ());
					onError (e);
				}
			}
		}
		/// <summary>
		/// Sets the seat to exactly currentBet. Its old stake is refunded before the new one is
		/// charged, so only the difference is validated.
		/// </summary>
		public void SendBetRequest(string seat, int  currentBet, Action<Exception> onError)
		{	
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					// Only the difference is charged: raising 20 to 50 needs 30 free.
					// ValidateSingleBet adds the old stake back, so the limit is tested against
					// the new total of 50. Lowering passes a negative amount, which always passes
					// the balance check.
					ValidateSingleBet (currentBet - (seatBetDict.ContainsKey (seat) ? seatBetDict [seat] : 0), seat);
					if (seatBetDict.ContainsKey (seat)) 
					{
						inPlay = inPlay - seatBetDict [seat];
						balance = balance + seatBetDict [seat];
					}
					inPlay = inPlay + currentBet;
					balance = balance - currentBet;
					UpdateBalance (balance);
					UpdateInPlayChips (inPlay);
					seatBetDict [seat] = currentBet;

					UpdateChipsOnSeat (seat, currentBet);
				} 
				catch (Exception e) 
				{
					Debug.Log ((e).ToString ());
					onError (e);
				}
			}
		}

		/// <summary>
		/// Stakes curChip on ten seats in a row or column. In section 2, row 3 gives 30 to 39 and
		/// column 3 gives 03, 13 to 93. Section 3 adds tab*100 and pads to three digits, so tab 2,
		/// row 3 gives 230 to 239. All ten seats are validated first, so either all are staked or
		/// none.
		/// </summary>
		public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				try 
				{
					int inPlayChips = 0;ISFSArray seatsChipArr = new SFSArray();
					int chips = curChip;
					string seat = null;
					ValidateMultiBet (section, row, tab, name);

					for (int x = 0; x < 10; x++) 
					{
						seat = null;
						if (row) 
						{
							if (section == 2) 
							{
								seat = (x + Convert.ToInt32 (name) * 10).ToString ("D2");
							} 
							else if (section == 3) 
							{
								// Either branch gives tab*100.
								int start = (tab == 0) ? 0 : tab * 100;
								seat = (start + (x + Convert.ToInt32 (name) * 10)).ToString ("D3");
							}
						} 
						else 
						{
							if (section == 2) 
							{
								seat = (x * 10 + Convert.ToInt32 (name)).ToString ("D2");
							} 
							else if (section == 3) 
							{
								int start = (tab == 0) ? 0 : tab * 100;
								seat = (start + (x * 10 + Convert.ToInt32 (name))).ToString ("D3");
							}
						}
						chips = curChip;
						if (seatBetDict.ContainsKey (seat))
						{
							chips = chips + seatBetDict [seat];
						}
						UpdateChipsOnSeat (seat, chips);
						seatBetDict[seat] = chips;
						inPlayChips = inPlayChips + curChip;
					}

					balance = balance - inPlayChips;
					inPlay = inPlay + inPlayChips;
					UpdateBalance (balance);
					UpdateInPlayChips (inPlay);

					//ADDED TO GLOW UI 
					GroupBtnAB.RefreshInfoUI ();
				} 
				catch (Exception e) 
				{
					Debug.Log ((e).ToString ());
					onError (e);
				}
			}
		}
			

		public void SendCurrentTimeRequest()
		{
			ISFSObject data = new SFSObject(); 
			data.PutUtfString ("cmd", "current_time");
			Aptitude.SFSConnect.Instance.SendExtensionRequest ("current_time", data);
		}

		/// <summary>
		/// Packs every seat and stake into a bets array tagged with GameController.spinID parsed as
		/// a long, then sends it as PRINTER_BET or bet depending on the device. spinID must be
		/// numeric text, or long.Parse throws before anything is sent. On PRINT the stakes are
		/// copied to previousBet first.
		/// </summary>
		public void SendAllBetRequest()
		{
			ISFSArray dataArray = new SFSArray();
			foreach (KeyValuePair<string, int> pair in seatBetDict) 
			{
				ISFSObject dataToArray = new SFSObject (); 
				dataToArray.PutText ("seat", pair.Key);
				dataToArray.PutInt ("bet", pair.Value);
				dataArray.AddSFSObject (dataToArray);
			}
			ISFSObject data = new SFSObject(); 
			data.PutSFSArray ("bets", dataArray);
			data.PutUtfString ("cmd", "bet"); 
			data.PutLong ("game_id", long.Parse(GameController.Instance.spinID));


			switch (deviceType) 
			{
			case GameUtil.GameDeviceType.PRINT:
				if (seatBetDict.Count > 0) 
				{
					EnablePlayButton (GameUtil.ButtonType.REPEAT, true);
					EnablePlayButton (GameUtil.ButtonType.BET, false);
					previousBet.Clear ();
					foreach(KeyValuePair<string, int> bet in seatBetDict)
					{
						previousBet.Add (bet.Key, bet.Value);
					}
				}
				Aptitude.SFSConnect.Instance.SendExtensionRequest ("PRINTER_BET", data);
				break;
			case GameUtil.GameDeviceType.NORMAL:
				Aptitude.SFSConnect.Instance.SendExtensionRequest ("bet", data);
				break;
			}
		}

		/// <summary>
		/// Replaces a section's random stakes. When there is at least one new bet, the old seats
		/// are removed and blanked, prevRandBets returns to balance, and each new bet within its
		/// limit is then staked. With 20 already on two seats and three new bets of 10, balance
		/// goes up by 20 and then down by 30.
		/// </summary>
		public void SendRandomBetRequest (int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
		{
			if (gameState == GameUtil.GameState.COUNTDOWN)
			{
				if (betArray.Count > 0) 
				{
					foreach (string seat in prevBetSeatList) 
					{
						seatBetDict.Remove (seat);
						UpdateChipsOnSeat (seat, 0);
					}
				}

				ISFSObject data = new SFSObject();
				data.PutSFSArray ("bets", betArray);
				data.PutInt ("section", section);
				data.PutInt ("tab_index", tripleBetTabIndex);
				data.PutUtfString ("cmd", "randomBet"); //RANDOMBET

				balance = balance + prevRandBets;
				inPlay = inPlay - prevRandBets;

				int requireChips = 0;
				bool showWarning = false;
				if (betArray != null && betArray.Count > 0)
				{
					foreach (SFSObject obj in betArray)
					{
						bool maxLimitReached = false;
						int chip = obj.GetInt ("bet");
						string seatVal = obj.GetText ("seat");
						switch (seatVal.Length) 
						{
						case 1:
							if (chip > GameController.Instance.singleBetLimit) 
							{
								maxLimitReached = true;
							}
							break;

						case 2:
							if (chip > GameController.Instance.doubleBetLimit) 
							{
								maxLimitReached = true;
							}
							break;

						case 3:
							if (chip > GameController.Instance.tripleBetLimit) 
							{
								maxLimitReached = true;
							}
							break;
						}

						if (!maxLimitReached) 
						{
							seatBetDict [seatVal] = chip;
							UpdateChipsOnSeat (seatVal, chip);
							requireChips = requireChips + chip;
						}
						else 
						{
							showWarning = maxLimitReached;
						}
					}
				}
				balance = balance - requireChips;
				inPlay = inPlay + requireChips;
				UpdateBalance (balance);
				UpdateInPlayChips (inPlay);

				if (showWarning) 
				{
					UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
				}
			}
		}

		/// <summary>
		/// During COUNTDOWN, zeroes inPlay and returns it to balance, except for a PRINT clear
		/// after submitting (betClr true), then clears stakes and slot displays. With balance 70
		/// and inPlay 30 a normal clear gives 100. Outside COUNTDOWN nothing happens.
		/// </summary>
		public void SendClearRequest(bool betClr = false)
		{
			
			if (gameState == GameUtil.GameState.COUNTDOWN) 
			{
				ISFSObject data = new SFSObject(); 
				data.PutUtfString ("cmd", "clear");
				switch (deviceType) 
				{
				case GameUtil.GameDeviceType.PRINT:
					if (betClr)
					{
						inPlay = 0;
						UpdateInPlayChips (inPlay);
						UpdateBalance (balance);
					}
					else
					{
						balance = balance + inPlay;
						inPlay = 0;
						UpdateInPlayChips (inPlay);
						UpdateBalance (balance);
					}
				break;
				case GameUtil.GameDeviceType.NORMAL:
					balance = balance + inPlay;
					inPlay = 0;
					UpdateInPlayChips (inPlay);
					UpdateBalance (balance);
				break;
				}
				Clear (false);
			}
		}//CLR

		#endregion

		#region VALIDATIONS

		/// <summary>
		/// Throws NotEnoughCoins when the bet alone exceeds balance, then MaxLimitReached when the
		/// seat's new total exceeds the limit for its key length: 1 single, 2 double, 3 triple.
		/// Other lengths have no limit. With doubleBetLimit 100, seat 37 holding 95 and a bet of
		/// 10, the total is 105 and it throws. State is not changed.
		/// </summary>
		public void ValidateSingleBet(int bet, string seat, bool groupB = false)
		{
			int chipAmt = bet;
			if (chipAmt > balance) 
			{
				throw new NotEnoughCoinsException ();
			}

			if (seatBetDict.ContainsKey (seat)) 
			{
				chipAmt = chipAmt + seatBetDict [seat];
			}

			switch (seat.Length) 
			{
			case 1:
				if (chipAmt > GameController.Instance.singleBetLimit) 
				{
					throw new MaxLimitReachedException ();
				}
			break;

			case 2:
				if (chipAmt > GameController.Instance.doubleBetLimit) 
				{
					throw new MaxLimitReachedException ();
				}
			break;


			case 3:
				if (chipAmt > GameController.Instance.tripleBetLimit) 
				{
					throw new MaxLimitReachedException ();
				}
			break;
			}
		}

		/// <summary>
		/// Requires balance for five chips of curChip, then checks seats 0 to 9 with
		/// ValidateSingleBet and rethrows the first failure.
		/// </summary>
		private void ValidateOEBet(int section, bool row, int tab, string name)
		{
			int total = curChip * 5;

			if (total > balance) 
			{
				throw new NotEnoughCoinsException ();
			}

			List<string> seatList = new List<string> ();
			seatList.Clear ();
			for (int x = 0; x < 10; x++) 
			{
				string tempSeat = null;
				if (name == "E")
				{
					tempSeat = x.ToString ();
					seatList.Add (tempSeat);
				} 
				else 
				{
					tempSeat = x.ToString ();
					seatList.Add (tempSeat);
				}
			}

			foreach (string seat in seatList) 
			{
				int bet = curChip;
				try 
				{
					ValidateSingleBet (bet, seat);
				}
				catch (Exception e) 
				{
					Debug.Log ((e).ToString ());
					throw e;
				}
			}
		}

		/// <summary>
		/// Uses the same seat formula as SendBetArrayRequest; the two must stay in step, or the
		/// seats checked would differ from the seats staked. After the ten-chip total test, each
		/// seat is checked with one curChip against balance and its limit.
		/// </summary>
		public void ValidateMultiBet(int section, bool row, int tab, string name)
		{
					int total = curChip * 10;

					string seat = null;
					if (total > balance) 
					{
						throw new NotEnoughCoinsException ();
					}
					for (int x = 0; x < 10; x++) 
					{
						int bet = curChip;
						seat = null;
						if (row) 
						{
							if (section == 2) 
							{
								seat = (x + Convert.ToInt32 (name) * 10).ToString ("D2");
							} 
							else if (section == 3) 
							{
								int start = (tab == 0) ? 0 : tab * 100;
								seat = (start + (x + Convert.ToInt32 (name) * 10)).ToString ("D3");
							}
						} 
						else 
						{
							if (section == 2) 
							{
								seat = (x * 10 + Convert.ToInt32 (name)).ToString ("D2");
							} 
							else if (section == 3) 
							{
								int start = (tab == 0) ? 0 : tab * 100;
								seat = (start + (x * 10 + Convert.ToInt32 (name))).ToString ("D3");
							}
						}
						try 
						{
							ValidateSingleBet (bet, seat);
						}
						catch (Exception e) 
						{
							Debug.Log ((e).ToString ());
							throw e;
						}
					}
		}

		/// <summary>
		/// A trial run of GenRandomBet's draw that throws when not even one seat is affordable from
		/// balance plus the section's current stakes. With curChip 10, balance 5 and no stakes, the
		/// first seat needs 10, so it throws. The number of affordable seats depends only on
		/// curChip, so a separate random draw gives the same outcome. Asking for more seats than
		/// the section has throws when the list is empty.
		/// </summary>
		public void ValidateRandBet (int section, int randBetChip)
		{
			List<string> validSeats = null;
			List<string> finalSeats = new List<string> ();
			int tabStart = 0;
			int tabEnd = 0;
			if (section == 1) 
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section1Slots.Count;
				validSeats = new List<string>(GameController.Instance.section1Slots);
			} 
			else if (section == 2) 
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section2Slots.Count;
				validSeats = new List<string>(GameController.Instance.section2Slots);
			} 
			else if (section == 3) 
			{
				tabStart = tripleBetTabIndex * 100;
				tabEnd = (tripleBetTabIndex + 1) * 100;
				validSeats = new List<string>();
				for (int x = tabStart; x < tabEnd; x++) 
				{
					validSeats.Add(GameController.Instance.section3Slots [x].ToString ());
				}
			} 
			else if (section == 4) 
			{
				tabStart = 0;
				tabEnd = GameController.Instance.section4Slots.Count;
				validSeats = new List<string>(GameController.Instance.section4Slots);
			}


			int previousBetValue = 0;
			foreach (string seat in validSeats) 
			{
				if (seatBetDict.ContainsKey (seat)) 
				{
					previousBetValue = previousBetValue + seatBetDict [seat];
				}
			}

			for (int x = 0; x < randBetChip; x++) 
			{
				int randIndex = UnityEngine.Random.Range (0, validSeats.Count);
				string seat = validSeats [randIndex];
				finalSeats.Add (seat);
				validSeats.Remove (seat);
			}
			int requiredValue = 0;
			int requiredBalnace = 0;


			ISFSArray dataArray = new SFSArray();

			foreach (string seat in finalSeats) 
			{
				requiredValue = requiredValue + curChip;
				if (requiredValue <= (balance + previousBetValue)) 
				{
					requiredBalnace = requiredBalnace + 1;
				}
			}

			if (requiredBalnace <= 0) 
			{
				throw new NotEnoughCoinsException ();
			}
		}


		/// <summary>
		/// Throws NotEnoughCoins when nothing is staked or when the first seat's stake alone
		/// exceeds balance, using the same running sum as SendDoubleRequest.
		/// </summary>
		public void ValidateDoubleBet ()
		{
			int requiredChips = 0;
			List<string> validSeats = new List<string> ();
			foreach (KeyValuePair<string, int> pair in seatBetDict) 
			{
				requiredChips = requiredChips + pair.Value;
				if (requiredChips <= balance) 
				{
					validSeats.Add (pair.Key);
				}
			}

			if (validSeats.Count <= 0) 
			{
				throw new NotEnoughCoinsException ();
			}
		}

		/// <summary>
		/// Same test as ValidateDoubleBet, on single stakes rather than the doubled extra cost that
		/// SendTripleRequest charges.
		/// </summary>
		public void ValidateTripleBet ()
		{
			int requiredChips = 0;
			List<string> validSeats = new List<string> ();
			foreach (KeyValuePair<string, int> pair in seatBetDict) 
			{
				requiredChips = requiredChips + pair.Value;
				if (requiredChips <= balance) 
				{
					validSeats.Add (pair.Key);
				}
			}

			if (validSeats.Count <= 0) 
			{
				throw new NotEnoughCoinsException ();
			}
		}

		/// <summary>
		/// Throws when previousBet's total exceeds the current balance; current stakes are not
		/// counted as available.
		/// </summary>
		public void ValidateRebet()
		{
			int previousBalance = 0;
			foreach (KeyValuePair<string, int> bet in seatBetDict) 
			{
				previousBalance = previousBalance + bet.Value;
			}

			int totalBetCount = 0;
			foreach (KeyValuePair<string, int> pair in previousBet) 
			{
				totalBetCount = totalBetCount + pair.Value;
			}

			if (totalBetCount > balance) 
			{
				throw new NotEnoughCoinsException ();
			}
		}
		#endregion
		/// <summary>
		/// Current countdown iterator, replaced on each init or reset so that the countdown starts
		/// afresh.
		/// </summary>
		private IEnumerator countdownTimerCo;
		/// <summary>
		/// Pending spin wait, stopped and replaced when a newer result arrives.
		/// </summary>
		private IEnumerator waitForGame;

		/// <summary>
		/// Every second, takes one second off gameTime while the round is counting or stopped. At
		/// 15 it warns; at 5 it stops betting, and on PRINT it refunds stakes not yet submitted; at
		/// 3 on NORMAL it reports the ticket; at 0 the state becomes STOP_COUNTDOWN and the loop
		/// ends. The checks see the value after the decrement, so starting from 16 the warning
		/// comes after one second.
		/// </summary>
		public IEnumerator StartCountdown()
		{
			while (gameTime > 0 && (gameState == GameUtil.GameState.COUNTDOWN || gameState == GameUtil.GameState.STOP_BETTING)) 
			{
				yield return new WaitForSeconds (1.0f);
				UpdateGameTimer (1, false);
				UpdateTimer (gameTime);
				if (gameTime == 15)
				{
					AudioManager.Instance.PlayEffects (AudioManager.Effects.FINAL_CHANCE);
					UpdateStatusMsg (Constants.LAST_CHANCE);
				}

				if (gameTime == 5)
				{
					switch (deviceType) 
					{
					// Only PRINT devices refund here; Clear(true) also disables the info button.
					case GameUtil.GameDeviceType.PRINT:
						balance = balance + inPlay;
						seatBetDict.Clear ();
						inPlay = 0;
						UpdateInPlayChips (inPlay);
						UpdateBalance (balance);
						Clear (true);
					break;
					}
				}

				if (gameTime <= 5) 
				{
					if (gameTime == 5) 
					{
						wheel.GetComponent<WheelAB> ().CancelTweens ();
						this.Result.text = string.Empty;
						gameState = GameUtil.GameState.STOP_BETTING;
						AudioManager.Instance.PlayEffects (AudioManager.Effects.NO_MORE_BET);
						UpdateStatusMsg (Constants.NO_MORE_PLAY);
					}
				}

				if (gameTime == 3 && deviceType == GameUtil.GameDeviceType.NORMAL) 
				{
					if (betSaved) 
					{
						UpdateStatusMsg (Constants.TICKET_SAVED);
					} 
					else 
					{
						UpdateStatusMsg (Constants.TICKET_SAVED_FAILED);
					}

				}

				if (gameTime <= 0) 
				{
					gameState = GameUtil.GameState.STOP_COUNTDOWN;  
				}
			}
		}


		/// <summary>
		/// Subtracts seconds and floors the result at 0; hide skips the display update.
		/// </summary>
		public void UpdateGameTimer(int seconds, bool hide)
		{
			lock (lock_) 
			{
				gameTime = gameTime - seconds;

				if (gameTime < 0)
				{
					gameTime = 0;
				}

				if (!hide) 
				{
					UpdateTimer (gameTime);
				}
			}
		}

		/// <summary>
		/// Closes betting: state STOP_BETTING, inputs and group buttons off, the info panel closed,
		/// play buttons disabled and the left text tweened red. With notification true, UpdateMsg
		/// shows the status and raises the blockers; with false, the blockers go up without a
		/// message.
		/// </summary>
		public void DisableUI(bool notification = true)
		{
			DisableInputFields ();
			gameState = GameUtil.GameState.STOP_BETTING;
			if (notification)
				UpdateMsg ();
			else 
			{
				EnableBlocker (true);
			}
			UIManager.Instance.header.EnableCloseGameBtn (false);
			infoPanel.OnCloseInfoDialog ();
			UIManager.Instance.EnablePanelContainer ();
			EnableArrayBtn (GroupBtnAB.ButtonStateG.DISABLE);
			UpdateTxtColor (leftTxt, new Color32 (255, 0, 0, 255));
			EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
			EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
			EnablePlayButton (GameUtil.ButtonType.INFO, false);
			EnablePlayButton (GameUtil.ButtonType.REPEAT, false);
			EnablePlayButton (GameUtil.ButtonType.TRIPLE, false);
			EnableInfoAnimation (false);
		}

		/// <summary>
		/// Tweens the image colour over 0.3 seconds; a null image is ignored.
		/// </summary>
		public void UpdateTxtColor(Image text, Color32 color)
		{
			if (text != null) 
			{
				LeanTween.color (text.GetComponent<RectTransform>( ), color, 0.3f);
			}

		}

		/// <summary>
		/// Passes the new seat total to the slot found by name. The name must exist in the scene,
		/// or GetComponent on Find's null throws.
		/// </summary>
		public void OnUndo(string seatNo, int chip)
		{
			int tempLen = seatNo.Length;
			tempLen = seatNo.Length;

			if (GameObject.Find (seatNo).GetComponent<BetButtonAB> ()) 
			{
				//IF BTN USES (DRAG TYPE)
				BetButtonAB seatBtn = GameObject.Find (seatNo).GetComponent<BetButtonAB> ();
				seatBtn.OnUndo (chip);
			}
		}

		/// <summary>
		/// Hides the win label, since any stake change starts a new display, then passes the total
		/// to the slot found by name; a name missing from the scene throws on Find's null.
		/// </summary>
		public void UpdateChipsOnSeat(string seatNo, int chip)
		{
			int tempLen = seatNo.Length;
			winTxt.text = string.Empty;
			EnableWinLabel (false);
			BetButtonAB seatBtn = new BetButtonAB();
			if (GameObject.Find (seatNo).GetComponent<BetButtonAB> ()) 
			{
				//IF BTN USES (DRAG TYPE)
				seatBtn = GameObject.Find (seatNo).GetComponent<BetButtonAB> ();
				seatBtn.valueUpdates (chip);
			} 
		}

		/// <summary>
		/// Static, so every GameAB instance shares one list of slots.
		/// </summary>
		public static List<BetButtonAB> betButtons = new List<BetButtonAB> ();

		/// <summary>
		/// Clears history, stakes and displays, then reselects the first chip value.
		/// </summary>
		public void ClearGame()
		{
			ClearHistory ();
			Clear ();
			Reset ();
		}

		public void Clear(bool timeOver = false)
		{
			seatBetDict.Clear ();
			clrAction (timeOver);
		}

		#region CATEGORY_BTN_SPIN + HIGHLIGHT

		/// <summary>
		/// Rebuilds the dictionary with keys 0 to n-1 in list order; the rows are only drawn later
		/// by ShowSpinHistory.
		/// </summary>
		private void UpdateSpinHistory(List<GameUtil.SpinHistory> dt) 
		{
			spinHistoryDict.Clear ();
			int count = 0;
			foreach (GameUtil.SpinHistory data in dt) 
			{
				spinHistoryDict.Add (count, data);
				count++;
			}
		}

		/// <summary>
		/// Writes each entry's first two characters and draw time to the row with the entry's key,
		/// so each luckyNo needs at least two characters.
		/// </summary>
		public void ShowSpinHistory()
		{
			string luckyNum = string.Empty;
			foreach (KeyValuePair<int, GameUtil.SpinHistory> data in spinHistoryDict) 
			{
				luckyNum = data.Value.luckyNo;
				string section2Number = luckyNum.Substring (0, 2);
				string section1Number = luckyNum.Substring (1, 1);
				string time = data.Value.drawTime;
				
				UpdateGamePlayHistory(data.Key, section2Number, data.Value.bonusSpin, time);
			}
		}

		public void ClearHistory()
		{
			for (int x = 0; x < 10; x++) 
			{
				UpdateGamePlayHistory (x, string.Empty, (int)GameUtil.BonusSpin.NONE);
			}
			spinHistoryDict.Clear ();
		}

		/// <summary>
		/// Polls once per frame until the countdown reaches zero, so the spin never starts while
		/// time remains. It then sets the win label, resets the highlight, starts the wheels and
		/// applies any stored reset. That reset runs as soon as the wheels start, because
		/// StartWheelRotation returns before its highlight coroutine finishes.
		/// </summary>
		private IEnumerator WaitForGameOver(string lucky, float winAmount ,float andarWin, float baharWin, float doubleWin, bool hasWin) 
		{
			while (gameTime > 0) 
			{
				yield return null;
			}

			if (hasWin)
			{
				UpdateWonChips (string.Empty + winAmount);
			}
			else
			{
				UpdateWonChips (string.Empty);
			}

			highlight.GetComponent<HighlightAB>().Reset ();
			StartWheelRotation (lucky, winAmount,andarWin, baharWin, doubleWin);

			if (resetData != null && resetData.hasData) 
			{
				PopulateResetData ();
			}
		}

		/// <summary>
		/// Picks `chip` distinct random seats in the section and stakes curChip on as many as
		/// balance plus existing section stakes allow. With curChip 10, 5 seats, balance 30 and
		/// nothing staked, 3 seats get bets and the result is PARTIAL. If validation throws,
		/// dataArray stays empty, the request is not sent and the result is NONE.
		/// </summary>
		public GameUtil.RandomBet GenRandomBet (int section, int chip, Action<Exception> onError) 
		{
			int requiredValue = 0;
			ISFSArray dataArray = new SFSArray();
			int alreadyUsedBet = 0;
			try 
			{
				ValidateRandBet(section, chip);
				List<string> validSeats = null;
				List<string> finalSeats = new List<string> ();
				List<string> alreadyUsedValidSeats = new List<string> ();
				int tabStart = 0;
				int tabEnd = 0;
				if (section == 1) 
				{
					tabStart = 0;
					tabEnd = GameController.Instance.section1Slots.Count;
					validSeats = new List<string>(GameController.Instance.section1Slots);
				} 
				else if (section == 2) 
				{
					tabStart = 0;
					tabEnd = GameController.Instance.section2Slots.Count;
					validSeats = new List<string>(GameController.Instance.section2Slots);
				} 
				else if (section == 3) 
				{
					tabStart = tripleBetTabIndex * 100;
					tabEnd = (tripleBetTabIndex + 1) * 100;
					validSeats = new List<string>();
					for (int x = tabStart; x < tabEnd; x++) 
					{
						validSeats.Add(GameController.Instance.section3Slots [x].ToString ());
					}
				} 
				else if (section == 4) 
				{
					tabStart = 0;
					tabEnd = GameController.Instance.section4Slots.Count;
					validSeats = new List<string>(GameController.Instance.section4Slots);
				}

				// alreadyUsedBet counts the section's current stakes, which SendRandomBetRequest
				// refunds and replaces, so they count as available funds.
				foreach (string seat in validSeats) 
				{
					if (seatBetDict.ContainsKey (seat)) 
					{
						alreadyUsedBet = alreadyUsedBet + seatBetDict [seat];
						alreadyUsedValidSeats.Add (seat);
					}
				}

				// Removing each pick keeps the seats distinct.
				for (int x = 0; x < chip; x++) 
				{
					int randIndex = UnityEngine.Random.Range (0, validSeats.Count);
					string seat = validSeats [randIndex];
					finalSeats.Add (seat);
					validSeats.Remove (seat);
				}

				foreach (string seat in finalSeats) 
				{
					// requiredValue also counts seats that did not fit; SendRandomBetRequest
					// recomputes the real charge from dataArray.
					requiredValue = requiredValue + curChip;
					if (requiredValue <= (balance + alreadyUsedBet)) 
					{
						ISFSObject dataObj = new SFSObject ();
						dataObj.PutText ("seat", seat);
						dataObj.PutInt ("bet", curChip);

						dataArray.AddSFSObject (dataObj);
					}
				}

				SendRandomBetRequest(section, dataArray, tripleBetTabIndex, alreadyUsedBet, alreadyUsedValidSeats, requiredValue, alreadyUsedBet);
			} 
			catch (Exception e) 
			{
				onError (e);
			}
			if (dataArray.Count == chip) 
			{
				return GameUtil.RandomBet.FULL;
			}
			else if (dataArray.Count > 0) 
			{
				return GameUtil.RandomBet.PARTIAL;
			}
			else 
			{
				return GameUtil.RandomBet.NONE;
			}
		}

		/// <summary>
		/// Applies one server bet echo: balance and in-play come from the object as ints, and the
		/// seat total is replaced by bet. The seat name must exist in the scene.
		/// </summary>
		public void UIUpdate(ISFSObject dt)
		{
			int bet = dt.GetInt ("bet");
			string seatVal = dt.GetText ("seatno");
			balance = dt.GetInt ("balance");
			UpdateBalance (balance);
			UpdateInPlayChips (dt.GetInt ("inplay"));
			seatBetDict [seatVal] = bet;

			int tempLen = seatVal.Length;

			if (GameObject.Find (seatVal).GetComponent<BetButtonAB> ()) 
			{
				//IF BTN USES (DRAG TYPE)
				BetButtonAB seatBtn = GameObject.Find (seatVal).GetComponent<BetButtonAB> ();
				seatBtn.valueUpdates (bet);
			} 
		}

		/// <summary>
		/// Spins the middle wheel to the first digit and the inner wheel to the second, picks the
		/// centre animation by playerBonus and starts Highlight, which reveals the winning slots
		/// about 7.6 seconds later.
		/// </summary>
		public void StartWheelRotation(string luckyNo, float totalWon, float andarW, float baharW, float doubleW)
		{
			LeanTween.alpha(Result.rectTransform, 1, 0.1f).setOnComplete(()=>
				{	
					LeanTween.cancel(Result.rectTransform);
				});

			wheel.GetComponent<WheelAB>().CancelTweens ();
			string number = luckyNo.Substring(0, 1);
			int section2Number = int.Parse(number.ToString());

			number = luckyNo.Substring(1, 1);
			int section1Number = int.Parse(number.ToString());

			AudioManager.Instance.wheelSpinSound.Play();
			Result.GetComponent<Text>().text = " ";

			spinScriptCS2.temp    = section2Number;
			spinScriptCS3.temp    = section1Number;
			ShowResultTxt (luckyNo, totalWon);

			spinScriptCS2.startRotation(section2Number.ToString(),2);
			spinScriptCS3.startRotation(section1Number.ToString(),3);
			
			if (GameController.Instance.playerBonus) 
			{
				wheel.GetComponent<WheelAB>().StartCenterWheelRotation("2xAnim");
			}
			else
			{
				// Without the player's bonus the wheel plays its normal clip, as in DC1.
				wheel.GetComponent<WheelAB>().StartCenterWheelRotation("centreWheelAnim");
			}
			StartCoroutine (Highlight (section2Number.ToString(), section1Number.ToString(), totalWon ,andarW ,baharW ,doubleW));
		}

	
		/// <summary>
		/// A timed reveal. At 5 seconds the highlight turns on, with the win sound if totalWon is
		/// above 0; at 6 the middle digit shows; at 7.6 the inner digit shows and
		/// HighlightWonNumber runs; at 8.6 the timer bar resets; at 11.6 the win panels close,
		/// stakes are copied to previousBet and every slot returns to Idle with its base label
		/// colour.
		/// </summary>
		private IEnumerator Highlight(string outer, string inner, float totalWon ,float single , float doubleW ,float triple )
		{

			yield return new WaitForSeconds(5);
			highlight.SetActive (true);
			if (totalWon > 0) 
			{
				AudioManager.Instance.wheelSpinSound.Stop ();
				AudioManager.Instance.PlayEffects (AudioManager.Effects.WIN_AB);
			}
			yield return new WaitForSeconds (1);
			
			highlight.GetComponent<HighlightAB>().midHighlight.SetActive(true);
			AudioManager.Instance.PlayEffects (AudioManager.Effects.WHEEL2);
			highlight.GetComponent<HighlightAB>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
			ScalePowerModeOnSpin (powerSpinMode, powerSpinValue);
			yield return new WaitForSeconds (1.6f);
			highlight.GetComponent<HighlightAB> ().innerHighlight.SetActive (true);
			AudioManager.Instance.PlayEffects (AudioManager.Effects.WHEEL2);
			highlight.GetComponent<HighlightAB> ().innerHighlight.transform.GetChild (0).GetComponent<Text> ().text = inner;
			highlight.GetComponent<HighlightAB>().PlayHighlightAnim();
			highlight.GetComponent<HighlightAB>().frame.SetActive(true);

			HighlightWonNumber (outer + inner, totalWon, single, doubleW, triple);

			wheel.GetComponent<WheelAB>().StopCenterWheelRotation("centreWheelAnim");

			// A total win of 900 or more adds the coin effect.
			if (totalBetWinChips >= 900) 
			{
				wheel.GetComponent<WheelAB>().ThrowCoins();
			}

			ShowPowerModeAfterSpin (powerSpinMode, powerSpinValue);
			ShowSpinHistory ();
			yield return new WaitForSeconds (1f);
			timerBg.color = Color.green;
			UpdateTimerBar(0);
			yield return new WaitForSeconds (3);
			winSingleBetSlotInfoUI.SetActive (false);
			winDoubleBetSlotInfoUI.SetActive (false);
			if (seatBetDict.Count > 0) 
			{
				previousBet.Clear ();
				foreach(KeyValuePair<string, int> bet in seatBetDict)
				{
					previousBet.Add (bet.Key, bet.Value);
				}
			}
			foreach (BetButtonAB button in betButtons)
			{
				button.Clear ();
				button.GetComponent<Animator> ().Play ("Idle");

				if (button.buttonSection == BetButtonAB.ButtonSection.DOUBLE) 
				{
					if (button.GetComponent<BetButtonAB>().redBtn == true) 
					{
						button.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (176, 19, 176, 255);
					}
					else 
					{
						button.transform.GetChild (1).GetComponent<Text> ().color = new Color32 (0, 153, 0, 255);
					}
				}
			}
		}

		/// <summary>
		/// Hides the result text and sets it to the number; Res shows it eight seconds later.
		/// </summary>
		private void ShowResultTxt(string number, float totalWin)
		{
			Result.gameObject.SetActive (false);
			Result.GetComponent<Text>().text = number.ToString();
			EnableWinLabel (false);
			StartCoroutine(Res(number, totalWin));
		}

		/// <summary>
		/// WaitForSecondsRealtime ignores Time.timeScale, unlike the waits in Highlight, so the
		/// reveal keeps real time when the time scale changes.
		/// </summary>
		private IEnumerator Res(string number, float totalWin)
		{
			yield return new WaitForSecondsRealtime(8);
			AudioManager.Instance.wheelSpinSound.Stop();
			LeanTween.cancel (Result.gameObject);
			LeanTween.scale (Result.gameObject, new Vector3 (0, 0, 0), 0).setOnComplete (delegate 
				{
					Result.gameObject.SetActive(true);
					LeanTween.scale (Result.gameObject, new Vector3 (1, 1, 1), 0.3f);
				});
			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
		}

		/// <summary>
		/// Restores curChip to the first chip's value; the chip buttons themselves are not changed
		/// here.
		/// </summary>
		public void Reset()
		{
			curChip = selectedChip [0].GetComponent<BetChipAB>().chips;
		}

		/// <summary>
		/// Stops every coroutine on this object (countdown, spin wait, highlight and reveal) and
		/// leaves the state at STOP_COUNTDOWN, so the COUNTDOWN-guarded bet methods do nothing.
		/// </summary>
		public void StopGame()
		{
			wheel.GetComponent<WheelAB>().CancelTweens ();
			StopAllCoroutines ();
			AudioManager.Instance.wheelSpinSound.Stop();
			gameState = GameUtil.GameState.STOP_COUNTDOWN;
		}

		#endregion
	}
	#endregion
}
