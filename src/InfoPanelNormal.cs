using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ABC1;
using Aptitude;
using GameUtil;
using SFSLitJson;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelNormal : MonoBehaviour
{
	/// <summary>
	/// Sent as the gameName or game query parameter on every history, result and summary request;
	/// EnablePanel and OnInfoPressed set it.
	/// </summary>
	public string currentGameID;
	/// <summary>
	/// Tab roots switched by TabsActivate; any that is left unassigned is skipped there.
	/// </summary>
	public GameObject rulesTab;
	public GameObject payCheckTab;
	public GameObject historyTab;
	public GameObject resultTab;
	/// <summary>
	/// Shown by DetailsPressed and hidden by EnablePanel and OnInfoPressed; TabsActivate never
	/// touches it.
	/// </summary>
	public GameObject betDetailsTab;
	/// <summary>
	/// Both a tab root for TabsActivate and the holder of the ReportNormal component that
	/// OnReportPressed calls.
	/// </summary>
	public GameObject reportPanel;

    [Header("Calenders")]
    public CalendarController resultCalendar;

    [Space]
    public Button resultViewBtn;

    [Header("Prefabs")]
	public GameObject paySlipSlotPrefab;
	public GameObject gameHistoryPrefab;
	public GameObject resultPrefab;
    public GameObject BetDetailsItem;

    [Space]
    public GameObject singlePaySlipCont;
	[Space]
	public Image rulesImg;
	public GameObject doublePaySlipCont;
	public GameObject triplePaySlipCont;
	public GameObject gameHistoryCont;
	public GameObject resultCont;
	public GameObject betDetailsConstant;
	/// <summary>
	/// Loading overlays are shown when a request starts and hidden when rows are built or the
	/// request fails.
	/// </summary>
	public GameObject resultLoadingPanel;
	public GameObject gameHistoryloadingPanel;
	/// <summary>
	/// Highlight moved under the active tab button; only its x changes, so it slides horizontally
	/// and keeps its height.
	/// </summary>
	public Transform buttonBG;
	public Button rulesBtn;
	public Button historyBtn;
	public Button resultBtn;
    public Button detailsBtn;
    public Button reportBtn;

    public Button closeButton;
	/// <summary>
	/// pressedSprite marks the active tab button; every other tab button gets normalSprite.
	/// </summary>
	public Sprite pressedSprite;
	public Sprite normalSprite;
	/// <summary>
	/// Set by GHClicked from a history row; DetailsPressed parses it as an index into
	/// GameController.Instance.gameHistory.
	/// </summary>
	public string selectedTicket;

    [Header("Roulette")]
    public Image infoBG;
    public Sprite historyBG;
    public Sprite helpBG;

    /// <summary>
    /// Page count from the last response's totalCount at 100 entries per page; for example, 250
    /// entries give 3 pages.
    /// </summary>
    public int totalPages;
    /// <summary>
    /// Page number counted from 1, shared by the history, result and summary pagers.
    /// </summary>
    public int currentpageNumber;
    /// <summary>
    /// Reset to 0 on every load and only written to the log.
    /// </summary>
    public int totalCurrentEntry;
    /// <summary>
    /// Offset sent to the server, moved in steps of 100 together with currentpageNumber, so page 3
    /// is offset 200.
    /// </summary>
    public int currentOffset = 0;

    public PageControl historyPageControl;
    public PageControl resultPageControl;

    [Space]
    public BonusSprites powerSpinImages;

    [Header("Summary Components")]
    public GameObject summaryTab;
    public GameObject summaryPrefab;
    public GameObject summaryCont;
    public Button summaryBtn;
    public GameObject summaryLoadingPanel;
    public PageControl summaryPageControl;

    /// <summary>
    /// Raw text of the last history or result response.
    /// </summary>
    string data;
    /// <summary>
    /// Filled by loadResult and drawn by PopulateResultHistory; it is cleared only after a
    /// successful response.
    /// </summary>
    private List<ResultHistory> resulthistory = new List<ResultHistory>();
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    /// <summary>
    /// Running totals rebuilt from zero by PopulateGameHistory and PopulateSummary, which both
    /// write into these three fields.
    /// </summary>
    double playTotal = 0;
    double wonTotal = 0;
    double endPTotal = 0;

    /// <summary>
    /// Searched by sprite name rank then suit, for example "QH", by both JJResultProcess overloads.
    /// </summary>
    public Sprite[] resultImages;
    [Space]
    public Sprite[] resultImagesFC;
    /// <summary>
    /// Indexed by the numeric result minus 1, so "1" picks element 0 and "12" picks element 11.
    /// </summary>
    public Sprite[] resultImagesRashi;

    /// <summary>
    /// Raw text of the last summary response.
    /// </summary>
    string jsonData_S;
    public Text summPlayTotalT;
    public Text summWonTotalT;
    public Text summEndPTotalT;
    public Text summCommTotalTxt;

    /// <summary>
    /// Wires every tab and pager button once; RemoveAllListeners clears listeners added at runtime
    /// first, so a repeated Start does not stack handlers.
    /// </summary>
    private void Start()
	{
		rulesBtn.onClick.RemoveAllListeners();
		historyBtn.onClick.RemoveAllListeners();
        reportBtn.onClick.RemoveAllListeners();
		resultBtn.onClick.RemoveAllListeners();
        resultViewBtn.onClick.RemoveAllListeners();
        summaryBtn.onClick.RemoveAllListeners();

        // The view button always passes false to viewResultPressed.
        resultViewBtn.onClick.AddListener(() => { viewResultPressed(false); });
        rulesBtn.onClick.AddListener(OnRulesPressed);
        historyBtn.onClick.AddListener(() => { OnHistoryPressed(); });
        reportBtn.onClick.AddListener(OnReportPressed);
        resultBtn.onClick.AddListener(OnResultPressed);
		closeButton.onClick.AddListener(OnCloseInfoDialog);
        summaryBtn.onClick.AddListener(OnSummaryPressed);
        resultLoadingPanel.SetActive(false);
        summaryLoadingPanel.SetActive(false);
        // Pager blockers start hidden; each page change shows its blocker until the matching
        // coroutine ends, whether the request succeeds or fails.
        summaryPageControl.blocker.SetActive(false);
        summaryPageControl.increaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.decreaseBtn.onClick.RemoveAllListeners();
        // The summary, history and result pagers each call their own Change method, but all three
        // move the same shared page and offset fields.
        summaryPageControl.increaseBtn.onClick.AddListener(() => { ChangeSummaryPage(true); });
        summaryPageControl.decreaseBtn.onClick.AddListener(() => { ChangeSummaryPage(false); });
        

        historyPageControl.blocker.SetActive(false);
        historyPageControl.increaseBtn.onClick.RemoveAllListeners();
        historyPageControl.decreaseBtn.onClick.RemoveAllListeners();
        historyPageControl.increaseBtn.onClick.AddListener(() => { ChangeReportPage(true); });
        historyPageControl.decreaseBtn.onClick.AddListener(() => { ChangeReportPage(false); });

        resultPageControl.blocker.SetActive(false);
        resultPageControl.increaseBtn.onClick.RemoveAllListeners();
        resultPageControl.decreaseBtn.onClick.RemoveAllListeners();
        resultPageControl.increaseBtn.onClick.AddListener(() => { ChangeResultPage(true); });
        resultPageControl.decreaseBtn.onClick.AddListener(() => { ChangeResultPage(false); });
    }

    /// <summary>
    /// Sets the rules image and game id, shows or hides the panel, and empties every list container
    /// so rows from the previous game do not remain.
    /// </summary>
    internal void EnablePanel(bool v, string cGameID, Sprite rules)
    {
        rulesImg.sprite = rules;
        currentGameID = cGameID;
        gameObject.SetActive(v);
        // ClearPayslip acts only for TC1, while the history, result and summary containers are
        // cleared for every game type.
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
        ClearGameHistory(summaryCont);
        betDetailsTab.SetActive(false);
        // Opening lands on the history tab, which starts the first history request.
        if (v) { OnHistoryPressed(); }

    }

    /// <summary>
    /// Moves the history pager by one page and requests that page for today's date.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        // fromDate and toDate are equal: the milliseconds from this origin to midnight of the
        // local calendar date, with no time-zone shift. A date one day after the origin gives
        // 86400000, and the "####" format writes it as a plain integer with no decimals.
        DateTime old = new DateTime(1970, 1, 1);
        DateTime todate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan ts = todate - old;
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");

        if (increase)
        {
            // Moves forward only while 0 < page < totalPages; for example, with page 1 of 3 it
            // becomes page 2 at offset 100.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;              
            }
        }
        else
        {
            // Moves back while 0 < page <= totalPages; from page 2 it returns to page 1 at offset
            // 0.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;              
            }
        }

        // The request is sent even when neither guard moved the page, which reloads the current
        // page.
        string historyUrl = "https://cp.gameservice.example/psg/gameHistoryREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&gameName=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
        Debug.Log(historyUrl);
        WWW url = new WWW(historyUrl);
        StartCoroutine(loadData(url));
        // The blocker covers the pager until loadData finishes, so no second page change starts in
        // the meantime.
        historyPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Moves the results pager by one page and requests that page of the latest results.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;                
            }           
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;                
            }          
        }

        // Current UTC time down to milliseconds, formatted in the invariant culture so the
        // separators do not depend on the device locale.
        string time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        // Sends time and offset only, without the fromDate and toDate that viewResultPressed adds
        // from the calendar.
        string resultsUrl = "https://cp.gameservice.example/psg/printerGameResultREST/listTodayGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&time=" + time + "&offset=" + currentOffset;
        Debug.Log(resultsUrl);
        WWW url = new WWW(resultsUrl);
        StartCoroutine(loadResult(url));
        resultPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the panel; it is opened again through EnablePanel, OnInfoPressed or a tab handler.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the rules tab and marks the rules button as the active one.
    /// </summary>
    public void OnRulesPressed()
    {
        // The highlight takes the button's x and keeps its own y.
        if (buttonBG)
        {
            buttonBG.transform.localPosition = new Vector3(rulesBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
        }
        reportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        if (infoBG)
        {
            infoBG.sprite = helpBG;
        }
        TabsActivate(true, false, false, false, false, false);
    }

    /// <summary>
    /// Shows the pay check tab with the highlight placed under the report button's x.
    /// </summary>
    public void OnPayCheckPressed()
    {
        if (buttonBG)
        {
            buttonBG.transform.localPosition = new Vector3(reportBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
        }
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false);
    }

    /// <summary>
    /// Lets the ReportNormal component on reportPanel prepare itself, then marks the report button
    /// and shows that panel through TabsActivate.
    /// </summary>
    public void OnReportPressed()
    {
        if (buttonBG)
        {
            buttonBG.transform.localPosition = new Vector3(reportBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
        }
        // Runs before TabsActivate, so the panel may still be inactive when
        // ReportNormal.OnReportPressed is called.
        reportPanel.GetComponent<ReportNormal>().OnReportPressed();
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        TabsActivate(false, false, false, false, true, false);
    }

    /// <summary>
    /// Returns the response body once the request is done, or the literal "not loaded" otherwise;
    /// every caller first waits for isDone, so callers get the body.
    /// </summary>
    string jsonData(WWW url)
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
    /// Waits for a history request and then rebuilds the shared gameHistory list and the pager from
    /// the response.
    /// </summary>
    IEnumerator loadData(WWW url)
    {
        Debug.Log(url.url);
        // Polls once per frame until the request completes.
        while (!url.isDone)
            yield return null;
        // On an error, the overlay and blocker are removed and the existing rows and list stay as
        // they are.
        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            gameHistoryloadingPanel.SetActive(false);
            historyPageControl.blocker.SetActive(false);
            yield break;
        }
        data = jsonData(url);
        url.Dispose();
        JsonData results = JsonMapper.ToObject(data);
        // The shared list is emptied here, before parsing the entries, because the summary loader
        // fills the same list.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;

        JsonData data1 = results["data"];
        // totalCount is the server's count across all pages; data holds only the current page.
        int totalEntrys = (int)results["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Division rounded up by 100: 250 leaves 50 after two passes and gives 3 pages, 200 leaves
        // 100 after one pass and gives 2 pages, and 0 gives 0 pages.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < data1.Count; i++)
        {
			// The JsonData casts expect these exact JSON types. The chip amounts read as doubles
			// are cut toward zero through int, so 12.75 becomes 12.
			int tId = (int)data1[i]["ticketId"];
            int pCs = (int)data1[i]["playedChips"];
            float wCs = (int)(double)data1[i]["winChips"];
            int gameIdd = (int)data1[i]["gameId"];
            int PSV = (int)data1[i]["bonusSpinVal"];
            string LN = (string)data1[i]["luckyNo"];
            float spoint = (int)(double)data1[i]["startChips"];
            float ePoint = (int)(double)data1[i]["endChips"];
            string drawTime = (string)data1[i]["spinTime"];
            string ticketTime = (string)data1[i]["ticketTime"];
            List<Bets> bS = new List<Bets>();
            List<Bets> bD = new List<Bets>();
            List<Bets> bT = new List<Bets>();

            // The numeric game id is split in half for display. For example, 123456 gives CellSize
            // 3 and becomes "123TC456" for TC1; an odd length such as 12345 splits into "12" and
            // "345".
            string gameId = gameIdd.ToString();
            int CellSize = gameId.Length / 2;
            string gameNumbers = gameId.Substring(0, CellSize);

            string gameWeek = gameId.Substring(CellSize, gameId.Length - CellSize);
            // Game types not listed here keep the plain number as the id.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    gameId = gameNumbers + "TC" + gameWeek;
                    break;
                case UIManager.GameType.DC1:
                    gameId = gameNumbers + "DC" + gameWeek;
                    break;
                case UIManager.GameType.STW1:
                case UIManager.GameType.STW2:
                    gameId = gameNumbers + "SW" + gameWeek;
                    break;
                case UIManager.GameType.JJ1:
                    gameId = gameNumbers + "JJ" + gameWeek;
                    break;
                case UIManager.GameType.SC1:
                    gameId = gameNumbers + "SC" + gameWeek;
                    break;
                case UIManager.GameType.FC1:
                    gameId = gameNumbers + "FC" + gameWeek;
                    break;
                case UIManager.GameType.RT1:
                    gameId = gameNumbers + "RT" + gameWeek;
                    break;
                case UIManager.GameType.TFC1:
                    gameId = gameNumbers + "TFC" + gameWeek;
                    break;
                case UIManager.GameType.TWC1:
                    gameId = gameNumbers + "TWC" + gameWeek;
                    break;
            }

            // Bets are sorted into single, double or triple lists by the length of the seat
            // number; seat numbers of any other length are dropped.
            for (int l = 0; l < data1[i]["bets"].Count; l++)
            {
                string seatN = (string)data1[i]["bets"][l]["seatNo"];
                int chips = (int)data1[i]["bets"][l]["chips"];
                double prize = (double)data1[i]["bets"][l]["prize"];
                Bets mbS = new Bets(seatN, chips, prize);
                if (seatN.Length == 1)
                {
                    bS.Add(mbS);
                }
                else if (seatN.Length == 2)
                {
                    bD.Add(mbS);
                }
                else if (seatN.Length == 3)
                {
                    bT.Add(mbS);
                }
            }

            switch (UIManager.Instance.gameType)
            {
                // AB1 orders singles by the character at index 1 of the seat number, and its
                // doubles and triples by the full seat string.
                case UIManager.GameType.AB1:
                    bS.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1));
                    });
                    bD.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    }); bT.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    break;
                // Seat numbers are compared as strings, so "10" sorts before "9".
                default:
                    bS.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    bD.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    }); bT.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    break;
            }
            // Group bets are kept in server order; DetailsPressed sorts them later for some game
            // types.
            List<GroupBets> mGroupB = new List<GroupBets>();
            for (int j = 0; j < data1[i]["groupBets"].Count; j++)
            {
                string gID = (string)data1[i]["groupBets"][j]["group"];
                string seatN = (string)data1[i]["groupBets"][j]["seatNo"];
                int chips = (int)data1[i]["groupBets"][j]["chips"];
                double prize = (double)data1[i]["groupBets"][j]["prize"];
                GameUtil.GroupBets msGroupB = new GameUtil.GroupBets(gID, seatN, chips, prize);
                mGroupB.Add(msGroupB);
            }
            // Each entry keeps the formatted id and the three sorted bet lists; DetailsPressed
            // reads the lists back as BetS, BetD, BetT and GroupBs.
            GameUtil.GameHistory gameHistory = new GameUtil.GameHistory(pCs, wCs, gameId, PSV, LN, bS, bD, bT, mGroupB, spoint, ePoint, drawTime, ticketTime, tId);
            GameController.Instance.gameHistory.Add(gameHistory);

        }
        Debug.Log(GameController.Instance.gameHistory.Count);

        // A page with one entry or none falls to the else branch, which disables both pager
        // buttons.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            // On the first of several pages, only "next" is enabled.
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

        // Written after the branches, so the label shows currentpageNumber in every case.
        historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        historyPageControl.blocker.SetActive(false);
        // Rows are rebuilt from the refilled list only after the pager state is set.
        PrepareGameHistory();
    }

    /// <summary>
    /// Opens the history tab at page 1 and requests today's history for the current game.
    /// </summary>
    public void OnHistoryPressed()
	{
		if (buttonBG)
		{
			buttonBG.transform.localPosition = new Vector3(historyBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
		}
		reportBtn.interactable = true;
		// Stays disabled until a history row is clicked and GHClicked enables it.
		detailsBtn.interactable = false;
        // PopulateGameHistory hides this overlay once the rows are built; loadData hides it on an
        // error.
        gameHistoryloadingPanel.SetActive(true);
        // Same midnight-in-milliseconds value as in ChangeReportPage, used for both fromDate and
        // toDate.
        DateTime old = new DateTime(1970, 1, 1);
        DateTime todate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan ts = todate - old;
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");
        Debug.Log(fromDate + " " + toDate);

        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false, false);

        // The history opens at page 1 with offset 0, as the results and the summary do.
        currentOffset = 0;
        currentpageNumber = 1;
        string historyUrl = "https://cp.gameservice.example/psg/gameHistoryREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&gameName=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
        WWW url = new WWW(historyUrl);
        StartCoroutine(loadData(url));

    }

    /// <summary>
    /// Requests results for the date chosen in the calendar, keeping currentOffset as it stands.
    /// </summary>
    public void viewResultPressed(bool history)
    {

        // Stays disabled until loadResult finishes, so only one calendar query runs at a time.
        resultViewBtn.interactable = false;
        resultLoadingPanel.SetActive(true);
        // The calendar's date string is sent unchanged as both fromDate and toDate.
        string time = resultCalendar.date;
        // Closes the calendar's first child, the picker, as the query starts.
        resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
        string currentTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);


        string resultsUrl = "https://cp.gameservice.example/psg/printerGameResultREST/listTodayGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + time + "&toDate=" + time + "&time=" + currentTime + "&offset=" + currentOffset;
        WWW url = new WWW(resultsUrl);
        StartCoroutine(loadResult(url));
    }

    /// <summary>
    /// Waits for a results request, rebuilds resulthistory and the result rows, then updates the
    /// pager with the same page logic as loadData.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
            yield return null;
        // On an error, the overlay, blocker and view button are restored and the previous rows are
        // kept.
        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            resultLoadingPanel.SetActive(false);
            resultPageControl.blocker.SetActive(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        Debug.Log(url.url);
        resulthistory.Clear();
        data = jsonData(url);
        url.Dispose();
        JsonData temp = JsonMapper.ToObject(data);

        totalCurrentEntry = 0;

        JsonData data1 = temp["data"];
        int totalEntrys = (int)temp["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Same division rounded up by 100 as in loadData; for example, 101 entries give 2 pages.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < data1.Count; i++)
        {
            string drawTime = (string)data1[i]["spinTime"];
            string LN = (string)data1[i]["luckyNo"];
            int PSV = (int)data1[i]["bonusSpinVal"];
            string bonus;
            if (PSV == 1)
            {
                bonus = "N";
            }
            else
            {
                bonus = PSV + "X";
            }

            // PopulateResultHistory reads these back as date, result and lucky.
            GameUtil.ResultHistory rHistory = new GameUtil.ResultHistory(drawTime, LN, PSV);
            resulthistory.Add(rHistory);
        }
        // The rows are drawn before the pager buttons are set.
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
        // Re-enables the view button that viewResultPressed and OnResultPressed disabled.
        resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the results tab at page 1, resets the calendar and requests the latest results without
    /// a date range.
    /// </summary>
    public void OnResultPressed()
	{
		if (buttonBG)
		{
			buttonBG.transform.localPosition = new Vector3(resultBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
		}
        resultCalendar.Reset();
        // Disabled until loadResult ends, so the calendar query cannot overlap the first load.
        resultViewBtn.interactable = false;
        reportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);
		TabsActivate(false, false, false, true, false, false);

        string time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        currentOffset = 0;
        currentpageNumber = 1;

        string resultsUrl = "https://cp.gameservice.example/psg/printerGameResultREST/listTodayGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&time=" + time + "&offset=" + currentOffset;
        WWW url = new WWW(resultsUrl);

        StartCoroutine(loadResult(url));

        reportBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
    }

    /// <summary>
    /// Opens the panel for a given game on the history tab; OnHistoryPressed repeats the tab setup
    /// and starts the request.
    /// </summary>
    public void OnInfoPressed(string gID, Sprite rules)
	{
		currentGameID = gID;
		rulesImg.sprite = rules;
        reportBtn.interactable = true;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
		historyBtn.GetComponent<Image>().sprite = pressedSprite;
		resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
		gameObject.SetActive(true);
		TabsActivate(false, false, true, false, false, false);
        betDetailsTab.SetActive(false);
        detailsBtn.interactable = false;
        OnHistoryPressed();
	}

	/// <summary>
	/// Hides the panel; loaded lists and page state are kept until the next open.
	/// </summary>
	public void OnCloseInfoDialog()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the bet details list for the selected ticket: single, double and triple bets first,
	/// then group bets, one prefab row each.
	/// </summary>
	public void DetailsPressed()
	{
		betDetailsTab.SetActive(true);
		ClearGameHistory(betDetailsConstant);
		int tempCount = 0;
		// Holds the content width and one row height plus 10 of spacing; the final content height
		// is derived from it.
		Vector2 size = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);
		List<GameObject> itemsCount = new List<GameObject>();

        int tempSelectedTicket = 0;
        // A selectedTicket that is not numeric leaves the index at 0; an index beyond the list's
        // end throws when the list is read.
        int.TryParse(selectedTicket, out tempSelectedTicket);
        Debug.Log(tempSelectedTicket + "selected bet");
		// Scrolls the content back to the top before the rows are added.
		betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

		foreach (Bets betS in GameController.Instance.gameHistory[tempSelectedTicket].BetS)
		{
			GameObject temp = Instantiate(BetDetailsItem);
			temp.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
			string s = string.Empty;
			// The label prefix comes from the seat number's length, matching how loadData sorted
			// the bets.
			if (betS.seatNo.Length == 1)
			{
				s = "Single : ";
			}
			else if (betS.seatNo.Length == 2)
			{
				s = "Double : ";
			}
			else if (betS.seatNo.Length == 3)
			{
				s = "Triple :";
			}

            switch (UIManager.Instance.gameType)
            {
                // LC12_2 shows an image instead of text; seat "1" maps to resultImagesRashi[0].
                case UIManager.GameType.LC12_2:
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    temp.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    temp.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(betS.seatNo) - 1];
                    break;
                case UIManager.GameType.ABC2:
                    // Seat "0" is labelled ANDAR and every other seat BAHAR.
                    temp.transform.GetChild(0).GetComponent<Text>().text = betS.seatNo == "0" ? "ANDAR" : "BAHAR";
                    break;
                default:
                    temp.transform.GetChild(0).GetComponent<Text>().text = s + betS.seatNo;
                    break;
            }

            
            temp.transform.GetChild(1).GetComponent<Text>().text = betS.chips.ToString();
			temp.transform.GetChild(2).GetComponent<Text>().text = betS.prize.ToString();
			temp.name = betS.seatNo + "D";
			itemsCount.Add(temp);
			temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Rows are stacked downward from y = -20 with 10 of spacing; with a row height of 50,
            // the third row (count 2) sits at -(100 + 20 + 20) = -140.
            temp.transform.localPosition = new Vector3(322, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10 + 20), 0);
            tempCount++;

		}
		// Double bets continue the same row count, so they stack below the singles.
		foreach (Bets betD in GameController.Instance.gameHistory[tempSelectedTicket].BetD)
		{
			GameObject temp = Instantiate(BetDetailsItem);
			temp.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
			string s = string.Empty;
			if (betD.seatNo.Length == 1)
			{
				s = "Single : ";
			}
			else if (betD.seatNo.Length == 2)
			{
				// Two-character seats starting with "A" or "B" get the Andar or Bahar prefix
				// instead of "Double".
				if (betD.seatNo.Substring(0, 1) == "A")
				{
					s = "Andar : ";
				}
				else if (betD.seatNo.Substring(0, 1) == "B")
				{
					s = "Bahar : ";
				}
				else
				{
					s = "Double : ";
				}
			}
			else if (betD.seatNo.Length == 3)
			{
				s = "Triple :";
			}

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.LC12_2:
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    temp.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    temp.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(betD.seatNo) - 1];
                    break;
                default:
                    temp.transform.GetChild(0).GetComponent<Text>().text = s + betD.seatNo;
                    break;
            }
			temp.transform.GetChild(1).GetComponent<Text>().text = betD.chips.ToString();
			temp.transform.GetChild(2).GetComponent<Text>().text = betD.prize.ToString();
			temp.name = betD.seatNo + "D";
			itemsCount.Add(temp);
			temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            temp.transform.localPosition = new Vector3(322, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10 + 20), 0);
            tempCount++;

		}
		foreach (Bets betT in GameController.Instance.gameHistory[tempSelectedTicket].BetT)
		{
			GameObject temp = Instantiate(BetDetailsItem);
			temp.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
			string s = string.Empty;
			if (betT.seatNo.Length == 1)
			{
				s = "Single : ";
			}
			else if (betT.seatNo.Length == 2)
			{
				s = "Double : ";
			}
			else if (betT.seatNo.Length == 3)
			{
				s = "Triple :";
			}
			
            // Triple bets always use the text label, whatever the game type.
            temp.transform.GetChild(0).GetComponent<Text>().text = s + betT.seatNo;

            temp.transform.GetChild(1).GetComponent<Text>().text = betT.chips.ToString();
			temp.transform.GetChild(2).GetComponent<Text>().text = betT.prize.ToString();
			temp.name = betT.seatNo + "D";
			itemsCount.Add(temp);
			temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            temp.transform.localPosition = new Vector3(322, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10 + 20), 0);
            tempCount++;

		}

        // Sorts the stored group bet list in place, so the order persists in gameHistory.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.SC1:
            case UIManager.GameType.JJ1:
                GameController.Instance.gameHistory[tempSelectedTicket].GroupBs.Sort(delegate (GameUtil.GroupBets x, GameUtil.GroupBets y)
                {
                    // SC1 and JJ1 compare the first character as a number.
                    return int.Parse(x.seatNo.Substring(0, 1)).CompareTo(int.Parse(y.seatNo.Substring(0, 1)));
                });
                break;
            case UIManager.GameType.TFC1:
            case UIManager.GameType.TWC1:
                GameController.Instance.gameHistory[tempSelectedTicket].GroupBs.Sort(delegate (GameUtil.GroupBets x, GameUtil.GroupBets y)
                {
                    // TFC1 and TWC1 compare the character at index 1 as a string.
                    return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1));
                });
                break;
            case UIManager.GameType.FC1:
                GameController.Instance.gameHistory[tempSelectedTicket].GroupBs.Sort(delegate (GameUtil.GroupBets x, GameUtil.GroupBets y)
                {
                    // FC1 compares the number after the first character; "312" sorts as 12, after
                    // "39", which sorts as 9.
                    return int.Parse(x.seatNo.Substring(1, x.seatNo.Length - 1)).CompareTo(int.Parse(y.seatNo.Substring(1, y.seatNo.Length - 1)));
                });
                break;
        }


        // Group bet rows take their label from the decoder for the game type; other game types
        // keep the prefab's text.
        foreach (GroupBets groupB in GameController.Instance.gameHistory[tempSelectedTicket].GroupBs)
		{
			GameObject temp = Instantiate(BetDetailsItem);
			temp.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.SC1:
                case UIManager.GameType.JJ1:
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    temp.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    temp.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(groupB.seatNo);
                    break;
                case UIManager.GameType.TFC1:
                case UIManager.GameType.TWC1:
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    temp.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    temp.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(groupB.seatNo);
                    break;
                case UIManager.GameType.FC1:
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    temp.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    temp.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(groupB.seatNo);
                    break;
                case UIManager.GameType.RT1:
                    temp.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(groupB.groupID, groupB.seatNo);
                    break;
                case UIManager.GameType.ABC1:
                case UIManager.GameType.ABC2:
                    temp.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(groupB.seatNo, groupB.groupID);
                    break;
            }

            temp.transform.GetChild(1).GetComponent<Text>().text = groupB.chips.ToString();
			temp.transform.GetChild(2).GetComponent<Text>().text = groupB.prize.ToString();
			temp.name = groupB.seatNo + "D";
			itemsCount.Add(temp);
			temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			tempCount++;
		}
		// Content height is the row height plus 10, times the number of rows; with a row height of
		// 50 and five rows, that gives 300.
		betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * itemsCount.Count);
}

	/// <summary>
	/// Sets each assigned tab active only if its flag is true, so exactly the flagged tabs are
	/// visible; unassigned tabs are skipped.
	/// </summary>
	void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report, bool summ)
	{

        if (summaryTab)
        {
            summaryTab.SetActive(summ);
        }
		if (rulesTab)
		{
			rulesTab.SetActive(rules);
		}
		if (payCheckTab)
		{
			payCheckTab.SetActive(payCheck);
		}
		if (historyTab)
		{
			historyTab.SetActive(history);
		}
		if (resultTab)
		{
			resultTab.SetActive(result);
		}
		if (reportPanel)
		{
			reportPanel.SetActive(report);
		}
	}

	/// <summary>
	/// Clears the payslip rows only for TC1; for other game types the container is left as it is.
	/// </summary>
	void ClearPayslip(GameObject payslipContainer)
	{
		switch (UIManager.Instance.gameType)
		{
			case UIManager.GameType.TC1:
				if (payslipContainer)
				{
					foreach (Transform children in payslipContainer.transform.GetChild(0).GetChild(0))
					{
						Destroy(children.gameObject);
					}
				}
				break;
		}

	}
    /// <summary>
    /// Rebuilds the result rows from resulthistory, clearing the old rows first.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so iterating the children while destroying
    /// them is done over a stable list.
    /// </summary>
    void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform children in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(children.gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the history rows from the shared gameHistory list.
    /// </summary>
    void PrepareGameHistory()
	{
		ClearGameHistory(gameHistoryCont);
		GameController selectedObj = GameController.Instance;
		PopulateGameHistory(selectedObj.gameHistory);
	}

	void ClearGameHistory(GameObject gameHistoryContainer)
	{
		foreach (Transform children in gameHistoryContainer.transform.GetChild(0).GetChild(0))
		{
			Destroy(children.gameObject);
		}
	}


	/// <summary>
	/// Lays out payslip slots horizontally in the container chosen by section, which must be 1, 2
	/// or 3 for temp to be set.
	/// </summary>
	public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
	{
		int tempCount = 0;
		// Each slot takes 89 of width, so the content width grows with the count; 4 slots give
		// 356.
		Vector2 cellSize = new Vector2(89, 69);
		switch (section)
		{
			case 1:
				singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
				break;
			case 2:
				doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
				break;
			case 3:
				triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
				break;
		}

		foreach (PayslipSlot payslipSlot in payslipSlots)
		{
			GameObject temp = null;
			switch (section)
			{
				case 1:
					temp = Instantiate(paySlipSlotPrefab);
					temp.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
				case 2:
					temp = Instantiate(paySlipSlotPrefab);
					temp.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
				case 3:
					temp = Instantiate(paySlipSlotPrefab);
					temp.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
			}
			temp.transform.Find("NumberTxt").GetComponent<Text>().text = payslipSlot.seat;
			temp.transform.Find("BetTxt").GetComponent<Text>().text = payslipSlot.chip.ToString();
			temp.transform.Find("PrizeTxt").GetComponent<Text>().text = payslipSlot.winPrize.ToString();
			temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			// x = 20 + n × (width + 10); with an 89-wide prefab, the third slot (n = 2) sits at
			// 218, and every slot sits at y -50.
			temp.transform.localPosition = new Vector3(20 + tempCount * temp.GetComponent<RectTransform>().sizeDelta.x + tempCount * 10, -50, 0);
			tempCount++;

		}
	}

    /// <summary>
    /// Builds one history row per entry and sums the played, won and net totals shown under the
    /// list.
    /// </summary>
    void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int tempCount = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        Vector2 size = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);
        Debug.Log("count: " + gameHistoryList.Count);
        // Content height is (50 + 10) per entry, the rows' spacing. Four entries give 240 px.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, (size.y + 10) * gameHistoryList.Count);
        foreach (GameHistory gameHistory in gameHistoryList)
        {
            GameObject temp = Instantiate(gameHistoryPrefab);
            temp.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
            HistoryItem historyImp = temp.GetComponent<HistoryItem>();
            // HistoryItem fills its own fields from the entry; only the result column is set here
            // by game type.
            historyImp.UpdateHistory(tempCount, gameHistory);
            switch (UIManager.Instance.gameType)
            {
                default:
                    historyImp.resultTxt.GetComponent<Text>().text = gameHistory.luckyNo.ToString();
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
                case UIManager.GameType.HR1:
                    // HR1 parses the lucky number so leading zeros disappear: "07" shows as "7".
                    historyImp.resultTxt.GetComponent<Text>().text = int.Parse(gameHistory.luckyNo).ToString();
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
                case UIManager.GameType.ABC1:
                    historyImp.resultTxt.GetComponent<Text>().text = ABCResultProcess(gameHistory.luckyNo);
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
                case UIManager.GameType.ABC2:
                    historyImp.resultTxt.GetComponent<Text>().text = ABC2ResultProcess(gameHistory.luckyNo);
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
                case UIManager.GameType.SC1:
                case UIManager.GameType.JJ1:
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    historyImp.resultTxt.text = string.Empty;
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gameHistory.luckyNo);
                    // The bonus suffix is empty for a bonus value of 1 and "-3X" for 3.
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHistory.bonusSpinVal == 1) ? string.Empty : "-" + gameHistory.bonusSpinVal + "X";
                    break;
                case UIManager.GameType.TFC1:
                case UIManager.GameType.TWC1:
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    historyImp.resultTxt.text = string.Empty;
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(gameHistory.luckyNo);
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHistory.bonusSpinVal == 1) ? string.Empty : "-" + gameHistory.bonusSpinVal + "X";
                    break;
                case UIManager.GameType.FC1:
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    historyImp.resultTxt.text = string.Empty;
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(gameHistory.luckyNo);
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHistory.bonusSpinVal == 1) ? string.Empty : "-" + gameHistory.bonusSpinVal + "X";
                    break;
                case UIManager.GameType.LC12_2:
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    historyImp.resultTxt.text = string.Empty;
                    historyImp.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(gameHistory.luckyNo) - 1];
                    historyImp.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHistory.bonusSpinVal == 1) ? string.Empty : "-" + gameHistory.bonusSpinVal + "X";
                    break;
            }
            // Net per entry is played minus won; played 100 and won 40 adds 60 to endPTotal, while
            // a larger win makes it negative.
            double lossTotal = gameHistory.playedChips - gameHistory.winChips;
            playTotal += gameHistory.playedChips;
            wonTotal += gameHistory.winChips;
            endPTotal += lossTotal;
            // Each new row reports clicks to GHClicked, which records the ticket for
            // DetailsPressed.
            historyImp.historyClicked += GHClicked;
            temp.name = tempCount + "H";
            temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            temp.transform.localPosition = new Vector3(50, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10), 0);
            tempCount++;
        }
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        gameHistoryloadingPanel.SetActive(false);
    }


    /// <summary>
    /// Builds one result row per entry that has a draw time, with its bonus icon and a result shown
    /// as text or a card image by game type.
    /// </summary>
    void PopulateResultHistory(List<GameUtil.ResultHistory> resultHis)
    {
        int tempCount = 0;
        // Content height is 70 per entry while rows are placed at their own height plus 10.
        Vector2 size = new Vector2(743, 70);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (GameUtil.ResultHistory rHist in resultHis)
        {
            // Entries with an empty date get no row and do not advance the row position.
            if (rHist.date != string.Empty)
            {
                GameObject temp = Instantiate(resultPrefab);
                temp.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
                temp.transform.Find("Time").GetComponent<Text>().text = rHist.date.ToString();
                int bonusType = rHist.lucky;

                // The bonus icon shows only for a bonus value above 1 and when the player's bonus
                // flag is on.
                temp.transform.Find("Bonus").gameObject.SetActive(bonusType > 1 && GameController.Instance.playerBonus);
                // The sprite index is lucky minus 1, so lucky must be at least 1; 1 picks element
                // 0 even though that icon stays hidden.
                temp.transform.Find("Bonus").GetComponent<Image>().sprite = powerSpinImages.bonusSprites[rHist.lucky - 1];
                switch (UIManager.Instance.gameType)
                {
                    default:
                        temp.transform.Find("Result").GetComponent<Text>().text = rHist.result;
                        temp.transform.Find("Result").GetComponent<Text>().enabled = true;
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.HR1:
                        temp.transform.Find("Result").GetComponent<Text>().text = int.Parse(rHist.result).ToString();
                        temp.transform.Find("Result").GetComponent<Text>().enabled = true;
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.ABC1:
                        temp.transform.Find("Result").GetComponent<Text>().text = ABCResultProcess(rHist.result);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = true;
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.ABC2:
                        temp.transform.Find("Result").GetComponent<Text>().text = ABC2ResultProcess(rHist.result);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = true;
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    case UIManager.GameType.JJ1:
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = false;
                        temp.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(rHist.result);
                        temp.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.SC1:
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = false;
                        temp.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(rHist.result);
                        temp.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.TFC1:
                    case UIManager.GameType.TWC1:
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = false;
                        temp.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(rHist.result);
                        temp.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    case UIManager.GameType.FC1:
                        temp.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                        temp.transform.Find("Result").GetComponent<Text>().enabled = false;
                        temp.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(rHist.result);
                        temp.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    // LC12_2 picks the image by result minus 1 and leaves the child objects'
                    // active state as the prefab has it.
                    case UIManager.GameType.LC12_2:
                        temp.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        temp.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(rHist.result) - 1];
                        temp.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;

                }

                temp.name = tempCount + "R";
                temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                temp.transform.localPosition = new Vector3(0, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10), 0);
                tempCount++;
            }
        }
        resultLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Decodes an Andar Bahar code: the first digit gives the side (0 Andar, any other digit
    /// Bahar), and the rest is a card in ResultProcess52CTxt form. For example, "0312" gives "CQ
    /// Andar".
    /// </summary>
    string ABCResultProcess(string data)
    {
        string finalresult = string.Empty;
        if (data != string.Empty)
        {
            // int.Parse throws when the first character is not a digit.
            string abc = int.Parse(data.Substring(0, 1)) == 0 ? "Andar" : "Bahar";
            // Two characters follow by default, or three when the code has length 4, which covers
            // two-digit ranks.
            string databc = data.Substring(1, 2);
            if (data.Length == 4)
            {
                databc = data.Substring(1, 3);
            }
            string abcResult = ResultProcess52CTxt(databc);
            finalresult = abcResult + " " + abc;
        }
        return finalresult;
    }

    /// <summary>
    /// Reads the first character as the suit (0 H, 1 S, 2 D, 3 C) and the rest as a rank counted
    /// from 1 (1 A to 13 K); for example, "115" gives "S5". An unknown digit leaves that part
    /// empty.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string suit = string.Empty;
        string card = string.Empty;
        string type = data.Substring(0, 1);
        string cardNo = data.Substring(1, 1);

        if (data.Length == 3)
        {
            cardNo = data.Substring(1, 2);
        }
        switch (type)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (cardNo)
        {
            case "1":
                card = "A";
                break;
            case "2":
                card = "2";
                break;
            case "3":
                card = "3";
                break;
            case "4":
                card = "4";
                break;
            case "5":
                card = "5";
                break;
            case "6":
                card = "6";
                break;
            case "7":
                card = "7";
                break;
            case "8":
                card = "8";
                break;
            case "9":
                card = "9";
                break;
            case "10":
                card = "10";
                break;
            case "11":
                card = "J";
                break;
            case "12":
                card = "Q";
                break;
            case "13":
                card = "K";
                break;
        }
        return suit + card;
    }

    /// <summary>
    /// Turns a two-character code into a card sprite: the first character is the rank, chosen by
    /// the current game type, and the second is the suit.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        string cardNo = string.Empty;
        string suit = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            // JJ1 ranks run 0 J, 1 Q, 2 K; SC1 ranks run 0 A, 1 J, 2 Q, 3 K.
            case UIManager.GameType.JJ1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        cardNo = "J";
                        break;
                    case "1":
                        cardNo = "Q";
                        break;
                    case "2":
                        cardNo = "K";
                        break;
                }
                break;
            case UIManager.GameType.SC1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        cardNo = "A";
                        break;
                    case "1":
                        cardNo = "J";
                        break;
                    case "2":
                        cardNo = "Q";
                        break;
                    case "3":
                        cardNo = "K";
                        break;
                }
                break;
        }
        switch (data.Substring(1, 1))
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        Sprite retVal = null;
        // The sprite name is rank then suit, so JJ1 "12" looks for "QD"; the last matching sprite
        // wins, and the method returns null when none matches.
        foreach (Sprite resultImg in resultImages)
        {
            if (resultImg.name == cardNo + suit)
            {
                retVal = resultImg;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Decodes a 24- or 20-card code with the rank first (0 A, 1 K, 2 Q, 3 J, 4 10, 5 9) and the
    /// suit second; for example, "41" looks for the sprite "S10".
    /// </summary>
    Sprite ResultProcess24C(string data)
    {
        string suit = string.Empty;
        string card = string.Empty;
        if (data != string.Empty)
        {
            string type = data.Substring(1, 1);
            string cardNo = data.Substring(0, 1);

            switch (type)
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }
            switch (cardNo)
            {
                case "0":
                    card = "A";
                    break;
                case "1":
                    card = "K";
                    break;
                case "2":
                    card = "Q";
                    break;
                case "3":
                    card = "J";
                    break;
                case "4":
                    card = "10";
                    break;
                case "5":
                    card = "9";
                    break;
            }
        }
        Sprite retVal = null;
        foreach (Sprite resultImg in resultImagesFC)
        {
            if (resultImg.name == suit + card)
            {
                retVal = resultImg;
            }
        }
        return retVal;
    }
    /// <summary>
    /// Decodes a 52-card code with the suit first and a rank counted from 0 (0 A to 12 K), using
    /// two rank digits when the code has length 3; for example, "211" looks for "DQ".
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string suit = string.Empty;
        string card = string.Empty;
        string type = data.Substring(0, 1);
        string cardNo = data.Substring(1, 1);

        if (data.Length == 3)
        {
            cardNo = data.Substring(1, 2);
        }
        switch (type)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (cardNo)
        {
            case "0":
                card = "A";
                break;
            case "1":
                card = "2";
                break;
            case "2":
                card = "3";
                break;
            case "3":
                card = "4";
                break;
            case "4":
                card = "5";
                break;
            case "5":
                card = "6";
                break;
            case "6":
                card = "7";
                break;
            case "7":
                card = "8";
                break;
            case "8":
                card = "9";
                break;
            case "9":
                card = "10";
                break;
            case "10":
                card = "J";
                break;
            case "11":
                card = "Q";
                break;
            case "12":
                card = "K";
                break;
        }
        Sprite retVal = null;
        foreach (Sprite resultImg in resultImagesFC)
        {
            if (resultImg.name == suit + card)
            {
                retVal = resultImg;
            }
        }
        return retVal;
    }
    /// <summary>
    /// Names an Andar Bahar group bet by finding, among all GroupButtonAB objects in the scene, one
    /// whose connectButtons match the comma-separated seats.
    /// </summary>
    string ABCResultProcessC(string data, string groupID)
    {
        string finalresult = string.Empty;
        if (data != string.Empty)
        {
            string[] spotNo = data.Split(',');
            GroupButtonAB[] gBtns = FindObjectsOfType<GroupButtonAB>();

            foreach (GroupButtonAB gBtn in gBtns)
            {
                // A button matches when it has the same number of entries and none of its entries
                // is missing from the seats; for example, seats "3,5" match connectButtons
                // {"5","3"}.
                if (gBtn.connectButtons.Length == spotNo.Length)
                {
                    string[] result = gBtn.connectButtons.Except(spotNo).ToArray();


                    if (result.Length == 0)
                    {
                        // The label comes from the bet type; a later matching button overwrites an
                        // earlier one, and no match returns an empty string.
                        switch (gBtn._groupBetTypes)
                        {
                            case GroupButtonAB.GroupBetType.SINGLE:

                                switch (gBtn.name)
                                {
                                    default:
                                        finalresult = gBtn.name;
                                        break;
                                    // Single bets show "A", "J", "Q" or "K" for buttons named 1,
                                    // 11, 12 and 13, and the button name otherwise.
                                    case "1":
                                        finalresult = "A";
                                        break;
                                    // "7" is used only in group AB_GRP4; elsewhere this case
                                    // leaves the result as it was.
                                    case "7":
                                        if (groupID == "AB_GRP4")
                                        {
                                            finalresult = "7";
                                        }
                                        break;
                                    case "11":
                                        finalresult = "J";
                                        break;
                                    case "12":
                                        finalresult = "Q";
                                        break;
                                    case "13":
                                        finalresult = "K";
                                        break;
                                }
                                break;
                            case GroupButtonAB.GroupBetType.SMALL:
                                finalresult = "Small";
                                break;
                            case GroupButtonAB.GroupBetType.PERFECT:
                                // "Perfect" is used only for group AB_GRPP.
                                if (groupID == "AB_GRPP")
                                {
                                    finalresult = "Perfect";
                                }
                                break;
                            case GroupButtonAB.GroupBetType.BIG:
                                finalresult = "Big";
                                break;
                            case GroupButtonAB.GroupBetType.SPADE:
                                finalresult = "Spade";
                                break;
                            case GroupButtonAB.GroupBetType.HEART:
                                finalresult = "Heart";
                                break;
                            case GroupButtonAB.GroupBetType.CLUB:
                                finalresult = "Club";
                                break;
                            case GroupButtonAB.GroupBetType.DIAMOND:
                                finalresult = "Diamond";
                                break;
                            case GroupButtonAB.GroupBetType.RED:
                                finalresult = "Red";
                                break;
                            case GroupButtonAB.GroupBetType.BLACK:
                                finalresult = "Black";
                                break;
                            case GroupButtonAB.GroupBetType.ANDAR:
                                finalresult = "Andar";
                                break;
                            case GroupButtonAB.GroupBetType.BAHAR:
                                finalresult = "Bahar";
                                break;
                        }

                    }
                }
            }
        }
        return finalresult;
    }

    /// <summary>
    /// Builds a roulette group label: the named outside groups get fixed text, and seat 37 is shown
    /// as "00".
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string s = seatNo;
        switch (groupID)
        {
            case "R_GRP1":
                s = seatNo == "37" ? "00" : seatNo;
                break;
            case "R_GRPC12":
                s = seatNo;
                break;
            case "R_GRPR12":
                s = seatNo;
                break;
            case "R_GRP1-18":
                s = "1 - 18";
                break;
            case "R_GRP19-36":
                s = "19 - 36";
                break;
            case "R_GRPR":
                s = "RED";
                break;
            case "R_GRPB":
                s = "BLACK";
                break;
            case "R_GRPO":
                s = "ODD";
                break;
            case "R_GRPE":
                s = "EVEN";
                break;
			// Other groups keep their comma list with each "37" swapped, so "36,37" becomes
			// "36,00".
			default:
				string[] specialSplit = seatNo.Split(',');
				for (int jX = 0; jX < specialSplit.Length; jX++)
				{
					if (specialSplit[jX] == "37")
					{
						specialSplit[jX] = "00";
					}
				}
				s = string.Join(",", specialSplit);
				break;
        }
        return s;
    }

    /// <summary>
    /// Same layout as ABCResultProcess, but the side is read by comparing the first character as a
    /// string, and the rank is counted from 0, so "0312" gives "CK Andar".
    /// </summary>
    string ABC_CResultProcess(string data)
    {
        string finalresult = string.Empty;
        if (data != string.Empty)
        {
            string abc = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            string databc = data.Substring(1, 2);
            if (data.Length == 4)
            {
                databc = data.Substring(1, 3);
            }
            string abcResult = ResultProcessABC_CTxt(databc);
            finalresult = abcResult + " " + abc;
        }
        return finalresult;
    }

    /// <summary>
    /// The suit comes first (0 H, 1 S, 2 D, 3 C), then a rank counted from 0 (0 A to 12 K), using
    /// two digits when the code has length 3.
    /// </summary>
    string ResultProcessABC_CTxt(string data)
    {
        string suit = string.Empty;
        string card = string.Empty;
        string type = data.Substring(0, 1);
        string cardNo = data.Substring(1, 1);

        if (data.Length == 3)
        {
            cardNo = data.Substring(1, 2);
        }
        switch (type)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (cardNo)
        {
            case "0":
                card = "A";
                break;
            case "1":
                card = "2";
                break;
            case "2":
                card = "3";
                break;
            case "3":
                card = "4";
                break;
            case "4":
                card = "5";
                break;
            case "5":
                card = "6";
                break;
            case "6":
                card = "7";
                break;
            case "7":
                card = "8";
                break;
            case "8":
                card = "9";
                break;
            case "9":
                card = "10";
                break;
            case "10":
                card = "J";
                break;
            case "11":
                card = "Q";
                break;
            case "12":
                card = "K";
                break;
        }
        return suit + card;
    }

    /// <summary>
    /// The decoder used for ABC2 history and results, with the same mapping as ABC_CResultProcess;
    /// "1200" gives "DA Bahar".
    /// </summary>
    string ABC2ResultProcess(string data)
    {
        string finalresult = string.Empty;
        if (data != string.Empty)
        {
            string abc = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            string databc = data.Substring(1, 2);
            if (data.Length == 4)
            {
                databc = data.Substring(1, 3);
            }
            string abcResult = ResultProcessABC2Txt(databc);
            finalresult = abcResult + " " + abc;
        }
        return finalresult;
    }

    /// <summary>
    /// The same suit and rank mapping as ResultProcessABC_CTxt, with the rank counted from 0.
    /// </summary>
    string ResultProcessABC2Txt(string data)
    {
        string suit = string.Empty;
        string card = string.Empty;
        string type = data.Substring(0, 1);
        string cardNo = data.Substring(1, 1);

        if (data.Length == 3)
        {
            cardNo = data.Substring(1, 2);
        }
        switch (type)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (cardNo)
        {
            case "0":
                card = "A";
                break;
            case "1":
                card = "2";
                break;
            case "2":
                card = "3";
                break;
            case "3":
                card = "4";
                break;
            case "4":
                card = "5";
                break;
            case "5":
                card = "6";
                break;
            case "6":
                card = "7";
                break;
            case "7":
                card = "8";
                break;
            case "8":
                card = "9";
                break;
            case "9":
                card = "10";
                break;
            case "10":
                card = "J";
                break;
            case "11":
                card = "Q";
                break;
            case "12":
                card = "K";
                break;
        }
        return suit + card;
    }

    /// <summary>
    /// Clears the history rows when the panel is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ClearGameHistory(gameHistoryCont);
    }

    /// <summary>
    /// Records the clicked row's ticket and allows the details view to open.
    /// </summary>
    internal void GHClicked(string ticket)
    {
        selectedTicket = ticket;
        detailsBtn.interactable = true;
    }

    /// <summary>
    /// Moves the summary pager by one page, with the same guards as the other pagers, and requests
    /// that page for today.
    /// </summary>
    public void ChangeSummaryPage(bool increase)
    {
        DateTime old = new DateTime(1970, 1, 1);
        DateTime todate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan ts = todate - old;
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");

        Debug.Log(fromDate + " " + toDate);


        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {

                currentOffset += 100;
                currentpageNumber++;              
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;               
            }
        }
        // The time parameter is the same midnight-in-milliseconds value as fromDate and toDate.
        string date = ts.TotalMilliseconds.ToString("####");
        string summaryUrl = "https://cp.gameservice.example/psg/gameHistoryREST/playerGamesNew?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + date + "&offset=" + currentOffset;
        Debug.Log(summaryUrl);
        WWW url = new WWW(summaryUrl);
        StartCoroutine(LoadSummaryData(url));
        summaryPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Opens the summary tab at page 1 and requests today's summary for the current game.
    /// </summary>
    public void OnSummaryPressed()
    {

        if (buttonBG)
        {
            buttonBG.transform.localPosition = new Vector3(summaryBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
        }
        TabsActivate(false, false, false, false, false, true);
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = pressedSprite;
        DateTime old = new DateTime(1970, 1, 1);
        DateTime todate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan ts = todate - old;
        string fromDate = ts.TotalMilliseconds.ToString("####");
        string toDate = ts.TotalMilliseconds.ToString("####");

        currentOffset = 0;
        currentpageNumber = 1;

        summaryLoadingPanel.SetActive(true);
        string date = ts.TotalMilliseconds.ToString("####");
        string summaryUrl = "https://cp.gameservice.example/psg/gameHistoryREST/playerGamesNew?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + date+ "&offset=" + currentOffset;
        WWW url = new WWW(summaryUrl);
        gameObject.SetActive(true);

        StartCoroutine(LoadSummaryData(url));
    }

    /// <summary>
    /// Waits for a summary request and refills the shared gameHistory list with summary entries,
    /// then sets the pager and rows.
    /// </summary>
    IEnumerator LoadSummaryData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
            yield return null;
        if (!string.IsNullOrEmpty(url.error))
        {
            Debug.Log(url.error);
            summaryLoadingPanel.SetActive(false);
            summaryPageControl.blocker.SetActive(false);
            yield break;
        }
        jsonData_S = jsonData(url);
        url.Dispose();
        JsonData results = JsonMapper.ToObject(jsonData_S);

        int tId = 0;

        // Emptying the shared list here replaces any history entries, so DetailsPressed afterwards
        // indexes summary entries.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;

        JsonData data1 = results["data"];
        int totalEntrys = (int)results["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // Same division rounded up by 100 as the other loaders.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < data1.Count; i++)
        {
            int pCs = (int)data1[i]["playedChips"];
            double wCs = (int)(double)data1[i]["winChips"];
            int gameIdd = (int)data1[i]["gameId"];
            string deviceType = (string)data1[i]["deviceType"];
            int timerType = (int)data1[i]["gameType"];
            string gameName = (string)data1[i]["gameName"];
            bool claimedd;
            bool canceled;
            bool hasBonus;
            // Only device types "P" and "MP" carry ticketId, claimed, cancelled and bonusSpin;
            // other devices get ticket 0, claimed, not cancelled and a bonus flag of true.
            if(deviceType == "P" || deviceType == "MP")
            {
                tId = (int)data1[i]["ticketId"];
                 claimedd = (bool)data1[i]["claimed"];
                canceled = (bool)data1[i]["cancelled"];
                hasBonus = (bool)data1[i]["bonusSpin"];
            }
            else
            {
                tId = 0;
                hasBonus = true;
                claimedd = true;
                canceled = false;
            }
            

            // The commission amount comes from the stokezPoints field.
            double comm = (double)data1[i]["stokezPoints"];
            string LN = (string)data1[i]["luckyNo"];
            int PSV = (int)data1[i]["bonusSpinVal"];
            string drawTime = (string)data1[i]["spinTime"];
            string ticketTime = (string)data1[i]["ticketTime"];
            double sPoint = (int)(double)data1[i]["startChips"];
            double ePoint = (int)(double)data1[i]["endChips"];

            List<Bets> bS = new List<Bets>();
            List<Bets> bD = new List<Bets>();
            List<Bets> bT = new List<Bets>();
            // The summary keeps the plain numeric game id, without the letters loadData inserts.
            string gameId = gameIdd.ToString();

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    bS.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1));
                    });
                    bD.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    }); bT.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    break;
                default:
                    bS.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    bD.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    }); bT.Sort(delegate (Bets x, Bets y)
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    break;
            }
            List<GroupBets> mGroupB = new List<GroupBets>();

            // Uses the long GameHistory constructor, which also stores claim and cancel state,
            // commission, device, timer type and game name.
            GameUtil.GameHistory gameHistory = new GameUtil.GameHistory(gameId, pCs, wCs, claimedd, tId, bS, bD, bT, LN, PSV, drawTime, ticketTime, canceled, comm, mGroupB, hasBonus,  sPoint,  ePoint, deviceType, timerType , gameName);
            GameController.Instance.gameHistory.Add(gameHistory);

        }

        // Pager state follows the same four cases as loadData.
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
        PrepareSummary();
    }

    /// <summary>
    /// Clears the summary container and rebuilds it from the shared gameHistory list.
    /// </summary>
    void PrepareSummary()
    {
        GameController selectedObj = GameController.Instance;
        ClearGameHistory(summaryCont);
        PopulateSummary(selectedObj.gameHistory);
    }

    /// <summary>
    /// Builds one summary row per entry, sums totals over entries that are not cancelled, and
    /// decodes each result by its game name.
    /// </summary>
    void PopulateSummary(List<GameHistory> gameHistoryList)
    {
        int tempCount = 0;
        double lossTotal = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        Vector2 size = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);
        // Content height is 70 per entry.
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * gameHistoryList.Count);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GameController selectedObj = GameController.Instance;
        foreach (GameHistory gameHistory in gameHistoryList)
        {
            string resultTxt = string.Empty;
            Sprite JOKERResult = null;
            GameObject temp = Instantiate(summaryPrefab);
            temp.transform.SetParent(summaryCont.transform.GetChild(0).GetChild(0), false);
            // The entry whose id equals GameController's spinID is left out of the totals and
            // shown with an empty result and no image.
            if (gameHistory.gameId == selectedObj.spinID)
            {
            }
            else
            {
                
                if (!gameHistory.cancelled)
                {
                    playTotal += gameHistory.playedChips;
                }
                // Only positive wins are added to wonTotal.
                if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                {
                    wonTotal += gameHistory.winChips;
                }

				if (!gameHistory.cancelled)
				{
					// Net per entry is played minus won; played 100 won 0 and played 50 won 80
					// give 100 and -30, so endPTotal ends at 70.
					lossTotal = gameHistory.playedChips - gameHistory.winChips;
					endPTotal += lossTotal;
				}
                // The game name text picks the decoder; names not listed show the raw lucky
                // number.
                switch (gameHistory.gameName)
                {
                    default:
                        resultTxt = gameHistory.luckyNo;
                        break;
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":
                        resultTxt = ABCResultProcess(gameHistory.luckyNo);
                        break;
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                        resultTxt = ABC_CResultProcess(gameHistory.luckyNo);
                        break;
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                        JOKERResult = JJResultProcess(gameHistory.luckyNo, UIManager.GameType.JJ1);
                        break;
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":
                        JOKERResult = JJResultProcess(gameHistory.luckyNo, UIManager.GameType.SC1);
                        break;
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                        JOKERResult = ResultProcess24C(gameHistory.luckyNo, UIManager.GameType.TFC1);
                        break;
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":
                        JOKERResult = ResultProcess24C(gameHistory.luckyNo, UIManager.GameType.TWC1);
                        break;
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":
                        JOKERResult = ResultProcess52C(gameHistory.luckyNo);
                        break;
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":
                        // Rashi results pick the image at the number minus 1.
                        JOKERResult = resultImagesRashi[int.Parse(gameHistory.luckyNo) - 1];
                        break;
                }
            }

            temp.GetComponent<GameSummaryItem>().UpdateData(gameHistory, resultTxt, JOKERResult);
            // Rows are named by ticket id, so every row from a device other than P or MP is named
            // "0GS".
            temp.name = gameHistory.ticketId.ToString() + "GS";
            temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            temp.transform.localPosition = new Vector3(0, -(tempCount * temp.GetComponent<RectTransform>().sizeDelta.y + tempCount * 10), 0);
            tempCount++;
        }
        summPlayTotalT.text = playTotal.ToString();
        summWonTotalT.text = wonTotal.ToString();
        summEndPTotalT.text = endPTotal.ToString();
        summaryLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Same mapping as the one-argument JJResultProcess, but the game type comes from the argument;
    /// codes that are not exactly two characters return null without being read.
    /// </summary>
    Sprite JJResultProcess(string data, UIManager.GameType gType)
    {
        Sprite retVal = null;
        if (data.Length == 2 )
        {
            string cardNo = string.Empty;
            string suit = string.Empty;
            switch (gType)
            {
                case UIManager.GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardNo = "J";
                            break;
                        case "1":
                            cardNo = "Q";
                            break;
                        case "2":
                            cardNo = "K";
                            break;
                    }
                    break;
                case UIManager.GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cardNo = "A";
                            break;
                        case "1":
                            cardNo = "J";
                            break;
                        case "2":
                            cardNo = "Q";
                            break;
                        case "3":
                            cardNo = "K";
                            break;
                    }
                    break;
            }
            switch (data.Substring(1, 1))
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }
            foreach (Sprite resultImg in resultImages)
            {
                if (resultImg.name == cardNo + suit)
                {
                    retVal = resultImg;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Same rank-first and suit-second mapping as the one-argument ResultProcess24C; the code is
    /// written to the log before decoding.
    /// </summary>
    Sprite ResultProcess24C(string data, UIManager.GameType gType)
    {
        string suit = string.Empty;
        string card = string.Empty;
        Debug.Log(data);
        if (data != string.Empty)
        {
            string type = data.Substring(1, 1);
            string cardNo = data.Substring(0, 1);

            switch (type)
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }
            switch (cardNo)
            {
                case "0":
                    card = "A";
                    break;
                case "1":
                    card = "K";
                    break;
                case "2":
                    card = "Q";
                    break;
                case "3":
                    card = "J";
                    break;
                case "4":
                    card = "10";
                    break;
                case "5":
                    card = "9";
                    break;
            }
        }
        Sprite retVal = null;
        foreach (Sprite resultImg in resultImagesFC)
        {
            if (resultImg.name == suit + card)
            {
                retVal = resultImg;
            }
        }
        return retVal;
    }
}
