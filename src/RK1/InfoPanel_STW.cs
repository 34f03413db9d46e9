using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SFSLitJson;
using GameUtil;
using Aptitude;

namespace RK1
{
    /// <summary>
    /// Info overlay with four tabs (history, result, rules, report); at most one tab panel is
    /// visible at a time.
    /// </summary>
    public class InfoPanel_STW : MonoBehaviour
    {
        [Space()]
        public Button closeBtn;
        [Header("Buttons")]
        public Button historyBtn;
        public Button resultBtn, rulesBtn, reportBtn;
        [Header("Sprite")]
        public Sprite enableBtnBg;
        public Sprite disableBtnBg;
        [Header("Panels")]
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
        public Text playTotalT, wonTotalT, endPTotalT;
        public int totalPages, currentpageNumber, totalCurrentEntry, currentOffset;


        enum PanelState
        {
            HISTORY,
            RESULT,
            RULES,
            REPORT
        }

        /// <summary>
        /// Looked up on every access, so a GameRK must sit on this object or an ancestor.
        /// </summary>
        GameRK gameS { get { return GetComponentInParent<GameRK>(); } }

        void Awake()
        {
            // Clears listeners wired in the Inspector so each tab button runs only the handler
            // added below.
            historyBtn.onClick.RemoveAllListeners();
            resultBtn.onClick.RemoveAllListeners();
            rulesBtn.onClick.RemoveAllListeners();
            reportBtn.onClick.RemoveAllListeners();

            historyBtn.onClick.AddListener(delegate
            {
                OnHistoryClicked(false);
            });
            resultBtn.onClick.AddListener(OnResultClicked);
            rulesBtn.onClick.AddListener(OnRuleClicked);
            reportBtn.onClick.AddListener(OnReportClicked);
            closeBtn.onClick.AddListener(delegate
            {
                EnablePanel(false);
            });
        }

        /// <summary>
        /// Shows the history tab with its loading overlay, then requests this user's history for
        /// the current game; the overlay stays up until PopulateGameHistory hides it.
        /// </summary>
        internal void OnHistoryClicked(bool useData)
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.HISTORY, true);
            historyloadingpanel.SetActive(true);

            DateTime start = new DateTime(1970, 1, 1);
            DateTime oldDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = oldDate - start;
            string myDateEpochValue = span.TotalMilliseconds.ToString("####");
            string myOTDateEpochValue = span.TotalMilliseconds.ToString("####");

            Debug.Log(myDateEpochValue + " " + myOTDateEpochValue);

            historyloadingpanel.SetActive(true);

                string url = "https://games.example/api/gameHistoryREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName)+"&gameName="+gameS.gameID;
            Debug.Log(url);
                WWW www = new WWW(url);
                StartCoroutine(LoadData(www));
         

            gameObject.SetActive(true);
        }

        void OnResultClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RESULT, true);
        }
        void OnRuleClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RULES, true);
        }
        void OnReportClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.REPORT, true);
        }

        /// <summary>
        /// Waits a frame at a time until the request finishes, then rebuilds
        /// GameController.Instance.gameHistory from scratch, so repeated clicks never accumulate
        /// entries.
        /// </summary>
        IEnumerator LoadData(WWW url)
        {
            while (!url.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(url.error))
            {
                Debug.Log(url.error);
                url.Dispose();
                historyloadingpanel.SetActive(false);
                yield break;
            }

            string data = jsonData(url);
            url.Dispose();

            JsonData itemData = JsonMapper.ToObject(data);
            GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData historyItems = itemData["data"];
            // totalCount is the server-side total, while data holds only the entries actually
            // returned.
            int totalEntrys = (int)itemData["totalCount"];

            totalPages = 0;
            Debug.Log(totalEntrys + " total entrys");
            // Ceiling division by a page size of 100: 250 gives 3 pages, 100 gives 1, 0 gives 0.
            while (totalEntrys > 100)
            {
                totalPages++;
                totalEntrys -= 100;
            }
            if (totalEntrys > 0)
            {
                totalPages++;
            }

            // The explicit JsonData casts expect each field in exactly this JSON type.
            for (int i = 0; i < historyItems.Count; i++)
            {
                int playedChips = (int)historyItems[i]["playedChips"];
                int winChips = (int)historyItems[i]["winChips"];
                int gameIdd = (int)historyItems[i]["gameId"];
                int psv = (int)historyItems[i]["bonusSpinVal"];
                string luckyNo = (string)historyItems[i]["luckyNo"];

                List<Bets> OneTYpeBets = new List<Bets>();
                List<Bets> TwoTYpeBets = new List<Bets>();
                List<Bets> ThreeTypeBets = new List<Bets>();

                string tablegameId = gameIdd.ToString();
                // Inserts "STW" in the middle of the numeric id; an odd length puts the extra
                // digit on the right, e.g. 12345 becomes "12STW345".
                int ni = tablegameId.Length / 2;

                string s11 = tablegameId.Substring(0, ni);
                string s22 = tablegameId.Substring(ni, tablegameId.Length - ni);
                tablegameId = s11 + "STW" + s22;
                string seatNo;
                int chips;

                double prize;

                for (int j = 0; j < historyItems[i]["bets"].Count; j++)
                {
                    seatNo = (string)historyItems[i]["bets"][j]["seatNo"];
                    chips = (int)historyItems[i]["bets"][j]["chips"];
                    prize = JsonNumber.ToDouble(historyItems[i]["bets"][j]["prize"]);

                    Bets bet = new Bets(seatNo, chips, prize);
                    // Bets are grouped by seatNo length; lengths other than 1 to 3 are not kept.
                    if (seatNo.Length == 1)
                    {
                        OneTYpeBets.Add(bet);
                    }
                    else if (seatNo.Length == 2)
                    {
                        TwoTYpeBets.Add(bet);
                    }
                    else if (seatNo.Length == 3)
                    {
                        ThreeTypeBets.Add(bet);
                    }
                }

                // Every seatNo in a bucket has the same length, so this string sort orders
                // digit-only seats as numbers would, e.g. "07" before "12".
                OneTYpeBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                TwoTYpeBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                ThreeTypeBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });


                List<GroupBets> grpBets = new List<GroupBets>();

                string grp, seat;

                int chip;

                double prize1;

                for (int j = 0; j < historyItems[i]["groupBets"].Count; j++)
                {
                    grp = (string)historyItems[i]["groupBets"][j]["group"];
                    seat = (string)historyItems[i]["groupBets"][j]["seatNo"];
                    chip = (int)historyItems[i]["groupBets"][j]["chips"];
                    prize1 = (double)historyItems[i]["groupBets"][j]["prize"];


                    GroupBets groupBet = new GroupBets(grp, seat, chip, prize1);

                    grpBets.Add(groupBet);
                }


                // Stored under the formatted table id, not the raw numeric gameId.
                GameHistory gameHistory = new GameHistory((float)playedChips, winChips, tablegameId, psv, luckyNo, OneTYpeBets, TwoTYpeBets, ThreeTypeBets, grpBets);

                GameController.Instance.gameHistory.Add(gameHistory);
            }
            PrepareGameHistory();
        }

        private void PrepareGameHistory()
        {
            ClearGameHistory(gameHistoryCont);
            GameController gameController = GameController.Instance;

            PopulateGameHistory(gameController.gameHistory);
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so destroying while enumerating the
        /// transform skips no child.
        /// </summary>
        private void ClearGameHistory(GameObject gameHistoryContainer)
        {
            // Rows live under the first child of the container's first child; PopulateGameHistory
            // uses the same path.
            foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Lays out one row per entry and sums the totals; the end amount is played minus won per
        /// entry, e.g. played 100 and won 30 adds 70.
        /// </summary>
        private void PopulateGameHistory(List<GameHistory> gameHistoryList)
        {
            int iterator = 0;
            float pCs = 0;
            double wCs = 0;
            double eAmt = 0;
            Vector2 gridSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);
            Debug.Log("count: " + gameHistoryList.Count);
            // Content height is 50 * 11 per entry, so 4 entries give 2200.
            gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
                new Vector2(gridSize.x, gridSize.y * (gameHistoryList.Count + (gameHistoryList.Count * 1) * 10));
            foreach (GameHistory gh in gameHistoryList)
            {
                GameObject gameHistoryGameObject = Instantiate(historyPrefab);
                gameHistoryGameObject.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                gameHistoryGameObject.GetComponent<HistoryItem_STW>().UpdateHistory(iterator + 1, gh);
                pCs += gh.playedChips;
                wCs += gh.winChips;
                double amt = (gh.playedChips - gh.winChips);
                eAmt += amt;

                gameHistoryGameObject.name = iterator + "H";
                gameHistoryGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Row i sits i * (row height + 10) below the top, at a fixed x of 50.
                gameHistoryGameObject.transform.localPosition = new Vector3(50, -(iterator * gameHistoryGameObject.GetComponent<RectTransform>().sizeDelta.y + iterator * 10), 0f);
                iterator++;
            }
            // The total labels are optional; Unity's object null test lets a prefab leave any of
            // them unassigned.
            if (playTotalT)
                playTotalT.text = pCs.ToString();
            if (wonTotalT)
                wonTotalT.text = wCs.ToString();
            if (endPTotalT)
                endPTotalT.text = eAmt.ToString();
            // Hidden only here, after the rows and totals are in place.
            historyloadingpanel.SetActive(false);

        }


        /// <summary>
        /// Returns the response body once the request is done; LoadData calls this only after
        /// isDone.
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
        /// Hides all four panels and dims all buttons first, then shows the chosen one; with enable
        /// false no panel shows but the chosen button still gets the enabled sprite.
        /// </summary>
        private void EnablePanel(PanelState panelState, bool enable)
        {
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
            }
        }
        /// <summary>
        /// Opening the panel always lands on the rules tab.
        /// </summary>
        internal void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
            if (enable)
            {
                OnRuleClicked();
            }
        }
    }
}
