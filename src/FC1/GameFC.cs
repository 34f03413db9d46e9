/*
 * Runs one card-wheel betting table. It builds the 52 seat buttons and keeps the player's chips
 * per seat in seatBetDict, with the running stake in inPlay, moving chips between that stake and
 * the balance held on GameController as bets, clears, doubles, repeats and random picks are made.
 * A once-per-second countdown coroutine drives the state changes, closing bets at five seconds and
 * ending at zero, while the Update...Response methods feed in server timer, result, history and
 * ticket data. A result arrives before the countdown ends and waits in WaitForGameOver until the
 * timer reaches zero; the wheel then spins, and SpinComplete shows the win and returns to
 * countdown, reopening betting a second later. Normal devices submit the whole board when the
 * server stops betting, while print devices submit through the Bet button and print tickets from
 * history loaded over the web.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;

namespace FC1
{
  /// <summary>
  /// Guarantees an AudioManager_FC sits on the same GameObject, which the audioManager getter below
  /// depends on to find one.
  /// </summary>
  [RequireComponent (typeof(AudioManager_FC))]
  public class GameFC : MonoBehaviour,GameCentre
  {
    #region Data members
    #region Internal data members

    /// <summary>
    /// Static, so every GameFC shares one list. Entering INITIATED empties it, and
    /// DisableInputFields, DisablePlay and ResetBetButtons act on whatever buttons it holds.
    /// </summary>
    [Space]
    internal static List<Button_FC> betButtons = new List<Button_FC> ();

    /// <summary>
    /// Looks the component up on every access instead of caching it; the RequireComponent attribute
    /// is what keeps the lookup from coming back empty.
    /// </summary>
    internal AudioManager_FC audioManager {
      get { return GetComponent<AudioManager_FC> (); }
    }

    #endregion

    /// <summary>
    /// Gates most actions: the Send...Request methods do nothing outside COUNTDOWN, PlayMusic is
    /// silent in INITIATED, and StartCountdown keeps ticking only in COUNTDOWN or STOP_BETTING.
    /// </summary>
    private GameState gameState;
    private GameDeviceType deviceType;
    /// <summary>
    /// SESSION while bets are open and SPINNING from the moment a result arrives;
    /// UpdateResetResponse applies a reset at once only in SESSION or when the timer is at zero,
    /// and otherwise defers it.
    /// </summary>
    private GameSpinState gameSpinState;
    public InfoPanelType infoPanelType;
    [Header ("Wheel Components")]
    public WheelController_FC wheelController;
    [Header ("Button Components")]
    public GameObject buttonPrefab;
    [Space]
    public Sprite normalButtonBg;
    public Sprite betButtonBg;
    [Space]
    public Sprite[] suiteSprites;
    [Space]
    public Transform betBtnContainer;
    [Space]
    [Header ("Buttons")]
    public Button clearBtn;
    public Button repeatBtn;
    public Button doubleBtn;
    public Button infoBtn;
    public Button betBtn;
    [Space]
    [Header ("Bet Chips")]
    public BetChipController_FC betChipsController;
    [Space]
    [Header ("Timer Components")]
    [Range (0, 180)]
    public int gameTime;
    /// <summary>
    /// Full draw length from the init response, used as the divisor for the timer fill, so it has
    /// to be set before UpdateTimer first runs.
    /// </summary>
    public int totalGameTime;
    public int gameTimeLimit;
    public string gameName;
    public string gameID;
    /// <summary>
    /// True from INITIATED until the first result arrives; until then a reset response also has to
    /// open betting itself, because no result cycle has done it yet.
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
    public Text winLabelTxt;
    public Text winTxt;
    public Text balanceTxt;
    public Text roomIDTxt;
    [Space]
    [Header ("StatusMsg")]
    public InstructionPanel_FC instructionPanel;
    [Space]
    public Sprite[] CardSuiteI;

    public string[] CardValueI = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    [Space]
    public ScoreCard_FC scoreCard;
    [Space]
    public GameObject buttonBlocker;

    /// <summary>
    /// Spin history keyed by position in the server list; the entry at key 0 is the one whose lucky
    /// number places the wheel at init.
    /// </summary>
    Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory> ();
    [Space]
    [Header ("Info Components")]
    public Transform infoLayer;
    public Windialog_FC winDialog;
    public InfoPanel_FC infoPanel;

    /// <summary>
    /// Chips staked on the board this draw. They are already taken out of balance, so a refund adds
    /// inPlay back and zeroes it.
    /// </summary>
    int inPlay;

    public string        gameIDMark;
    /// <summary>
    /// nextSpinHis becomes the draw time of every ticket LoadData builds, and ticketID is the
    /// ticket that print paths look up in the history.
    /// </summary>
    [HideInInspector]
    public string nextSpin,nextSpinHis,ticketID;
    public bool bonusSpin;
    public int bonusValue;

    #region ButtonDictionaries

    /// <summary>
    /// Filled by InitSec1BetSlots with the 52 seat codes, suit digit first and then value index,
    /// e.g. "00" to "012" for suit 0; the ten, jack, queen and king codes are three characters
    /// long. Codes stay unique because the suit is always a single digit 0 to 3.
    /// </summary>
    public List<string> section1Slots = new List<string> ();
    /// <summary>
    /// Chips per seat code for the current draw. SendAllBetRequest submits it as it stands, and the
    /// bet, double, repeat and random paths keep it matched to the amounts shown on the buttons.
    /// </summary>
    public Dictionary<string, int> seatBetDict = new Dictionary<string, int> ();
    /// <summary>
    /// Snapshot of the last submitted or reset board, restored by Repeat. It is refreshed from
    /// seatBetDict at each reset and, on print devices, when the board is sent.
    /// </summary>
    public Dictionary<string, int> previousBetDict = new Dictionary<string, int> ();
    TotalWinAmount winTotal;
    internal float totalWinAmount;
    internal string winNumer;

    #endregion

    #region Limit Logic

    /// <summary>
    /// Per-seat caps from the init response. The random and double paths choose between them by
    /// seat code length: 1 character uses singleBetLimit, 2 doubleBetLimit, 3 tripleBetLimit.
    /// </summary>
    int singleBetLimit;
    int doubleBetLimit;
    int tripleBetLimit;
    /// <summary>
    /// How many random seats each random button fills, matched by index to the randButton array.
    /// </summary>
    int[] randomBetValues = { 5, 10, 15, 20 };

    #endregion

    #endregion

    #region MonoBehaviour functions

    public Text currentTime, currentDate, gameVersion;

    public Button[] randButton;

    [Header ("Printer Components")]
    public GameObject drawTimePanel;
    public Text drawTime;

    [Space]
    public Sprite rulesPage;
    public GameObject balanceAnim;

    IEnumerator waitForGame;

    public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet> ();
    public List<int> allClaimTickets = new List<int> ();

    /// <summary>
    /// Refreshes the on-screen clock every frame from local device time, with a 12-hour time and
    /// AM/PM marker.
    /// </summary>
    private void Update ()
    {
      currentDate.text = System.DateTime.Now.ToString ("dd-MM-yyyy");
      currentTime.text = System.DateTime.Now.ToString ("hh:mm:ss tt");
    }

    #endregion

    #region Game functions

    /// <summary>
    /// Records the new state first, so PlayMusic and the countdown see it, and then runs that
    /// state's entry actions; SHOWING_RESULT ends by entering COUNTDOWN through a nested call.
    /// </summary>
    private void ChangeState (GameState gameS)
    {
      gameState = gameS;

      switch (gameS)
      {
      case GameState.INITIATED:
        // One-time setup. The listeners added below stack up and another 52 buttons are built each
        // time it runs, so InitGame must be called only once per GameFC.
        firstGame = true;
        gameSpinState = GameSpinState.SESSION;
        gameVersion.text = "V " + Application.version;
        switch (deviceType)
        {
        // Only print devices get the Bet button, because they submit on tap; normal devices submit
        // when the server stops betting.
        case GameDeviceType.NORMAL:
          betBtn.gameObject.SetActive (false);
          break;
        case GameDeviceType.PRINT:
          betBtn.gameObject.SetActive (true);
          break;
        }
        drawTimePanel.SetActive (true);
        audioManager.StopWheelSpin ();
        infoPanel.EnablePanel (false);
        betButtons.Clear ();
        clearBtn.onClick.AddListener (() => {
          OnClearBtnClick ();
          PlayMusic (Music.UNDO);
        });
        doubleBtn.onClick.AddListener (() => {
          OnDoubleBtnClick ();
          PlayMusic (Music.CHIPS);
        });
        repeatBtn.onClick.AddListener (() => {
          OnRepeatBtnClick ();
          PlayMusic (Music.CHIPS);
        });
        infoBtn.onClick.AddListener (() => {
          OnInfoBtnClick ();
          PlayMusic (Music.CHIPS);
        });
        betBtn.onClick.AddListener (() => {
          OnBetBtnClick ();
          PlayMusic (Music.CHIPS);
        });
        // Every action button starts disabled; Info opens at COUNTDOWN and the rest open as bets
        // appear or a previous board exists.
        EnableGameButtons (ButtonType.INFO, false);
        EnableGameButtons (ButtonType.CLEAR, false);
        EnableGameButtons (ButtonType.REPEAT, false);
        EnableGameButtons (ButtonType.DOUBLE, false);
        EnableGameButtons (ButtonType.BET, false);
        wheelController.Reset ();
        InitButtonPanels ();
        // The blocker stays up until EnableBettingState lowers it, so no seat can be tapped during
        // setup.
        EnableBlocker (true);
        InitSec1BetSlots ();
        InitRandomBetButton (randButton, randomBetValues, 1);
        scoreCard.Reset ();
        betChipsController.ResetChips ();
        betChipsController.SelectChip (0);
        UpdateInPlayChips (0);
        UpdateWinChips (0f);
        EnableWinLabel(false);
        winDialog.DisablePanel ();
        balanceAnim.SetActive (false);
        UpdateBalance (balance);
        UpdateStatusMsg (string.Empty);
        break;
      // Only the info side changes here; betting itself is opened by EnableBettingState, which
      // callers invoke separately.
      case GameState.COUNTDOWN:
        infoPanel.EnablePanel (false);
        EnableGameButtons (ButtonType.INFO, true);
        break;
      case GameState.STOP_BETTING:
        // The local stake goes back to the balance and the board is wiped when betting stops; a
        // print device's board not sent with the bet button stays out of the draw.
        switch (deviceType)
        {
        case GameDeviceType.NORMAL:
        case GameDeviceType.PRINT:
          balance += inPlay;
          seatBetDict.Clear ();
          inPlay = 0;
          UpdateInPlayChips (inPlay);
          UpdateBalance (balance);
          Clear ();
          break;
        }
        PlayMusic (Music.NO_MORE_BET);
        infoPanel.EnablePanel (false);
        UIManager.Instance.EnablePanelContainer ();
        wheelController.ResetWheelComponents ();

        // Input is locked on every path before the spin: blocker up, seat play cleared and input
        // fields disabled.
        EnableBlocker (true);
        DisablePlay (true);
        DisableInputFields ();
        SwitchSpritePlayWin (false);


        EnableGameButtons (ButtonType.INFO, false);
        EnableGameButtons (ButtonType.CLEAR, false);
        EnableGameButtons (ButtonType.REPEAT, false);
        EnableGameButtons (ButtonType.DOUBLE, false);
        break;
      case GameState.SPINNING:
        // Clears the last result highlight before the wheel starts its new spin.
        wheelController.highlight.ResetResult ();
        break;
      case GameState.SHOWING_RESULT:

        // Reached after the wheel finishes, with winNumer, totalWinAmount and winTotal already set
        // by WaitForGameOver and StartLuckyDraw.
        EnableWinLabel(true);
        scoreCard.ShowSpinHistory (spinHistoryDict);



        GameObject winBet;

        // Works because InitSingleButtons names each button after its seat code; winNumer must
        // match one of those codes or Find returns null and the .gameObject access throws.
        winBet = betBtnContainer.transform.Find (winNumer).gameObject;
        winBet.GetComponent<Image> ().sprite = betButtonBg;

        // Win effects run only for a positive total, and coins are thrown only when it reaches
        // 900. For example, 450 highlights and shows the dialog, while 900 also throws coins.
        if (totalWinAmount > 0)
        {
          wheelController.highlight.PlayHighlightAnim ();
          UpdateStatusMsg (Constants_FC.YOU_WIN);
          SwitchSpritePlayWin (true);
          PlayMusic (Music.WIN);
          wheelController.highlight.HighLightBG.SetActive (true);
          winDialog.SetWinData (totalWinAmount, winTotal);
          balanceAnim.SetActive (true);
          if (totalWinAmount >= 900)
          {
            wheelController.ThrowCoins ();
          }
        }

        UpdateBalance (balance);

        UIManager.Instance.header.EnableCloseGameBtn (true);
        EnableGameButtons (ButtonType.INFO, true);

        // Returns to COUNTDOWN at once, but betting reopens one second later through Invoke by
        // method name, so renaming EnableBettingState would silently stop betting from reopening.
        ChangeState (GameState.COUNTDOWN);
        Invoke ("EnableBettingState", 1);
        break;
      }
    }

    /// <summary>
    /// Appends without clearing, giving four runs of 13 codes: "00" to "012", then "10" to "112",
    /// and so on. A second call would leave 104 entries with duplicates.
    /// </summary>
    private void InitSec1BetSlots ()
    {
      for (var i = 0; i < 13; i++)
      {
        section1Slots.Add ("0" + i);
      }

      for (var i = 0; i < 13; i++)
      {
        section1Slots.Add ("1" + i);
      }

      for (var i = 0; i < 13; i++)
      {
        section1Slots.Add ("2" + i);
      }

      for (var i = 0; i < 13; i++)
      {
        section1Slots.Add ("3" + i);
      }
    }


    /// <summary>
    /// Applies to every shared bet button, including buttons of other GameFC instances in the
    /// static list.
    /// </summary>
    internal void DisableInputFields ()
    {
      foreach (var butn in betButtons)
      {
        butn.DisableInputField ();
      }
    }

    private void EnableBlocker (bool v)
    {
      buttonBlocker.SetActive (v);
    }

    /// <summary>
    /// Opens a new betting round. Repeat is enabled only when a previous board exists. inPlay is
    /// zeroed before SendClearRequest runs, so on a normal device that call refunds nothing and
    /// only wipes the board and buttons; it also does nothing at all unless the state is already
    /// COUNTDOWN.
    /// </summary>
    private void EnableBettingState ()
    {
      UpdateBalance (balance);
      UpdateStatusMsg (Constants_FC.PLACE_YOUR_CHIPS);
      audioManager.PlayMusic (Music.PLACE_BETS);
      if (previousBetDict.Count > 0)
      {
        EnableGameButtons (ButtonType.REPEAT, true);
      }
      inPlay = 0;
      seatBetDict.Clear ();
      EnableBlocker (false);
      UpdateInPlayChips (inPlay);
      wheelController.ShowBonusOnReset ();
      SendClearRequest ();

      gameSpinState = GameSpinState.SESSION;
    }

    /// <summary>
    /// Device type and game id have to be set before entering INITIATED, because its setup reads
    /// deviceType to decide whether the Bet button shows.
    /// </summary>
    public void InitGame (string gID, GameDeviceType gt)
    {
      audioManager.Mute (UIManager.Instance.muteB);
      deviceType = gt;
      gameID = gID;
      ChangeState (GameState.INITIATED);
    }

    private void InitButtonPanels ()
    {
      InitSingleButtons ();
    }


    #region Button

    /// <summary>
    /// Four identical loops, one per suit 0 to 3, each building 13 buttons whose suit sprite index
    /// is the suit digit and whose label comes from cardName. Each object is named by its seat code
    /// so GameObject.Find can reach it later; Find searches the whole scene, so these names have to
    /// be unique there.
    /// </summary>
    private void InitSingleButtons ()
    {
      for (var i = 0; i < 13; i++)
      {
        var seatNo = "0" + i;
        var b = Instantiate (buttonPrefab, betBtnContainer);
        b.name = seatNo;
        b.GetComponent<Button_FC> ().seat = seatNo;

        b.GetComponent<Button_FC> ().DisableInputField ();
        b.GetComponent<Image> ().sprite = normalButtonBg;
        b.GetComponent<Button_FC> ().suiteImg.sprite = suiteSprites [0];
        b.GetComponent<Button_FC> ().valueTxt.text = cardName (i);
        b.GetComponent<Button_FC> ().valueChipG.SetActive (false);
        b.GetComponent<Button_FC> ().InitButton ();
      }

      for (var i = 0; i < 13; i++)
      {
        var seatNo = "1" + i;
        var b = Instantiate (buttonPrefab, betBtnContainer);
        b.name = seatNo;
        b.GetComponent<Button_FC> ().seat = seatNo;

        b.GetComponent<Button_FC> ().DisableInputField ();
        b.GetComponent<Image> ().sprite = normalButtonBg;
        b.GetComponent<Button_FC> ().suiteImg.sprite = suiteSprites [1];
        b.GetComponent<Button_FC> ().valueTxt.text = cardName (i);
        b.GetComponent<Button_FC> ().valueChipG.SetActive (false);
        b.GetComponent<Button_FC> ().InitButton ();
      }

      for (var i = 0; i < 13; i++)
      {
        var seatNo = "2" + i;
        var b = Instantiate (buttonPrefab, betBtnContainer);
        b.name = seatNo;
        b.GetComponent<Button_FC> ().seat = seatNo;

        b.GetComponent<Button_FC> ().DisableInputField ();
        b.GetComponent<Image> ().sprite = normalButtonBg;
        b.GetComponent<Button_FC> ().suiteImg.sprite = suiteSprites [2];
        b.GetComponent<Button_FC> ().valueTxt.text = cardName (i);
        b.GetComponent<Button_FC> ().valueChipG.SetActive (false);
        b.GetComponent<Button_FC> ().InitButton ();
      }

      for (var i = 0; i < 13; i++)
      {
        var seatNo = "3" + i;
        var b = Instantiate (buttonPrefab, betBtnContainer);
        b.name = seatNo;
        b.GetComponent<Button_FC> ().seat = seatNo;

        b.GetComponent<Button_FC> ().DisableInputField ();
        b.GetComponent<Image> ().sprite = normalButtonBg;
        b.GetComponent<Button_FC> ().suiteImg.sprite = suiteSprites [3];
        b.GetComponent<Button_FC> ().valueTxt.text = cardName (i);
        b.GetComponent<Button_FC> ().valueChipG.SetActive (false);
        b.GetComponent<Button_FC> ().InitButton ();
      }
    }

    /// <summary>
    /// The chip count and button are copied into loop-local variables so each listener captures its
    /// own pair; a captured for-loop counter is shared, so every listener would see its final
    /// value. secRandBetChips needs at least as many entries as randButtons.
    /// </summary>
    private void InitRandomBetButton (Button[] randButtons, int[] secRandBetChips, int section)
    {
      for (var i = 0; i < randButtons.Length; i++)
      {
        var randomChip = secRandBetChips [i];
        var randButton = randButtons [i];
        randButtons [i].onClick.AddListener (() => {
          RandBet (section, randomChip, randButton);
        });
      }
    }


    /// <summary>
    /// FULL passes quietly, while PARTIAL and NONE both show the not-enough-points alert. Errors
    /// thrown inside GenRandomBet are reported separately through OnError.
    /// </summary>
    public void RandBet (int section, int randomChip, Button button)
    {
      Debug.Log ("section: " + section + ", chip: " + randomChip);
      PlayMusic (Music.BUTTON);
      var random = GenRandomBet (section, randomChip, OnError);
      var genRandom = false;
      var partialGenRandom = false;
      switch (random)
      {
      case RandomBet.FULL:
        genRandom = true;
        break;
      case RandomBet.PARTIAL:
        genRandom = true;
        partialGenRandom = true;
        break;
      case RandomBet.NONE:
        genRandom = false;
        break;
      }
      if (!genRandom || partialGenRandom)
      {
        UpdateStatusMsg (Constants_FC.NOT_ENOUGH_POINTS);
        UIManager.Instance.ShowAlertDialog ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
      }

    }
    /// <summary>
    /// Refunds whatever is already on the section's seats (prevBet) and places the selected chip on
    /// `chip` distinct random seats, keeping only the seats whose running total fits in balance
    /// plus that refund. Example: balance 30, prevBet 10, chip 5, selected chip 10: the totals run
    /// 10, 20, 30, 40, 50, so the first four seats fit under 40, four bets are sent, and the result
    /// is PARTIAL because 50 is over 40.
    /// </summary>
    public RandomBet GenRandomBet (int section, int chip, Action<Exception> onError)
    {
      var chipsRequired = 0;
      var partAmount = new SFSArray ();
      var prevBet = 0;
      try
      {
        ValidateRandBet (section, chip);
        List<string> seatsLeft = null;
        var seatsChosen = new List<string> ();
        var totSlots = 0;

        if(section == 1)
        {
          totSlots = section1Slots.Count;
          seatsLeft = new List<string> (section1Slots);
        }
        // tempList collects the section seats that already hold chips, so the request path can
        // clear them before the new random bets go on.
        var tempList = new List<string> ();
        foreach (var item in seatsLeft)
        {
          if (seatBetDict.ContainsKey (item))
          {
            prevBet += seatBetDict [item];
            tempList.Add (item);
          }
        }

        // Picks without repetition by removing each chosen seat, so `chip` must not exceed the 52
        // slots; the largest random value is 20.
        for (var n = 0; n < chip; n++)
        {
          var i = UnityEngine.Random.Range (0, seatsLeft.Count);
          var seat = seatsLeft [i];
          seatsChosen.Add (seat);
          seatsLeft.Remove (seat);
        }
        foreach (var seat in seatsChosen)
        {
          chipsRequired += betChipsController.curSelectedChip;
          if (chipsRequired <= balance + prevBet)
          {
            var dt = new SFSObject ();
            dt.PutText ("seat", seat);
            dt.PutInt ("bet", betChipsController.curSelectedChip);
            partAmount.AddSFSObject (dt);
          }
        }
        SendRandomBetRequest (section, partAmount, 1, prevBet, tempList,chipsRequired,prevBet);
      } catch (Exception e)
      {
        onError (e);
      }
      if (partAmount.Count == chip)
      {
        return RandomBet.FULL;
      } else if (partAmount.Count > 0)
      {
        return RandomBet.PARTIAL;
      } else
      {
        return RandomBet.NONE;
      }
    }

    #region Injected_Function
    /// <summary>
    /// Maps value index to card label: 0 gives "A", 10 to 12 give "J", "Q" and "K", and any other i
    /// gives i + 1, so 1 gives "2" and 9 gives "10".
    /// </summary>
    string cardName (int i)
    {
      var name = string.Empty;
      switch (i)
      {
      case 0:
        name = "A";
        break;
      case 10:
        name = "J";
        break;
      case 11:
        name = "Q";
        break;
      case 12:
        name = "K";
        break;
      default:
        name = (i + 1).ToString ();
        break;
      }
      return name;
    }
    #endregion

    /// <summary>
    /// Scene-wide lookup by object name, relying on the seat-code names given in InitSingleButtons;
    /// returns null when nothing matches.
    /// </summary>
    public GameObject GetSeatBySeatNo (string seatNo)
    {
      return GameObject.Find (seatNo);
    }

    /// <summary>
    /// Only a max-limit error gets its own message; every other exception, whatever its cause, is
    /// reported as not enough points.
    /// </summary>
    public void OnError (Exception e)
    {
      if (e is MaxLimitReachedException)
      {
        UpdateStatusMsg (Constants_FC.MAX_LIMIT_REACHED);
        UIManager.Instance.ShowAlertDialog (Constants_FC.MAX_LIMIT_REACHED);
      } else
      {
        UpdateStatusMsg (Constants_FC.NOT_ENOUGH_POINTS);
        UIManager.Instance.ShowAlertDialog (Constants_FC.NOT_ENOUGH_POINTS);
      }
    }
    #endregion

    #endregion

    #region Button functions

    /// <summary>
    /// Changes interactability only; the buttons stay visible whether enabled or not.
    /// </summary>
    public void EnableGameButtons (ButtonType buttonType, bool enable)
    {
      switch (buttonType)
      {
      case ButtonType.CLEAR:
        clearBtn.interactable = enable;
        break;
      case ButtonType.REPEAT:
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

    /// <summary>
    /// Sends the board and then clears with betClr set, so on a print device the stake is zeroed
    /// without going back to the balance: those chips now belong to the submitted ticket.
    /// </summary>
    public void OnBetBtnClick ()
    {
      SendAllBetRequest ();
      SendClearRequest (true);
    }

    private void OnClearBtnClick ()
    {
      SendClearRequest ();
    }

    private void OnDoubleBtnClick ()
    {
      SendDoubleRequest (OnError);
    }

    private void OnRepeatBtnClick ()
    {
      SendRebetRequest (OnError);
    }

    /// <summary>
    /// UNIQUE uses this game's own panel; otherwise the shared panel opens with the game id and
    /// rules page.
    /// </summary>
    private void OnInfoBtnClick ()
    {
      if (infoPanelType == InfoPanelType.UNIQUE)
      {
        infoPanel.EnablePanel (true);
      } else
      {
        UIManager.Instance.EnableInfoPanel (gameID, rulesPage);
      }
    }

    #endregion

    #region UI functions

    private void UpdateInPlayChips (int data)
    {
      inplayTxt.text = data.ToString ();
    }

    private void UpdateWinChips (float data)
    {
      winTxt.text = data.ToString ();
    }

    private void EnableWinLabel(bool enable)
    {
      winTxt.enabled = enable;
    }

    /// <summary>
    /// Only true has an effect; hiding the win text is done through EnableWinLabel.
    /// </summary>
    public void SwitchSpritePlayWin (bool b)
    {
      if (b)
      {
        winTxt.gameObject.SetActive (true);
      }
    }

    /// <summary>
    /// The local balance text is optional, but the header copy through UIManager is always updated.
    /// </summary>
    void UpdateBalance (float data)
    {
      if (balanceTxt)
      {
        balanceTxt.text = data.ToString ();
      }
      UIManager.Instance.UpdateBalance (data);
    }

    /// <summary>
    /// Inserts gameIDMark (as LoadData does for tickets) in the middle of the id, with the first
    /// half rounded down: with "FC", "123456" becomes "123FC456", "12345" becomes "12FC345", and a
    /// one-character id like "7" becomes "7FC".
    /// </summary>
    public void UpdateRoomID (string roomid)
    {
      if (roomid.Length >= 2)
      {
        int j = roomid.Length / 2;
        string firstpart = roomid.Substring (0, j);
        string secondpart = roomid.Substring (j, roomid.Length - j);
        roomid = firstpart + gameIDMark + secondpart;
      } else
      {
        roomid = roomid + gameIDMark;
      }
      if (roomIDTxt)
      {
        roomIDTxt.text = roomid;
      }
    }

    void UpdateNextSpinTxt (string data)
    {
      drawTime.text = data;
    }

    public void UpdateStatusMsg (string msg)
    {
      instructionPanel.msgTxt.text = msg;
    }

    #endregion

    #region Lucky Draw Functions

    /// <summary>
    /// Polls once per frame until the countdown reaches zero, so the spin never starts while the
    /// timer is still running. A reset deferred during this wait is applied after the spin has
    /// started.
    /// </summary>
    private  IEnumerator WaitForGameOver (string lucky, float winAmount, TotalWinAmount totalWin, bool hasWin, float balance)
    {
      while (gameTime > 0)
      {
        yield return null;
      }
      if (hasWin)
      {
        UpdateWinChips (winAmount);
      } else
      {
        winTxt.text = string.Empty;
      }
      winNumer = lucky;
      StartLuckyDraw (lucky, winAmount, totalWin);
      if (resetData != null && resetData.hasData)
      {
        PopulateResetData ();
      }
    }

    /// <summary>
    /// Keeps the win figures for SHOWING_RESULT, which reads them once the wheel has stopped.
    /// </summary>
    private  void StartLuckyDraw (string winNum, float winAmount, TotalWinAmount totalW)
    {
      winTotal = totalW;
      totalWinAmount = winAmount;
      ChangeState (GameState.SPINNING);
      wheelController.StartSpin (winNum, bonusSpin, bonusValue);
    }


    /// <summary>
    /// Moves to the result state, which shows the win and then returns to countdown.
    /// </summary>
    internal void SpinComplete ()
    {
      ChangeState (GameState.SHOWING_RESULT);
    }

    #endregion


    #region Utility functions
    /// <summary>
    /// Silent during INITIATED, so the setup steps that route through here make no sound.
    /// </summary>
    public void PlayMusic (Music music)
    {
      if (gameState != GameState.INITIATED)
        audioManager.PlayMusic (music);
    }

    #region Reset functions


    /// <summary>
    /// Applies a reset that UpdateResetResponse had to defer. The current board is copied into
    /// previousBetDict when it has chips, so Repeat can restore it; gameState is set to COUNTDOWN
    /// directly, without entry actions, before the fresh countdown coroutine starts, because the
    /// coroutine loop exits at once in any other state. A current-time request then resyncs the
    /// timer with the server.
    /// </summary>
    public void PopulateResetData ()
    {
      UpdateNextSpinTxt (resetData.nextSpin);

      if (countdownTimerCo != null)
      {
        StopCoroutine (countdownTimerCo);
      }
      countdownTimerCo = StartCountdown ();
      if (seatBetDict.Count > 0)
      {
        previousBetDict.Clear ();
        foreach (var item in seatBetDict)
        {
          previousBetDict.Add (item.Key, item.Value);
        }
      }
      UpdateRoomID (resetData.gameID);
      gameTime = resetData.gameTime;

      if (gameTime > 0)
      {

      }
      UpdateTimer (gameTime, TimeFormat.SEC);
      GameController.Instance.lagProcessed = false;
      gameState = GameState.COUNTDOWN;
      StopCoroutine (countdownTimerCo);
      StartCoroutine (countdownTimerCo);
      SendCurrentTimeRequest ();
      if (resetData != null)
      {
        resetData.hasData = false;
      }
    }

    #endregion

    #region UpdateResponseFunctions

    /// <summary>
    /// Deducts server-adjusted points. If the balance alone is short but balance plus stake covers
    /// it, the board is cleared first to refund the stake. Example: balance 20, inPlay 50,
    /// adjustment 40: the clear raises the balance to 70 and the deduction leaves 30.
    /// </summary>
    public void UpdateAdjustPointResponse (float data)
    {
      if (balance >= data)
      {
        balance -= data;
      } else if (balance < data && balance + inPlay >= data)
      {
        UIManager.Instance.ShowAlertDialog ("Insufficient Balance..\nContact admin.");
        SendClearRequest ();
        balance -= data;
      }
      UpdateBalance (balance);
      Debug.Log (data);
      UpdateStatusMsg ("Rs." + data + " has been deducted from your balance.");
    }

    /// <summary>
    /// Credits transferred points straight to the shared balance.
    /// </summary>
    public void UpdateTransferPointResponse (float data)
    {
      balance += data;
      UpdateBalance (balance);
      Debug.Log (data);
      UpdateStatusMsg ("Rs." + data + " has been added to your balance.");
    }


    /// <summary>
    /// Sets up a joined draw from the server snapshot: limits, timer and history come first, then
    /// the state is chosen from the remaining time, and the countdown coroutine starts last so it
    /// sees that state.
    /// </summary>
    public void UpdateInitResponse (float bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails psd, string spinID, string nextSpin, int totalGameT, string cardData)
    {
      totalGameTime = totalGameT;

      UpdateNextSpinTxt (nextSpin);
      singleBetLimit = singleBetL;
      doubleBetLimit = doubleBetL;
      tripleBetLimit = tripleBetL;
      gameTime = gTime;
      var lucky = 0;
      spinHistoryDict.Clear ();
      // History is keyed by list position, and the entry at position 0 sets the wheel's resting
      // position.
      foreach (var item in spinHistory)
      {
        var dt = item.luckyNo;
       
       
        spinHistoryDict.Add (lucky, item);
        if (lucky == 0)
        {
          wheelController.SetWinPos (dt);
        }
        lucky++;
      }


      scoreCard.ShowSpinHistory (spinHistoryDict);

      // Uses the same five-second cutoff as StartCountdown: with 5 or fewer seconds left the
      // player joins with betting already closed.
      if (gameTime <= 5)
      {
        ChangeState (GameState.STOP_BETTING);
      } else
      {
        ChangeState (GameState.COUNTDOWN);
        EnableBettingState ();
      }
      UpdateBalance (balance);
      UpdateRoomID (spinID);
      UpdateTimer (gameTime, TimeFormat.SEC);
      UpdateInPlayChips (inplay);
      bonusSpin = powerSpinM;
      // Without a bonus spin the value is 1.
      bonusValue = bonusSpin ? powerSpinV : 1;
      UpdateBalance (balance);
      countdownTimerCo = StartCountdown ();
      StartCoroutine (countdownTimerCo);

      gameSpinState = GameSpinState.SESSION;
    }

    /// <summary>
    /// Overwrites the local countdown with the server's seconds, correcting any drift.
    /// </summary>
    public void UpdateCurrentTimeResponse (int sec)
    {
      gameTime = sec;
      UpdateTimer (sec, TimeFormat.SEC);
    }


    /// <summary>
    /// The result comes in before the countdown ends. History is updated at once, while the spin
    /// waits in WaitForGameOver; any earlier waiting coroutine is stopped so only the newest result
    /// spins. SPINNING makes later reset responses wait.
    /// </summary>
    public void UpdateLuckyResponse (string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
    {
      firstGame = false;
      bonusSpin = powerSpinM;
      bonusValue = powerSpinV;
      UpdateSpinHistory (spinHistory);

      if (waitForGame != null)
      {
        StopCoroutine (waitForGame);
      }
      waitForGame = WaitForGameOver (luckyNumber, winAmount, totalWinValue, hasWin, bal);
      StartCoroutine (waitForGame);
      gameSpinState = GameSpinState.SPINNING;
    }

    public void UpdateCheckNetworkResponse (string cmd, SFSObject obj)
    {

    }

    public void UpdateBettingResponse (ISFSObject dt, float bal, int betInplay)
    {

    }

    public void UpdateDoubleResponse (float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {

    }

    /// <summary>
    /// Server-confirmed clear: the server's balance and stake replace the local values and the
    /// board is wiped.
    /// </summary>
    public void UpdateClearResponse (float bal, int betInplay)
    {
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
      Clear ();
    }

    public void UpdateStopResponse (string cmd, SFSObject obj)
    {

    }

    public void UpdateBonusResponse (bool powerMode, int powerValue)
    {
      bonusSpin = powerMode;
      bonusValue = powerValue;
    }

    ResetData resetData;

    /// <summary>
    /// Applies a reset at once when the timer is already at zero or bets are still open; otherwise
    /// it is stored and WaitForGameOver applies it through PopulateResetData once the spin starts.
    /// While firstGame is still true, betting is opened here, since no result has reopened it yet.
    /// </summary>
    public void UpdateResetResponse (ResetData rData, string spinID)
    {
      if (gameTimeR == 0 || gameSpinState == GameSpinState.SESSION)
      {
        if(firstGame)
        {
          EnableBettingState ();
        }
        UpdateNextSpinTxt (rData.nextSpin);
        if (countdownTimerCo != null)
        {
          StopCoroutine (countdownTimerCo);
        }
        countdownTimerCo = StartCountdown ();
        if (seatBetDict.Count > 0)
        {
          previousBetDict.Clear ();
          foreach (var item in seatBetDict)
          {
            previousBetDict.Add (item.Key, item.Value);
          }
        }
        UpdateRoomID (rData.gameID);
        gameTime = rData.gameTime;
        if (gameTime > 0)
        {

        }
        UpdateTimer (gameTime, TimeFormat.SEC);
        GameController.Instance.lagProcessed = false;
        gameState = GameState.COUNTDOWN;
        StopCoroutine (countdownTimerCo);
        StartCoroutine (countdownTimerCo);
        SendCurrentTimeRequest ();
        if (resetData != null)
        {
          resetData.hasData = false;
        }
      } else
      {
        resetData = rData;
        resetData.hasData = true;
      }
    }

    public void UpdateHistoryResponse (string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// A ticket id of "0" means the save failed; otherwise the id is shown and, when printing is
    /// on, the returned ticket is printed as a saved bet.
    /// </summary>
    public void UpdateBetSavedResponse (GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
    {
      if (ticketID == "0")
      {
        UpdateStatusMsg (Constants_FC.TICKET_SAVED_FAILED);
      } else
      {
        UpdateStatusMsg (Constants_FC.TICKET_SAVED + ticketID);
        if (UIManager.Instance.Print)
        {
          UIManager.Instance.printJob.CreateData (ticketData, PrinterComponents.PrintType.BETSAVED, 0);
        }
      }

      UpdateBalance (balance);
    }

    /// <summary>
    /// On success the server balance replaces the local one, and the claimed ticket is printed from
    /// the history GameController holds when claim printing is enabled. Whichever history view is
    /// open is refreshed to show the change.
    /// </summary>
    public void UpdateClaimTicketResponse (string ticketID, float bal)
    {
      if (ticketID == "0")
      {
        UpdateStatusMsg (Constants_FC.INVALID_CLAIM);
      } else
      {
        balance = bal;
        UpdateBalance (bal);
        UpdateStatusMsg (Constants_FC.TICKET_CLAIMED);
        if(UIManager.Instance.Print && UIManager.Instance.claimPrint)
        {
          foreach(var ghistory in GameController.Instance.gameHistory)
          {
            if(ghistory.ticketId.ToString() == ticketID)
            {
              UIManager.Instance.printJob.CreateData(ghistory, PrinterComponents.PrintType.CLAIM, 0);
            }
          }
        }
      }

      switch (infoPanelType)
      {
      case InfoPanelType.UNIQUE:
        if (infoPanel.gameHistoryCont.activeSelf)
        {
          infoPanel.OnHistoryClicked (true);
        }
        break;
      case InfoPanelType.COMMON:
        if (deviceType == GameDeviceType.NORMAL)
        {
          if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
          {
            UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel (true);
          }
        }
        break;
      }

    }

    public void UpdateAutoClaimResponse(bool autoC)
    {
      if (autoC)
      {
        UpdateStatusMsg ("AUTO CLAIM ENABLED");
      } else
      {
        UpdateStatusMsg ("AUTO CLAIM DISABLED");
      }
    }

    /// <summary>
    /// With claim printing on, history is reloaded from the web first; LoadData then prints the
    /// tickets listed in allClaimTickets.
    /// </summary>
    public void UpdateClaimTodayTicketResponse (float bal)
    {
      UpdateBalance (bal);
      if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
      {
        allClaimTickets = GameController.Instance.allClaimTickets;
        LoadHistory (PrinterComponents.PrintType.ALL_CLAIM);
      }
      UpdateStatusMsg (Constants_FC.ALL_TICKETS_CLAIMED);

      switch (infoPanelType)
      {
      case InfoPanelType.UNIQUE:
        if (infoPanel.gameHistoryCont.activeSelf)
        {
          infoPanel.OnHistoryClicked (true);
        }

        break;
      case InfoPanelType.COMMON:
        if (deviceType == GameDeviceType.NORMAL)
        {
          if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
          {
            UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel (true);
          }

        }
        break;
      }
    }

    public void UpdateNotClaimedResponse (string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// Ticket id "0" means the cancel failed. The multi-bet entry with a matching ticket id is
    /// removed afterwards; if several match, the last one is removed, and if none match, Remove
    /// finds nothing to take out.
    /// </summary>
    public void UpdateDeleteResponse (string tid, float balance)
    {
      if (tid == "0")
      {
        UpdateStatusMsg (Constants_FC.TICKET_CANCEL_FAILED);
      } else
      {
        this.balance = balance;
        UpdateBalance (balance);
        UpdateStatusMsg (Constants_FC.TICKET_CANCELED);

        switch (infoPanelType)
        {
        case InfoPanelType.UNIQUE:
          if (infoPanel.gameHistoryCont.activeSelf)
          {
            infoPanel.OnHistoryClicked (true);
          }
          break;
        case InfoPanelType.COMMON:
          if (deviceType == GameDeviceType.NORMAL)
          {
            if (UIManager.Instance.infoPanelContainer.printerPanel.gameObject.activeSelf)
            {
              UIManager.Instance.infoPanelContainer.printerPanel.RefreshInfoPanel (true);
            }
          }
          break;
        }

        if(UIManager.Instance.Print && UIManager.Instance.cancelPrint)
        {
          foreach(var ghistory in GameController.Instance.gameHistory)
          {
            if(ghistory.ticketId.ToString() == tid)
            {
              UIManager.Instance.printJob.CreateData(ghistory, PrinterComponents.PrintType.CANCEL, 0);
            }
          }
        }

      }
      Debug.Log (balance);
      Debug.Log (tid + " delete ticket");

      MultiBet tempBet = null;
      foreach (var multBet in multiBetHistory)
      {
        if (multBet.ticketID == tid)
        {
          tempBet = multBet;
        }
      }
      multiBetHistory.Remove (tempBet);
    }

    /// <summary>
    /// Each seat's server amount replaces the local one rather than adding to it, and the totals
    /// come from the server.
    /// </summary>
    public void UpdateRebetResponse (ISFSArray seatsChipsArr, float bal, int betInplay)
    {
      if (seatsChipsArr != null && seatsChipsArr.Count > 0)
      {
        foreach (SFSObject dt in seatsChipsArr)
        {
          var seatNo = dt.GetText ("seat");
          var amount = dt.GetInt ("bet");
          UpdateChipsOnSeat (seatNo, amount);
          seatBetDict.Remove (seatNo);
          seatBetDict.Add (seatNo, amount);
        }
      }
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
    }

    public void UpdateClrSbResponse (float bal, string seatNo, int lastBet, int betInplay)
    {

    }

    /// <summary>
    /// Same replace-per-seat handling as a rebet, applied to the bets array the server returns.
    /// </summary>
    public void UpdateBetArrResponse (ISFSArray bets, int betInplay, float bal)
    {
      if (bets != null && bets.Count > 0)
      {
        foreach (SFSObject dt in bets)
        {
          var amount = dt.GetInt ("bet");
          var seatNo = dt.GetText ("seat");
          UpdateChipsOnSeat (seatNo, amount);
          seatBetDict.Remove (seatNo);
          seatBetDict.Add (seatNo, amount);
        }
      }
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
    }

    /// <summary>
    /// A seat brought down to zero is dropped from seatBetDict, so once no seat holds chips the
    /// dictionary is empty and Clear and Double get disabled.
    /// </summary>
    public void UpdateClrMbResponse (ISFSArray undobets, float bal, int betInplay)
    {
      if (undobets != null && undobets.Count > 0)
      {
        foreach (SFSObject dt in undobets)
        {
          var amount = dt.GetInt ("bet");
          var seatNo = dt.GetText ("seat");
          UpdateChipsOnSeat (seatNo, amount);
          seatBetDict.Remove (seatNo);
          if (amount > 0)
          {
            seatBetDict.Add (seatNo, amount);
          }
        }
      }
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
      if (seatBetDict.Count <= 0)
      {
        EnableGameButtons (ButtonType.CLEAR, false);
        EnableGameButtons (ButtonType.DOUBLE, false);
      }
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
    }

    /// <summary>
    /// Server-returned random bets replace the amounts on their seats; balance and stake come from
    /// the server.
    /// </summary>
    public void UpdateRandomBetResponse (ISFSArray randomBets, float bal, int betInplay)
    {
      if (randomBets != null && randomBets.Count > 0)
      {
        foreach (SFSObject dt in randomBets)
        {
          var amount = dt.GetInt ("bet");
          var seat = dt.GetText ("seat");
          UpdateChipsOnSeat (seat, amount);
          seatBetDict.Remove (seat);
          seatBetDict.Add (seat, amount);
        }
      }
      UpdateBalance (bal);
      UpdateInPlayChips (betInplay);
    }

    public void UpdatePaySlipResponse (string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// betSaved decides the accepted or not-accepted message at three seconds; a zero stake means
    /// nothing was taken, so the board is cleared.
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
      UpdateStatusMsg(Constants_FC.BET_NOT_ACCEPTED);
    }

    /// <summary>
    /// A rejected bet clears the board, with the server balance replacing the local one.
    /// </summary>
    public void UpdateBetNotSavedResponse(float bal)
    {
      UpdateStatusMsg(Constants_FC.BET_NOT_ACCEPTED);
      SendClearRequest();
      UpdateBalance(bal);
    }

    /// <summary>
    /// Locks the board; normal devices send their whole board now, while print devices have already
    /// sent theirs through the Bet button.
    /// </summary>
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

    #endregion

    #endregion

    #region Timer functions

    bool betSaved;

    IEnumerator countdownTimerCo;
    /// <summary>
    /// Lock object that serialises the read-modify-write of gameTime inside UpdateGameTimer.
    /// </summary>
    [Space]
    readonly object lock_ = new object ();

    /// <summary>
    /// Ticks once a second while the state is COUNTDOWN or STOP_BETTING. Each threshold fires only
    /// at its exact value, so a server resync that jumps from 16 to 14 skips the last-chance cue.
    /// Example: at 6 the next tick reaches 5 and enters STOP_BETTING, the loop keeps running, and
    /// at 0 STOP_COUNTDOWN ends it.
    /// </summary>
    public IEnumerator StartCountdown ()
    {
      while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
      {
        yield return new WaitForSeconds (1);
        UpdateGameTimer (1,false);
        if (gameTime <= 15)
        {
          if (gameTime == 15)
          {
            PlayMusic (Music.FINAL_CHANCE);
            UpdateStatusMsg (Constants_FC.LAST_CHANCE);
          }
        }
        if (gameTime <= 5)
        {
          if (gameTime == 5)
          {
            UpdateStatusMsg (Constants_FC.NO_MORE_PLAY);
            ChangeState (GameState.STOP_BETTING);
          }
        }

        // At three seconds a normal device reports whether the server accepted the board, using
        // betSaved from UpdateBetResponse.
        if (gameTime == 3)
        {
          if (deviceType == GameDeviceType.NORMAL)
          {
            if (betSaved)
            {
              UpdateStatusMsg (Constants_FC.BET_ACCEPTED);
            }
            else
            {
              UpdateStatusMsg (Constants_FC.BET_NOT_ACCEPTED);
            }
          }
        }

        if (gameTime <= 0)
        {
          ChangeState (GameState.STOP_COUNTDOWN);    
        }
      }
    }

    /// <summary>
    /// Clamps at zero, so a large step such as 10 from 4 leaves 0 rather than -6. With hide set,
    /// the display is left as it is.
    /// </summary>
    public void UpdateGameTimer (int seconds, bool hide)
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
          UpdateTimer (gameTime, TimeFormat.SEC);
        }

      }
    }

    /// <summary>
    /// MIN_SEC shows 75 seconds as "01:15"; SEC shows 75 as "75" and 7 as "07". The colour is
    /// normal above 15, last-chance from 6 to 15 and no-bet at 5 or below. The fill grows as time
    /// runs out: with a total of 60 and 45 seconds left it is 0.25.
    /// </summary>
    void UpdateTimer (float secs, TimeFormat timeFormat)
    {
      switch (timeFormat)
      {
      case TimeFormat.MIN_SEC:
        float minutes = Mathf.Floor (secs / 60);
        float seconds = secs - minutes * 60;
        timerTxt.text = minutes.ToString ("00") + ':' + seconds.ToString ("00");
        break;
      case TimeFormat.SEC:
        timerTxt.text = secs.ToString ("00");
        break;
      }
      if (secs <= 15 && secs > 5)
      {
        timerTxt.color = lastChanceTimeColor;
      } else if (secs <= 5)
      {
        timerTxt.color = noBetTimeColor;
      } else if (secs > 15)
      {
        timerTxt.color = normalTimeColor;
      }

      timerBg.fillAmount = 1 - secs / totalGameTime;
    }

    #endregion

    #region Request functions

    /// <summary>
    /// Asks the server for the remaining seconds; the reply arrives through
    /// UpdateCurrentTimeResponse.
    /// </summary>
    public void SendCurrentTimeRequest ()
    {
      SFSObject retrieveData = new SFSObject ();
      retrieveData.PutUtfString ("cmd", "current_time");
      
      SFSConnect.Instance.SendExtensionRequest ("current_time", retrieveData);
    }

    /// <summary>
    /// Each seat becomes its own entry with the group id, a one-seat array and the amount; {"05":
    /// 20} is sent as one entry for seat "05" with bet 20. An empty board still sends an empty
    /// array. spinID must parse as a whole number or long.Parse throws.
    /// </summary>
    public void SendAllBetRequest ()
    {
      var arrayData = new SFSArray ();
      foreach (var item in seatBetDict)
      {
        ISFSObject b = new SFSObject ();
        ISFSObject m = new SFSObject ();
        ISFSArray seat = new SFSArray ();
        m.PutText ("group_id", "FC_GRP1");
        b.PutText ("seat", item.Key);
        seat.AddSFSObject (b);
        m.PutSFSArray ("seats", seat);
        m.PutInt ("bet", item.Value);
        arrayData.AddSFSObject(m);
      }

      SFSObject retrieveData = new SFSObject ();
      retrieveData.PutSFSArray ("bets", arrayData);
      retrieveData.PutUtfString ("cmd", "bet");
      retrieveData.PutLong ("game_id", long.Parse (GameController.Instance.spinID));

      switch (deviceType)
      {
      case GameDeviceType.NORMAL:

        SFSConnect.Instance.SendExtensionRequest ("bet", retrieveData);
        break;

      // Print devices snapshot the sent board for Repeat before sending it under the printer
      // command.
      case GameDeviceType.PRINT:
        if (seatBetDict.Count > 0)
        {
          EnableGameButtons (ButtonType.REPEAT, true);
          previousBetDict.Clear ();
          foreach (var item in seatBetDict)
          {
            previousBetDict.Add (item.Key, item.Value);
          }
        }
        SFSConnect.Instance.SendExtensionRequest ("PRINTER_BET", retrieveData);

        break;
      }
    }

    /// <summary>
    /// Any new chip display hides the previous win label. The seat code must name an existing scene
    /// object, because the Find result is used without a null check.
    /// </summary>
    private void UpdateChipsOnSeat (string seatNo, int chip)
    {
      EnableWinLabel(false);
      SwitchSpritePlayWin(false);
      var dataV = GameObject.Find (seatNo);
      if (dataV.GetComponent<Button_FC>())
      {
        var seat = GameObject.Find (seatNo).GetComponent<Button_FC> ();
        seat.ValueUpdates (chip,false);
      }
    }

    /// <summary>
    /// Adds the selected chip to the seat. Validation runs before anything changes, so a rejected
    /// chip leaves balance, stake and board as they were. Example: chip 10 on a seat holding 20
    /// leaves 30 there and takes 10 from the balance.
    /// </summary>
    public void SendBetRequest (string seat, Action<Exception> onError)
    {
      if (gameState != GameState.COUNTDOWN)
        return;
      try
      {
        var chipVal = betChipsController.curSelectedChip;
        ValidateSingleBet (chipVal, seat);
        inPlay += chipVal;
        balance -= chipVal;
        UpdateBalance (balance);
        UpdateInPlayChips (inPlay);
        var netBet = 0;
        if (seatBetDict.ContainsKey (seat))
        {
          netBet = seatBetDict [seat];
        }
        netBet += chipVal;
        seatBetDict [seat] = netBet;
        UpdateChipsOnSeat (seat, netBet);
      } catch (Exception e)
      {
        Debug.Log (e.ToString ());
        onError (e);
      }
    }
    /// <summary>
    /// Sets the seat to an exact amount: the old amount is refunded and the new one charged.
    /// Example: 30 on the seat and currentBet 50 moves 20 more from balance into the stake.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
      if (gameState != GameState.COUNTDOWN)
        return;
      try
      {
        ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

        if(seatBetDict.ContainsKey(seat))
        {
          inPlay -= seatBetDict[seat];
          balance += seatBetDict[seat];
        }
        inPlay += currentBet;
        balance -= currentBet;
        UpdateBalance (balance);
        UpdateInPlayChips (inPlay);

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
    /// Removes the section's existing seat bets only when the new set has at least one bet, refunds
    /// prevRandBets, then places each bet that is within the limit for its code length: "25" is
    /// checked against doubleBetLimit and "212" against tripleBetLimit. Bets over the limit are
    /// skipped, and the max-limit message is shown.
    /// </summary>
    public void SendRandomBetRequest (int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList)
    {
      if (gameState != GameState.COUNTDOWN)
        return;

      if (betArray.Count > 0)
      {
        foreach (var seatno in prevBetSeatList)
        {
          seatBetDict.Remove (seatno);
          UpdateChipsOnSeat (seatno, 0);
        }
      }
      ISFSObject retrieveData = new SFSObject ();
      retrieveData.PutSFSArray ("bets", betArray);
      retrieveData.PutInt ("section", section);
      retrieveData.PutInt ("tab_index", tripleBetTabIndex);
      retrieveData.PutUtfString ("cmd", "randomBet");
      balance += prevRandBets;
      inPlay -= prevRandBets;
      var betAmt = 0;
      var maxBet = false;
      if (betArray != null && betArray.Count > 0)
      {
        foreach (SFSObject dt in betArray)
        {
          bool errorExceedLimit = false;
          var actAmt = dt.GetInt ("bet");
          var actSeat = dt.GetText ("seat");
          switch (actSeat.Length)
          {
          case 1:
            if (actAmt > singleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 2:
            if (actAmt > doubleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 3:
            if (actAmt > tripleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;
          }

          if (!errorExceedLimit)
          {
            seatBetDict [actSeat] = actAmt;
            UpdateChipsOnSeat (actSeat, actAmt);
            betAmt += actAmt;
          }
          else
          {
            maxBet = errorExceedLimit;
          }

        }
      }
      balance -= betAmt;
      inPlay += betAmt;
      UpdateBalance (balance);
      UpdateInPlayChips (inPlay);
      if(maxBet)
      {
        UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
      }
    }

    /// <summary>
    /// Same steps as the five-argument overload; GenRandomBet calls this one.
    /// </summary>
    public void SendRandomBetRequest (int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList,int reqChips,int prevBet)
    {
      if (gameState != GameState.COUNTDOWN)
        return;

      if (betArray.Count > 0)
      {
        foreach (var seatno in prevBetSeatList)
        {
          seatBetDict.Remove (seatno);
          UpdateChipsOnSeat (seatno, 0);
        }
      }
      ISFSObject retrieveData = new SFSObject ();
      retrieveData.PutSFSArray ("bets", betArray);
      retrieveData.PutInt ("section", section);
      retrieveData.PutInt ("tab_index", tripleBetTabIndex);
      retrieveData.PutUtfString ("cmd", "randomBet");
      balance += prevRandBets;
      inPlay -= prevRandBets;
      var betAmt = 0;
      var maxBet = false;
      if (betArray != null && betArray.Count > 0)
      {
        foreach (SFSObject dt in betArray)
        {
          bool errorExceedLimit = false;
          var actAmt = dt.GetInt ("bet");
          var actSeat = dt.GetText ("seat");
          switch (actSeat.Length)
          {
          case 1:
            if (actAmt > singleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 2:
            if (actAmt > doubleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 3:
            if (actAmt > tripleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;
          }

          if (!errorExceedLimit)
          {
            seatBetDict [actSeat] = actAmt;
            UpdateChipsOnSeat (actSeat, actAmt);
            betAmt += actAmt;
          }
          else
          {
            maxBet = errorExceedLimit;
          }

        }
      }
      balance -= betAmt;
      inPlay += betAmt;
      UpdateBalance (balance);
      UpdateInPlayChips (inPlay);
      if(maxBet)
      {
        UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
      }
    }

    /// <summary>
    /// Walks the seats in dictionary order with a running total and doubles only those seats whose
    /// running total still fits in the balance and whose doubled amount is within the limit for
    /// their code length; only the added half is charged. Keys are collected into a list first
    /// because the dictionary can't be changed while it is being enumerated. Example: balance 50
    /// with seats at 20 and 40: running totals 20 and 60, so only the first becomes 40, costing 20.
    /// </summary>
    public void SendDoubleRequest (Action<Exception> onError)
    {
      if (gameState != GameState.COUNTDOWN)
      {
        return;
      }

      try
      {
        ValidateDoubleBet ();
        var chipsRequired = 0;
        var partAmount = new List<string> ();
        foreach (var item in seatBetDict)
        {
          chipsRequired += item.Value;
          if (chipsRequired <= balance)
          {
            partAmount.Add (item.Key);
          }
        }
        Debug.Log ("chipsRequired after: " + chipsRequired);
        var colAmount = 0;
        var maxBet = false;
        foreach (var seat in partAmount)
        {
          bool errorExceedLimit = false;
          var pc = 0;
          if (seatBetDict.ContainsKey (seat))
          {
            pc = seatBetDict [seat];
          }
          var doubledChips = pc * 2;
          Debug.Log ("doubledChips: " + doubledChips + ",tripleBetLimit: " + tripleBetLimit);
          switch (seat.Length)
          {
          case 1:
            if (doubledChips > singleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 2:
            if (doubledChips > doubleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;

          case 3:
            if (doubledChips > tripleBetLimit)
            {
              errorExceedLimit = true;
            }
            break;
          }
          if (!errorExceedLimit)
          {
            UpdateChipsOnSeat (seat, doubledChips);
            seatBetDict [seat] = doubledChips;
            colAmount += pc;
          } else
          {
            maxBet = errorExceedLimit;
          }
        }
        Debug.Log ("chipsRequired: " + chipsRequired + ", balance: " + balance);
        if (chipsRequired > balance)
        {
          UpdateStatusMsg (Constants_FC.NOT_ENOUGH_POINTS);
        }
        if (maxBet)
        {
          UpdateStatusMsg (Constants_FC.MAX_LIMIT_REACHED);
        }
        balance -= colAmount;
        inPlay += colAmount;
        UpdateBalance (balance);
        UpdateInPlayChips (inPlay);
      } catch (Exception e)
      {
        onError (e);
      }
    }

    /// <summary>
    /// Refunds the whole current board, empties it and lays out previousBetDict in its place.
    /// prevStored refers to the same dictionary as previousBetDict, not a copy. Repeat then stays
    /// disabled until the next betting round enables it.
    /// </summary>
    public void SendRebetRequest (Action<Exception> onError)
    {
      if (gameState != GameState.COUNTDOWN)
      {
        return;
      }
      try
      {
        ValidateRebet ();
        Dictionary<string, int> prevStored = new Dictionary<string, int> ();
        var currBet = 0;
        var seatsChosen = new List<string> ();
        foreach (var item in seatBetDict)
        {
          currBet += item.Value;
          seatsChosen.Add (item.Key);
        }
        prevStored = previousBetDict;
        foreach (var item in seatsChosen)
        {
          seatBetDict [item] = 0;
          UpdateChipsOnSeat (item, 0);
        }
        balance += currBet;
        inPlay -= currBet;
        seatBetDict.Clear ();
        var chipsRequired = 0;
        foreach (var item in prevStored)
        {
          var chips = item.Value;
          var seat = item.Key;
          UpdateChipsOnSeat (seat, chips);
          seatBetDict [seat] = chips;
          chipsRequired += chips;
        }
        balance -= chipsRequired;
        inPlay += chipsRequired;
        UpdateBalance (balance);
        UpdateInPlayChips (inPlay);
        EnableGameButtons (ButtonType.REPEAT, false);
      } catch (Exception e)
      {
        onError (e);
      }
    }

    public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError)
    {
      if (gameState != GameState.COUNTDOWN)
      {
        return;
      }
      try
      {
        int seatAdded = 0;
        ValidateMultiBet (section, row, tab, name);
        balance -= seatAdded;
        inPlay += seatAdded;
        UpdateBalance (balance);
        UpdateInPlayChips (inPlay);
      } catch (Exception e)
      {
        Debug.Log (e.ToString ());
        onError (e);
      }

    }

    /// <summary>
    /// Checks the chip against the balance first and then the seat's new total against 10000.
    /// Example: a seat at 9995 plus 10 gives 10005, which throws the max-limit error.
    /// </summary>
    private void ValidateSingleBet (int bet, string seat)
    {
      var chips = bet;
      if (chips > balance)
      {
        throw new NotEnoughCoinsException ();
      }
      if (seatBetDict.ContainsKey (seat))
      {
        chips += seatBetDict [seat];
      }
      if (chips > 10000)
      {
        throw new MaxLimitReachedException ();
      }
    }

    /// <summary>
    /// Makes its own random choice of seats, separate from the one GenRandomBet makes. Every chosen
    /// seat costs the same selected chip, so it throws only when that single chip is more than
    /// balance plus the section's refund, or when no seat is requested at all.
    /// </summary>
    public void ValidateRandBet (int section, int randBetChip)
    {
      List<string> seatsLeft = null;
      var seatsChosen = new List<string> ();
      var totSlots = 0;

      if(section == 1)
      {
        totSlots = section1Slots.Count;
        seatsLeft = new List<string>(section1Slots);
      }
      var prevBet = 0;
      foreach (var item in seatsLeft)
      {
        if (seatBetDict.ContainsKey (item))
        {
          prevBet += seatBetDict [item];
        }
      }

      for (var n = 0; n < randBetChip; n++)
      {
        var i = UnityEngine.Random.Range (0, seatsLeft.Count);
        var seat = seatsLeft [i];
        seatsChosen.Add (seat);
        seatsLeft.Remove (seat);
      }

      var chipsRequired = 0;
      var canSpin = 0;
      foreach (var seat in seatsChosen)
      {
        chipsRequired += betChipsController.curSelectedChip;
        if (chipsRequired <= balance + prevBet)
        {
          canSpin++;
        }
      }
      if (canSpin <= 0)
        throw new NotEnoughCoinsException ();
    }

    /// <summary>
    /// Throws when the board is empty or the first seat in dictionary order holds more than the
    /// balance, because then no running total can fit.
    /// </summary>
    public void ValidateDoubleBet ()
    {
      var chipsRequired = 0;
      var partAmount = new List<string> ();
      foreach (var item in seatBetDict)
      {
        chipsRequired += item.Value;
        if (chipsRequired <= balance)
        {
          partAmount.Add (item.Key);
        }
      }

      if (partAmount.Count <= 0)
      {
        throw new NotEnoughCoinsException ();
      }
    }

    /// <summary>
    /// Throws when the saved board's total exceeds the balance as it stands before the current
    /// board is refunded.
    /// </summary>
    public void ValidateRebet ()
    {
      var chipsRequired = 0;

      foreach (var item in seatBetDict)
      {
        chipsRequired += item.Value;
      }

      var preStore = 0;
      foreach (var item in previousBetDict)
      {
        preStore += item.Value;
      }

      if (preStore > balance)
      {
        throw new NotEnoughCoinsException ();
      }
    }

    /// <summary>
    /// A row checks seats n plus tab for n from 0 to 2, so tab 5 gives "05", "15" and "25"; a
    /// column checks tab plus n for n from 0 to 3, so tab 2 gives "20" to "23". Each seat also goes
    /// through ValidateSingleBet, and the whole group's cost must fit in the balance.
    /// </summary>
    public void ValidateMultiBet (int section, bool row, int tab, string seatName)
    {
      var chipsRequired = betChipsController.curSelectedChip * 10;
      string seat = null;
      if (row)
      {
        for (var n = 0; n < 3; n++)
        {
          chipsRequired = betChipsController.curSelectedChip * 3;
          if (chipsRequired > balance)
          {
            throw new NotEnoughCoinsException ();
          }
          seat = n + string.Empty + tab;
          try
          {
            ValidateSingleBet (betChipsController.curSelectedChip, seat);
          } catch (Exception e)
          {
            Debug.Log (e.ToString ());
            throw e;
          }
        }
      } else
      {
        for (var n = 0; n < 4; n++)
        {
          chipsRequired = betChipsController.curSelectedChip * 4;
          if (chipsRequired > balance)
          {
            throw new NotEnoughCoinsException ();
          }
          seat = tab + string.Empty + n;
          try
          {
            ValidateSingleBet (betChipsController.curSelectedChip, seat);
          } catch (Exception e)
          {
            Debug.Log (e.ToString ());
            throw e;
          }
        }
      }
    }

    /// <summary>
    /// Works only during COUNTDOWN. Normal devices always refund the stake; print devices refund it
    /// unless betClr marks the chips as submitted. The board is wiped in every case.
    /// </summary>
    public void SendClearRequest (bool betClr = false)
    {
      if (gameState != GameState.COUNTDOWN)
        return;

      switch (deviceType)
      {
      case GameDeviceType.NORMAL:

        balance += inPlay;
        inPlay = 0;
        UpdateInPlayChips (inPlay);
        UpdateBalance (balance);

        break;
      case GameDeviceType.PRINT:
        if (betClr)
        {
          inPlay = 0;
          UpdateInPlayChips (inPlay);
          UpdateBalance (balance);
        } else
        {
          balance += inPlay;
          inPlay = 0;
          UpdateInPlayChips (inPlay);
          UpdateBalance (balance);
        }
        break;
      }

      Clear ();

    }

    /// <summary>
    /// Refunds one chip placement. When lastBet is positive the seat must already be in
    /// seatBetDict; a seat brought down to 0 keeps its entry.
    /// </summary>
    public void SendClearSingleBetRequest (int lastBet, string seat)
    {
      balance += lastBet;
      inPlay -= lastBet;
      UpdateBalance (balance);
      UpdateInPlayChips (inPlay);
      if (lastBet > 0)
      {
        var netChips = seatBetDict [seat];
        netChips = netChips - lastBet;
        seatBetDict [seat] = netChips;
        OnUndo (seat, netChips);
      }
    }

    /// <summary>
    /// Same name lookup as UpdateChipsOnSeat, passing the remaining chips to the button's undo
    /// display.
    /// </summary>
    private void OnUndo (string seat, int netChips)
    {
      var dataV = GameObject.Find (seat);
      if (dataV.GetComponent<Button_FC>())
      {
        var seatData = GameObject.Find (seat).GetComponent<Button_FC> ();
        seatData.OnUndo (netChips);
      }
    }
    /// <summary>
    /// Takes each group amount off its seat and refunds the sum in one step; every seat in betArray
    /// must already be in seatBetDict.
    /// </summary>
    public void SendUndoGroupBetRequest (Dictionary<string, int> betArray)
    {
      var betAmt = 0;
      if (betArray != null && betArray.Count > 0)
      {
        foreach (var set in betArray)
        {
          int actAmt = set.Value;
          var actSeat = set.Key;
          betAmt += actAmt;
          var netChips = seatBetDict [actSeat];
          netChips = netChips - actAmt;
          seatBetDict [actSeat] = netChips;
          OnUndo (actSeat, netChips);
        }
      }

      balance += betAmt;
      inPlay -= betAmt;
      UpdateBalance (balance);
      UpdateInPlayChips (inPlay);
      if (seatBetDict.Count <= 0)
      {
        EnableGameButtons (ButtonType.CLEAR, false);
        EnableGameButtons (ButtonType.DOUBLE, false);
      }
    }

    /// <summary>
    /// Passes the flag straight through to every shared bet button.
    /// </summary>
    public void DisablePlay (bool enable)
    {
      foreach (Button_FC butn in betButtons)
      {
        butn.ClearPlay (enable);
      }
    }

    /// <summary>
    /// Rebuilds the history index from position 0, replacing the old entries.
    /// </summary>
    private void UpdateSpinHistory (List<SpinHistory> dt)
    {
      spinHistoryDict.Clear ();
      int i = 0;
      foreach (var item in dt)
      {
        spinHistoryDict.Add (i, item);
        i++;
      }
    }

    /// <summary>
    /// Exposes gameTime under the names other classes use.
    /// </summary>
    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }
    public string gameNameR { get { return gameName; } }

    /// <summary>
    /// Lives on the GameController singleton, so every balance change here is seen by the rest of
    /// the app.
    /// </summary>
    public float balance {
      get { return GameController.Instance.playerBalance; }
      set { GameController.Instance.playerBalance = value; }
    }

    public bool playerBonus {
      get { return GameController.Instance.playerBonus; }
      set { GameController.Instance.playerBonus = value; }
    }

    #endregion

    #region Clear functions

    /// <summary>
    /// StopAllCoroutines ends the countdown, any result wait and any history load together, and
    /// STOP_COUNTDOWN makes every Send...Request method ignore input from then on.
    /// </summary>
    public void StopGame ()
    {
      wheelController.ResetWheelComponents ();
      wheelController.RemoveListeners ();
      StopAllCoroutines ();
      audioManager.StopWheelSpin ();
      gameState = GameState.STOP_COUNTDOWN;
    }

    public void ClearGame ()
    {
      ClearSpinHistory ();
      Clear ();
      betChipsController.ResetChips ();
      betChipsController.SelectChip (0);
    }

    /// <summary>
    /// Clears all the bets
    /// </summary>
    private void Clear ()
    {
      // Emptied before ResetBetButtons runs, so its total comes to 0 and Clear and Double are
      // disabled.
      seatBetDict.Clear ();
      ResetBetButtons ();
    }

    public void ClearSpinHistory ()
    {
      scoreCard.Reset ();
      spinHistoryDict.Clear ();
    }

    /// <summary>
    /// Wipes every shared button and adds up the chips still recorded for their seats; Clear and
    /// Double are disabled only when that total is 0.
    /// </summary>
    public void ResetBetButtons ()
    {
      var totalValues = 0;

      foreach (Button_FC butn in betButtons)
      {
        butn.Clear ();
        if (seatBetDict.ContainsKey (butn.seat))
        {
          totalValues += seatBetDict [butn.seat];
        }
      }
      if (totalValues <= 0)
      {
        EnableGameButtons (ButtonType.CLEAR, false);
        EnableGameButtons (ButtonType.DOUBLE, false);
      }
      EnableGameButtons (ButtonType.INFO, true);
    }



    #endregion

    #region History

    /// <summary>
    /// Both date bounds are the same value, the milliseconds from 1970 to local midnight today,
    /// written as a whole number, so the query covers today's tickets. The time stamp is UTC with
    /// invariant formatting.
    /// </summary>
    public void LoadHistory (PrinterComponents.PrintType printType)
    {
      var dt1 = new DateTime (1970, 1, 1);
      var dt2 = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
      var span = dt2 - dt1;
      var ms = span.TotalMilliseconds.ToString ("####");

      var time = DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
      var url = "https://history.example/printerGameResultREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + gameID + "&gametype=" + UIManager.Instance.gameTimerIndex
        + "&fromDate=" + ms
        + "&toDate=" + ms
        + "&time=" + time;

      Debug.Log (url);
      StartCoroutine (LoadData (url, printType));
    }

    /// <summary>
    /// Returns the response text once the download has finished; LoadData waits until then, so the
    /// fallback text never reaches the parser.
    /// </summary>
    string jsonData (WWW url)
    {
      if (url.isDone)
      {
        return url.text;
      } else
      {
        return "not loaded";
      }
    }

    /// <summary>
    /// Replaces GameController's whole ticket history with the downloaded "data" array, then prints
    /// according to printType. Each entry becomes a GameHistory whose game id has gameIDMark
    /// inserted in the middle, split the same way as UpdateRoomID, and whose draw time is taken
    /// from nextSpinHis rather than the JSON.
    /// </summary>
    IEnumerator LoadData (string url, PrinterComponents.PrintType printType)
    {
      var data = string.Empty;
      var www = new WWW (url);
      while (!www.isDone)
        yield return null;
      data = jsonData (www);
      www.Dispose ();
      var jsonleft = SFSLitJson.JsonMapper.ToObject (data);
      var jsonright = jsonleft ["data"];
      GameController.Instance.gameHistory.Clear ();
      for (int i = 0; i < jsonright.Count; ++i)
      {
        int Tid = (int)jsonright [i] ["ticketId"];
        int Pcs = (int)jsonright [i] ["playedChips"];
        int Wcs = (int)jsonright [i] ["winChips"];
        bool claimedd = (bool)jsonright [i] ["claimed"];

        int gameIdd = (int)jsonright [i] ["gameId"];
        double comm = (double)jsonright [i] ["stokezPoints"];
        string LN = (string)jsonright [i] ["luckyNo"];
        int PSV = (int)jsonright [i] ["bonusSpinVal"];
        string drawTime = nextSpinHis;

        string ticketTime = (string)jsonright [i] ["ticketTime"];
        bool canceled = (bool)jsonright [i] ["cancelled"];
        bool hasBonus = (bool)jsonright [i] ["bonusSpin"];

        var sPoint = (int)jsonright [i] ["startChips"];
        var ePoint = (int)jsonright [i] ["endChips"];

        var single = new List<Bets> ();
        var group = new List<Bets> ();
        var triple = new List<Bets> ();
        var groupbets = new List<GroupBets> ();

        var cstr = gameIdd.ToString ();
        int j = cstr.Length / 2;
        string firstpart = cstr.Substring (0, j);
        string secondpart = cstr.Substring (j, cstr.Length - j);
        cstr = firstpart + gameIDMark + secondpart;

        for (int m = 0; m < jsonright [i] ["bets"].Count; m++)
        {
          var SN = (string)jsonright [i] ["bets"] [m] ["seatNo"];
          var chips = (int)jsonright [i] ["bets"] [m] ["chips"];
          Debug.Log (jsonright [i] ["bets"] [m]);
          var prize = (double)jsonright [i] ["bets"] [m] ["prize"];
          var b = new Bets (SN, chips, prize);

          // Bets are grouped by seat code length, then each group is sorted by code as text, so
          // "010" sorts before "02".
          if (SN.Length == 1)
          {
            single.Add (b);
          } else if (SN.Length == 2)
          {
            group.Add (b);
          } else if (SN.Length == 3)
          {
            triple.Add (b);
          }
        }


        single.Sort (delegate(Bets x, Bets y)
        {
          return x.seatNo.CompareTo (y.seatNo);
        });

        group.Sort (delegate(Bets x, Bets y)
        {
          return x.seatNo.CompareTo (y.seatNo);
        });
        triple.Sort (delegate(Bets x, Bets y)
        {
          return x.seatNo.CompareTo (y.seatNo);
        });

        for (int m = 0; m < jsonright [i] ["groupBets"].Count; m++)
        {
          var GP = (string)jsonright [i] ["groupBets"] [m] ["group"];
          var SN = (string)jsonright [i] ["groupBets"] [m] ["seatNo"];
          var chips = (int)jsonright [i] ["groupBets"] [m] ["chips"];
          var prize = (double)jsonright [i] ["groupBets"] [m] ["prize"];
          var g = new GroupBets (GP, SN, chips, prize);

          groupbets.Add (g);
        }

        var data1 = new GameHistory (cstr,
          (float)Pcs, Wcs, claimedd, Tid, single, group, triple, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets, hasBonus, 
          sPoint, ePoint
        );
        GameController.Instance.gameHistory.Add (data1);
      }

      // Printing runs only after the list has been rebuilt, so the lookups by ticket id below see
      // fresh data.
      if (UIManager.Instance.Print)
      {
        switch (printType)
        {
        case PrinterComponents.PrintType.BETSAVED:
          foreach(var ghistory in GameController.Instance.gameHistory)
          {
            if(ghistory.ticketId.ToString() == ticketID)
            {
              UIManager.Instance.printJob.CreateData(ghistory, printType, 0);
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

    /// <summary>
    /// Prints every ticket whose game id equals this game's id, numbering only the tickets printed.
    /// </summary>
    private void PrintTickets(PrinterComponents.PrintType printType)
    {
      int i = 0;
          foreach(var ghistory in GameController.Instance.gameHistory)
          {
            if(ghistory.gameId == gameID)
            {
              UIManager.Instance.printJob.CreateData(ghistory, printType, i);
              i++;
            }
          }

    }

   /// <summary>
   /// Prints in the order of allClaimTickets and passes the list position as the index, so a
   /// claimed id missing from history leaves a gap in the numbering.
   /// </summary>
   private void PrintAllTickets(PrinterComponents.PrintType printType)
   {
     for(int i = 0; i< allClaimTickets.Count ; i++)
     {
       foreach(var ghistory in GameController.Instance.gameHistory)
       {
         if(ghistory.ticketId == allClaimTickets[i])
         {
           UIManager.Instance.printJob.CreateData(ghistory, printType, i);
         }
       }
     }
   }
    #endregion
  }
}
