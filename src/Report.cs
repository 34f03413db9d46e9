/*
 * Fetches a player's chip totals for a date range from a game-history REST endpoint, shows them in
 * a report panel and can send them to a printer. OnReportPressed and OnViewReultPresed build the
 * same query URL and differ only in where the dates come from. Both hand the request to the
 * loadData coroutine, which waits for it, reads the JSON fields and passes them to
 * PopulateGameHistory. PopulateGameHistory stores the totals in fields that PrintReport later
 * reads, so a printout reflects the last successful load. The view button comes back on when a
 * request ends, but the print button only comes back after a successful parse.
 */
using SFSLitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Aptitude;

public class Report : MonoBehaviour
{

    [Header("Calenders")]
   public CalendarController gameHistory0 ;
   public CalendarController gameHistory1 ;
    [Space]
    string data;
    public Button reportViewBtn, reportPrintBtn;
    public Sprite[] resultImages;
    double playTotal;
    double wonTotal;
    double endPTotal;
    double totalClaim;
    double totalUnclaim;
    double totalNtpPer;
    public Text date, userName, bet, win, endPoint, commi, claim, unclaim, ntp, ntpPer;
    public string dateF, dateT;
    double commiTotal;
    double totalNtp;

    string reportData;
    /// <summary>
    /// Looked up with GetComponentInParent on every access rather than cached, so each use searches
    /// the hierarchy and this panel must sit under an InfoPanel.
    /// </summary>
    InfoPanel infoPanel {
        get {
            return GetComponentInParent<InfoPanel>();
        }
    }
    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();

    void Start() { 
    }

    //All Report Events Managed Here
    public void OnReportPressed() {
        // Both calendars are reset before the panel opens so a previously chosen range does not
        // carry over.
        gameHistory0.Reset();
        gameHistory1.Reset();
        // Clearing the delegates before adding the handler keeps repeated presses from stacking
        // duplicate CalenderClicked subscriptions.
        gameHistory0.calenderClicked = null;
        gameHistory1.calenderClicked = null;
        gameHistory0.calenderClicked += CalenderClicked;
        gameHistory1.calenderClicked += CalenderClicked;
        reportViewBtn.interactable = false;
        reportPrintBtn.interactable = false;
        gameObject.SetActive(true);
        gameSummary.Clear();
        // The info panel's report button stays off until loadData or PopulateGameHistory turns it
        // back on, which blocks a second press while a request is pending.
        infoPanel.ReportBtn.interactable = false;
      
        // The default range is today only: local midnight is expressed as milliseconds since the
        // Unix epoch, and the same value is used for both ends; a span of exactly one day would
        // give 86400000.
        DateTime jan1 = new DateTime(1970, 1, 1);
        DateTime sec = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan javaTimeSpan = sec - jan1;
        // The #### format rounds to a whole number with no decimals or group separators.
        string start = javaTimeSpan.TotalMilliseconds.ToString("####");
        string end = javaTimeSpan.TotalMilliseconds.ToString("####");
        // The username is escaped because it goes into the query string.
        string fileURL = "https://cp.reports.example/psg/" + "gameHistoryREST/playerGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&fromDate=" + start + "&toDate=" + end;
        WWW File = new WWW(fileURL);
        StartCoroutine(loadData(File));
        
    }
    //All calendar control are cleared if the calendar is reset
    void CalenderClicked() {
        // Changing either date invalidates the figures on screen, so every total is reset to zero
        // and printing is blocked until a new range is viewed.
        userName.text = GameController.Instance.userName;
        bet.text = "0";
        win.text = "0";
        endPoint.text = "0";
        commi.text = "0";
        claim.text = "0";
        unclaim.text = "0";
        ntp.text = "0";
        ntpPer.text = "0";
        reportPrintBtn.interactable = false;
    }
    //if the game is Joker Jack we get the response in string we need to to match the image sprites
    Sprite JJResultProcess(string data) { //data.Length = 2
        //JJ result processing here
        //particular data = number + suit
        Sprite returnSprite = null;
        // Expects exactly two characters, a rank digit then a suit digit, and builds a sprite name
        // from them; for example "12" maps to Q and D and looks for a sprite named "QD". Input of
        // any other length returns null.
        if (data.Length == 2) {
            string number = string.Empty;
            string suit = string.Empty;
            switch (data.Substring(0, 1)) {
                case "0":
                    number = "J";
                    break;
                case "1":
                    number = "Q";
                    break;
                case "2":
                    number = "K";
                    break;
            }
            // hearts=0,spades=1,diamonds=2,clubs=3
            switch (data.Substring(1, 1)) {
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
            // Every sprite is checked, so if several share the name the last one wins; if none
            // matches, the result stays null.
            foreach (Sprite sp in resultImages) {
                if (sp.name == number + suit) {
                    returnSprite = sp;
                }
            }
        }
        return returnSprite;
    }

    //web data loading
    string jsonDataParse(WWW url)
    {
        // Returns the body only after the request has finished; loadData waits for isDone first,
        // so there it gets the response text.
        if (url.isDone == true)
        {
            string urlText = url.text;
            return urlText;
        }
        return "not loaded";
    }
    //json response are parse for the values
    IEnumerator loadData(WWW url)
    {
        reportPrintBtn.interactable = false;
        // Polls once per frame until the request completes.
        while (!url.isDone)
        {
            yield return null;
        }
        // On a transport error the view button and the info panel's report button are re-enabled
        // so the user can retry, but the print button stays off and the previous figures remain.
        if (!string.IsNullOrEmpty(url.error))
        {
            reportViewBtn.interactable = true;
            infoPanel.ReportBtn.interactable = true;
            yield break;
        }
        data = jsonDataParse(url);
        print(url.url);
        // The request is disposed once its text has been copied into data, so it must not be read
        // after this point.
        url.Dispose();

        //filling report details
        JsonData jsData = JsonMapper.ToObject(data);
        // All six fields are read as doubles; the commission figure comes from the stokezPoints
        // key.
        double pCs = JsonNumber.ToDouble(jsData["playedChips"]);
        double wCs = JsonNumber.ToDouble(jsData["winChips"]);
        double claimedC = JsonNumber.ToDouble(jsData["claimedChips"]);
        double unclaimedC = JsonNumber.ToDouble(jsData["unClaimedChips"]);
        double comm = JsonNumber.ToDouble(jsData["stokezPoints"]);
        double ntp = JsonNumber.ToDouble(jsData["ntp"]); 

        PopulateGameHistory(pCs, wCs, claimedC, unclaimedC, comm, ntp);
        reportViewBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }
    /// <summary>
    /// Maps a game index from 0 to 3 to its room code; any other index returns the initial empty
    /// value.
    /// </summary>
    string GameRoomName(int index) {
        string roomName = string.Empty;
        switch (index) {
            case 0:
                roomName = "TC1";
                break;
            case 1:
                roomName = "DC1";
                break;
            case 2:
                roomName = "STW1";
                break;
            case 3:
                roomName = "JJ1";
                break;
        }
        return roomName;
    }

    IEnumerator loadDataGH() { //no json for game history data so this is not in use
        yield return null;
    }
    void PopulateGameHistory(double playC ,double winC ,double claimedC ,double unclaimedC ,double commC ,double ntpC) {
        playTotal = playC;
        wonTotal = winC;
        endPTotal = 0.00;
        commiTotal = commC;
        totalClaim = claimedC;
        totalUnclaim = unclaimedC;
        totalNtp = ntpC;
        totalNtpPer = 0.00;

        // End points are played minus claimed; for example 200 played and 50 claimed give 150.
        endPTotal = playTotal - totalClaim;
        // The NTP percentage is NTP as a share of played chips, with a guard against dividing by
        // zero; 15 NTP on 200 played gives 7.5.
        totalNtpPer = playTotal != 0 ? (totalNtp * 100) / playTotal : 0.00;

        userName.text = GameController.Instance.userName;
        bet.text = playTotal.ToString();
        win.text = wonTotal.ToString();
        endPoint.text = endPTotal.ToString();
        commi.text = commiTotal.ToString();
        claim.text = totalClaim.ToString();
        // A positive unclaimed total is wrapped in Unity rich-text color tags so it shows in blue;
        // the stored number itself is unchanged.
        if (unclaimedC > 0) {
            unclaim.text = "<color=blue>" + totalUnclaim.ToString() + "</color>";
        } else {
            unclaim.text = totalUnclaim.ToString();
        }
        ntp.text = totalNtp.ToString();
        ntpPer.text = totalNtpPer.ToString();
        infoPanel.GetComponent<InfoPanel>().ReportBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }

    /// <summary>
    /// Loads the report for the range picked in the two calendars, with the first calendar
    /// supplying fromDate and the second toDate.
    /// </summary>
    public void OnViewReultPresed() {
        reportViewBtn.interactable = false;
        reportPrintBtn.interactable = false;
        //collapse the calender view

        gameHistory0.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameHistory1.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        string url = "https://cp.reports.example/psg/";

        // The calendar date strings go into the query unchanged; only the username is escaped.
        string start = gameHistory0.date;
        string end = gameHistory1.date;
        string fileURL = url + "gameHistoryREST/playerGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&fromDate=" + start + "&toDate=" + end;
        WWW File = new WWW(fileURL);
        StartCoroutine(loadData(File));
    }

    /// <summary>
    /// Uses the dateM strings of the calendars for display and the totals stored by the last
    /// PopulateGameHistory call; before any load these totals are zero.
    /// </summary>
    public void PrintReport() {
        dateF = gameHistory0.dateM;
        dateT = gameHistory1.dateM;
        reportData = "      RETAILER SALE REPORT\n" +
        "Retailer Name : "+ GameController.Instance.userName+"\n" +
        "From Date : "+ dateF+"\n" +
        "To Date : "+ dateT+"\n" +
        "Sale Point : "+playTotal+"\n" +
        "Win Point : "+wonTotal+"\n" +
        "Claim Point : "+totalClaim+"\n" +
        "Commi Point : "+commiTotal+"\n" +
        "NTP Point : "+totalNtp+"\n" ;
        // A fixed header is put in front of the report text, and the whole text is handed to the
        // shared print job.
        UIManager.Instance.printJob.CreateReportData("              For Amusement Only\n       GAME CENTRE\n" + reportData);
    }
    /// <summary>
    /// Bubble-sorts the list in place by seatNo read as an integer and returns the same list. After
    /// pass j the last j items are in their final places, so each inner loop stops earlier; seats
    /// "3","1","2" end as "1","2","3".
    /// </summary>
    public List<GameUtil.Bets> Sort(List<GameUtil.Bets> a)
    {                                  // here the original array (list) is passed as parameter
        GameUtil.Bets temp;
        for (int j = 1; j <= a.Count; j++)
        {
            for (int i = 0; i < (a.Count - j); i++)
            {
                if (ParseStrin(a[i].seatNo) > ParseStrin(a[i + 1].seatNo))
                {           // here the item is checked with the next item 
                    // if found greater, then swaped 
                    temp = a[i];                  // the three lines swap the item
                    a[i] = a[i + 1];
                    a[i + 1] = temp;
                }
            }
        }
        return a;
    }
    /// <summary>
    /// int.TryParse sets val to 0 when parsing fails, so seat numbers that are not numeric sort as
    /// 0.
    /// </summary>
    int ParseStrin(string data) {
        int val;
        int.TryParse(data, out val);
        return val;
    }
}
/// <summary>
/// Marked Serializable so Unity can serialize these entries, for example in the public gameSummary
/// lists.
/// </summary>
[System.Serializable]
public class GameSummaryC //game specifics
{
    //results specification
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();

    public string gameName, deviceType;
    public int playedChips,winChips;
    public bool claimed;
    public int ticketId;
    public string gameId;
    public string luckyNo;
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double stockzPoint;

    /// <summary>
    /// Copies each argument into its field; the three bet lists are stored as references, so later
    /// changes to the passed lists show up here.
    /// </summary>
    public GameSummaryC(string game,string device,string gId, int playerChip ,int winChips,bool claim,int ticketID,List<GameUtil.Bets> betS, List<GameUtil.Bets> betD, List<GameUtil.Bets> betT,string LNum,int powerS,string drawTime,string tickTime,bool cancelledd,double stockez) {
        stockzPoint = stockez;
        gameName = game;
        deviceType = device;
        cancelled = cancelledd;
        ticketTime = tickTime;
        gameId = gId;
        playedChips = playerChip;
        this.winChips = winChips;
        claimed = claim;
        ticketId = ticketID;
        BetS = betS;
        BetD = betD;
        BetT = betT;
        luckyNo = LNum;
        bonusSpinVal = powerS;
        DrawTime = drawTime;
    }
}
