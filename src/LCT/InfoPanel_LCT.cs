/*
 * Runs a tabbed information panel with history, result, rules and report pages, showing one page
 * at a time. Opening the panel or pressing the history tab sends a WWW request for the player's
 * past rounds. A coroutine waits for the reply and parses the JSON with LitJson into
 * GameUtil.GameHistory records in the shared game controller's list. It then rebuilds the
 * scrolling list with one HistoryItem_LCT per record and writes the played, won and end totals.
 * The other tabs only switch which page is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LCT
{
    // this script used for enabling and disabling information panel
    public class InfoPanel_LCT : MonoBehaviour
    {
        enum PanelState
        {
            HISTORY, RESULT, RULES, REPORT
        }

        [Space]
        //buttons
        public Button closeBtn;
        [Header("Buttons")]
        public Button historyBtn;
        public Button resultBtn, rulesBtn, reportBtn;
        [Header("Sprite")]
        public Sprite enableBtnBg;
        public Sprite disableBtnBg;
        [Header("Panels")]
        //Panels
        public GameObject historyPanel;
        public GameObject resultPanel, rulesPanel, reportPanel;
        [Header("Loading panels")]
        public GameObject historyloadingpanel;
        [Header("Prefabs")]
        public GameObject historyPrefab;
        public GameObject resultPrefab;
        [Header("Constants")]
        public GameObject gameHistoryCont;
        public GameObject resultCont;
        public Text playTotalT;
        public Text wonTotalT;
        public Text endPTotalT;

        public int totalPages;
        public int currentpageNumber;
        public int totalCurrentEntry;
        public int currentOffset;


        GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }

        void Awake()
        {
            // add buttons listener
            historyBtn.onClick.RemoveAllListeners();
            // Runtime listeners are cleared before adding, so each tab fires its handler once per
            // click.
            resultBtn.onClick.RemoveAllListeners();
            rulesBtn.onClick.RemoveAllListeners();
            reportBtn.onClick.RemoveAllListeners();
            historyBtn.onClick.AddListener(() => OnHistoryClicked(false));
            resultBtn.onClick.AddListener(OnResultClicked);
            rulesBtn.onClick.AddListener(OnRuleClicked);
            reportBtn.onClick.AddListener(OnReportClicked);
            closeBtn.onClick.AddListener(() => EnablePanel(false));
        }        

        #region enable panels
        internal void OnHistoryClicked(bool useData)
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            // Selects the history tab and shows the loading overlay until PopulateGameHistory
            // hides it.
            EnablePanel(PanelState.HISTORY, true);
                historyloadingpanel.SetActive(true);
                // Milliseconds from the Unix epoch to today's local midnight. Both strings get the
                // same value and are only written to the log.
                DateTime epochStart = new DateTime(1970, 01, 01);
                DateTime currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                TimeSpan timeSpan = currentDate - epochStart;

                string fromTime = timeSpan.TotalMilliseconds.ToString("####");
                string tillTime = timeSpan.TotalMilliseconds.ToString("####");
                Debug.Log(fromTime + " " + tillTime);
                historyloadingpanel.SetActive(true);
                // The request identifies the player by user name and the game by gameS.gameID.
                string url = "https://history.example/games/gameHistoryREST/index?username=" + Uri.EscapeDataString(Aptitude.GameController.Instance.userName) + "&gameName=" + gameS.gameID;
                Debug.Log(url);
                WWW response = new WWW(url);
                StartCoroutine(LoadData(response));
                gameObject.SetActive(true);
        }

        private void OnResultClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RESULT, true);
        }

        private void OnRuleClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RULES, true);
        }

        private void OnReportClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.REPORT, true);
        }
        #endregion
        /// <summary>
        /// Polls the request once per frame until it finishes. The reply must hold a "totalCount"
        /// integer and a "data" array, because the explicit LitJson casts require those JSON types.
        /// </summary>
        private IEnumerator LoadData(WWW url)
        {
            while (!url.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(url.error))
            {
                Debug.Log(url.error);
                historyloadingpanel.SetActive(false);
                yield break;
            }
            string data = jsonData(url);
            url.Dispose();


            SFSLitJson.JsonData gamedata = SFSLitJson.JsonMapper.ToObject(data);

            // The shared history list is emptied before new records are added, so each load
            // replaces the previous one.
            Aptitude.GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;
            SFSLitJson.JsonData data1 = gamedata["data"];
            int totalEntrys = (int)gamedata["totalCount"];
            totalPages = 0;
            Debug.Log(totalEntrys + " total entrys");
            // Pages hold 100 entries each. A total of 250 gives 3 pages, 200 gives 2, and 0 gives
            // none.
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
                int wCs = (int)data1[i]["winChips"];
                int gameIdd = (int)data1[i]["gameId"];
                int PSV = (int)data1[i]["bonusSpinVal"];
                string LN = (string)data1[i]["luckyNo"];
                List<GameUtil.Bets> bet1List = new List<GameUtil.Bets>();
                List<GameUtil.Bets> bet2List = new List<GameUtil.Bets>();
                List<GameUtil.Bets> bet3List = new List<GameUtil.Bets>();
                string gameid = gameIdd.ToString();

                // Inserts "LC" in the middle of the numeric id. For example, "12345" has half
                // length 2, so it becomes "12LC345".
                int halfLength = gameid.Length / 2;
                string tempI = gameid.Substring(0, halfLength);
                string tempII = gameid.Substring(halfLength, gameid.Length - halfLength);
                gameid = tempI + "LC" + tempII;
                for (int j = 0; j < data1[i]["bets"].Count; j++)
                {
                    string sNo = (string)data1[i]["bets"][j]["seatNo"];
                    int chips = (int)data1[i]["bets"][j]["chips"];
                    double prize = (double)data1[i]["bets"][j]["prize"];
                    GameUtil.Bets bet = new GameUtil.Bets(sNo, chips, prize);
                    // Bets are grouped by seat label length (1, 2 or 3 characters); labels of any
                    // other length are dropped.
                    if (sNo.Length == 1)
                    {
                        bet1List.Add(bet);
                    }
                    else if (sNo.Length == 2)
                    {
                        bet2List.Add(bet);
                    }
                    else if (sNo.Length == 3)
                    {
                        bet3List.Add(bet);
                    }
                }
                // Each list holds labels of a single length, so for digit labels the string order
                // matches numeric order.
                bet1List.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                bet2List.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                bet3List.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                List<GameUtil.GroupBets> gpBetList = new List<GameUtil.GroupBets>();
                // Group bets are kept in the order the server sent them.
                for (int j = 0; j < data1[i]["groupBets"].Count; j++)
                {
                    string group = (string)data1[i]["groupBets"][j]["group"];
                    string seatno = (string)data1[i]["groupBets"][j]["seatNo"];
                    int chips = (int)data1[i]["groupBets"][j]["chips"];
                    double prize = (double)data1[i]["groupBets"][j]["prize"];
                    GameUtil.GroupBets gpBets = new GameUtil.GroupBets(group, seatno, chips, prize);
                    gpBetList.Add(gpBets);
                }
                GameUtil.GameHistory gameHistory = new GameUtil.GameHistory(pCs, wCs, gameid, PSV, LN, bet1List, bet2List, bet3List, gpBetList);
                Aptitude.GameController.Instance.gameHistory.Add(gameHistory);

            }
            PrepareGameHistory();

        }

        /// <summary>
        /// Old rows must be removed before the shared list is drawn again, or the rows would pile
        /// up.
        /// </summary>
        void PrepareGameHistory()
        {
            ClearGameHistory(gameHistoryCont);

            Aptitude.GameController gS = Aptitude.GameController.Instance;

            PopulateGameHistory(gS.gameHistory);

        }

        void ClearGameHistory(GameObject gameHistoryContainer)
        {
            // Rows live under the container's first grandchild. Destroy takes effect at the end of
            // the frame.
            foreach (Transform records in gameHistoryContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(records.gameObject);
            }
        }

        /// <summary>
        /// Maps lucky number n to numberIcons[n - 1], so "1" picks the first icon. An empty value
        /// gives no icon; any other must parse to a number from 1 to the icon count.
        /// </summary>
        private Sprite LC12ResultProcess(string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;
            int temp = int.Parse(data);
            Sprite temp1 = gameS.numberIcons[temp - 1];
            return temp1;
        }

        void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
        {
            int sNo = 0;
            double playChips = 0, won = 0, endP = 0;
            Vector2 gameItemSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);
            Debug.Log("count: " + gameHistoryList.Count);
            // Content height is (50 + 10) × count, so 4 records give 240.
            gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(gameItemSize.x, (gameItemSize.y + 10) * gameHistoryList.Count);

            foreach (GameUtil.GameHistory records in gameHistoryList)
            {
                GameObject singleRecord = Instantiate(historyPrefab);
                singleRecord.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                // fill each items in the position
                singleRecord.GetComponent<HistoryItem_LCT>().UpdateHistory(sNo + 1, records, LC12ResultProcess(records.luckyNo));

                // getting total played, won and end amount
                playChips += records.playedChips;
                won += records.winChips;
                // The end figure adds up played minus won for each round. For example, 100 played
                // and 30 won adds 70.
                double tempValue = (records.playedChips - records.winChips);
                endP += tempValue;
                singleRecord.name = sNo + "H";
                singleRecord.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Rows are stacked downward at x 50, with a 10-unit gap. For example, with a row
                // height of 40, index 2 sits at y −100.
                singleRecord.transform.localPosition = new Vector3(50, -(sNo * singleRecord.GetComponent<RectTransform>().sizeDelta.y + sNo * 10), 0);
                sNo++;
            }


            // setting total played, won and end amounts
            if (playTotalT)
            {
                playTotalT.text = playChips.ToString();
            }
            if (wonTotalT)
            {
                wonTotalT.text = won.ToString();
            }
            if (endPTotalT)
            {
                endPTotalT.text = endP.ToString();
            }

            historyloadingpanel.SetActive(false);
        }

        /// <summary>
        /// LoadData calls this only after isDone, so it returns the response text there.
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

        //only one panel can be selected at once
        private void EnablePanel(PanelState panelState, bool enable)
        {
            // Every page is hidden and every tab dimmed first. The chosen tab is then highlighted
            // and its page shown according to enable, so enable false leaves all pages hidden.
            historyPanel.SetActive(false);
            resultPanel.SetActive(false);
            rulesPanel.SetActive(false);
            reportPanel.SetActive(false);
            historyBtn.image.sprite = disableBtnBg;
            resultBtn.image.sprite = disableBtnBg;
            rulesBtn.image.sprite = disableBtnBg;
            reportBtn.image.sprite = disableBtnBg;
            switch (panelState)
            {
                case PanelState.HISTORY:
                    historyPanel.SetActive(enable);
                    historyBtn.image.sprite = enableBtnBg;
                    break;
                case PanelState.RESULT:
                    resultPanel.SetActive(enable);
                    resultBtn.image.sprite = enableBtnBg;
                    break;
                case PanelState.RULES:
                    rulesPanel.SetActive(enable);
                    rulesBtn.image.sprite = enableBtnBg;
                    break;
                case PanelState.REPORT:
                    reportPanel.SetActive(enable);
                    reportBtn.image.sprite = enableBtnBg;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Opening the panel always lands on the history tab and reloads its data.
        /// </summary>
        internal void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
            if (enable)
            {
                OnHistoryClicked(false);
            }
        }

    }
}
