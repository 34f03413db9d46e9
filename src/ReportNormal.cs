/*
 * Shows a player's chip totals for a date range in a report panel, taken from the same
 * game-history REST endpoint as Report. Awake wires the view button to OnViewReultPresed.
 * OnReportPressed requests today's totals and OnViewReultPresed requests the range picked in the
 * two calendars, and both go through the loadData coroutine, which parses the JSON and calls
 * PopulateGameHistory. loadData uses try/finally, so the request is disposed and the report and
 * view buttons come back on whether or not parsing succeeds.
 */
using SFSLitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Aptitude;

public class ReportNormal : MonoBehaviour
{

    [Header("Calenders")]
   public CalendarController gameHistory0 ;
   public CalendarController gameHistory1 ;
    [Space]
    public Button reportBtn,reportViewBtn;
    string data;
    double playTotal;
    double wonTotal;
    double endPTotal;
    double totalClaim;
    double totalUnclaim;
    public Text date, userName, bet, win, endPoint, commi, claim, unclaim, ntp, ntpPer;
    public string dateF, dateT;
    double commiTotal;
    double totalNtp,totalNtpPer;

    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();

    void Awake() {
        // Added in Awake, which runs once per component instance, so reopening the report does not
        // add a second listener.
        reportViewBtn.onClick.AddListener(OnViewReultPresed);
    }
    public void OnReportPressed() {
        gameHistory0.Reset();
        gameHistory1.Reset();
        // Clearing the delegates first stops each press from adding another CalenderClicked
        // subscription.
        gameHistory0.calenderClicked = null;
        gameHistory1.calenderClicked = null;
        gameHistory0.calenderClicked += CalenderClicked;
        gameHistory1.calenderClicked += CalenderClicked;
        reportViewBtn.interactable = false;
        gameObject.SetActive(true);
        gameSummary.Clear();
        reportBtn.interactable = false;

        string url = "https://cp.reports.example/psg/";
        // Today's local midnight, as whole milliseconds since the Unix epoch, serves as both
        // fromDate and toDate.
        DateTime jan1 = new DateTime(1970, 1, 1);
        DateTime sec = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan javaTimeSpan = sec - jan1;
        string start = javaTimeSpan.TotalMilliseconds.ToString("####");
        string end = javaTimeSpan.TotalMilliseconds.ToString("####");
        string fileURL = url + "gameHistoryREST/playerGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&fromDate=" + start + "&toDate=" + end;
        WWW File = new WWW(fileURL);
        StartCoroutine(loadData(File));
    }
    /// <summary>
    /// Blanks every figure instead of zeroing it when either date changes.
    /// </summary>
    void CalenderClicked() {
        userName.text = GameController.Instance.userName;
        bet.text = string.Empty;
        win.text = string.Empty;
        endPoint.text = string.Empty;
        commi.text = string.Empty;
        claim.text = string.Empty;
        unclaim.text = string.Empty;
        ntp.text = string.Empty;
        ntpPer.text = string.Empty;
    }
    string jsonDataParse(WWW url)
    {
        if (url.isDone == true)
        {
            string urlText = url.text;
            return urlText;
        }
        return "not loaded";
    }

    IEnumerator loadData(WWW url)
    {
        // url.error is not checked here, so an error response goes straight into parsing.
        while (!url.isDone)
        {
            yield return null;
        }
        // If parsing or a missing key throws, the finally block still disposes the request and
        // turns both buttons back on before the exception ends the coroutine.
        try
        {
            data = jsonDataParse(url);
            print(url.url);

            //filling report details
            JsonData jsData = JsonMapper.ToObject(data);
            double pCs = JsonNumber.ToDouble(jsData["playedChips"]);
            double wCs = JsonNumber.ToDouble(jsData["winChips"]);
            double claimedC = JsonNumber.ToDouble(jsData["claimedChips"]);
            double unclaimedC = JsonNumber.ToDouble(jsData["unClaimedChips"]);
            double comm = JsonNumber.ToDouble(jsData["stokezPoints"]);
            double ntpC = JsonNumber.ToDouble(jsData["ntp"]);
            PopulateGameHistory(pCs, wCs, claimedC, unclaimedC, comm, ntpC);
        }
        finally
        {
            url.Dispose();
            reportBtn.interactable = true;
            reportViewBtn.interactable = true;
        }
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

    void PopulateGameHistory(double playC ,double winC ,double claimedC ,double unclaimedC ,double commC ,double ntpC) {
        playTotal = playC;
        wonTotal = winC;
        endPTotal = 0.00;
        commiTotal = commC;
        totalClaim = claimedC;
        totalUnclaim = unclaimedC;
        totalNtp = ntpC;
        totalNtpPer = 0.00;

        // Derived the same way as in Report: 300 played and 120 claimed give 180 end points, and
        // 30 NTP on 300 played gives 10 percent.
        endPTotal = playTotal - totalClaim;
        totalNtpPer = playTotal != 0 ? (totalNtp*100)/playTotal : 0.00;

        userName.text = GameController.Instance.userName;
        bet.text = playTotal.ToString();
        win.text = wonTotal.ToString();
        endPoint.text = endPTotal.ToString();
        commi.text = commiTotal.ToString();
        claim.text = totalClaim.ToString();
        // The unclaimed total is shown as plain text with no highlight.
        unclaim.text = totalUnclaim.ToString();
        ntp.text = totalNtp.ToString();
        ntpPer.text = totalNtpPer.ToString();

        reportBtn.interactable = true;
    }
    public void OnViewReultPresed() {
        //collapse the calender view
        reportViewBtn.interactable = false;
        string url = "https://cp.reports.example/psg/";
        gameHistory0.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameHistory1.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        // The calendar date strings go into the query unchanged; only the username is escaped.
        string start = gameHistory0.date;
        string end = gameHistory1.date;
        string fileURL = string.Empty;

        fileURL = url + "gameHistoryREST/playerGames?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&fromDate=" + start + "&toDate=" + end;
        WWW File = new WWW(fileURL);
        StartCoroutine(loadData(File));
    }
    public void PrintReport() {
        // Only records the calendars' display dates; nothing is built or sent to a printer here.
        dateF = gameHistory0.dateM;
            dateT = gameHistory1.dateM;

    }
    /// <summary>
    /// The same in-place bubble sort by integer seat number as in Report; the returned list is the
    /// argument itself.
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
    /// Seat numbers that are null or not numeric parse as 0.
    /// </summary>
    int ParseStrin(string data) {
        int val;
        int.TryParse(data, out val);
        return val;
    }
}
