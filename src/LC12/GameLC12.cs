using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace LC12
{
	/// <summary>
	/// The table of the room STW12, on the scene root "GameLC12_1": twelve seats named "01" to "12"
	/// (the result is the seat drawn), in three rows of four, each row with a group button (R1 to
	/// R3) that stakes the chip on every seat of its row. The round runs as JJ1.GameJoker's does.
	/// </summary>
	public class GameLC12 : MonoBehaviour, GameCentre
	{
		private GameState gameState;
		private GameDeviceType deviceType;
		private GameSpinState gameSpinState;

		public static List<ButtonLC12> betButtons = new List<ButtonLC12>();
		public static List<GroupBtnLC> grpBetButtons = new List<GroupBtnLC>();

		public string gameName;
		public string gameID;
		public int totalGameTime;
		private int gameTime;
		private bool firstGame = false;

		public GameObject drawTimePanel;
		public Button clearBtn;
		public Button rebetBtn;
		public Button infoBtn;
		public Button doubleUpBtn;
		public Button betButton;
		public Sprite BtnEnabled;

		public Text txtInPlay;
		public Text winTxt;
		public Text txtTimer;
		public Text txtMsg;
		public Text txtRoomID;
		public Text Balance;
		public Text drawTime;
		public Image ButtonBlocker;

		[Header("Result")]
		public Image Result;
		public Text resultTxt;
		public Sprite[] numberIcons;
		public GameObject winDialog;
		public Text winDialogTxt;

		[Header("Chips and seats")]
		public GameObject[] selectedChip;
		public Sprite[] chipSprite;
		public GameObject chipVPrefab;
		public Transform rowButtonPanel;

		public InfoPanel_LC infoPanel;
		public EuropeanRoulette2.AudioManager_RT audioManager;

		public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
		public Dictionary<string, int> previousBet = new Dictionary<string, int>();

		private ResetData resetData;
		private bool betSaved = false;
		private readonly object lock_ = new object();
		IEnumerator countdownTimerCo;
		private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

		public int curChip { get; set; }
		public int inPlay { get; set; }
		public bool powerSpinMode { get; set; }
		public int powerSpinValue { get; set; }
		public float totalBetWinChips { get; set; }

		public int gameTimeR
		{
			get { return gameTime; }
		}

		public string gameNameR
		{
			get { return gameName; }
		}

		public float balance
		{
			get { return GameController.Instance.playerBalance; }
			set { GameController.Instance.playerBalance = value; }
		}

		/// <summary>
		/// Wires the buttons, selects the first chip and gives every group button its chip label,
		/// once per game load.
		/// </summary>
		public void InitGame(string gID, GameDeviceType gdt)
		{
			firstGame = true;
			gameID = gID;
			deviceType = gdt;
			gameSpinState = GameSpinState.SESSION;
			drawTimePanel.SetActive(true);
			betButton.gameObject.SetActive(deviceType == GameDeviceType.PRINT);
			seatBetDict.Clear();
			previousBet.Clear();
			infoPanel.gameObject.SetActive(false);

			clearBtn.onClick.AddListener(() =>
			{
				PlayMusic(Music.UNDO);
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
			betButton.onClick.AddListener(() =>
			{
				PlayMusic(Music.BUTTON);
				BetBtnPressed();
			});
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
			EnablePlayButton(ButtonType.REPEAT, false);
			EnablePlayButton(ButtonType.BET, false);

			foreach (GameObject chipImg in selectedChip)
			{
				chipImg.GetComponent<Image>().enabled = false;
			}
			selectedChip[0].GetComponent<BetChip_LC>().selected = true;
			selectedChip[0].GetComponent<Image>().enabled = true;
			curChip = selectedChip[0].GetComponent<BetChip_LC>().chips;
			chipSprite = new Sprite[selectedChip.Length];
			for (int csi = 0; csi < selectedChip.Length; csi++)
			{
				chipSprite[csi] = selectedChip[csi].transform.GetChild(0).GetComponent<Image>().sprite;
			}

			// The group buttons show their stake on a chip made from chipVPrefab.
			for (int i = 0; i < rowButtonPanel.childCount; i++)
			{
				GameObject rowchip = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
				rowchip.transform.localPosition = new Vector3(0, 0);
				rowButtonPanel.GetChild(i).GetComponent<GroupBtnLC>().valueChipG = rowchip;
				rowchip.GetComponent<Image>().enabled = false;
				rowchip.transform.GetChild(0).GetComponent<Text>().text = "Play";
				rowchip.transform.GetChild(0).GetComponent<Text>().color = Color.white;
			}
			winDialog.SetActive(false);
			UpdateResult(string.Empty);
			UIManager.Instance.EnablePanelContainer();
		}

		public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
			bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, String spinID, String nextSpin, int totalGTime, string cardData)
		{
			this.gameTime = gameTime;
			totalGameTime = totalGTime;
			UpdateSpinHistory(spinHistory);
			if (spinHistory.Count > 0)
			{
				UpdateResult(spinHistory[0].luckyNo);
			}

			// Five seconds or less left on join means betting is already closed, so the table
			// opens locked.
			if (gameTime <= 5)
			{
				DisableUI();
				EnableBlocker(true);
			}
			else
			{
				gameState = GameState.COUNTDOWN;
				EnableBettingState();
			}

			UpdateBalance(balance);
			UpdateRoomID(spinID);
			UpdateTimer(gameTime);
			UpdateInPlayChips(inplay);
			this.powerSpinValue = powerSpinMode ? powerSpinValue : 1;
			if (balance <= 0)
			{
				UIManager.Instance.EnablePasswordButton(false);
			}
			UpdateNextSpinTxt(nextSpin);
			countdownTimerCo = StartCountdown();
			StartCoroutine(countdownTimerCo);
			gameSpinState = GameSpinState.SESSION;
		}

		public void UpdateCurrentTimeResponse(int sec)
		{
			gameTime = sec;
			UpdateTimer(sec);
		}

		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
		{
			firstGame = false;
			powerSpinMode = powerSpinM;
			powerSpinValue = powerSpinV;
			UpdateSpinHistory(spinHistory);
			UpdateGameHistory(gID, winAmount, inPlay, luckyNumber);
			StartCoroutine(WaitForGameOver(luckyNumber, winAmount, hasWin));
			gameSpinState = GameSpinState.SPINNING;
		}

		public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
		{
		}

		public void UpdateStopResponse(string cmd, SFSObject obj)
		{
		}

		public void UpdateBonusResponse(bool powerMode, int powerValue)
		{
			powerSpinMode = powerMode;
			powerSpinValue = powerValue;
		}

		/// <summary>
		/// A reset is applied at once when the timer has run out or a spin is under way; otherwise
		/// it is kept and applied by WaitForGameOver once the result is drawn.
		/// </summary>
		public void UpdateResetResponse(ResetData rData, string spinID)
		{
			if (gameTime == 0 || gameSpinState == GameSpinState.SPINNING)
			{
				if (firstGame)
				{
					EnableBettingState();
				}
				ApplyReset(rData);
			}
			else
			{
				resetData = rData;
				resetData.hasData = true;
			}
		}

		/// <summary>
		/// The bets on the table when the round ended become the repeat set, and the next round's
		/// countdown starts.
		/// </summary>
		private void ApplyReset(ResetData rData)
		{
			if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
			UIManager.Instance.header.EnableCloseGameBtn(true);
			previousBet.Clear();
			foreach (KeyValuePair<string, int> pair in seatBetDict)
				previousBet.Add(pair.Key, pair.Value);

			gameState = GameState.COUNTDOWN;
			UpdateNextSpinTxt(rData.nextSpin);
			UpdateRoomID(rData.gameID);
			gameTime = rData.gameTime;
			UpdateTimer(gameTime);
			GameController.Instance.lagProcessed = false;
			CloseWinDialog();

			countdownTimerCo = StartCountdown();
			StartCoroutine(countdownTimerCo);
			SendCurrentTimeRequest();
		}

		public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
		{
			// A ticket ID of "0" signals failure.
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
					foreach (GameHistory ghd in GameController.Instance.gameHistory)
					{
						if (ghd.ticketId.ToString() == ticketID)
						{
							UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CLAIM, 0);
						}
					}
				}
			}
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
				return;
			}
			balance = bal;
			UpdateBalance(balance);
			UpdateStatusMsg(Constants.TICKET_CANCELED);
			RefreshPrinterPanel();
			if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
			{
				foreach (GameHistory ghd in GameController.Instance.gameHistory)
				{
					if (ghd.ticketId.ToString() == tid)
					{
						UIManager.Instance.printJob.CreateData(ghd, PrinterComponents.PrintType.CANCEL, 0);
					}
				}
			}
		}

		private void RefreshPrinterPanel()
		{
			if (deviceType == GameDeviceType.PRINT && UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
			{
				UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel();
			}
		}

		/// <summary>
		/// An empty accepted bet counts as not saved, and the table is cleared.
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
		}

		/// <summary>
		/// A normal device sends its bets when the server stops betting; a print device has already
		/// sent them as a ticket through the Bet button.
		/// </summary>
		public void UpdateStopBettingResponse()
		{
			DisableUI(false);
			if (deviceType == GameDeviceType.NORMAL)
			{
				SendAllBetRequest();
			}
		}

		public void UpdateBetNotSavedResponse(float bal)
		{
			UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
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
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
		}

		public void UpdateTransferPointResponse(float data)
		{
			balance += data;
			UpdateBalance(balance);
			UpdateStatusMsg("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// When the balance alone cannot cover the deduction but balance plus inPlay can, the table
		/// is cleared and its chips refunded before the deduction is taken.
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

		/// <summary>
		/// Runs once a second while time is left. At 5 seconds betting stops; a print device first
		/// hands the chips still on the table back to the balance.
		/// </summary>
		public IEnumerator StartCountdown()
		{
			while (gameTime > 0 && (gameState == GameState.STOP_BETTING || gameState == GameState.COUNTDOWN))
			{
				yield return new WaitForSeconds(1);
				UpdateGameTimer(1, false);
				if (gameTime == 15)
				{
					PlayMusic(Music.FINAL_CHANCE);
					UpdateStatusMsg(Constants.LAST_CHANCE);
				}
				if (gameTime == 5)
				{
					if (deviceType == GameDeviceType.PRINT)
					{
						balance += inPlay;
						inPlay = 0;
						UpdateInPlayChips(inPlay);
						UpdateBalance(balance);
						Clear(true);
					}
					DisableUI();
					PlayMusic(Music.NO_MORE_BET);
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
		/// Clamped at zero so that late or doubled decrements cannot drive the timer negative.
		/// </summary>
		public void UpdateGameTimer(int seconds, bool hideTimer)
		{
			lock (lock_)
			{
				gameTime = gameTime - seconds;
				if (gameTime < 0) gameTime = 0;
				if (!hideTimer)
				{
					UpdateTimer(gameTime);
				}
			}
		}

		/// <summary>
		/// The lucky response can come before the local countdown reaches zero, so the draw waits
		/// for it; a reset kept meanwhile is applied once the draw has started.
		/// </summary>
		IEnumerator WaitForGameOver(string lucky, float winAmount, bool hasWin)
		{
			while (gameTime > 0)
			{
				yield return null;
			}
			StartCoroutine(ShowResult(lucky, hasWin ? winAmount : 0));
			if (resetData != null && resetData.hasData)
			{
				resetData.hasData = false;
				ApplyReset(resetData);
			}
		}

		/// <summary>
		/// The draw: four seconds of spin, then the number drawn, the win (or try again) and, a
		/// second later, the table open for the next round.
		/// </summary>
		IEnumerator ShowResult(string lucky, float totalWin)
		{
			totalBetWinChips = totalWin;
			UpdateResult(string.Empty);
			PlayMusic(Music.WHEEL_SPIN);
			yield return new WaitForSeconds(4);
			UpdateResult(lucky);
			UpdateWonChips(totalWin);
			if (totalWin > 0)
			{
				PlayMusic(Music.WIN);
				UpdateStatusMsg(Constants.YOU_WIN);
				ShowWinDialog();
			}
			else
			{
				PlayMusic(Music.NO_WIN);
				UpdateStatusMsg(Constants.TRY_AGAIN);
			}
			UIManager.Instance.header.EnableCloseGameBtn(true);
			EnablePlayButton(ButtonType.INFO, true);
			Invoke("EnableBettingState", 1);
		}

		public void ShowWinDialog()
		{
			winDialogTxt.text = totalBetWinChips.ToString();
			winDialog.SetActive(true);
			Invoke("CloseWinDialog", 3);
		}

		public void CloseWinDialog()
		{
			winDialog.SetActive(false);
		}

		/// <summary>
		/// Shows the number drawn ("01" to "12") as its icon and its text; empty hides both.
		/// </summary>
		public void UpdateResult(string number)
		{
			Result.enabled = number != string.Empty;
			resultTxt.text = number;
			if (number != string.Empty)
			{
				Result.sprite = numberIcons[int.Parse(number) - 1];
			}
		}

		public void SendCurrentTimeRequest()
		{
			SFSObject sfso = new SFSObject();
			sfso.PutUtfString("cmd", "current_time");
			SFSConnect.Instance.SendExtensionRequest("current_time", sfso);
		}

		/// <summary>
		/// Every seat goes into one request as {seat, bet}; a print device sends it as a ticket
		/// (and keeps it as the repeat set), a normal device as live bets when betting stops.
		/// </summary>
		public void SendAllBetRequest()
		{
			ISFSArray allBets = new SFSArray();
			foreach (KeyValuePair<string, int> pair in seatBetDict)
			{
				ISFSObject bet = new SFSObject();
				bet.PutText("seat", pair.Key);
				bet.PutInt("bet", pair.Value);
				allBets.AddSFSObject(bet);
			}
			SFSObject allBetRequest = new SFSObject();
			allBetRequest.PutSFSArray("bets", allBets);
			allBetRequest.PutUtfString("cmd", "bet");
			allBetRequest.PutLong("game_id", long.Parse(GameController.Instance.spinID));
			switch (deviceType)
			{
				case GameDeviceType.PRINT:
					if (seatBetDict.Count > 0)
					{
						EnablePlayButton(ButtonType.REPEAT, true);
						EnablePlayButton(ButtonType.BET, false);
						previousBet.Clear();
						foreach (KeyValuePair<string, int> pair in seatBetDict)
							previousBet.Add(pair.Key, pair.Value);
					}
					SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", allBetRequest);
					break;
				case GameDeviceType.NORMAL:
					SFSConnect.Instance.SendExtensionRequest("bet", allBetRequest);
					break;
			}
		}

		/// <summary>
		/// Adds the selected chip to one seat.
		/// </summary>
		public void SendBetRequest(string seat, Action<Exception> onError)
		{
			if (gameState == GameState.COUNTDOWN)
			{
				try
				{
					int bet = curChip;
					ValidateSingleBet(bet, seat);
					inPlay += bet;
					balance -= bet;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);

					int chipValues = bet;
					if (seatBetDict.ContainsKey(seat))
					{
						chipValues += seatBetDict[seat];
					}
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
		/// Places the selected chip on every seat of the group button of that type (R1 to R3): the
		/// whole row must fit the balance. The group counts the bet for its undo and its total.
		/// </summary>
		public void SendBetArrayRequest(int section, bool row, int tab, string groupType, Action<Exception> onError)
		{
			if (gameState == GameState.COUNTDOWN)
			{
				try
				{
					GroupBtnLC grpBet = grpBetButtons.First(g => g._groupType.ToString() == groupType && g.row == row && g.tab == tab);
					ValidateMultiBet(grpBet.ConnectButtons);

					grpBet.GroupbetCount++;
					grpBet.chipValueHistory.Add(curChip);
					int betAmount = 0;
					for (int i = 0; i < grpBet.ConnectButtons.Length; i++)
					{
						string seat = grpBet.ConnectButtons[i];
						SeatButton(seat).groupBetCount++;
						grpBet.childBetValue[i]++;

						int chipValues = curChip;
						if (seatBetDict.ContainsKey(seat))
						{
							chipValues += seatBetDict[seat];
						}
						seatBetDict[seat] = chipValues;
						UpdateChipsOnSeat(seat, chipValues);
						betAmount += curChip;
					}
					balance -= betAmount;
					inPlay += betAmount;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					grpBet.valueUpdates(grpBet.ChipValue + curChip);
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
		/// Takes the stakes listed ({seat, bet}) off their seats and refunds them.
		/// </summary>
		public void SendUndoGroupBetRequest(ISFSArray betArray)
		{
			int bet = 0;
			foreach (ISFSObject seat in betArray)
			{
				int b = seat.GetInt("bet");
				string s = seat.GetText("seat");
				bet += b;
				seatBetDict[s] -= b;
				OnUndo(s, seatBetDict[s]);
			}
			balance += bet;
			inPlay -= bet;
			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
			foreach (GroupBtnLC g in grpBetButtons)
			{
				if (g.ChipValue != g.chipValueHistory.Sum())
				{
					g.valueUpdates(g.chipValueHistory.Sum(), true);
				}
			}
			UpdateTotalBalanceGroup();
			if (seatBetDict.Count <= 0)
			{
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);
			}
		}

		/// <summary>
		/// Refunds the last chip put on a seat (a right click on it).
		/// </summary>
		public void SendClearSingleBetRequest(int lastBet, string seat)
		{
			if (gameState != GameState.COUNTDOWN || !seatBetDict.ContainsKey(seat))
			{
				return;
			}
			balance += lastBet;
			inPlay -= lastBet;
			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
			seatBetDict[seat] -= lastBet;
			OnUndo(seat, seatBetDict[seat]);
		}

		/// <summary>
		/// Doubles each seat while the running total of the stakes still fits the balance; the
		/// charge equals the stakes doubled.
		/// </summary>
		public void SendDoubleRequest(Action<Exception> onError)
		{
			if (gameState == GameState.COUNTDOWN)
			{
				try
				{
					ValidateDoubleBet();
					int chipsRequired = 0;
					List<string> doubleBetSeats = new List<string>();
					foreach (KeyValuePair<string, int> pair in seatBetDict)
					{
						chipsRequired += pair.Value;
						if (chipsRequired <= balance)
							doubleBetSeats.Add(pair.Key);
					}

					int doubledChips = 0;
					foreach (string seatNo in doubleBetSeats)
					{
						int betAmount = seatBetDict[seatNo];
						// A seat past the limit is left as it is; the others are still doubled and charged.
						if (betAmount * 2 > 10000)
						{
							onError(new MaxLimitReachedException());
							continue;
						}
						seatBetDict[seatNo] = betAmount * 2;
						UpdateChipsOnSeat(seatNo, betAmount * 2);
						doubledChips += betAmount;
					}
					if (chipsRequired > balance)
					{
						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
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
		/// The stakes on the table are refunded, then last round's are laid down and charged.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError)
		{
			if (gameState == GameState.COUNTDOWN)
			{
				try
				{
					ValidateRebet();
					int balNeed = seatBetDict.Values.Sum();
					foreach (string s in seatBetDict.Keys.ToList())
					{
						UpdateChipsOnSeat(s, 0);
					}
					balance += balNeed;
					inPlay -= balNeed;
					seatBetDict.Clear();

					int chipNeed = 0;
					foreach (KeyValuePair<string, int> pair in previousBet)
					{
						seatBetDict[pair.Key] = pair.Value;
						UpdateChipsOnSeat(pair.Key, pair.Value);
						chipNeed += pair.Value;
					}
					balance -= chipNeed;
					inPlay += chipNeed;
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
		/// Acts only during COUNTDOWN and refunds inPlay into the balance, except on the Bet button
		/// of a print device (betClr), whose chips went onto the ticket.
		/// </summary>
		public void SendClearRequest(bool betClr = false)
		{
			if (gameState == GameState.COUNTDOWN)
			{
				if (!betClr)
				{
					balance += inPlay;
				}
				inPlay = 0;
				UpdateInPlayChips(inPlay);
				UpdateBalance(balance);
				Clear();
			}
		}

		public void ValidateSingleBet(int bet, string seat)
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
		/// The chip times the seats of the group must fit the balance, and each seat its cap.
		/// </summary>
		public void ValidateMultiBet(string[] seats)
		{
			if (curChip * seats.Length > balance)
				throw new NotEnoughCoinsException();
			foreach (string seat in seats)
			{
				ValidateSingleBet(curChip, seat);
			}
		}

		public void ValidateDoubleBet()
		{
			if (seatBetDict.Count <= 0 || seatBetDict.Values.First() > balance)
				throw new NotEnoughCoinsException();
		}

		public void ValidateRebet()
		{
			if (previousBet.Values.Sum() > balance)
				throw new NotEnoughCoinsException();
		}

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

		private ButtonLC12 SeatButton(string seat)
		{
			return betButtons.First(b => b.seat == seat);
		}

		private void UpdateChipsOnSeat(string seatNo, int chip)
		{
			winTxt.text = string.Empty;
			SeatButton(seatNo).valueUpdates(chip);
		}

		private void OnUndo(string seatNo, int chip)
		{
			if (chip <= 0)
			{
				seatBetDict.Remove(seatNo);
			}
			SeatButton(seatNo).OnUndo(chip);
		}

		public void UpdateTotalBalanceGroup()
		{
			foreach (GroupBtnLC item in grpBetButtons)
			{
				item.UpdateTotalAmount();
			}
		}

		/// <summary>
		/// Sounds are left out until the game has had its init.
		/// </summary>
		public void PlayMusic(Music music)
		{
			if (gameState != GameState.INITIATED)
			{
				audioManager.PlayMusic(music);
			}
		}

		public void EnablePlayButton(ButtonType bttonType, bool enable)
		{
			Button button = null;
			switch (bttonType)
			{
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
			if (button == null)
			{
				return;
			}
			if (enable && bttonType != ButtonType.INFO)
			{
				button.GetComponent<Image>().sprite = BtnEnabled;
			}
			button.interactable = enable;
		}

		/// <summary>
		/// Splits the id in half and puts "LC" between the halves, as the history shows it.
		/// </summary>
		private string LCId(string id)
		{
			int half = id.Length / 2;
			return id.Substring(0, half) + "LC" + id.Substring(half);
		}

		private void UpdateGameHistory(string gameId, float winAmount, int inplay, string luckyNo)
		{
			GameHistory gh = new GameHistory(inplay, winAmount, LCId(gameId), powerSpinValue, luckyNo);
			GameController.Instance.gameHistory.Insert(0, gh);
		}

		private void UpdateSpinHistory(List<SpinHistory> spinArray)
		{
			spinHistoryDict.Clear();
			for (int i = 0; i < spinArray.Count; i++)
			{
				spinHistoryDict.Add(i, spinArray[i]);
			}
		}

		public void UpdateInPlayChips(int chips)
		{
			txtInPlay.text = chips.ToString();
		}

		public void UpdateWonChips(float chips)
		{
			winTxt.text = chips != 0 ? chips.ToString("F") : string.Empty;
		}

		public void UpdateBalance(float bal)
		{
			Balance.text = bal.ToString("F");
			UIManager.Instance.header.UpdateBalance(bal.ToString());
		}

		public void UpdateRoomID(string roomid)
		{
			txtRoomID.text = LCId(roomid);
		}

		public void UpdateNextSpinTxt(string nextSpin)
		{
			drawTime.text = nextSpin;
		}

		public void UpdateStatusMsg(string data)
		{
			txtMsg.text = data;
		}

		/// <summary>
		/// Green above 15 seconds, yellow from 15 down to 6, and red at 5 or below.
		/// </summary>
		public void UpdateTimer(int sec)
		{
			txtTimer.text = sec.ToString("D1");
			txtTimer.color = sec > 15 ? Color.green : sec > 5 ? Color.yellow : Color.red;
		}

		public void ClearBtnPressed()
		{
			SendClearRequest();
		}

		public void RepeatBtnPressed()
		{
			SendRebetRequest(OnError);
		}

		public void DoubleBtnPressed()
		{
			SendDoubleRequest(OnError);
		}

		public void InfoBtnPressed()
		{
			infoPanel.EnablePanel(true);
		}

		/// <summary>
		/// On print, the bets leave with the ticket, so the clear refunds nothing.
		/// </summary>
		public void BetBtnPressed()
		{
			SendAllBetRequest();
			SendClearRequest(true);
		}

		private void DisableUI(bool notification = true)
		{
			DisablePlay(true);
			gameState = GameState.STOP_BETTING;
			if (notification)
			{
				UpdateStatusMsg(Constants.NO_MORE_PLAY);
			}
			EnableBlocker(true);
			UIManager.Instance.header.EnableCloseGameBtn(false);
			infoPanel.EnablePanel(false);
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
			EnablePlayButton(ButtonType.INFO, false);
			EnablePlayButton(ButtonType.REPEAT, false);
			EnablePlayButton(ButtonType.BET, false);
		}

		public void EnableBlocker(bool enabled)
		{
			ButtonBlocker.gameObject.SetActive(enabled);
		}

		/// <summary>
		/// Opens a new round: inPlay and the seat bets are zeroed and the table cleared.
		/// </summary>
		private void EnableBettingState()
		{
			if (previousBet.Count > 0)
			{
				EnablePlayButton(ButtonType.REPEAT, true);
			}
			UpdateBalance(balance);
			if (gameState == GameState.COUNTDOWN)
			{
				UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
				PlayMusic(Music.PLACE_BETS);
				EnableBlocker(false);
			}
			inPlay = 0;
			seatBetDict.Clear();
			UpdateInPlayChips(inPlay);
			SendClearRequest();
			gameSpinState = GameSpinState.SESSION;
		}

		public void Clear(bool timeOver = false)
		{
			seatBetDict.Clear();
			ClrAction(timeOver);
		}

		/// <summary>
		/// Clears every seat and group and sets Repeat, Clear and Double to match.
		/// </summary>
		public void ClrAction(bool timeOver = false)
		{
			foreach (ButtonLC12 t in betButtons)
			{
				t.clear(timeOver);
			}
			foreach (GroupBtnLC t in grpBetButtons)
			{
				t.clear(timeOver);
				t.clearV();
				t.GroupbetCount = 0;
			}
			EnablePlayButton(ButtonType.REPEAT, previousBet.Count > 0);
			EnablePlayButton(ButtonType.CLEAR, false);
			EnablePlayButton(ButtonType.DOUBLE, false);
			EnablePlayButton(ButtonType.BET, false);
			EnablePlayButton(ButtonType.INFO, !timeOver);
		}

		public void DisablePlay(bool enable)
		{
			foreach (ButtonLC12 t in betButtons)
			{
				t.clearPlay(enable);
			}
			foreach (GroupBtnLC t in grpBetButtons)
			{
				t.clearPlay(enable);
			}
		}

		public void StopGame()
		{
			StopAllCoroutines();
			CancelInvoke();
			gameState = GameState.STOP_COUNTDOWN;
		}

		public void ClearGame()
		{
			spinHistoryDict.Clear();
			Clear();
			curChip = selectedChip[0].GetComponent<BetChip_LC>().chips;
		}
	}
}
