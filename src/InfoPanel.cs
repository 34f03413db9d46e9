/*
 * Drives a tabbed information panel for a betting game. It fetches ticket history, a summary,
 * unclaimed tickets and past results from REST endpoints through WWW coroutines, rebuilds list
 * rows from prefabs, and sends claim, claim-all and cancel requests as SFS extension calls. Each
 * tab handler resets paging to page 1 and offset 0, builds a query from the user, game, timer
 * index, date range, today's midnight timestamp and offset, and starts a loader coroutine. The
 * loader parses the JSON into GameController.Instance.gameHistory, or into the private result
 * list, sets the page arrows and calls a Populate method. The paging fields, the shared history
 * list and infoState serve every tab, so the tab opened last decides what the page buttons, row
 * taps, details and claim actions work on.
 */
using Aptitude;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using SFSLitJson;
using GameUtil;
using Affirmation;

/// <summary>
/// Sits on the panel object. Init hides it; EnablePanel or OnInfoPressed shows it and opens a tab;
/// OnCloseInfoDialog hides it again. OnDisable runs on every hide and clears the calendars and
/// lists, so each opening starts from empty containers and a fresh request.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Game id set by EnablePanel and sent as the game parameter of every REST query built here. It
    /// is not reset on hide, so a refresh before the next EnablePanel still queries the previous
    /// game.
    /// </summary>
    public string currentGameID;
    /// <summary>
    /// Tab opened last. GHClicked and DetailsPressed act only in HISTORY and UNCLAIM, and
    /// RefreshInfoPanel reloads only those two states; every other state makes these calls do
    /// nothing.
    /// </summary>
    public InfoPanelState infoState;

    public Button closeBtn;
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject unclaimTab;
    public GameObject reportTab;
    public GameObject ResultTab;
    public GameObject summaryTab;

    [Space]
    public GameObject betDetailsTab;
    public GameObject betDetailsUNTab;
    /// <summary>
    /// Highlight behind the pressed tab. Tab handlers copy the pressed button's local x onto it and
    /// keep its own y, so the tab buttons must share one parent for the positions to line up.
    /// </summary>
    public Transform buttonBG;
    [Header("Calenders")]
    public CalendarController resultCalendar;
    /// <summary>
    /// From and to calendars of the history tab. Their date strings go into the query unchanged and
    /// through long.Parse in AllClaimTicket, so they must hold digit strings.
    /// </summary>
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;

    [Space]
    public CalendarController unclaimed0;
    public CalendarController unclaimed1;

    [Space]
    public Button resultViewButton;
    public Button historyViewButton;
    public Button unclaimedViewButton;

    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;
    public GameObject summaryPrefab;

    [Space]
    [Header("Contants")]
    public GameObject singlePaySlipCont;
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject resultCont;
    public GameObject gameHistoryCont;
    public GameObject unclaimedCont;
    public GameObject summaryCont;

    [Space]
    public GameObject betDetailsConstant;
    public GameObject betDetailsUNConstant;

    [Space]
    [Header("Buttons")]
    public Button rulesBtn;
    public Button historyBtn;
    public Button unclaimedBtn;
    public Button payBtn;
    public Button ReportBtn;
    public Button ResultBtn;
    public Button summaryBtn;
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    public Button cancelButtonGH;
    public Button allClaimButtonGH;
    public Button detailsButtonGH;

    [Space]
    [Header("Game History Buttons")]
    public Button claimButton_UC_GH;
    public Button cancelButton_UC_GH;
    public Button allClaimButton_UC_GH;
    public Button detailsButton_UC_GH;

    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;
    public GameObject gameHistoryLoadingPanel;
    public GameObject unclaimedLoadingPanel;
    public GameObject summaryLoadingPanel;

    [Space]
    public Sprite TabPressedSprite;
    public Sprite TabNormalSprite;

    [Space]
    public Image rulesImg;

    /// <summary>
    /// Results of the last result-tab load. loadResult clears and refills it after a successful
    /// request, and PopulateResultHistory draws from it.
    /// </summary>
    private List<GameUtil.ResultHistory> resulthistory = new List<GameUtil.ResultHistory>();
    /// <summary>
    /// Ticket id as text, set by GHClicked from the tapped row. ClaimTicket, PrintTicket,
    /// DeleteTicket and DetailsPressed parse it with int.Parse and match it against ticketId in the
    /// shared history list.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// Body of the last response, held as text before LitJson parses it.
    /// </summary>
    private string jsonData_S;

    /// <summary>
    /// Print toggles of the history tab. ClaimPrint and CancelPrint copy them into
    /// UIManager.Instance.claimPrint and cancelPrint, and OnHistoryPressed sets them back from
    /// those flags on every open.
    /// </summary>
    public Toggle claimPrintT;
    public Toggle cancelPrintT;

    /// <summary>
    /// History toggle. AllHistory copies it into showAllHistory, and OnHistoryPressed sets it back
    /// from that field.
    /// </summary>
    public Toggle allHistory;
    [Space]
    public Toggle unclaimClaimPrintT;
    public Toggle unclaimCancelPrintT;
    public Toggle unclaimAllHistory;


    /// <summary>
    /// When true, PopulateGameHistory lists every record. When false it lists only the current
    /// spin's uncancelled tickets and pending wins.
    /// </summary>
    public bool showAllHistory = false;

    /// <summary>
    /// Ticket ids collected by AllClaimTicket. The same list object is handed to GameController, so
    /// a later Clear here also empties the list GameController holds.
    /// </summary>
    public List<int> allClaimTickets = new List<int>();

    /// <summary>
    /// Paging state shared by all four lists. totalPages is ceil(totalCount / 100) from the last
    /// response, currentpageNumber counts from 1, and currentOffset moves in steps of 100 with it.
    /// Each tab handler resets page to 1 and offset to 0.
    /// </summary>
    public int totalPages;
    public int currentpageNumber;
    public int totalCurrentEntry;
    public int currentOffset;
    /// <summary>
    /// The date range of the history list shown, which its pages keep.
    /// </summary>
    string historyFromDate, historyToDate;

    /// <summary>
    /// Each PageControl bundles increase and decrease buttons, a page number text and a blocker.
    /// The blocker is shown while a page request runs and hidden by the matching loader.
    /// </summary>
    public PageControl historyPageControl;
    public PageControl unclaimedPageControl;
    public PageControl resultPageControl;
    public PageControl summaryPageControl;

    [Space]
    public Text infoTextMsg;

    /// <summary>
    /// Bonus sprites indexed by lucky − 1 in PopulateResultHistory, so lucky 3 shows
    /// bonusSprites[2].
    /// </summary>
    public BonusSprites powerSpinImages;

    public int[] tempI;

    /// <summary>
    /// Ticket id put in the delete request by DeleteTicket. It is reset to 0 at the start of each
    /// call.
    /// </summary>
    private long ticketID;

    /// <summary>
    /// Totals row shared by the history and unclaimed tabs. Whichever of PopulateGameHistory or
    /// PopulateUnclaimTickets ran last has written these texts.
    /// </summary>
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    public Text commTotalTxt;


    /// <summary>
    /// Totals row of the summary tab, written only by PopulateSummary.
    /// </summary>
    public Text summPlayTotalT;
    public Text summWonTotalT;
    public Text summEndPTotalT;
    public Text summCommTotalTxt;

    /// <summary>
    /// Running sums. Each Populate method resets them, then adds up its non-cancelled records that
    /// are not from the current spin.
    /// </summary>
    float playTotal;
    double wonTotal;
    double endPTotal;
    double commTotal;

    /// <summary>
    /// Card sprites found by name. JJResultProcess searches resultImages for rank then suit, such
    /// as "KS". ResultProcess52C and ResultProcess24C search resultImagesFC for suit then rank,
    /// such as "CJ".
    /// </summary>
    public Sprite[] resultImages;
    [Space]
    public Sprite[] resultImagesFC;
    [Space]
    public Sprite[] resultImagesRashi;

    // Use this for initialization
    void Start()
    {
        // Clears earlier runtime listeners before adding, so each tab button ends up with one
        // handler from this script. History and unclaimed open with useDate false, so a tab press
        // always queries today's date.
        rulesBtn.onClick.RemoveAllListeners();
        historyBtn.onClick.RemoveAllListeners();
        unclaimedBtn.onClick.RemoveAllListeners();
        payBtn.onClick.RemoveAllListeners();
        ReportBtn.onClick.RemoveAllListeners();
        ResultBtn.onClick.RemoveAllListeners();
        summaryBtn.onClick.RemoveAllListeners();

        rulesBtn.onClick.AddListener(OnRulesPressed);
        historyBtn.onClick.AddListener(() => { OnHistoryPressed(false); });
        unclaimedBtn.onClick.AddListener(() => { OnUnclaimedPressed(false); });
        payBtn.onClick.AddListener(OnPayCheckPressed);
        ReportBtn.onClick.AddListener(OnReportPressed);
        ResultBtn.onClick.AddListener(OnResultPressed);
        summaryBtn.onClick.AddListener(OnSummaryPressed);
        // The result and summary loading panels start hidden until their first request shows them.
        resultLoadingPanel.SetActive(false);
        summaryLoadingPanel.SetActive(false);
        // Each pager's arrows call its own Change*Page method, which moves the shared page state
        // one step and requests that page.
        summaryPageControl.blocker.SetActive(false);
        summaryPageControl.increaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.decreaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.increaseBtn.onClick.AddListener(() => { ChangeSummaryPage(true); });
        summaryPageControl.decreaseBtn.onClick.AddListener(() => { ChangeSummaryPage(false); });
        historyPageControl.blocker.SetActive(false);
        historyPageControl.increaseBtn.onClick.RemoveAllListeners();
        historyPageControl.decreaseBtn.onClick.RemoveAllListeners();
        historyPageControl.increaseBtn.onClick.AddListener(() => { ChangeReportPage(true); });
        historyPageControl.decreaseBtn.onClick.AddListener(() => { ChangeReportPage(false); });
        resultPageControl.increaseBtn.onClick.RemoveAllListeners();
        resultPageControl.decreaseBtn.onClick.RemoveAllListeners();
        resultPageControl.increaseBtn.onClick.AddListener(() => { ChangeResultPage(true); });
        resultPageControl.decreaseBtn.onClick.AddListener(() => { ChangeResultPage(false); });

        unclaimedPageControl.increaseBtn.onClick.RemoveAllListeners();
        unclaimedPageControl.decreaseBtn.onClick.RemoveAllListeners();
        unclaimedPageControl.increaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(true); });
        unclaimedPageControl.decreaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(false); });
    }
    /// <summary>
    /// Shows or hides the panel for game cGameID with the given rules image, clears every list and
    /// closes both bet-detail views. When shown, it opens the history tab at today's date; hiding
    /// runs OnDisable, which also resets the history calendars.
    /// </summary>
    internal void EnablePanel(bool v, string cGameID, Sprite rules)
    {
        rulesImg.sprite = rules;
        currentGameID = cGameID;
        gameObject.SetActive(v);
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
        ClearGameHistory(summaryCont);
        betDetailsUNTab.SetActive(false);
        betDetailsTab.SetActive(false);
        if (v)
        {
            // Opens with useDate false, so the first list always covers today regardless of the
            // calendars.
            OnHistoryPressed(false);
        }
    }

    /// <summary>
    /// Steps the history list one page forward or back and requests it. Example: on page 2 of 3
    /// with offset 100, increase moves to page 3 and offset 200. On page 3 the guard fails, nothing
    /// moves, and the same page is requested again.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        // Turned off here and back on by loadData, on success or on a network error.
        historyViewButton.interactable = false;
        // today's local date at midnight, counted in milliseconds from the start of 1970. A day N
        // days after that start gives N × 86,400,000, and the "####" format prints it as a plain
        // integer with no separators or decimals.
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // The history pages reuse the range of the list shown, so paging keeps the same filter
        // that produced totalPages.
        string fromDate = historyFromDate;
        string toDate = historyToDate;
        Debug.Log(fromDate + " " + toDate);


        if (increase)
        {
            // Moves forward only from a valid page before the last one.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            // Moves back one page while the page lies within 1..totalPages. On page 1, loadData
            // has already left the decrease button off.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }


        string time = ts.TotalMilliseconds.ToString("####");

        // Only the user name is escaped. The game id, timer index, dates and offset are inserted
        // as they are, so they must already be URL-safe digit strings.
        string URL =
                "https://cp.tornevan.net/branerex/printerGameResultREST/index?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;

    Debug.Log(URL);

        // WWW starts the request when it is constructed; loadData polls isDone once per frame
        // until it finishes.
        var www = new WWW(URL);
        StartCoroutine(loadData(www));
        // The blocker stays up until loadData finishes or reports a network error.
        historyPageControl.blocker.SetActive(true);
    }


    /// <summary>
    /// Pages the summary list the same way as the history list. Both ends of its range are always
    /// today's midnight timestamp, so paging never leaves today's records.
    /// </summary>
    public void ChangeSummaryPage(bool increase)
    {
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // No calendar feeds the summary; both dates come from the same day count as time.
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");
        Debug.Log(fromDate + " " + toDate);


        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }


        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                            "https://cp.tornevan.net/branerex/gameHistoryREST/playerGamesNew?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;

        Debug.Log(URL);

        var www = new WWW(URL);
        // LoadSummaryData hides the blocker; this tab has no view button to disable.
        StartCoroutine(LoadSummaryData(www));
        summaryPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Pages the result list for the single date held by resultCalendar. That string is sent as
    /// fromDate, toDate and time alike, unlike the other queries, which send today's timestamp as
    /// time.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        resultViewButton.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // The calendar date is read fresh on each page, so changing the calendar between pages
        // changes the day being paged.
        string toDate = resultCalendar.date;

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }


        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                    "https://cp.tornevan.net/branerex/printerGameResultREST/listTodayGames?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                toDate +
                "&toDate=" +
                toDate +
                "&time=" +
                toDate +
                "&offset=" +
                currentOffset;

        Debug.Log(URL);

        var www = new WWW(URL);
        StartCoroutine(loadResult(www));
        resultPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Pages the unclaimed list. The range is read straight from the unclaimed calendars on each
    /// call, not from stored fields as the history list does.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        // Turned off here and back on by loadUnclaimedData.
        unclaimedViewButton.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        string fromDate = unclaimed0.date;
        string toDate = unclaimed1.date;
        Debug.Log(fromDate + " " + toDate);


        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }


        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
        "https://cp.tornevan.net/branerex/printerGameResultREST/unclaimedList?username=" +
        Uri.EscapeDataString(GameController.Instance.userName) +
        "&game=" +
        currentGameID +
        "&gametype=" + UIManager.Instance.gameTimerIndex +
        "&fromDate=" +
        fromDate +
        "&toDate=" +
        toDate +
        "&time=" +
        time +
        "&offset=" +
        currentOffset;

        Debug.Log(URL);

        var www = new WWW(URL);
        // loadUnclaimedData parses the page into the shared history and then redraws the unclaimed
        // rows.
        StartCoroutine(loadUnclaimedData(www));
        unclaimedPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the panel. Showing it again goes through EnablePanel or OnInfoPressed, which also pick
    /// a tab.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the rules tab, whose image EnablePanel set, without any request.
    /// </summary>
    public void OnRulesPressed()
    {
        // Moves the highlight to this tab's x while keeping its height.
        buttonBG.transform.localPosition = new Vector3(rulesBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
        infoState = InfoPanelState.RULES;
        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);

        TabsActivate(true, false, false, false, false, false, false);
    }

    /// <summary>
    /// Row tap handler, subscribed by the Populate methods through HistoryItem.historyClicked, with
    /// a as the row's ticket id. It stores the selection and sets claim and cancel from that ticket
    /// in the shared history. Example: a drawn ticket with winChips 50, not claimed or cancelled,
    /// ends with claim on and cancel off.
    /// </summary>
    internal void GHClicked(string a)
    {
        switch (infoState)
        {
            case InfoPanelState.UNCLAIM:
                selectedTicket = a;
                detailsButton_UC_GH.interactable = true;
                // An empty or null id still enables details but leaves claim and cancel as they
                // were.
                if (a != string.Empty && a != null)
                {
                    GameController gController = GameController.Instance;

                    foreach (GameUtil.GameHistory ghis in gController.gameHistory)
                    {
                        if (ghis.ticketId == int.Parse(a))
                        {
                            // A ticket with no draw time yet can be cancelled but not claimed.
                            // Once drawn, both buttons start off.
                            if (ghis.DrawTime == string.Empty)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = true;
                            }
                            else
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }

                            // A pending win overrides the choice above: claim on, cancel off. A
                            // claimed win keeps both off, and any other ticket keeps the choice
                            // made from the draw time.
                            if (ghis.winChips > 0 && ghis.claimed == false && ghis.cancelled == false)
                            {
                                claimButton_UC_GH.interactable = true;
                                cancelButton_UC_GH.interactable = false;
                            }
                            else if (ghis.winChips > 0 && ghis.claimed == true && ghis.cancelled == false)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }

                        }
                    }

                }

                break;
            // Same rules as UNCLAIM, applied to the history tab's buttons.
            case InfoPanelState.HISTORY:
                selectedTicket = a;
                detailsButtonGH.interactable = true;
                if (a != string.Empty && a != null)
                {
                    GameController gController = GameController.Instance;

                    foreach (GameUtil.GameHistory ghis in gController.gameHistory)
                    {
                        if (ghis.ticketId == int.Parse(a))
                        {
                            if (ghis.DrawTime == string.Empty)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = true;
                            }
                            else
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;
                            }

                            if (ghis.winChips > 0 && ghis.claimed == false && ghis.cancelled == false)
                            {
                                claimButtonGH.interactable = true;
                                cancelButtonGH.interactable = false;
                            }
                            else if (ghis.winChips > 0 && ghis.claimed == true && ghis.cancelled == false)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;
                            }

                        }
                    }

                }
                break;
        }
    }

    /// <summary>
    /// Stores the toggle in UIManager, from which OnHistoryPressed and OnUnclaimedPressed restore
    /// their print toggles on every open.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }

    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }
    /// <summary>
    /// Takes effect on the next PopulateGameHistory; the rows already on screen stay until the list
    /// reloads.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }

    /// <summary>
    /// Shows the pay-slip tab without any request or fill; the rows shown are whatever
    /// PopulatePaySlip last placed there.
    /// </summary>
    public void OnPayCheckPressed()
    {
        infoState = InfoPanelState.PAYSLIP;
        ReportBtn.interactable = true;
        payBtn.GetComponent<Image>().sprite = TabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false, false);
    }



    /// <summary>
    /// Returns the response body once the request is done, else the literal "not loaded". Every
    /// caller waits for isDone first, so the body path is the one taken.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }
    }
    /// <summary>
    /// LOAD GAME HISTORY
    /// </summary>
    private IEnumerator loadData(WWW url)
    {
        // Waits for the history request, rebuilds the shared history from the JSON, sets the page
        // count and arrows, then redraws the list. On a network error it only hides the loading
        // panel and blocker and re-enables the view button; the earlier list and history stay in
        // place.
        Debug.Log(url.url);
        while (!url.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            gameHistoryLoadingPanel.SetActive(false);
            historyPageControl.blocker.SetActive(false);
            historyViewButton.interactable = true;
            yield break;
        }

        // The body must be a JSON object with "data" (an array) and "totalCount" (an int). A
        // missing key makes the casts below throw, and the coroutine then stops with the blocker
        // still shown.
        jsonData_S = jsonData(url);
        // Disposed once its text is read, since this WWW is not read again.
        url.Dispose();

        JsonData data = JsonMapper.ToObject(jsonData_S);

        // The shared history is emptied before parsing, so later claim, cancel, print and details
        // lookups see only the records of this page.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData dataD = data["data"];

        // totalCount counts all matching records, while data holds at most the current page.
        int totalEntrys = (int)data["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Computes ceil(totalCount / 100) by repeated subtraction: 250 goes to 150, then 50,
        // giving 2 pages plus 1 for the rest, so 3. A count of 100 gives 1 page and 0 gives 0.
        while (totalEntrys > 100)
        {

            totalPages += 1;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }


        for (int i = 0; i < dataD.Count; i++)
        {
            // Fields are cast from LitJson values. winChips, startChips and endChips pass through
            // double to int, which truncates, so 12.75 is stored as 12.
            int tId = (int)dataD[i]["ticketId"];
            int pCs = (int)dataD[i]["playedChips"];
            double wCs = (int)(double)dataD[i]["winChips"];
            bool claimedd = (bool)dataD[i]["claimed"];
            int gameIdd = (int)dataD[i]["gameId"];
            double comm = (double)dataD[i]["stokezPoints"];
            string LN = (string)dataD[i]["luckyNo"];
            int PSV = (int)dataD[i]["bonusSpinVal"];
            string drawTime = (string)dataD[i]["spinTime"];
            string ticketTime = (string)dataD[i]["ticketTime"];
            bool canceled = (bool)dataD[i]["cancelled"];
            bool hasBonus = (bool)dataD[i]["bonusSpin"];
            double sPoint = (int)(double)dataD[i]["startChips"];
            double ePoint = (int)(double)dataD[i]["endChips"];

            List<GameUtil.Bets> temp_Bs = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ds = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ts = new List<GameUtil.Bets>();
            string gameId = gameIdd.ToString();

            // Bets are sorted by seat length: one character into singles, two into doubles, three
            // into triples. Seats of any other length are left out of the record.
            for (int j = 0; j < dataD[i]["bets"].Count; j++)
            {
                string seatN = (string)dataD[i]["bets"][j]["seatNo"];
                int chips = (int)dataD[i]["bets"][j]["chips"];
                double prize = (double)dataD[i]["bets"][j]["prize"];

                GameUtil.Bets tempbets = new GameUtil.Bets(seatN, chips, prize);
                if (seatN.Length == 1)
                {
                    temp_Bs.Add(tempbets);
                }
                else if (seatN.Length == 2)
                {
                    temp_Ds.Add(tempbets);
                }
                else if (seatN.Length == 3)
                {
                    temp_Ts.Add(tempbets);
                }
            }

            // Each list holds seats of one length, so comparing digit seats as strings gives
            // numeric order, e.g. "07" before "12". AB1 uses a different key for singles.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    temp_Bs.Sort((x, y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                    temp_Ds.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ts.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                    break;
                default:
                    temp_Bs.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ds.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ts.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    break;
            }


            List<GameUtil.GroupBets> temp_GrB = new List<GameUtil.GroupBets>();
            // Group bets keep the server's order here; DetailsPressed sorts them by game type just
            // before showing them.
            for (int j = 0; j < dataD[i]["groupBets"].Count; j++)
            {
                string grp = (string)dataD[i]["groupBets"][j]["group"];
                string seatN = (string)dataD[i]["groupBets"][j]["seatNo"];
                int chips = (int)dataD[i]["groupBets"][j]["chips"];
                double prize = (double)dataD[i]["groupBets"][j]["prize"];
                GameUtil.GroupBets tempG = new GameUtil.GroupBets(grp, seatN, chips, prize);
                temp_GrB.Add(tempG);
            }

            GameUtil.GameHistory his = new GameUtil.GameHistory(gameId, pCs, wCs, claimedd, tId, temp_Bs, temp_Ds, temp_Ts, LN, PSV, drawTime, ticketTime, canceled, comm, temp_GrB, hasBonus, sPoint, ePoint);
            // Records are added in response order, and every list row and lookup follows that
            // order.
            GameController.Instance.gameHistory.Add(his);
        }


        // Arrows: page 1 of several gets forward only, page 1 of 1 gets none, the last of several
        // gets back only, and any middle page gets both. A page with one record or none turns both
        // off.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = false;
            }
            else
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            historyPageControl.decreaseBtn.interactable = false;
            historyPageControl.increaseBtn.interactable = false;
            historyPageControl.pageNumberTxt.text = "0";
        }
        historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        // The blocker and view button are released before the rows are built, so a page tap during
        // the rebuild can start the next request.
        historyPageControl.blocker.SetActive(false);
        historyViewButton.interactable = true;
        // Clears the history container and fills it from the shared history just parsed.
        PrepareGameHistory();
    }


    /// <summary>
    /// Loads the summary list into the same shared history. Records from device types P and MP
    /// carry ticket id, bonus, claimed and cancelled; any other device gets ticket id 0, bonus
    /// true, claimed true and cancelled false. No bets or group bets are read, so detail lists of
    /// these records stay empty.
    /// </summary>
    private IEnumerator LoadSummaryData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            // Error path: hides the loading panel and the blocker; the records already shown stay.
            summaryLoadingPanel.SetActive(false);
            summaryPageControl.blocker.SetActive(false);
            yield break;
        }
        jsonData_S = jsonData(url);
        url.Dispose();

        JsonData data = JsonMapper.ToObject(jsonData_S);

        // Empties the same shared list used by history and unclaimed, so after a summary load
        // those tabs' actions find only summary records.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData dataD = data["data"];

        int totalEntrys = (int)data["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        while (totalEntrys > 100)
        {

            totalPages += 1;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }


        for (int i = 0; i < dataD.Count; i++)
        {
            int pCs = (int)dataD[i]["playedChips"];
            double wCs = (int)(double)dataD[i]["winChips"];
            int gameIdd = (int)dataD[i]["gameId"];
            string deviceType = (string)dataD[i]["deviceType"];
            int timerType = (int)dataD[i]["gameType"];
            string gameName = (string)dataD[i]["gameName"];
            int tId;
            bool hasBonus;
            bool claimedd;
            bool canceled;
            // Only P and MP records are read for these four keys; records of other devices may
            // lack them.
            if (deviceType == "P" || deviceType == "MP")
            {
                tId = (int)dataD[i]["ticketId"];
                hasBonus = (bool)dataD[i]["bonusSpin"];
                claimedd = (bool)dataD[i]["claimed"];
                canceled = (bool)dataD[i]["cancelled"];
            }
            else
            {
                hasBonus = true;
                tId = 0;
                claimedd = true;
                canceled = false;
            }
            double comm = (double)dataD[i]["stokezPoints"];
            string LN = (string)dataD[i]["luckyNo"];
            int PSV = (int)dataD[i]["bonusSpinVal"];
            string drawTime = (string)dataD[i]["spinTime"];
            string ticketTime = (string)dataD[i]["ticketTime"];
            double sPoint = (int)(double)dataD[i]["startChips"];
            double ePoint = (int)(double)dataD[i]["endChips"];

            List<GameUtil.Bets> temp_Bs = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ds = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ts = new List<GameUtil.Bets>();
            string gameId = gameIdd.ToString();

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    temp_Bs.Sort((x, y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                    temp_Ds.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ts.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                    break;
                default:
                    temp_Bs.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ds.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    temp_Ts.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    break;
            }


            List<GameUtil.GroupBets> temp_GrB = new List<GameUtil.GroupBets>();

            // This overload also keeps device type, timer type and game name, which
            // PopulateSummary uses to choose how to show each result.
            GameUtil.GameHistory his = new GameUtil.GameHistory(gameId, pCs, wCs, claimedd, tId, temp_Bs, temp_Ds, temp_Ts, LN, PSV, drawTime, ticketTime, canceled, comm, temp_GrB, hasBonus, sPoint, ePoint, deviceType, timerType, gameName);
            GameController.Instance.gameHistory.Add(his);
        }


        // Same arrow rule as loadData, applied to the summary pager.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                summaryPageControl.decreaseBtn.interactable = false;
                summaryPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                summaryPageControl.decreaseBtn.interactable = false;
                summaryPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                summaryPageControl.decreaseBtn.interactable = true;
                summaryPageControl.increaseBtn.interactable = false;
            }
            else
            {
                summaryPageControl.decreaseBtn.interactable = true;
                summaryPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            summaryPageControl.decreaseBtn.interactable = false;
            summaryPageControl.increaseBtn.interactable = false;
            summaryPageControl.pageNumberTxt.text = "0";
        }
        summaryPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        summaryPageControl.blocker.SetActive(false);
        // Clears the summary container and fills it from the records just parsed.
        PrepareSummary();
    }

    /// <summary>
    /// Same parse as loadData for the unclaimed query, ending in PrepareUnclaimTickets. Singles are
    /// sorted by a key that depends on game type, while doubles and triples always sort by the
    /// whole seat string.
    /// </summary>
    private IEnumerator loadUnclaimedData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            unclaimedLoadingPanel.SetActive(false);
            unclaimedPageControl.blocker.SetActive(false);
            // On error the view button is re-enabled so the user can retry with the same calendar
            // dates.
            unclaimedViewButton.interactable = true;
            yield break;
        }
        jsonData_S = jsonData(url);
        url.Dispose();

        JsonData data = JsonMapper.ToObject(jsonData_S);

        // Replaces the shared history, so the unclaimed rows, their details and the claim actions
        // all refer to this page.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData dataD = data["data"];

        int totalEntrys = (int)data["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Same page count as loadData: ceil(totalCount / 100).
        while (totalEntrys > 100)
        {

            totalPages += 1;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }


        for (int i = 0; i < dataD.Count; i++)
        {
            int tId = (int)dataD[i]["ticketId"];
            int pCs = (int)dataD[i]["playedChips"];
            double wCs = (int)(double)dataD[i]["winChips"];
            bool claimedd = (bool)dataD[i]["claimed"];
            int gameIdd = (int)dataD[i]["gameId"];
            double comm = (double)dataD[i]["stokezPoints"];
            string LN = (string)dataD[i]["luckyNo"];
            int PSV = (int)dataD[i]["bonusSpinVal"];
            string drawTime = (string)dataD[i]["spinTime"];
            string ticketTime = (string)dataD[i]["ticketTime"];
            bool canceled = (bool)dataD[i]["cancelled"];
            bool hasBonus = (bool)dataD[i]["bonusSpin"];
            double sPoint = (int)(double)dataD[i]["startChips"];
            double ePoint = (int)(double)dataD[i]["endChips"];

            List<GameUtil.Bets> temp_Bs = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ds = new List<GameUtil.Bets>();
            List<GameUtil.Bets> temp_Ts = new List<GameUtil.Bets>();
            string gameId = gameIdd.ToString();
            for (int j = 0; j < dataD[i]["bets"].Count; j++)
            {
                string seatN = (string)dataD[i]["bets"][j]["seatNo"];
                int chips = (int)dataD[i]["bets"][j]["chips"];
                double prize = (double)dataD[i]["bets"][j]["prize"];

                GameUtil.Bets tempbets = new GameUtil.Bets(seatN, chips, prize);
                if (seatN.Length == 1)
                {
                    temp_Bs.Add(tempbets);
                }
                else if (seatN.Length == 2)
                {
                    temp_Ds.Add(tempbets);
                }
                else if (seatN.Length == 3)
                {
                    temp_Ts.Add(tempbets);
                }
            }

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    temp_Bs.Sort((x, y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));

                    break;
                default:
                    temp_Bs.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                    break;
            }
            temp_Ds.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
            temp_Ts.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));



            List<GameUtil.GroupBets> temp_GrB = new List<GameUtil.GroupBets>();
            for (int j = 0; j < dataD[i]["groupBets"].Count; j++)
            {
                string grp = (string)dataD[i]["groupBets"][j]["group"];
                string seatN = (string)dataD[i]["groupBets"][j]["seatNo"];
                int chips = (int)dataD[i]["groupBets"][j]["chips"];
                double prize = (double)dataD[i]["groupBets"][j]["prize"];
                GameUtil.GroupBets tempG = new GameUtil.GroupBets(grp, seatN, chips, prize);
                temp_GrB.Add(tempG);
            }

            GameUtil.GameHistory his = new GameUtil.GameHistory(gameId, pCs, wCs, claimedd, tId, temp_Bs, temp_Ds, temp_Ts, LN, PSV, drawTime, ticketTime, canceled, comm, temp_GrB, hasBonus, sPoint, ePoint);
            GameController.Instance.gameHistory.Add(his);
        }


        // Same arrow rule as loadData, applied to the unclaimed pager.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                unclaimedPageControl.decreaseBtn.interactable = false;
                unclaimedPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                unclaimedPageControl.decreaseBtn.interactable = false;
                unclaimedPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                unclaimedPageControl.decreaseBtn.interactable = true;
                unclaimedPageControl.increaseBtn.interactable = false;
            }
            else
            {
                unclaimedPageControl.decreaseBtn.interactable = true;
                unclaimedPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            unclaimedPageControl.decreaseBtn.interactable = false;
            unclaimedPageControl.increaseBtn.interactable = false;
            unclaimedPageControl.pageNumberTxt.text = "0";
        }
        unclaimedPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        unclaimedPageControl.blocker.SetActive(false);
        unclaimedViewButton.interactable = true;
        PrepareUnclaimTickets();
    }

    /// <summary>
    /// Opens the unclaimed tab and requests page 1. With useDate, as RefreshInfoPanel can pass, it
    /// uses the calendar dates and falls back to today for an empty one; without it, it queries
    /// today.
    /// </summary>
    public void OnUnclaimedPressed(bool useDate = false)
    {

        // Moves the highlight under the unclaimed tab.
        buttonBG.transform.localPosition = new Vector3(unclaimedBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);

        ClearGameHistory(unclaimedCont);
        infoState = InfoPanelState.UNCLAIM;

        // Calendars are reset when the tab opens; a refresh with useDate keeps the dates chosen.
        if (!useDate)
        {
            unclaimed0.Reset();
            unclaimed1.Reset();
        }

        ReportBtn.interactable = true;
        unclaimedViewButton.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // Print toggles are set from UIManager, the reverse of ClaimPrint and CancelPrint, so both
        // tabs show the same print settings.
        if (UIManager.Instance.claimPrint)
        {
            unclaimClaimPrintT.isOn = true;
        }
        else
        {
            unclaimClaimPrintT.isOn = false;
        }
        if (UIManager.Instance.cancelPrint)
        {
            unclaimCancelPrintT.isOn = true;
        }
        else
        {
            unclaimCancelPrintT.isOn = false;
        }
        // Both ends default to today's midnight timestamp, so without calendar input the query
        // covers today only.
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDate = unclaimed0.date;
            toDate = unclaimed1.date;
        }

        // An empty calendar date falls back to today, so a range is always sent.
        if (fromDate == string.Empty)
        {
            fromDate = ts.TotalMilliseconds.ToString("####");
        }

        if (toDate == string.Empty)
        {
            toDate = ts.TotalMilliseconds.ToString("####");
        }

        // A new query always starts at page 1 and offset 0, whatever tab was paged before.
        currentOffset = 0;
        currentpageNumber = 1;
        Debug.Log(fromDate + " " + toDate);
        // Hidden by PopulateUnclaimTickets or by the loader's error path.
        unclaimedLoadingPanel.SetActive(true);
        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                          "https://cp.tornevan.net/branerex/printerGameResultREST/unclaimedList?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;

        var www = new WWW(URL);
        // The panel must be active before StartCoroutine, since Unity does not start a coroutine
        // on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(loadUnclaimedData(www));

        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        // Shows only the unclaimed tab content; the other six tab objects are hidden.
        TabsActivate(false, false, false, false, false, true, false);
    }

    /// <summary>
    /// Opens the history tab and requests page 1. Dates come from the history calendars only with
    /// useDate, and an empty one falls back to today; the chosen range is kept for
    /// ChangeReportPage. Its calendars are reset by OnDisable, not here.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        buttonBG.transform.localPosition = new Vector3(historyBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);

        ClearGameHistory(gameHistoryCont);
        // The toggle is set from the field, so a value set elsewhere, such as RT1 in
        // OnInfoPressed, shows on screen.
        allHistory.isOn = showAllHistory;
        infoState = InfoPanelState.HISTORY;

        ReportBtn.interactable = true;
        historyViewButton.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // Print toggles follow UIManager's flags, which ClaimPrint and CancelPrint keep current.
        if (UIManager.Instance.claimPrint)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }
        if (UIManager.Instance.cancelPrint)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }
        // Without useDate both ends are today's midnight timestamp, so the list covers today.
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDate = gameHistory0.date;
            toDate = gameHistory1.date;
        }

        if (fromDate == string.Empty)
        {
            fromDate = ts.TotalMilliseconds.ToString("####");
        }

        if (toDate == string.Empty)
        {
            toDate = ts.TotalMilliseconds.ToString("####");
        }

        // A new query always starts at page 1 and offset 0.
        currentOffset = 0;
        currentpageNumber = 1;
        // Stored so that page taps request the same range that produced totalPages.
        historyFromDate = fromDate;
        historyToDate = toDate;

        gameHistoryLoadingPanel.SetActive(true);
        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                "https://cp.tornevan.net/branerex/printerGameResultREST/index?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;

        var www = new WWW(URL);
        // Activated before StartCoroutine, since a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(loadData(www));

        historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        TabsActivate(false, false, true, false, false, false, false);
    }

    /// <summary>
    /// Opens the summary tab and requests page 1 of today's records. This tab has no calendar,
    /// print toggle or view button.
    /// </summary>
    public void OnSummaryPressed()
    {
        buttonBG.transform.localPosition = new Vector3(summaryBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);

        infoState = InfoPanelState.SUMMARY;

        // The tab is shown before the request so its loading panel is visible while the data
        // loads.
        TabsActivate(false, false, false, false, false, false, true);
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabPressedSprite;

        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");



        // Resets the shared paging before the request, which also changes the state the other
        // pagers read.
        currentOffset = 0;
        currentpageNumber = 1;

        summaryLoadingPanel.SetActive(true);
        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                            "https://cp.tornevan.net/branerex/gameHistoryREST/playerGamesNew?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;

        var www = new WWW(URL);
        // Activated before StartCoroutine for the same reason as in OnHistoryPressed.
        gameObject.SetActive(true);
        StartCoroutine(LoadSummaryData(www));
    }

    /// <summary>
    /// View handler for the history tab (history true) or the result tab (false). It hides each
    /// calendar's first child, shows the loading panel and requests the chosen dates; the history
    /// branch also stores its range for later page taps.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        if (history)
        {
            gameHistoryLoadingPanel.SetActive(true);
            historyViewButton.interactable = false;
            // Hides the first child of both calendars before loading.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
            string fromDate = gameHistory0.date;
            string toDate = gameHistory1.date;
            // Stored so ChangeReportPage keeps this range when paging.
            historyFromDate = fromDate;
            historyToDate = toDate;

            DateTime date1 = new DateTime(1970, 1, 1);
            DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            TimeSpan ts = date2 - date1;
            string time = ts.TotalMilliseconds.ToString("####");

            string URL =
                    "https://cp.tornevan.net/branerex/printerGameResultREST/index?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;
            var www = new WWW(URL);
            StartCoroutine(loadData(www));
        }
        else
        {
            resultViewButton.interactable = false;
            resultLoadingPanel.SetActive(true);
            // One date serves as both ends of the range, so the result list always covers a single
            // day.
            string toDate = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

            DateTime date1 = new DateTime(1970, 1, 1);
            DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            TimeSpan ts = date2 - date1;
            string time = ts.TotalMilliseconds.ToString("####");

            string URL =
                    "https://cp.tornevan.net/branerex/printerGameResultREST/listTodayGames?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                toDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;
            var www = new WWW(URL);
            StartCoroutine(loadResult(www));
        }

    }

    /// <summary>
    /// View handler of the unclaimed tab. It hides each calendar's first child and requests the
    /// range picked in the unclaimed calendars.
    /// </summary>
    public void ViewUnclaimTicketPressed()
    {
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;
        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);
        string fromDate = unclaimed0.date;
        string toDate = unclaimed1.date;

        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        string time = ts.TotalMilliseconds.ToString("####");

        string URL =
                      "https://cp.tornevan.net/branerex/printerGameResultREST/unclaimedList?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&fromDate=" +
                fromDate +
                "&toDate=" +
                toDate +
                "&time=" +
                time +
                "&offset=" +
                currentOffset;
        var www = new WWW(URL);
        StartCoroutine(loadUnclaimedData(www));
    }

    /// <summary>
    /// Waits for the result request, fills resulthistory with one entry per record, draws it, then
    /// sets the page arrows by the same rule as loadData. It reads only the result list, not the
    /// shared game history.
    /// </summary>
    private IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }
        // On error the earlier result rows stay, and the loading panel, blocker and view button
        // are released.
        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            resultLoadingPanel.SetActive(false);
            resultPageControl.blocker.SetActive(false);
            resultViewButton.interactable = true;
            yield break;
        }
        Debug.Log(url.url);
        // Cleared only after a successful request, so a failed load keeps the previous results.
        resulthistory.Clear();
        jsonData_S = jsonData(url);
        url.Dispose();

        JsonData data = JsonMapper.ToObject(jsonData_S);

        totalCurrentEntry = 0;
        JsonData dataD = data["data"];

        int totalEntrys = (int)data["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Same page count as loadData: ceil(totalCount / 100).
        while (totalEntrys > 100)
        {

            totalPages += 1;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }
        for (int i = 0; i < dataD.Count; i++)
        {
            string drawTime = (string)dataD[i]["spinTime"];
            string LN = (string)dataD[i]["luckyNo"];
            int PSV = (int)dataD[i]["bonusSpinVal"];
            string powerSpinVal;

            if (PSV == 1)
            {
                powerSpinVal = "N";
            }
            else
            {
                powerSpinVal = PSV + "X";
            }

            // Each entry is built from the spin time, lucky number and multiplier of one record.
            GameUtil.ResultHistory ghis = new GameUtil.ResultHistory(drawTime, LN, PSV);
            resulthistory.Add(ghis);
        }
        // Rows are drawn before the arrows are set; PopulateResultHistory hides the loading panel.
        PrepareResultHistory();

        if (resulthistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = false;
            }
            else
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            resultPageControl.decreaseBtn.interactable = false;
            resultPageControl.increaseBtn.interactable = false;
            resultPageControl.pageNumberTxt.text = "0";
        }
        resultPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        resultPageControl.blocker.SetActive(false);
        // Re-enabled here on success, and in the error path above on failure.
        resultViewButton.interactable = true;

    }

    /// <summary>
    /// Opens the result tab and requests page 1 with only today's timestamp and offset, without a
    /// date range. resultCalendar is reset first, so a later view starts from its reset date.
    /// </summary>
    public void OnResultPressed()
    {
        buttonBG.transform.localPosition = new Vector3(ResultBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);

        infoState = InfoPanelState.RESULT;

        // Resetting here means the calendar date does not carry over between openings of the tab.
        resultCalendar.Reset();
        ReportBtn.interactable = true;
        resultViewButton.interactable = false;
        resultLoadingPanel.SetActive(true);

        TabsActivate(false, false, false, false, true, false, false);
        DateTime date1 = new DateTime(1970, 1, 1);
        DateTime date2 = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan ts = date2 - date1;
        // Today's midnight timestamp, sent as time; no range parameters go with it.
        string toDate = ts.TotalMilliseconds.ToString("####");
        currentOffset = 0;
        currentpageNumber = 1;
        string URL =
                    "https://cp.tornevan.net/branerex/printerGameResultREST/listTodayGames?username=" +
                Uri.EscapeDataString(GameController.Instance.userName) +
                "&game=" +
                currentGameID +
                "&gametype=" + UIManager.Instance.gameTimerIndex +
                "&time=" +
                toDate +
                "&offset=" +
                currentOffset;

        var www = new WWW(URL);
        StartCoroutine(loadResult(www));
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabPressedSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
    }

    /// <summary>
    /// Sends a claim for the selected ticket as PRINTER_CLAIM_TICKET only when the ticket belongs
    /// to an earlier spin and has an unclaimed, uncancelled win. Otherwise it passes a status
    /// constant to UpdateStatusMsg: NO_RESULT for an empty lucky number, INVALID_CLAIM for others,
    /// LAST_SPIN_CANT_CLAIM for the current spin.
    /// </summary>
    public void ClaimTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            GameController gController = GameController.Instance;

            foreach (GameUtil.GameHistory ghis in gController.gameHistory)
            {
                if (ghis.ticketId == int.Parse(selectedTicket))
                {
                    // Tickets of the current spin cannot be claimed here; they reach the
                    // LAST_SPIN_CANT_CLAIM branch.
                    if (ghis.gameId != gController.spinID)
                    {
                        if (ghis.winChips > 0 && ghis.claimed == false && ghis.cancelled == false)
                        {
                            // The int id passes through text into Convert.ToInt64 so it can be
                            // stored with PutLong.
                            string ticketIDToclaim = ghis.ticketId.ToString();
                            SFSObject sfsobj = new SFSObject();
                            sfsobj.PutUtfString("cmd", "claim_ticket");
                            sfsobj.PutLong("ticket_id", Convert.ToInt64(ticketIDToclaim));
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", sfsobj);
                        }
                        else if (ghis.luckyNo == string.Empty)
                        {
                            UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                        {
                            UpdateStatusMsg(Constants.INVALID_CLAIM);
                        }
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects every pending win in the shared history, hands the list to GameController, then
    /// sends PRINTER_CLAIM_TODAY_TICKETS with the history calendars' range. The request carries the
    /// two dates, not the collected ids.
    /// </summary>
    public void AllClaimTicket()
    {
        allClaimTickets.Clear();
        foreach (GameUtil.GameHistory ghis in Aptitude.GameController.Instance.gameHistory)
        {
            // Pending means a win above zero that is neither claimed nor cancelled, the same test
            // ClaimTicket and GHClicked use.
            if (ghis.winChips > 0 && ghis.claimed == false && ghis.cancelled == false)
            {
                allClaimTickets.Add(ghis.ticketId);
            }
        }
        Debug.Log(allClaimTickets.Count + " all claim length");
        // GameController.PrintAllTickets prints these once the claim is answered and the history
        // reloaded.
        GameController.Instance.allClaimTickets = allClaimTickets;

        // Both calendar dates must be digit strings; long.Parse throws on any other text, and then
        // nothing is sent.
        long fromDate = long.Parse(gameHistory0.date);
        long toDate = long.Parse(gameHistory1.date);
        SFSObject sfsobj = new SFSObject();
        sfsobj.PutUtfString("cmd", "claim_today_tickets");
        sfsobj.PutLong("from_date", fromDate);
        sfsobj.PutLong("to_date", toDate);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", sfsobj);
    }
    /// <summary>
    /// Queues a reprint of the selected ticket through UIManager's printJob. It acts only when
    /// printing is enabled in UIManager and the shared history holds records.
    /// </summary>
    public void PrintTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            if (UIManager.Instance.Print && GameController.Instance.gameHistory.Count > 0)
            {
                foreach (GameUtil.GameHistory ghis in Aptitude.GameController.Instance.gameHistory)
                {
                    // Every record with this id is sent, so an id listed twice is printed twice.
                    if (ghis.ticketId == int.Parse(selectedTicket))
                    {
                        UIManager.Instance.printJob.CreateData(ghis, global::PrinterComponents.PrintType.REPRINT, 0);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Cancels the selected ticket through the server. Only a ticket of the current spin sets
    /// ticketID; any other sends 0, which the server refuses.
    /// </summary>
    public void DeleteTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            SFSObject sfsobj = new SFSObject();
            GameController gController = GameController.Instance;
            // Reset on every call, so an id from an earlier delete is never sent again.
            ticketID = 0;
            foreach (GameUtil.GameHistory ghis in GameController.Instance.gameHistory)
            {
                if (ghis.ticketId == int.Parse(selectedTicket))
                {
                    // Only a ticket of the current spin qualifies, which matches GHClicked
                    // offering cancel only before a draw time exists.
                    if (ghis.gameId == GameController.Instance.spinID)
                    {
                        // The int id is turned into a long through text; parsing an int's text
                        // always succeeds.
                        long.TryParse(ghis.ticketId.ToString(), out ticketID);
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                    }
                }
            }
            // The request is sent even when no record matched, carrying whatever ticketID holds
            // after the loop.
            sfsobj.PutLong("ticket_id", ticketID);
            sfsobj.PutUtfString("cmd", "delete");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", sfsobj);
        }
    }

    void UpdateStatusMsg(string data)
    {

    }

    /// <summary>
    /// Maps current linearly from min..max onto 0..1, so 5 over 0..20 gives 0.25. Values outside
    /// the range land outside 0..1, and max equal to min divides by zero, giving infinity or NaN.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return ((current - min) / (max - min));
    }

    /// <summary>
    /// Opens the panel from the header and picks the first tab by game type: STW1, STW2 and the
    /// default branch open history; DC1, FC1, SC1, TFC1, TWC1 and JJ1 open results; RT1 opens
    /// history with showAllHistory forced on. Every branch blocks the header buttons and closes
    /// both detail views.
    /// </summary>
    public void OnInfoPressed()
    {
        // OnHistoryPressed later sets this toggle back from showAllHistory, so for the history
        // tabs the field, not this reset, decides what the toggle shows.
        allHistory.isOn = false;
        ReportBtn.interactable = true;
        switch (UIManager.Instance.gameType)
        {
            default:
                payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                // Blocks the header buttons until OnCloseInfoDialog releases them.
                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                infoTextMsg.text = string.Empty;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnHistoryPressed();
                break;
            // STW1 and STW2 share this branch, which leaves infoTextMsg as it was.
            case UIManager.GameType.STW2:
            case UIManager.GameType.STW1:

                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);

                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnHistoryPressed();
               
                break;
            case UIManager.GameType.DC1:

                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.headerButtonBlocker.SetActive(true);

                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                // OnResultPressed requests today's results and sets the tab sprites again.
                OnResultPressed();

                break;

            case UIManager.GameType.FC1:
            case UIManager.GameType.SC1:
            case UIManager.GameType.TFC1:
            case UIManager.GameType.TWC1:
            case UIManager.GameType.JJ1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnResultPressed();
                break;
            case UIManager.GameType.RT1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                // The result tab is activated first, but OnHistoryPressed then shows the history
                // tab instead.
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                // Forces the full history list for RT1; the flag stays set for later openings
                // until the toggle changes it.
                showAllHistory = true;
                OnHistoryPressed();
                break;
        }
    }
    /// <summary>
    /// Refreshes the game details through UIManager, hides the panel, which runs OnDisable, and
    /// releases the header buttons blocked by OnInfoPressed.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        UIManager.Instance.UpdateGameDetails();
        gameObject.SetActive(false);
        UIManager.Instance.header.headerButtonBlocker.SetActive(false);
    }

    /// <summary>
    /// Sets each tab object to its flag, so callers pass a single true to show one tab. The
    /// parameter order differs from the order in which the tabs are set, so match by name when
    /// adding a tab.
    /// </summary>
    void TabsActivate(bool rules, bool payCheck, bool history, bool report, bool result, bool unclaim, bool summ)
    {
        summaryTab.SetActive(summ);
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        unclaimTab.SetActive(unclaim);
        ResultTab.SetActive(result);
        reportTab.SetActive(report);
    }

    /// <summary>
    /// Destroys every row under the content object. Unity destroys objects at the end of the frame,
    /// so old rows still count as children until then; new rows are placed by explicit positions,
    /// not by child index.
    /// </summary>
    void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform tr in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(tr.gameObject);
        }
    }

    /// <summary>
    /// Clears the result container, then draws resulthistory into it.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform tr in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(tr.gameObject);
        }
    }

    /// <summary>
    /// Clears the history container, then draws the shared history into it with the current
    /// showAllHistory filter.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Clears the summary container, then draws the shared history into it without a filter.
    /// </summary>
    void PrepareSummary()
    {
        ClearGameHistory(summaryCont);
        PopulateSummary(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Clears the unclaimed container, then draws the shared history into it with the unclaimed
    /// filter.
    /// </summary>
    void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Serves the history, unclaimed, summary and both detail containers, which share the same
    /// content layout.
    /// </summary>
    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform tr in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(tr.gameObject);
        }
    }

    /// <summary>
    /// Builds the bet-detail list of the selected ticket in the history or unclaimed detail view:
    /// singles, doubles, triples, then group bets, one row each with a label, chips and prize.
    /// Other states do nothing.
    /// </summary>
    public void DetailsPressed()
    {
        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                betDetailsTab.SetActive(true);
                ClearGameHistory(betDetailsConstant);
                // The last record with a matching id wins. With no match, selectedGH stays null,
                // and the try block below stops at its first access, leaving an empty list.
                GameUtil.GameHistory selectedGH = null;
                foreach (GameUtil.GameHistory ghis in GameController.Instance.gameHistory)
                {
                    if (ghis.ticketId == int.Parse(selectedTicket))
                    {
                        selectedGH = ghis;
                    }
                }
                int vSpace = 0;
                // Row pitch is the prefab height plus 10; after the loops the content height
                // becomes rows × pitch.
                Vector2 betsDSize = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);
                List<GameObject> bedtaiObjects = new List<GameObject>();
                // Scrolls the list back to the top before filling it.
                betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);


                // Any exception while building rows is logged, and the rows made so far are kept
                // and sized.
                try
                {
                    foreach (GameUtil.Bets s in selectedGH.BetS)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            grpName = "Double : ";
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        // ABC2 shows ANDAR for seat "0" and BAHAR for any other; LC12_2 swaps the
                        // text for a resultImagesRashi sprite at seat − 1; other games show group
                        // name and seat, e.g. "Single : 7".
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                                break;
                            case UIManager.GameType.ABC2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = s.seatNo == "0" ? "ANDAR" : "BAHAR";
                                break;
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        // Rows stack down from y −20 at x 322. With a 60-high prefab, rows 0, 1
                        // and 2 land at −20, −90 and −160.
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                    }

                    foreach (GameUtil.Bets s in selectedGH.BetD)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            // In the history view a double whose seat starts with A or B is
                            // labelled Andar or Bahar; other doubles get the Double label.
                            if (s.seatNo.Substring(0, 1) == "A")
                            {
                                grpName = "Andar : ";
                            }
                            else if (s.seatNo.Substring(0, 1) == "B")
                            {
                                grpName = "Bahar : ";
                            }
                            else
                            {
                                grpName = "Double : ";
                            }
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                                break;
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                    }
                    foreach (GameUtil.Bets s in selectedGH.BetT)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            grpName = "Double : ";
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        // Triples always show their group name and seat as text, whatever the game
                        // type.
                        newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                    }
                    // Sorts the stored GroupBs list in place, so the new order also stays in the
                    // shared history. SC1 and JJ1 sort by the first seat character, TFC1 and TWC1
                    // by the second, and FC1 by the number after the first character, so "012"
                    // (12) follows "05" (5).
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.SC1:
                        case UIManager.GameType.JJ1:
                            selectedGH.GroupBs.Sort((x, y) => x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)));
                            break;
                        case UIManager.GameType.TFC1:
                        case UIManager.GameType.TWC1:
                            selectedGH.GroupBs.Sort((x, y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                            break;
                        case UIManager.GameType.FC1:
                            selectedGH.GroupBs.Sort((x, y) => int.Parse(x.seatNo.Substring(1, x.seatNo.Length - 1)).CompareTo(int.Parse(y.seatNo.Substring(1, y.seatNo.Length - 1))));
                            break;
                    }
                    foreach (GameUtil.GroupBets s in selectedGH.GroupBs)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        // Game types not listed keep the prefab's default label text.
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.SC1:
                            case UIManager.GameType.JJ1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(s.seatNo);
                                break;
                            case UIManager.GameType.TFC1:
                            case UIManager.GameType.TWC1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(s.seatNo);
                                break;
                            case UIManager.GameType.FC1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(s.seatNo);
                                break;
                            case UIManager.GameType.RT1:
                            case UIManager.GameType.RT2:
                                // Roulette rows get their label from the group id and seat list
                                // through RouletteGroupsName.
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(s.groupID, s.seatNo);
                                break;
                            case UIManager.GameType.ABC1:
                            case UIManager.GameType.ABC2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(s.seatNo, s.groupID);
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                // Sized from the rows actually made, so a list cut short by an exception still
                // scrolls correctly.
                betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(betsDSize.x, (bedtaiObjects.Count) * betsDSize.y);
                break;
            // Same build for the unclaimed detail view. Here doubles use the same per-game labels
            // as singles, without the Andar and Bahar prefixes of the history view.
            case InfoPanelState.UNCLAIM:
                betDetailsUNTab.SetActive(true);
                ClearGameHistory(betDetailsUNConstant);
                // These names were declared in the HISTORY section; switch sections share one
                // scope, so this section assigns them fresh.
                selectedGH = null;
                foreach (GameUtil.GameHistory ghis in GameController.Instance.gameHistory)
                {
                    if (ghis.ticketId == int.Parse(selectedTicket))
                    {
                        selectedGH = ghis;
                    }
                }
                vSpace = 0;
                betsDSize = new Vector2(betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);
                bedtaiObjects = new List<GameObject>();
                betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);


                try
                {
                    foreach (GameUtil.Bets s in selectedGH.BetS)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            grpName = "Double : ";
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                                break;
                            case UIManager.GameType.ABC2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = s.seatNo == "0" ? "ANDAR" : "BAHAR";
                                break;
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                    }
                    foreach (GameUtil.Bets s in selectedGH.BetD)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            grpName = "Double : ";
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                                break;
                            case UIManager.GameType.ABC2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = s.seatNo == "0" ? "ANDAR" : "BAHAR";
                                break;
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.LC12_2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(s.seatNo) - 1];
                                break;
                        }
                    }
                    foreach (GameUtil.Bets s in selectedGH.BetT)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string grpName = string.Empty;
                        if (s.seatNo.Length == 1)
                        {
                            grpName = "Single : ";
                        }
                        else if (s.seatNo.Length == 2)
                        {
                            grpName = "Double : ";
                        }
                        else if (s.seatNo.Length == 3)
                        {
                            grpName = "Triple :";
                        }
                        newDetailItem.transform.GetChild(0).GetComponent<Text>().text = grpName + s.seatNo;
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                    }
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.SC1:
                        case UIManager.GameType.JJ1:
                            selectedGH.GroupBs.Sort((x, y) => x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)));
                            break;
                        case UIManager.GameType.TFC1:
                        case UIManager.GameType.TWC1:
                            selectedGH.GroupBs.Sort((x, y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                            break;
                        case UIManager.GameType.FC1:
                            selectedGH.GroupBs.Sort((x, y) => int.Parse(x.seatNo.Substring(1, x.seatNo.Length - 1)).CompareTo(int.Parse(y.seatNo.Substring(1, y.seatNo.Length - 1))));
                            break;
                    }
                    foreach (GameUtil.GroupBets s in selectedGH.GroupBs)
                    {
                        GameObject newDetailItem = Instantiate(BetDetailsItem);
                        newDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        switch (UIManager.Instance.gameType)
                        {
                            case UIManager.GameType.SC1:
                            case UIManager.GameType.JJ1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(s.seatNo);
                                break;
                            case UIManager.GameType.TFC1:
                            case UIManager.GameType.TWC1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(s.seatNo);
                                break;
                            case UIManager.GameType.FC1:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                newDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                newDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(s.seatNo);
                                break;
                            case UIManager.GameType.RT1:
                            case UIManager.GameType.RT2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(s.groupID, s.seatNo);
                                break;
                            case UIManager.GameType.ABC1:
                            case UIManager.GameType.ABC2:
                                newDetailItem.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(s.seatNo, s.groupID);
                                break;
                        }
                        newDetailItem.transform.GetChild(1).GetComponent<Text>().text = s.chips.ToString();
                        newDetailItem.transform.GetChild(2).GetComponent<Text>().text = s.prize.ToString();
                        newDetailItem.name = s.seatNo + "D";
                        bedtaiObjects.Add(newDetailItem);
                        newDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        newDetailItem.transform.localPosition = new Vector3(322, -(vSpace * newDetailItem.GetComponent<RectTransform>().sizeDelta.y + vSpace * 10 + 20f), 0);
                        vSpace++;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
                betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(betsDSize.x, (bedtaiObjects.Count) * betsDSize.y);

                break;
                
        }
    }

    /// <summary>
    /// Adds one slot per PayslipSlot to the single (1), double (2) or triple (3) pay-slip container
    /// and sets its content to 89 wide per slot and 69 high. section must be 1, 2 or 3; any other
    /// leaves payslipSlot null, and the first Find throws. It does not clear first, so call
    /// ClearPayslip before refilling.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;

        // Fixed slot size used only for the content width and height, not for placing the slots.
        Vector2 slotSize = new Vector2(89, 69);
        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x * payslipSlots.Count, slotSize.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x * payslipSlots.Count, slotSize.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x * payslipSlots.Count, slotSize.y);
                break;
        }
        foreach (PayslipSlot ps in payslipSlots)
        {
            GameObject payslipSlot = null;

            switch (section)
            {
                case 1:
                    payslipSlot = Instantiate(paySlipSlotPrefab);
                    payslipSlot.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 2:
                    payslipSlot = Instantiate(paySlipSlotPrefab);
                    payslipSlot.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 3:
                    payslipSlot = Instantiate(paySlipSlotPrefab);
                    payslipSlot.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }

            payslipSlot.transform.Find("NumberTxt").GetComponent<Text>().text = ps.seat;
            payslipSlot.transform.Find("BetTxt").GetComponent<Text>().text = ps.chip.ToString();
            payslipSlot.transform.Find("PrizeTxt").GetComponent<Text>().text = ps.winPrize.ToString();
            payslipSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Slots sit at y −50 and x 20 + i × (slot width + 10); with an 80-wide slot, x runs
            // 20, 110, 200.
            payslipSlot.transform.localPosition = new Vector3(20 + (i * payslipSlot.GetComponent<RectTransform>().sizeDelta.x + i * 10), -50, 0);
            i++;
        }
    }

    /// <summary>
    /// Hands loading to the Report component on reportTab and shows that tab; this panel builds no
    /// request for it.
    /// </summary>
    public void OnReportPressed()
    {
        buttonBG.transform.localPosition = new Vector3(ReportBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);


        infoState = InfoPanelState.REPORT;
        reportTab.GetComponent<Report>().OnReportPressed();
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabPressedSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        TabsActivate(false, false, false, true, false, false, false);
    }

    /// <summary>
    /// Builds history rows and totals from the list. A record is shown when it is the current spin
    /// and not cancelled, a pending win, or when showAllHistory is on. Current-spin rows show no
    /// result and stay out of the totals; others add to the totals unless cancelled and get a
    /// status and result label.
    /// </summary>
    void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
    {
        int i = 0;
        double endPTotalA = 0;
        // Totals start from zero on every fill, so they cover only the rows of this page.
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        // An empty list turns all four action buttons off; otherwise claim and cancel stay as they
        // are until GHClicked sets them.
        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }
        // Content height is 70 per record in the list; each row is then placed by its own height.
        Vector2 slotSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x, slotSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        GameController gController = GameController.Instance;
        // Claim-all starts off and is turned on by the first PENDING row below.
        allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }

        foreach (GameUtil.GameHistory ghis in gameHistoryList)
        {
            // && binds tighter than ||, so this reads (current spin and not cancelled) or (pending
            // win) or showAllHistory. With showAllHistory off, a past claimed win or a past loss
            // stays hidden.
            if (ghis.gameId == GameController.Instance.spinID && !ghis.cancelled || (ghis.claimed == false && ghis.cancelled == false && ghis.winChips != 0 || showAllHistory))
            {
                GameObject gameHistory = Instantiate(gameHistoryPrefab);
                gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                gameHistory.transform.Find("TicketID").GetComponent<Text>().text = ghis.ticketId.ToString();
                gameHistory.transform.Find("startPTxt").GetComponent<Text>().text = ghis.startChip.ToString();
                gameHistory.transform.Find("BetTxt").GetComponent<Text>().text = ghis.playedChips.ToString();
                gameHistory.transform.Find("GameIdTxt").GetComponent<Text>().text = ghis.gameId;
                // Current-spin rows have no outcome yet, so won, net, status and result are left
                // blank.
                if (ghis.gameId == gController.spinID)
                {
                    gameHistory.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    gameHistory.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty; ;
                    gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                    if (ghis.cancelled)
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }
                    else
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }
                    gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                    gameHistory.transform.Find("ResultTxt").GetChild(1).gameObject.SetActive(false);
                    gameHistory.transform.Find("DrawTimeTxt").GetComponent<Text>().text = ghis.DrawTime;
                }
                else
                {
                    gameHistory.transform.Find("WonTxt").GetComponent<Text>().text = ghis.winChips.ToString();
                    gameHistory.transform.Find("endPTxt").GetComponent<Text>().text = ghis.endChip.ToString();
                    if (ghis.cancelled == false)
                    {
                        // Cancelled tickets add nothing to the played, commission, won or net
                        // totals.
                        playTotal += ghis.playedChips;
                        commTotal += ghis.comm;
                        gameHistory.transform.Find("CommTxt").GetComponent<Text>().text = ghis.comm.ToString();
                    }
                    if (ghis.winChips > 0 && ghis.cancelled == false)
                    {
                        wonTotal += ghis.winChips;
                    }
                    if (ghis.cancelled == false)
                    {
                        // Played minus won gives the row's net: played 100 and won 180 give −80,
                        // which is added to endPTotal.
                        endPTotalA = ghis.playedChips - ghis.winChips;
                        endPTotal += endPTotalA;
                        gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = endPTotalA.ToString();

                        if (ghis.winChips == 0)
                        {
                            gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else
                        {
                            if (ghis.claimed)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                // At least one pending win enables claim-all for the list.
                                allClaimButtonGH.interactable = true;
                            }
                        }
                    }
                    else
                    {
                        // A cancelled ticket shows net 0 and a red CANCELLED status.
                        gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    // A multiplier of 1, or no bonus, shows " -N"; a bonus of 3 shows " -3X", so
                    // lucky "27" becomes "27 -3X". Text games put the whole label in the row text,
                    // while card and sign games draw a sprite in child 0 and put the suffix in
                    // child 1.
                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -N";
                            }
                            break;
                        case UIManager.GameType.ABC1:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -N";
                            }
                            break;
                        case UIManager.GameType.ABC2:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -N";
                            }
                            break;
                        case UIManager.GameType.SC1:
                        case UIManager.GameType.JJ1:
                            // SC1 and JJ1 draw the card from JJResultProcess, which depends on
                            // UIManager's current game type.
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(ghis.luckyNo);
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.TFC1:
                        case UIManager.GameType.TWC1:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(ghis.luckyNo);

                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.FC1:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(ghis.luckyNo);
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.LC12_2:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            // The lucky number is read as a 1-based index into resultImagesRashi.
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(ghis.luckyNo) - 1];
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                    }

                    gameHistory.transform.Find("DrawTimeTxt").GetComponent<Text>().text = ghis.DrawTime;
                    // An empty lucky number means no result yet, so UPDATING replaces any status
                    // set above.
                    if (ghis.luckyNo == null || ghis.luckyNo.Length == 0)
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "UPDATING";
                    }
                }

                gameHistory.transform.Find("TicketTimeTxt").GetComponent<Text>().text = ghis.ticketTime;
                gameHistory.name = ghis.ticketId.ToString() + "H";

                // Subscribes GHClicked so a tap on this row selects its ticket.
                gameHistory.GetComponent<HistoryItem>().historyClicked += GHClicked;
                gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Rows stack down from y 0 by their own height plus 10: with a 60-high row, y runs
                // 0, −70, −140.
                gameHistory.transform.localPosition = new Vector3(0, -(i * gameHistory.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);
                i++;
            }
        }
        // Writes to the totals row shared with the unclaimed tab.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Builds one summary row per record with no filter and hands each to
    /// GameSummaryItem.UpdateData with a text or sprite result. The result form follows each
    /// record's game name, since a summary mixes games; that is why the typed overloads of
    /// JJResultProcess and ResultProcess24C are used. Current-spin records get no result and no
    /// totals.
    /// </summary>
    void PopulateSummary(List<GameUtil.GameHistory> gameHistoryList)
    {
        int i = 0;
        double endPTotalA = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        // Content height is 70 per record, matching one row per record.
        Vector2 slotSize = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x, slotSize.y * gameHistoryList.Count);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        GameController gController = GameController.Instance;
        foreach (GameUtil.GameHistory ghis in gameHistoryList)
        {
            // Each record passes either text or a sprite; the unused one stays empty or null.
            string luckDes = string.Empty;
            Sprite sprite = null;
            GameObject gameSummary = Instantiate(summaryPrefab);
            gameSummary.transform.SetParent(summaryCont.transform.GetChild(0).GetChild(0), false);

            if (ghis.gameId == gController.spinID)
            {
            }
            else
            {
                if (ghis.cancelled == false)
                {
                    // Cancelled records add nothing to the totals, as in PopulateGameHistory.
                    playTotal += ghis.playedChips;
                    commTotal += ghis.comm;
                }
                if (ghis.winChips > 0 && ghis.cancelled == false)
                {
                    wonTotal += ghis.winChips;
                }
                if (ghis.cancelled == false)
                {
                    endPTotalA = ghis.playedChips - ghis.winChips;
                    endPTotal += endPTotalA;
                }
                // Names not listed show the lucky number as plain text; the timer and mobile timer
                // names of a game share a case.
                switch (ghis.gameName)
                {
                    default:
                        luckDes = ghis.luckyNo;
                        break;
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":
                        luckDes = ABCResultProcess(ghis.luckyNo);
                        break;
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":

                        luckDes = ABC_CResultProcess(ghis.luckyNo);
                        break;
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                        sprite = JJResultProcess(ghis.luckyNo, UIManager.GameType.JJ1);
                        break;
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":
                        sprite = JJResultProcess(ghis.luckyNo, UIManager.GameType.SC1);
                        break;
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                        sprite = ResultProcess24C(ghis.luckyNo, UIManager.GameType.TFC1);
                        break;
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":

                        sprite = ResultProcess24C(ghis.luckyNo, UIManager.GameType.TWC1);
                        break;
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":
                        sprite = ResultProcess52C(ghis.luckyNo);
                        break;
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":
                        // The lucky number is read as a 1-based index into resultImagesRashi.
                        sprite = resultImagesRashi[int.Parse(ghis.luckyNo) - 1];
                        break;
                }
            }

            gameSummary.GetComponent<GameSummaryItem>().UpdateData(ghis, luckDes, sprite);

            // Records from devices other than P and MP carry ticket id 0, so several rows may
            // share this name.
            gameSummary.name = ghis.ticketId.ToString() + "GS";

            gameSummary.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Rows stack down from y 0 by their own height plus 10.
            gameSummary.transform.localPosition = new Vector3(0, -(i * gameSummary.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);
            i++;

        }
        // Summary totals have their own texts, separate from the history and unclaimed row.
        summPlayTotalT.text = playTotal.ToString();
        summWonTotalT.text = wonTotal.ToString();
        summEndPTotalT.text = endPTotal.ToString();
        summCommTotalTxt.text = commTotal.ToString();
        summaryLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Same row build as PopulateGameHistory for the unclaimed list, with the same filter minus
    /// showAllHistory, writing into the same totals texts.
    /// </summary>
    void PopulateUnclaimTickets(List<GameUtil.GameHistory> gameHistoryList)
    {
        int i = 0;
        double endPTotalA = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }
        Vector2 slotSize = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);
        // Content height is 70 per record in the list.
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x, slotSize.y * gameHistoryList.Count);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        GameController gController = GameController.Instance;
        // Claim-all and details are enabled whenever the list has records, not only when a PENDING
        // row appears.
        if (gameHistoryList.Count > 0)
        {
            detailsButton_UC_GH.interactable = true;
            allClaimButton_UC_GH.interactable = true;
        }
        foreach (GameUtil.GameHistory ghis in gameHistoryList)
        {
            // Shows current-spin tickets that are not cancelled, and pending wins; claimed wins
            // and losses stay hidden.
            if (ghis.gameId == GameController.Instance.spinID && !ghis.cancelled || ((ghis.claimed == false && ghis.cancelled == false && ghis.winChips != 0)))
            {
                GameObject gameHistory = Instantiate(gameHistoryPrefab);
                gameHistory.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);
                gameHistory.transform.Find("TicketID").GetComponent<Text>().text = ghis.ticketId.ToString();
                gameHistory.transform.Find("startPTxt").GetComponent<Text>().text = ghis.startChip.ToString();

                gameHistory.transform.Find("BetTxt").GetComponent<Text>().text = ghis.playedChips.ToString();
                gameHistory.transform.Find("GameIdTxt").GetComponent<Text>().text = ghis.gameId;
                if (ghis.gameId == gController.spinID)
                {
                    gameHistory.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    gameHistory.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty; ;
                    gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                    if (ghis.cancelled)
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }
                    else
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }
                    gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    gameHistory.transform.Find("DrawTimeTxt").GetComponent<Text>().text = ghis.DrawTime;
                }
                else
                {
                    gameHistory.transform.Find("WonTxt").GetComponent<Text>().text = ghis.winChips.ToString();
                    gameHistory.transform.Find("endPTxt").GetComponent<Text>().text = ghis.endChip.ToString();
                    if (ghis.cancelled == false)
                    {
                        playTotal += ghis.playedChips;
                        commTotal += ghis.comm;
                        gameHistory.transform.Find("CommTxt").GetComponent<Text>().text = ghis.comm.ToString();
                    }
                    if (ghis.winChips > 0 && ghis.cancelled == false)
                    {
                        wonTotal += ghis.winChips;
                    }
                    if (ghis.cancelled == false)
                    {
                        // Played minus won gives the row's net, added to endPTotal.
                        endPTotalA = ghis.playedChips - ghis.winChips;
                        endPTotal += endPTotalA;
                        gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = endPTotalA.ToString();

                        if (ghis.winChips == 0)
                        {
                            gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else
                        {
                            if (ghis.claimed)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                    }
                    else
                    {
                        gameHistory.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    // Same result labels as PopulateGameHistory, chosen by UIManager's current
                    // game type.
                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ghis.luckyNo + " -N";
                            }
                            break;
                        case UIManager.GameType.ABC1:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcess(ghis.luckyNo) + " -N";
                            }
                            break;
                        case UIManager.GameType.ABC2:
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = ABC2ResultProcess(ghis.luckyNo) + " -N";
                            }
                            break;
                        case UIManager.GameType.SC1:
                        case UIManager.GameType.JJ1:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(ghis.luckyNo);
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.TFC1:
                        case UIManager.GameType.TWC1:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(ghis.luckyNo);
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.FC1:
                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(ghis.luckyNo);
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case UIManager.GameType.LC12_2:

                            gameHistory.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(ghis.luckyNo) - 1];
                            if (ghis.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (ghis.hasBonus)
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + ghis.bonusSpinVal + "X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                    }
                    if (ghis.luckyNo == null || ghis.luckyNo.Length == 0)
                    {
                        gameHistory.transform.Find("ClaimTxt").GetComponent<Text>().text = "UPDATING";
                    }
                    gameHistory.transform.Find("DrawTimeTxt").GetComponent<Text>().text = ghis.DrawTime;
                }

                gameHistory.transform.Find("TicketTimeTxt").GetComponent<Text>().text = ghis.ticketTime;
                gameHistory.name = ghis.ticketId.ToString() + "H";

                // Subscribes GHClicked so a tap selects this ticket while the state is UNCLAIM.
                gameHistory.GetComponent<HistoryItem>().historyClicked += GHClicked;
                gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                gameHistory.transform.localPosition = new Vector3(0, -(i * gameHistory.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);
                i++;
            }
        }
        // Overwrites the totals row that the history tab also writes.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        unclaimedLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Turns a roulette group id and seat list into a label. Unknown groups keep the comma list
    /// with "37" shown as "00", e.g. "1,2,37" becomes "1,2,00"; R_GRP1 does the same for one seat;
    /// the range, colour and parity groups get fixed words; R_GRPC12 and R_GRPR12 keep the seat
    /// text.
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string rouName = seatNo;

        switch (groupID)
        {
            default:
                // Only exact "37" entries change; spaces around an entry would stop the match.
                string[] sList = seatNo.Split(',');
                for (int i = 0; i < sList.Length; i++)
                {
                    if (sList[i] == "37")
                    {
                        sList[i] = "00";
                    }
                }
                rouName = string.Join(",", sList);
                break;
            case "R_GRP1":
                rouName = seatNo == "37" ? "00" : seatNo;
                break;
            case "R_GRPC12":
                rouName = seatNo;
                break;
            case "R_GRPR12":
                rouName = seatNo;
                break;
            case "R_GRP1-18":
                rouName = "1 - 18";
                break;
            case "R_GRP19-36":
                rouName = "19 - 36";
                break;
            case "R_GRPR":
                rouName = "RED";
                break;
            case "R_GRPB":
                rouName = "BLACK";
                break;
            case "R_GRPO":
                rouName = "ODD";
                break;
            case "R_GRPE":
                rouName = "EVEN";
                break;
        }
        return rouName;
    }

    /// <summary>
    /// Labels a group bet by finding, among the GroupButtonAB objects in the scene, one whose
    /// connectButtons have as many entries as the comma list and none outside it. The button's bet
    /// type gives the label, and SINGLE uses the button name. When several match, the last found
    /// wins; with none, the result is empty.
    /// </summary>
    string ABCResultProcessC(string data, string groupID)
    {
        string newDes = string.Empty;
        if (data != string.Empty)
        {

            string[] tempString = data.Split(',');
            // FindObjectsOfType returns active objects only, so the bet buttons must be active in
            // the scene for a label to be found.
            ABC1.GroupButtonAB[] groupSingleButtons = GameObject.FindObjectsOfType<ABC1.GroupButtonAB>();
            foreach (ABC1.GroupButtonAB gBut in groupSingleButtons)
            {
                if (gBut.connectButtons.Length == tempString.Length)
                {
                    // Except leaves the connections missing from the data; with equal counts, an
                    // empty result means the two sets hold the same entries.
                    string[] result = gBut.connectButtons.Except(tempString).ToArray();
                    if (result.Length == 0)
                    {
                        switch (gBut._groupBetTypes)
                        {
                            case ABC1.GroupButtonAB.GroupBetType.SINGLE:
                                // Names 1, 11, 12 and 13 show as A, J, Q and K; other names show
                                // as they are.
                                switch (gBut.name)
                                {
                                    default:
                                        newDes = gBut.name;
                                        break;
                                    case "1":
                                        newDes = "A";
                                        break;
                                    case "7":
                                        // "7" is labelled only for group AB_GRP4; in any other
                                        // group the label from an earlier match, or empty, is
                                        // kept.
                                        if (groupID == "AB_GRP4")
                                        {
                                            newDes = "7";
                                        }
                                        break;
                                    case "11":
                                        newDes = "J";
                                        break;
                                    case "12":
                                        newDes = "Q";
                                        break;
                                    case "13":
                                        newDes = "K";
                                        break;
                                }
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.SMALL:
                                newDes = "Small";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.PERFECT:
                                // PERFECT is labelled only for group AB_GRPP, otherwise the label
                                // so far is kept.
                                if (groupID == "AB_GRPP")
                                {
                                    newDes = "Perfect";
                                }
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.BIG:
                                newDes = "Big";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.SPADE:
                                newDes = "Spade";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.HEART:
                                newDes = "Heart";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.CLUB:
                                newDes = "Club";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.DIAMOND:
                                newDes = "Diamond";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.RED:
                                newDes = "Red";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.BLACK:
                                newDes = "Black";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.ANDAR:
                                newDes = "Andar";
                                break;
                            case ABC1.GroupButtonAB.GroupBetType.BAHAR:
                                newDes = "Bahar";
                                break;
                        }
                    }
                }

            }
        }

        return newDes;

    }


    /// <summary>
    /// Reads a result with side digit, suit digit and rank: "0" first means Andar, anything else
    /// Bahar. Example "0112" is 4 long, so the card is "112", giving "SQ Andar"; "105" gives card
    /// "05" and "H5 Bahar". Non-empty input needs at least 3 characters.
    /// </summary>
    string ABCResultProcess(string data)
    {
        string newDes = string.Empty;
        if (data != string.Empty)
        {
            string type = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            // Two card characters by default; a 4-character result has a two-digit rank, so three
            // are taken.
            string cardValue = data.Substring(1, 2);
            if (data.Length == 4)
            {
                cardValue = data.Substring(1, 3);
            }
            string cardDes = ResultProcess52CTxt(cardValue);
            newDes = cardDes + " " + type;
        }
        return newDes;
    }

    /// <summary>
    /// Same layout as ABCResultProcess, but the card uses the zero-based rank of
    /// ResultProcessABC_CTxt, so "0112" gives "SK Andar" rather than "SQ Andar".
    /// </summary>
    string ABC_CResultProcess(string data)
    {
        string newDes = string.Empty;
        if (data != string.Empty)
        {
            string type = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            string cardValue = data.Substring(1, 2);
            if (data.Length == 4)
            {
                cardValue = data.Substring(1, 3);
            }
            string cardDes = ResultProcessABC_CTxt(cardValue);
            newDes = cardDes + " " + type;
        }
        return newDes;
    }

    /// <summary>
    /// Suit digit 0–3 gives H, S, D, C; the rank is zero-based, "0" for A up to "12" for K. Example
    /// "29" gives "D10"; a 3-character value takes a two-digit rank. Unlisted digits add nothing to
    /// the label.
    /// </summary>
    string ResultProcessABC_CTxt(string data)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        string area = data.Substring(0, 1);
        string num = data.Substring(1, 1);
        if (data.Length == 3)
        {
            num = data.Substring(1, 2);
        }
        switch (area)
        {
            case "0":
                newDes = "H";
                break;
            case "1":
                newDes = "S";
                break;
            case "2":
                newDes = "D";
                break;
            case "3":
                newDes = "C";
                break;
        }
        switch (num)
        {
            case "0":
                newDesI = "A";
                break;
            case "1":
                newDesI = "2";
                break;
            case "2":
                newDesI = "3";
                break;
            case "3":
                newDesI = "4";
                break;
            case "4":
                newDesI = "5";
                break;
            case "5":
                newDesI = "6";
                break;
            case "6":
                newDesI = "7";
                break;
            case "7":
                newDesI = "8";
                break;
            case "8":
                newDesI = "9";
                break;
            case "9":
                newDesI = "10";
                break;
            case "10":
                newDesI = "J";
                break;
            case "11":
                newDesI = "Q";
                break;
            case "12":
                newDesI = "K";
                break;
        }
        return newDes + newDesI;
    }

    /// <summary>
    /// Same suit digits, but the rank is one-based: "1" for A up to "13" for K, so "212" gives
    /// "DQ". A rank of "0" adds no rank letter.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        string area = data.Substring(0, 1);
        string num = data.Substring(1, 1);
        if (data.Length == 3)
        {
            num = data.Substring(1, 2);
        }
        switch (area)
        {
            case "0":
                newDes = "H";
                break;
            case "1":
                newDes = "S";
                break;
            case "2":
                newDes = "D";
                break;
            case "3":
                newDes = "C";
                break;
        }
        switch (num)
        {
            case "1":
                newDesI = "A";
                break;
            case "2":
                newDesI = "2";
                break;
            case "3":
                newDesI = "3";
                break;
            case "4":
                newDesI = "4";
                break;
            case "5":
                newDesI = "5";
                break;
            case "6":
                newDesI = "6";
                break;
            case "7":
                newDesI = "7";
                break;
            case "8":
                newDesI = "8";
                break;
            case "9":
                newDesI = "9";
                break;
            case "10":
                newDesI = "10";
                break;
            case "11":
                newDesI = "J";
                break;
            case "12":
                newDesI = "Q";
                break;
            case "13":
                newDesI = "K";
                break;
        }
        return newDes + newDesI;
    }

    /// <summary>
    /// Turns a 2-digit result into a card sprite from resultImages: the first digit is the rank for
    /// UIManager's current game type, the second the suit. Under JJ1, "21" gives "KS"; under SC1 it
    /// gives "QS". Any other length returns null.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        Sprite returnSprite = null;
        if (data.Length == 2)
        {
            string cardValue = string.Empty;
            string cardSuit = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardValue = "J";
                            break;
                        case "1":
                            cardValue = "Q";
                            break;
                        case "2":
                            cardValue = "K";
                            break;
                    }
                    break;
                case UIManager.GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardValue = "A";
                            break;
                        case "1":
                            cardValue = "J";
                            break;
                        case "2":
                            cardValue = "Q";
                            break;
                        case "3":
                            cardValue = "K";
                            break;
                    }
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    cardSuit = "H";
                    break;
                case "1":
                    cardSuit = "S";
                    break;
                case "2":
                    cardSuit = "D";
                    break;
                case "3":
                    cardSuit = "C";
                    break;
            }
            // The last sprite with a matching name wins; no match returns null.
            foreach (Sprite sp in resultImages)
            {
                if (sp.name == cardValue + cardSuit)
                {
                    returnSprite = sp;
                }
            }
        }
        return returnSprite;
    }

    /// <summary>
    /// Same mapping, with the game type given by the caller so a summary can mix games.
    /// </summary>
    Sprite JJResultProcess(string data, UIManager.GameType gType)
    {
        Sprite returnSprite = null;
        if (data.Length == 2)
        {
            string cardValue = string.Empty;
            string cardSuit = string.Empty;
            switch (gType)
            {
                case UIManager.GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardValue = "J";
                            break;
                        case "1":
                            cardValue = "Q";
                            break;
                        case "2":
                            cardValue = "K";
                            break;
                    }
                    break;
                case UIManager.GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardValue = "A";
                            break;
                        case "1":
                            cardValue = "J";
                            break;
                        case "2":
                            cardValue = "Q";
                            break;
                        case "3":
                            cardValue = "K";
                            break;
                    }
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    cardSuit = "H";
                    break;
                case "1":
                    cardSuit = "S";
                    break;
                case "2":
                    cardSuit = "D";
                    break;
                case "3":
                    cardSuit = "C";
                    break;
            }
            foreach (Sprite sp in resultImages)
            {
                if (sp.name == cardValue + cardSuit)
                {
                    returnSprite = sp;
                }
            }
        }
        return returnSprite;
    }

    /// <summary>
    /// Turns a suit digit and zero-based rank into a sprite from resultImagesFC. "310" is 3 long,
    /// so the rank is "10": suit C, rank J, name "CJ". A 2-character value uses a one-digit rank.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        if (data != string.Empty)
        {
            string area = data.Substring(0, 1);
            string num = data.Substring(1, 1);
            if (data.Length == 3)
            {
                num = data.Substring(1, 2);
            }
            switch (area)
            {
                case "0":
                    newDes = "H";
                    break;
                case "1":
                    newDes = "S";
                    break;
                case "2":
                    newDes = "D";
                    break;
                case "3":
                    newDes = "C";
                    break;
            }
            switch (num)
            {
                case "0":
                    newDesI = "A";
                    break;
                case "1":
                    newDesI = "2";
                    break;
                case "2":
                    newDesI = "3";
                    break;
                case "3":
                    newDesI = "4";
                    break;
                case "4":
                    newDesI = "5";
                    break;
                case "5":
                    newDesI = "6";
                    break;
                case "6":
                    newDesI = "7";
                    break;
                case "7":
                    newDesI = "8";
                    break;
                case "8":
                    newDesI = "9";
                    break;
                case "9":
                    newDesI = "10";
                    break;
                case "10":
                    newDesI = "J";
                    break;
                case "11":
                    newDesI = "Q";
                    break;
                case "12":
                    newDesI = "K";
                    break;
            }
        }
        Sprite returnSprite = null;
        foreach (Sprite sp in resultImagesFC)
        {
            if (sp.name == newDes + newDesI)
            {
                returnSprite = sp;
            }
        }
        return returnSprite;
    }

    /// <summary>
    /// Maps a rank digit and a suit digit to a sprite from resultImagesFC, with ranks 0–5 as A, K,
    /// Q, J, 10, 9. Example "42" gives suit D and rank 10, name "D10".
    /// </summary>
    Sprite ResultProcess24C(string data)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        if (data != string.Empty)
        {
            // Order is the reverse of ResultProcess52C: the rank digit comes first and the suit
            // second.
            string area = data.Substring(1, 1);
            string num = data.Substring(0, 1);
            switch (area)
            {
                case "0":
                    newDes = "H";
                    break;
                case "1":
                    newDes = "S";
                    break;
                case "2":
                    newDes = "D";
                    break;
                case "3":
                    newDes = "C";
                    break;
            }
            switch (num)
            {
                case "0":
                    newDesI = "A";
                    break;
                case "1":
                    newDesI = "K";
                    break;
                case "2":
                    newDesI = "Q";
                    break;
                case "3":
                    newDesI = "J";
                    break;
                case "4":
                    newDesI = "10";
                    break;
                case "5":
                    newDesI = "9";
                    break;
            }
        }
        Sprite returnSprite = null;
        foreach (Sprite sp in resultImagesFC)
        {
            if (sp.name == newDes + newDesI)
            {
                returnSprite = sp;
            }
        }
        return returnSprite;
    }

    /// <summary>
    /// Same mapping as ResultProcess24C(string); PopulateSummary calls it with TFC1 or TWC1.
    /// </summary>
    Sprite ResultProcess24C(string data, UIManager.GameType gType)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        if (data != string.Empty)
        {
            string area = data.Substring(1, 1);
            string num = data.Substring(0, 1);
            switch (area)
            {
                case "0":
                    newDes = "H";
                    break;
                case "1":
                    newDes = "S";
                    break;
                case "2":
                    newDes = "D";
                    break;
                case "3":
                    newDes = "C";
                    break;
            }
            switch (num)
            {
                case "0":
                    newDesI = "A";
                    break;
                case "1":
                    newDesI = "K";
                    break;
                case "2":
                    newDesI = "Q";
                    break;
                case "3":
                    newDesI = "J";
                    break;
                case "4":
                    newDesI = "10";
                    break;
                case "5":
                    newDesI = "9";
                    break;
            }
        }
        Sprite returnSprite = null;
        foreach (Sprite sp in resultImagesFC)
        {
            if (sp.name == newDes + newDesI)
            {
                returnSprite = sp;
            }
        }
        return returnSprite;
    }

    /// <summary>
    /// Same layout as ABCResultProcess, with the zero-based rank of ResultProcessABC2Txt.
    /// </summary>
    string ABC2ResultProcess(string data)
    {
        string newDes = string.Empty;
        if (data != string.Empty)
        {
            string type = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            string cardValue = data.Substring(1, 2);
            if (data.Length == 4)
            {
                cardValue = data.Substring(1, 3);
            }
            string cardDes = ResultProcessABC2Txt(cardValue);
            newDes = cardDes + " " + type;
        }
        return newDes;
    }

    /// <summary>
    /// Suit digit 0–3 gives H, S, D, C and a zero-based rank, "0" for A up to "12" for K, the same
    /// mapping as ResultProcessABC_CTxt.
    /// </summary>
    string ResultProcessABC2Txt(string data)
    {
        string newDes = string.Empty;
        string newDesI = string.Empty;
        string area = data.Substring(0, 1);
        string num = data.Substring(1, 1);
        if (data.Length == 3)
        {
            num = data.Substring(1, 2);
        }
        switch (area)
        {
            case "0":
                newDes = "H";
                break;
            case "1":
                newDes = "S";
                break;
            case "2":
                newDes = "D";
                break;
            case "3":
                newDes = "C";
                break;
        }
        switch (num)
        {
            case "0":
                newDesI = "A";
                break;
            case "1":
                newDesI = "2";
                break;
            case "2":
                newDesI = "3";
                break;
            case "3":
                newDesI = "4";
                break;
            case "4":
                newDesI = "5";
                break;
            case "5":
                newDesI = "6";
                break;
            case "6":
                newDesI = "7";
                break;
            case "7":
                newDesI = "8";
                break;
            case "8":
                newDesI = "9";
                break;
            case "9":
                newDesI = "10";
                break;
            case "10":
                newDesI = "J";
                break;
            case "11":
                newDesI = "Q";
                break;
            case "12":
                newDesI = "K";
                break;
        }
        return newDes + newDesI;
    }
    /// <summary>
    /// Splits a time text over two lines: the first 9 characters, a line break, then characters 10
    /// to 14. The character at index 9 is dropped, so "123456789 ABCDE" becomes "123456789", then
    /// "ABCDE". The input needs at least 15 characters.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string newStr = data;
        string frs = newStr.Substring(0, 9);
        string sec = newStr.Substring(10, 5);
        newStr = frs + "\n" + sec;
        return newStr;
    }
    /// <summary>
    /// Draws one row per result with a non-empty date, each with time, optional bonus icon and a
    /// result drawn by UIManager's game type, then hides the result loading panel.
    /// </summary>
    void PopulateResultHistory(List<GameUtil.ResultHistory> resultHis)
    {
        int i = 0;
        // Content is 743 wide and 70 high per entry, counted before empty-dated entries are
        // skipped.
        Vector2 slotSize = new Vector2(743, 70);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize.x, slotSize.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        foreach (GameUtil.ResultHistory ghis in resultHis)
        {
            if (ghis.date != string.Empty)
            {
                GameObject resultHistory = Instantiate(resultPrefab);
                resultHistory.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
                resultHistory.transform.Find("Time").GetComponent<Text>().text = ghis.date;
                int luckyNumber = ghis.lucky;
                // The bonus icon shows for lucky above 1 when GameController.Instance.playerBonus
                // is set. The sprite is indexed even when hidden, so lucky must be 1 or more and
                // within bonusSprites.
                resultHistory.transform.Find("Bonus").gameObject.SetActive(luckyNumber > 1 && Aptitude.GameController.Instance.playerBonus);
                resultHistory.transform.Find("Bonus").GetComponent<Image>().sprite = powerSpinImages.bonusSprites[ghis.lucky-1];
                // Text games show the result as text and hide both children; card and sign games
                // clear the text and set the sprite in child 0.
                switch (UIManager.Instance.gameType)
                {
                    default:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = ghis.result;
                        resultHistory.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        resultHistory.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.ABC1:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = ABCResultProcess(ghis.result);
                        resultHistory.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        resultHistory.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.ABC2:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = ABC2ResultProcess(ghis.result);
                        resultHistory.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        resultHistory.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.SC1:
                    case UIManager.GameType.JJ1:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistory.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(ghis.result);
                        resultHistory.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.TFC1:
                    case UIManager.GameType.TWC1:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistory.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(ghis.result);
                        resultHistory.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.FC1:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistory.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(ghis.result);
                        resultHistory.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.LC12_2:
                        resultHistory.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        // The result is read as a 1-based index into resultImagesRashi.
                        resultHistory.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(ghis.result) - 1];
                        resultHistory.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                }
                // Named by position on this page, not by id, so names repeat between pages.
                resultHistory.name = i + "R";
                resultHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Rows stack down from y 0 by their own height plus 10.
                resultHistory.transform.localPosition = new Vector3(0, -(i * resultHistory.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);
                i++;
            }
        }
        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Runs on every hide, including EnablePanel(false) and OnCloseInfoDialog. It resets the
    /// history calendars and clears pay-slip, history and result rows, so the next open starts from
    /// empty lists.
    /// </summary>
    private void OnDisable()
    {
        gameHistory0.Reset();
        gameHistory1.Reset();
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
    }

    /// <summary>
    /// Clears the pay-slip and history rows when the panel object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    }

    /// <summary>
    /// Reloads the history or unclaimed tab in place, keeping its calendar dates when useDate is
    /// true. In any other state it does nothing.
    /// </summary>
    internal void RefreshInfoPanel(bool useDate = false)
    {

        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                OnHistoryPressed(useDate);
                break;
            case InfoPanelState.UNCLAIM:
                OnUnclaimedPressed(useDate);
                break;
        }

    }
}
