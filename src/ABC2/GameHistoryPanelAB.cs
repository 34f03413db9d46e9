/*
 * Loads one page of the player's ticket history from a web endpoint, turns the JSON into
 * GameUtil.GameHistory records in GameController's shared gameHistory list, and rebuilds the
 * scrolling list of GameHistoryItemAB rows. OnHistoryPressed starts a fresh load: Init sets the
 * header and rebinds the buttons, paging is reset to page 1 and offset 0, and the LoadData
 * coroutine is started. The page buttons call ChangeReportPage, which moves the offset by 100 and
 * reloads the same way. LoadData computes the page count, fills the shared list, sets the page
 * buttons and calls PrepareGameHistory to replace the rows; clicking a row sends its record
 * through updateTicketData to TicketDataAB.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Bitswarm;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using SFSLitJson;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ABC2;

namespace ABC2
{
    public class GameHistoryPanelAB : MonoBehaviour
    {
        public Text playerName;
        public Text gameName;
        public Text gameID;
        public GameObject gameHistoryCont, gameHistoryPrefab, gameHistoryLoadingPanel;
        public TicketDataAB ticketDataTab;
        public CalendarController gamehistory0, gamehistory1;
        public Button viewHistory, refreshBtn;
        public PageControl historyPageControl;
        Text target;
        /// <summary>
        /// Paging state shared by ChangeReportPage and LoadData: currentpageNumber counts from 1
        /// and currentOffset moves in steps of 100, the same page size LoadData uses to compute
        /// totalPages.
        /// </summary>
        public int totalPages,currentpageNumber,totalCurrentEntry,currentOffset;

        /// <summary>
        /// Found with GetComponentInParent on every access, so this panel must sit under a GameAB.
        /// </summary>
        GameAB gameS { get { return GetComponentInParent<GameAB>(); } }

        /// <summary>
        /// Handed to every row at build time; because delegates are immutable, a row keeps the
        /// subscribers present when it was built, which Start supplies by adding OnHistoryClicked.
        /// </summary>
        System.Action<GameUtil.GameHistory> updateTicketData;

        // Use this for initialization
        void Start()
        {
            updateTicketData += OnHistoryClicked;
        }

        void OnHistoryClicked(GameUtil.GameHistory obj)
        {
            ticketDataTab.UpdateTicketData(obj);
        }

        void Init()
        {
            gameName.text = "Andar Bahar Timer";
            playerName.text = Aptitude.GameController.Instance.userName;
            gameID.text = gameS.txtRoomID.text;

            viewHistory.onClick.RemoveAllListeners();
            viewHistory.onClick.AddListener(OnHistoryPressed);
            // Old listeners are removed first, so each Init leaves a single refresh handler.
            refreshBtn.onClick.RemoveAllListeners();
            refreshBtn.onClick.AddListener(OnHistoryPressed);
            // The blocker covers the page controls while a page request is running;
            // ChangeReportPage shows it and LoadData hides it.
            historyPageControl.EnableBlocker(false);
            historyPageControl.RemoveListeners();
            historyPageControl.increaseBtn.onClick.AddListener(()=>{ChangeReportPage(true);});
            historyPageControl.decreaseBtn.onClick.AddListener(()=>{ChangeReportPage(false);});
        }

        public void ChangeReportPage(bool increase)
        {
            // Kept disabled until LoadData finishes, so the view button cannot start a fresh load
            // while this page loads.
            viewHistory.interactable=false;
            // Milliseconds from the Unix epoch to midnight of today's local date, taken as if that
            // date were UTC; the "####" format below prints it as a whole number with no
            // separators.
            System.TimeSpan epochTicks = new System.TimeSpan(new System.DateTime (1970, 1, 1).Ticks);
                System.TimeSpan unixTicks = new System.TimeSpan (new System.DateTime (System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day).Ticks);
                System.TimeSpan timeSpan = unixTicks.Subtract(epochTicks);

            string from = gamehistory0.date;
            string to = gamehistory1.date;
            // An empty calendar date falls back to today's midnight value, so the query always
            // carries both bounds.
            if(from == string.Empty)
            {
                from = timeSpan.TotalMilliseconds.ToString("####");
            }
            if(to == string.Empty)
            {
                to = timeSpan.TotalMilliseconds.ToString("####");
            }

            Debug.Log(from+" "+to);
            // Next only moves while on page 1 to totalPages minus 1, and previous while on page 1
            // to totalPages; LoadData disables the previous button on page 1. Example: page 3 of 5
            // at offset 200 goes to page 4 at offset 300.
            if(increase){
                if(currentpageNumber < totalPages && currentpageNumber >0){
                    currentOffset+=100;
                    currentpageNumber+=1;
                }
            } else
            {
                if(currentpageNumber >0 && currentpageNumber<=totalPages){
                    Debug.Log(currentpageNumber+" page no "+totalCurrentEntry);
                    currentOffset-=100;
                    currentpageNumber-=1;
                }
            }
            // The time parameter carries the same midnight value even when calendar dates are set.
            string TIME1 = timeSpan.TotalMilliseconds.ToString("####");
            // The user name is escaped because it is free text; the dates and the time are digit
            // strings and go in as they are.
            string url="https://cp.gamehistory.example/history/index?username="+System.Uri.EscapeDataString(Aptitude.GameController.Instance.userName)+"&game=ABC1&fromDate="+from+"&toDate="+to+"&time="+TIME1+"&offset="+currentOffset;
            Debug.Log(url);
            // WWW starts the request on construction; LoadData only waits for it to finish.
            WWW urlUpdate = new WWW(url);
            StartCoroutine(LoadData(urlUpdate));
            historyPageControl.EnableBlocker(true);
        }

        /// <summary>
        /// Full reload from the first page: Init runs each time so the button bindings are rebuilt,
        /// and ticketDataTab.Init switches the ticket view to its empty panel.
        /// </summary>
        public void OnHistoryPressed()
        {
            Init();
            ticketDataTab.Init();
            
            System.TimeSpan epochTicks = new System.TimeSpan(new System.DateTime (1970, 1, 1).Ticks);
                System.TimeSpan unixTicks = new System.TimeSpan (new System.DateTime (System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day).Ticks);
                System.TimeSpan timeSpan = unixTicks.Subtract(epochTicks);
            
            string from = gamehistory0.date;
            string to = gamehistory1.date;

            gamehistory0.ShowCalendar(target);
            gamehistory1.ShowCalendar(target);
            if(from == string.Empty)
            {
                from = timeSpan.TotalMilliseconds.ToString("####");
            }
            if(to == string.Empty)
            {
                to = timeSpan.TotalMilliseconds.ToString("####");
            }
            int offset = 0;
            // Hidden again by PopulateGameHistory on success or by the catch in LoadData.
            gameHistoryLoadingPanel.SetActive(true);
            string TIME = timeSpan.TotalMilliseconds.ToString("####");
            string url = "https://cp.gamehistory.example/history/index?username="+System.Uri.EscapeDataString(Aptitude.GameController.Instance.userName)+"&game=ABC1&fromDate="+from+"&toDate="+to+"&time="+TIME+"&offset="+offset;
            currentpageNumber=1;
            currentOffset=0;
            WWW urlUpdate = new WWW(url);

            // The GameObject is activated first because Unity will not start a coroutine on an
            // inactive object.
            gameObject.SetActive(true);
            StartCoroutine(LoadData(urlUpdate));
        }
        /// <summary>
        /// Returns the response body once the request is done, otherwise placeholder text that the
        /// JSON parser would reject; LoadData only calls it after isDone.
        /// </summary>
        string jsonData(WWW url){             
            if(url.isDone)
            {
                return url.text;
            } else
            {
                return "not loaded";
            }
            
        }
        IEnumerator LoadData( WWW url){
            Debug.Log(url.url);
                // Yields one frame at a time until the request completes; there is no timeout.
                while(!url.isDone)
                {
                    yield return null;
                }
                try {
                string jsonData_S = jsonData(url);
                // The request is disposed once its body has been read into a string.
                url.Dispose();
                JsonData data1 = JsonMapper.ToObject(jsonData_S);
                
                // The shared list is emptied before parsing, so afterwards it holds only this
                // page.
                Aptitude.GameController.Instance.gameHistory.Clear();
                totalCurrentEntry=0;
                JsonData s = data1["data"];
                
                // totalPages is totalCount divided by 100, rounded up. Example: 250 goes to 150
                // and then 50 in two loop steps, and the remaining 50 adds a third page; 200 stops
                // at 100 and gives 2; 0 gives no pages.
                int totalEntrys = (int)data1["totalCount"];
                totalPages=0;
                Debug.Log(totalEntrys+" total entrys");
                while(totalEntrys>100){
                    totalPages++;
                    totalEntrys-=100;
                }
                if(totalEntrys>0)
                    totalPages+=1;
                // Each entry's fields are read by key with explicit casts; a missing key or a
                // value of another JSON type throws, and the catch below abandons the page.
                for (int i = 0; i < s.Count; i++)
                {
                    int tId = (int)s[i]["ticketId"];
                    int pCs = (int)s[i]["playedChips"];
                    int wCs = (int)s[i]["winChips"];
                    bool claimedd = (bool)s[i]["claimed"];
                    int gameIdd = (int)s[i]["gameId"];
                    double comm=(double)s[i]["stokezPoints"];
                    string LN = (string)s[i]["luckyNo"];
                    int PSV = (int)s[i]["bonusSpinVal"];
                    string drawTime = (string)s[i]["spinTime"];
                    string ticketTime=(string)s[i]["ticketTime"];
                    string claimTime = (string)s[i]["claimedDate"];
                    bool canceled = (bool)s[i]["cancelled"];
                    bool hasBonus = (bool)s[i]["bonusSpin"];
                    int sPoint = (int)s[i]["startChips"];
                    int ePoint = (int)s[i]["endChips"];
                    
                    List<GameUtil.Bets> betS = new List<GameUtil.Bets>();
                    List<GameUtil.Bets> betD = new List<GameUtil.Bets>();
                    List<GameUtil.Bets> betT = new List<GameUtil.Bets>();

                    string gID = gameIdd.ToString();
                    for(int j = 0; j < s[i]["bets"].Count; j++)
                    {
                        string seatNo=(string)s[i]["bets"][j]["seatNo"];
                        int chips=(int)s[i]["bets"][j]["chips"];
                        double prize=(int)s[i]["bets"][j]["prize"];
                        GameUtil.Bets b = new GameUtil.Bets(seatNo,chips,prize);
                        // Bets are split by seat string length into one-, two- and three-character
                        // lists; seats of any other length are dropped.
                        if(seatNo.Length==1){
                            betS.Add(b);
                        } else if(seatNo.Length==2){
                            betD.Add(b);
                        } else if(seatNo.Length==3){
                            betT.Add(b);
                        }
                        
                    }
                    // Each list is sorted by comparing seat strings as text, so "10" sorts before
                    // "9".
                    betS.Sort((GameUtil.Bets x, GameUtil.Bets y) =>
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    betD.Sort((GameUtil.Bets x, GameUtil.Bets y) =>
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });
                    betT.Sort((GameUtil.Bets x, GameUtil.Bets y) =>
                    {
                        return x.seatNo.CompareTo(y.seatNo);
                    });

                    List<GameUtil.GroupBets> groupBets = new List<GameUtil.GroupBets>();
                    // Group bets are kept in the order the server sent them.
                    for(int a = 0; a < s[i]["groupBets"].Count; a++)
                    {
                        string gName = (string)s[i]["groupBets"][a]["group"];
                        string GseatNo = (string)s[i]["groupBets"][a]["seatNo"];
                        int gChips = (int)s[i]["groupBets"][a]["chips"];
                        double gPrize = (int)s[i]["groupBets"][a]["prize"];
                        GameUtil.GroupBets bg = new GameUtil.GroupBets(gName, GseatNo, gChips, gPrize);
                        groupBets.Add(bg);
                    }

                    GameUtil.GameHistory gh = new GameUtil.GameHistory(gID, (float)pCs, wCs, claimedd, tId, betS, betD, betT, LN, PSV,drawTime,ticketTime, canceled, comm, groupBets, hasBonus, sPoint, ePoint);
                    Aptitude.GameController.Instance.gameHistory.Add(gh);
                }
                // With no entries, both page buttons stay disabled.
                if(Aptitude.GameController.Instance.gameHistory.Count>0){
                    // Page 1 of several enables only next; a single page enables neither; the last
                    // of several pages enables only previous; any other page, such as 2 of 3,
                    // enables both.
                    if(currentpageNumber == 1 && totalPages > 1)
                    {
                        historyPageControl.decreaseBtn.interactable=false;
                        historyPageControl.increaseBtn.interactable=true;
                    } else if(currentpageNumber==1 && currentpageNumber == totalPages)
                    {
                       historyPageControl.decreaseBtn.interactable=false;
                        historyPageControl.increaseBtn.interactable=false; 
                    }else if(currentpageNumber==totalPages && currentpageNumber>1)
                    {
                        historyPageControl.decreaseBtn.interactable=true;
                        historyPageControl.increaseBtn.interactable=false;
                    }else{
                        historyPageControl.decreaseBtn.interactable=true;
                        historyPageControl.increaseBtn.interactable=true;
                    }
                } else{
                    historyPageControl.decreaseBtn.interactable=false;
                    historyPageControl.increaseBtn.interactable=false;
                    historyPageControl.pageNumberTxt.text=0.ToString();
                }
                historyPageControl.pageNumberTxt.text=currentpageNumber.ToString();
                // Controls disabled for the request are restored before the rows are rebuilt.
                historyPageControl.blocker.SetActive(false);
                viewHistory.interactable=true;
                PrepareGameHistory();
                } catch (System.Exception e) {
                    Debug.LogException(e);
                    historyPageControl.blocker.SetActive(false);
                    viewHistory.interactable=true;
                    gameHistoryLoadingPanel.SetActive(false);
                }
        }

        private void PrepareGameHistory()
        {
            ClearGameHistory(this.gameHistoryCont);
            var GS = Aptitude.GameController.Instance;
            PopulateGameHistory(GS.gameHistory);
        }

        private void ClearGameHistory(GameObject gameHistoryContainer)
        {
            // Rows live under the first child of gameHistoryCont's first child. Destroy takes
            // effect at the end of the frame, so the children remain in place while this loop
            // walks them.
            foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(child.gameObject);
            }
        }

        private void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
        {
            int count = 0;
            var contentSizeDelta = gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta;
            // Content height is the row count times the prefab height plus one; for example, 10
            // rows of height 40 give 410.
            gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(contentSizeDelta.x, gameHistoryList.Count * (gameHistoryPrefab.GetComponent<RectTransform>().sizeDelta.y + 1));
            foreach (GameUtil.GameHistory gameHistory in gameHistoryList)
            {
                GameObject gameHist = GameObject.Instantiate(gameHistoryPrefab);
                gameHist.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0).transform, false);
                // Rows are numbered from 1; a row is marked current when its gameId equals the
                // spin id in progress, which blanks its result cells.
                gameHist.GetComponent<GameHistoryItemAB>().UpdateHistory(count + 1, gameHistory, updateTicketData, Aptitude.GameController.Instance.spinID == gameHistory.gameId);
                gameHist.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                count++;
            }
            gameHistoryLoadingPanel.SetActive(false);
        }

        internal void EnablePanel(bool v)
        {
            gameObject.SetActive(v);
        }
    }
}
