using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SFSLitJson;
using System.Collections.Generic;
using Aptitude;
using System.Linq;
using UnityEngine.Assertions;
using System;
using INU;
using UnityEngine.Events;

namespace LC12
{
    /// <summary>
    /// Info panel with four tabs. Every time the history tab opens, history is fetched again from
    /// the game server.
    /// </summary>
    public class InfoPanel_LC : MonoBehaviour
    {
        private GameLC12 gameS { get { return GetComponentInParent<GameLC12>(); } }

        enum PanelState { HISTORY, RESULT, RULES, REPORT }

        [Space]
        public Button closeBtn;

        [Header("Buttons")]
        public Button historyBtn;
        public Button resultBtn;
        public Button rulesBtn;
        public Button reportBtn;

        [Header("Sprite")]
        public Sprite enableBtnBg;
        public Sprite disableBtnBg;

        [Header("Panels")]
        public GameObject historyPanel;
        public GameObject resultPanel;
        public GameObject rulesPanel;
        public GameObject reportPanel;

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


        void Awake()
        {

            //Button onclick listners
            historyBtn.onClick.RemoveAllListeners();
            resultBtn.onClick.RemoveAllListeners();
            rulesBtn.onClick.RemoveAllListeners();
            reportBtn.onClick.RemoveAllListeners();

            // Old listeners on the tab buttons are removed first, so each tab has one handler.
            // closeBtn is not cleared first.
            historyBtn.onClick.AddListener(() => { OnHistoryClicked(false); });
            resultBtn.onClick.AddListener(OnResultClicked);
            rulesBtn.onClick.AddListener(OnRuleClicked);
            reportBtn.onClick.AddListener(OnReportClicked);

            closeBtn.onClick.AddListener(() => { EnablePanel(false); });
        }

        internal void OnHistoryClicked(bool useData)
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.HISTORY, true);
            historyloadingpanel.SetActive(true);

            System.DateTime start = new System.DateTime(1970, 1, 1);
            System.DateTime end = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            System.TimeSpan totalTime = end - start;
            string startDate = totalTime.TotalMilliseconds.ToString("####");
            string endDate = totalTime.TotalMilliseconds.ToString("####");
            Debug.Log(startDate + " " + endDate);

            historyloadingpanel.SetActive(true);
            // Each call starts a new request and coroutine. Whichever finishes replaces
            // gameHistory and rebuilds the list.
            string _url = "https://cp.tornevan.net/branerex/gameHistoryREST/index?username=" + Uri.EscapeDataString(GameController.Instance.userName) + "&gameName=" + gameS.gameID;
            Debug.Log(_url);
            var url = new WWW(_url);
            StartCoroutine(LoadData(url));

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

        /// <summary>
        /// Waits one frame at a time until the download is done. The response must hold a "data"
        /// array and a "totalCount" number, because a missing key throws.
        /// </summary>
        IEnumerator LoadData(WWW url)
        {
            while (!url.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(url.error) || string.IsNullOrEmpty(url.text))
            {
                Debug.Log(url.error);
                url.Dispose();
                historyloadingpanel.SetActive(false);
                yield break;
            }

            var data = jsonData(url);
            url.Dispose();

            JsonData JsonData = JsonMapper.ToObject(data);
            Aptitude.GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData dataTower = JsonData["data"];
            int totalEntrys = (int)JsonData ["totalCount"];
            totalPages = 0;


            Debug.Log(totalEntrys + " total entrys");

            // Pages hold 100 entries: 250 gives 3 pages, 200 gives 2, and 0 gives 0.
            while (totalEntrys > 100) {
                totalPages++;
                totalEntrys -= 100;
            }
            if (totalEntrys > 0)
                totalPages++;

            for (int i = 0; i < dataTower.Count; i++)
            {
                int pCs = (int)dataTower[i]["playedChips"];
                int wCs = (int)dataTower[i]["winChips"];
                int gameIdd = (int)dataTower [i]["gameId"];
                int PSV = (int)dataTower [i]["bonusSpinVal"];
                string LN = (string)dataTower [i]["luckyNo"];
                List<GameUtil.Bets> single = new List<GameUtil.Bets>();
                List<GameUtil.Bets> doubles = new List<GameUtil.Bets>();
                List<GameUtil.Bets> triple = new List<GameUtil.Bets>();
                string gameId = (gameIdd.ToString());
                // The game id is split in half with "LC" between the halves: 123456 becomes
                // "123LC456". An odd length puts the extra digit in the second half, so 12345
                // becomes "12LC345".
                int length = gameId.Length / 2;
                string strGameID = gameId.Substring(0, length);
                string roundNoFromSerial = gameId.Substring(length, gameId.Length - length);

                gameId = strGameID + "LC" + roundNoFromSerial;

                for (int j = 0; j < dataTower[i]["bets"].Count; j++)
                {
                    string seatNo = (string)dataTower[i]["bets"][j]["seatNo"];
                    int chips = (int)dataTower[i]["bets"][j]["chips"];
                    double prize = (double)dataTower[i]["bets"][j]["prize"];
                    GameUtil.Bets bet = new GameUtil.Bets(seatNo, chips, prize);
                    // Bets are grouped by seat number length 1, 2 or 3. Other lengths are dropped
                    // from the lists.
                    if (seatNo.Length == 1)
                        single.Add(bet);
                    else if (seatNo.Length == 2)
                        doubles.Add(bet);
                    else if (seatNo.Length == 3)
                        triple.Add(bet);
                }
                single.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                doubles.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                triple.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                List<GameUtil.GroupBets> groupBet = new List<GameUtil.GroupBets>();
                for (int j = 0; j < dataTower[i]["groupBets"].Count; j++)
                {
                    string gropType = (string)dataTower[i]["groupBets"][j]["group"];
                    string seatNo = (string)dataTower[i]["groupBets"][j]["seatNo"];
                    int chips = (int)dataTower[i]["groupBets"][j]["chips"];
                    double prize = (double)dataTower[i]["groupBets"][j]["prize"];

                    GameUtil.GroupBets bet = new GameUtil.GroupBets(gropType, seatNo, chips, prize);
                    groupBet.Add(bet);

                }

                GameUtil.GameHistory gameHistroy = new GameUtil.GameHistory(pCs, wCs, gameId, PSV, LN, single, doubles, triple, groupBet);
                Aptitude.GameController.Instance.gameHistory.Add(gameHistroy);
            }

            PrepareGameHistory();

        }



        void PrepareGameHistory()
        {
            ClearGameHistory(gameHistoryCont);
            GameController gC = Aptitude.GameController.Instance;
            PopulateGameHistory(gC.gameHistory);
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so old rows still count as children until
        /// then.
        /// </summary>
        void ClearGameHistory(GameObject gameHistoryContainer)
        {
            foreach (Transform _itemToDestroy in gameHistoryContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(_itemToDestroy.gameObject);
            }
        }


        /// <summary>
        /// luckyNo is 1-based, so "1" maps to numberIcons[0]. It must be empty (no icon) or numeric
        /// and between 1 and numberIcons.Length.
        /// </summary>
        Sprite LC12ResultProcess(string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;
            return gameS.numberIcons[int.Parse(data) - 1];
        }

        void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
        {
            int i = 0;
            float _playTotalData = 0;
            double _wonTotalData = 0;
            double _endTotalData = 0;
            Vector2 _size = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);
            Debug.Log("count: " + gameHistoryList.Count);
            // Content height is (50 + 10) × count, so 4 rounds give 240.
            gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<	RectTransform>().sizeDelta = new Vector2(_size.x, (_size.y + 10) * gameHistoryList.Count);
            foreach (GameUtil.GameHistory _gameHistory in gameHistoryList)
            {
                GameObject holder = Instantiate(historyPrefab);
                holder.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                holder.GetComponent<HistoryItem_LC>().UpdateHistory(i + 1, _gameHistory, LC12ResultProcess(_gameHistory.luckyNo));

                _playTotalData += _gameHistory.playedChips;
                _wonTotalData += _gameHistory.winChips;
                // The end total sums played minus won for each round: played 100 and won 40 adds
                // 60.
                double temp = _gameHistory.playedChips - _gameHistory.winChips;
                _endTotalData += temp;

                holder.name = i + "H";
                holder.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Row i sits at y = -(i × (rowHeight + 10)). With height 50, row 2 is at -120.
                holder.transform.localPosition = new Vector3(50, -(i * holder.GetComponent<RectTransform>().sizeDelta.y + (i * 10)), 0);
                i++;
            }
            if (playTotalT)
                playTotalT.text = _playTotalData.ToString();
            if (wonTotalT)
                wonTotalT.text = _wonTotalData.ToString();
            if (endPTotalT)
                endPTotalT.text = _endTotalData.ToString();

            historyloadingpanel.SetActive(false);
        }




        /// <summary>
        /// Returns "not loaded" until the download finishes. LoadData calls it only after isDone.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }

        /// <summary>
        /// Hides every panel and resets every tab sprite before showing the chosen one.
        /// </summary>
        void EnablePanel(PanelState panelState, bool enable)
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
				{	
					historyPanel.SetActive(enable);
					historyBtn.image.sprite = enableBtnBg;
					break;
				}

                case PanelState.RESULT:
				{
					resultPanel.SetActive (enable);
					resultBtn.image.sprite = enableBtnBg;
					break;
				}

                case PanelState.RULES:
				{
					rulesPanel.SetActive (enable);
					rulesBtn.image.sprite = enableBtnBg;
					break;
				}

                case PanelState.REPORT:
				{
					reportPanel.SetActive (enable);
					reportBtn.image.sprite = enableBtnBg;
					break;	
				}
            }
        }

        /// <summary>
        /// Enabling always reopens on the history tab, which starts a fresh load.
        /// </summary>
        internal void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
            if (enable) {
                OnHistoryClicked (false);
            }
        }
    }
}
