/*
 * Receives responses from the game server's extension and turns them into fields on this component
 * and calls on the UI manager, and fetches ticket history over HTTP for printing. The component
 * acts as a scene singleton found on first use; it holds the player's balance, bet limits, spin
 * and ticket ids and the loaded history. Awake subscribes to ping results, while AddListener must
 * be called before extension responses arrive here, and RemoveListener undoes it. A bet_saved
 * response stores the ticket id and draw time that loadData later uses when it rebuilds
 * gameHistory from the REST reply and picks which tickets to print.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System.Linq;
using Sfs2X.Core;
using SFSLitJson;

namespace Aptitude
{
    /// <summary>
    /// To handle all the incoming message from the Game Extension.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Kept as a public list for other components; nothing in this class reads or fills it.
        /// </summary>
        public List<string> assginedGames = new List<string>();
        /// <summary>
        /// Ticket ids to print for an ALL_CLAIM job. PrintAllTickets walks this list in order and
        /// uses each position as the print index, so its order decides the print order.
        /// </summary>
        public List<int> allClaimTickets = new List<int>();
        /// <summary>
        /// Lazy singleton accessor: the first call searches the scene for a GameController and
        /// caches it in the static field. If none exists the search returns null and the next call
        /// searches again.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                if (gameController == null)
                {
                    gameController = FindObjectOfType<GameController>();
                }
                return gameController;
            }
        }

        /// <summary>
        /// Alert objects that can be set in the inspector; the handlers below show messages through
        /// UIManager's alertDialog instead.
        /// </summary>
        public GameObject alertBox;
        public Text alertMsgTxt;
        /// <summary>
        /// Balance as last reported by the server. Handlers store it after an (int) cast of the
        /// float they receive, so fractions are dropped, e.g. 105.75 becomes 105.
        /// </summary>
        public float playerBalance { get; set; }
        public string userName { get; set; }
        /// <summary>
        /// Root of the REST endpoints; loadHistory appends the path and query string to it.
        /// </summary>
        public const string baseURL = "https://cp.gameserver.example/api/";
        /// <summary>
        /// Game id that PrintTickets compares against each history entry's formatted gameId,
        /// including the two-letter code that loadData inserts, such as "123TC456".
        /// </summary>
        public string gameID;
        public Text HandIDTxt;

        /// <summary>
        /// Stores the prize for each bet section.
        /// </summary>
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();

        [HideInInspector]
        public string nextSpin;

        [HideInInspector]
        public string nextSpinHis;
        /// <summary>
        /// Per-section bet limits, set from init and reset responses and passed to the UI as ints
        /// after truncation.
        /// </summary>
        public float singleBetLimit;
        public float doubleBetLimit;
        public float tripleBetLimit;
        /// <summary>
        /// Cleared and refilled by each completed loadData run; the print helpers read only what
        /// that run left here.
        /// </summary>
        public List<GameUtil.GameHistory> gameHistory = new List<GameUtil.GameHistory>();
        /// <summary>
        /// String form of the server's long game_id, set by init and reset.
        /// </summary>
        public string spinID;

        [HideInInspector]
        public string ticketID;
        private static GameController gameController;
        private GameManager gameMan;
        /// <summary>
        /// Set after the first ping is handled while the game timer runs, so only one lag reading
        /// is acted on. This class never sets it back to false.
        /// </summary>
        public bool lagProcessed;
        /// <summary>
        /// Flag read from the psa key of init and lucky responses; the handlers store and log it.
        /// </summary>
        public bool playerBonus;
        /// <summary>
        /// Time the last spawn request was sent, set by SendSpawnRequest and written to the log.
        /// </summary>
        private DateTime requesTime;
        private DateTime responceTime;
        /// <summary>
        /// Rules text from init or reset, passed to the UI with init.
        /// </summary>
        private string rules;

        /// <summary>
        /// Bet-slot labels built once in Start: section 1 has "0" to "9", section 2 "00" to "99",
        /// section 3 "000" to "999", and section 4 has twelve two-digit labels.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();

        private string valueSection;

        /// <summary>
        /// Static map from command string to switch case, built on the first response and shared by
        /// all instances afterwards.
        /// </summary>
        private static Dictionary<string, int> sk;

        /// <summary>
        /// Subscribes OnExtensionResponse to the connection's event. Delegates allow duplicates, so
        /// calling this twice without RemoveListener makes every response get handled twice.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        /// <summary>
        /// Unsubscribes before closing the connection, so no response is handled during shutdown.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
        }

        /// <summary>
        /// Loads the history.
        /// </summary>
        public void loadHistory(PrinterComponents.PrintType printType)
        {
            // fromDate and toDate are both local midnight of today, counted in milliseconds from
            // the 1970 epoch. The date parts are used without any time zone conversion. A date N
            // days after the epoch gives N × 86,400,000.
            DateTime epochStart = new DateTime(1970, 1, 1);
            DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan timeSpan = currentTime - epochStart;
            // The "####" format writes the whole number of milliseconds with no decimal point and
            // no grouping separators.
            string milliseconds = timeSpan.TotalMilliseconds.ToString("####");
            string url = string.Empty;
            // The time parameter is the current UTC time with milliseconds, formatted with the
            // invariant culture so the separators do not change with the device's locale.
            string formettedDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            // Each case sends a fixed game code along with the timer index. SC1 sends JJ2 and RT1
            // sends RT5, so the code is not always the enum name. For a game type with no case,
            // url stays empty.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    // The user name is escaped with Uri.EscapeDataString so spaces or ampersands
                    // in it cannot break the query string.
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=TC1&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;

                case UIManager.GameType.STW1:
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=STW1&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;

                case UIManager.GameType.DC1:
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=DC1&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;

                case UIManager.GameType.JJ1:
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=JJ1&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;

                case UIManager.GameType.SC1:
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=JJ2&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;

                case UIManager.GameType.RT1:
                    url = baseURL + "printerGameResultREST/index?username=" + Uri.EscapeDataString(Instance.userName) + "&game=RT5&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + milliseconds + "&toDate=" + milliseconds + "&time=" + formettedDate;
                    break;
            }

            // The legacy Unity WWW request starts when it is created. loadData polls it and
            // disposes it once it is done.
            var loadHistory = new WWW(url);
            Debug.Log(url);
            StartCoroutine(loadData(loadHistory, printType));
        }

        /// <summary>
        /// Acts on the first ping result received while the game timer is running. A lag over 5
        /// seconds ends the game and returns to the lobby. Anything shorter adjusts the timer by
        /// the lag rounded up.
        /// </summary>
        public void OnPingPong(int lagValue)
        {
            if (UIManager.Instance.gameTimeR > 0)
            {
                if (!lagProcessed)
                {
                    // lagValue is in milliseconds. For example, 1200 gives 1.2 seconds, and the
                    // else branch passes CeilToInt(1.2) = 2 to the timer. 5000 gives exactly 5,
                    // which is not greater than 5, so it still takes the timer branch.
                    float lag = lagValue / 1000f;
                    if (lag > 5)
                    {
                        Debug.Log("Lag greater than 5 secs");
                        // Same teardown as the stop command: stop receiving responses, clear and
                        // stop the game, halt coroutines and invoked repeats, then show the lobby
                        // with a retry panel and alert.
                        RemoveListener();
                        UIManager.Instance.ClearGame();
                        UIManager.Instance.StopGame();

                        StopAllCoroutines();
                        SFSConnect.Instance.CancelInvoke();

                        UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                        UIManager.Instance.EnableHeader(false);
                        UIManager.Instance.RestLoginAndLobby(true, false);
                        UIManager.Instance.frontPanel.SetActive(true);
                        UIManager.Instance.retryConPanel.SetActive(true);
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                        UIManager.Instance.alertDialog.SetActive(true);
                    }
                    else
                    {
                        UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lag), true);
                    }
                    // Set in both branches, so later pings are ignored until some other code
                    // clears the flag.
                    lagProcessed = true;
                }
            }
        }

        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }

        /// <summary>
        /// Calls HandleHistory with no data; no request reaches the server from here.
        /// </summary>
        public void SendHistoryRequest()
        {
            HandleHistory(null);
        }

        /// <summary>
        /// Asks the server for the pay slip only while the game timer is running. The reply arrives
        /// as the paySlip command (case 25).
        /// </summary>
        public void SendPaySlipRequest()
        {
            if (UIManager.Instance.gameTimeR > 0)
            {
                SFSObject obj = new SFSObject();
                obj.PutUtfString("cmd", "paySlip");
                SFSConnect.Instance.SendExtensionRequest("paySlip", obj);
            }
        }

        /// <summary>
        /// Records the send time and asks the server to spawn this player. The cmd field and the
        /// request name differ, and both are sent as given.
        /// </summary>
        public void SendSpawnRequest()
        {
            requesTime = DateTime.Now;
            Debug.Log(requesTime + " : reques time");
            SFSObject dt = new SFSObject();
            dt.PutUtfString("cmd", "spawnMe");

            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", dt);
        }

        #region SORTING BETS COLLECTION

        /// <summary>
        /// In-place bubble sort by the numeric value of seatNo. It returns the same list instance,
        /// so callers can ignore the return value. Example: "05","12","09" gives 5, 12, 9; the
        /// first pass swaps 12 and 9, giving "05","09","12". Non-numeric seats count as 0 and move
        /// to the front.
        /// </summary>
        public List<GameUtil.Bets> sort(List<GameUtil.Bets> a)

        {
            {
                int i = 1;

                // The outer loop runs Count times. Each pass j stops before the last i items,
                // which are already in place from earlier passes. An empty or one-item list is
                // returned unchanged.
                while (i <= a.Count)

                {
                    for (int j = 0; j < a.Count - i; j++)

                    {
                        if (parseStrin(a[j].seatNo) > parseStrin(a[j + 1].seatNo))

                        {
                            GameUtil.Bets temp = a[j];
                            a[j] = a[j + 1];
                            a[j + 1] = temp;
                        }
                    }

                    i++;
                }
            }
            return a;
        }

        #endregion SORTING BETS COLLECTION

        #region Private Methods

        /// <summary>
        /// Subscribes to ping results as soon as the component wakes, before Start. Nothing in this
        /// class unsubscribes it.
        /// </summary>
        private void Awake()
        {
            SFSConnect.Instance.onPingPong += OnPingPong;
        }

        private void HandleHistory(ISFSObject dt)
        {
        }

        /// <summary>
        /// Appends the labels "0" to "9"; each call adds them again.
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// "D2" pads to two digits, so the labels are "00" to "99" (100 entries).
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// "D3" gives "000" to "999" (1000 entries).
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Builds twelve labels in three runs of four: "00"-"03", "10"-"13" and "20"-"23".
        /// </summary>
        private void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Returns the response body, or the literal "not loaded" if the request has not finished.
        /// loadData only calls this after isDone, so there it always gets the body.
        /// </summary>
        private string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            else
            { return "not loaded"; }
        }

        /// <summary>
        /// Waits one frame at a time until the request finishes. It then parses the body as a JSON
        /// array of ticket records, rebuilds gameHistory from them and, when printing is enabled,
        /// sends the selected records to the print job.
        /// </summary>
        private IEnumerator loadData(WWW url, PrinterComponents.PrintType printType)
        {
            while (!url.isDone)
            {
                yield return null;
            }

            string data = jsonData(url);
            // The text is read before Dispose, since the request object must not be used once it
            // has been released.
            url.Dispose();
            JsonData itemData = JsonMapper.ToObject(data);

            // History is replaced, not merged. If parsing or a cast below throws, the coroutine
            // stops with the list partly refilled.
            Instance.gameHistory.Clear();
            // LitJson's explicit casts require each field to hold the matching JSON type, e.g.
            // stokezPoints must be a double and luckyNo a string.
            for (int i = 0; i < itemData.Count; i++)
            {
                int tId = (int)itemData[i]["ticketId"];
                int pCs = (int)itemData[i]["playedChips"];
                int wCs = (int)itemData[i]["winChips"];
                bool claimedd = (bool)itemData[i]["claimed"];
                int gameIdd = (int)itemData[i]["gameId"];
                double comm = (double)itemData[i]["stokezPoints"];
                string LN = (string)itemData[i]["luckyNo"];
                int PSV = (int)itemData[i]["bonusSpinVal"];
                // The draw time does not come from the record; every record gets the next spin
                // text saved by the latest bet_saved response.
                string drawTime = nextSpinHis;
                string ticketTime = (string)itemData[i]["ticketTime"];
                bool canceled = (bool)itemData[i]["cancelled"];
                bool hasBonus = (bool)itemData[i]["bonusSpin"];
                int sPoint = (int)itemData[i]["startChips"];
                int ePoint = (int)itemData[i]["endChips"];

                List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
                List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
                List<GameUtil.GroupBets> groupBets = new List<GameUtil.GroupBets>();

                string gameId = gameIdd.ToString();
                // Inserts a two-letter code in the middle of the numeric game id. For 123456,
                // halfLength is 3, giving "123TC456". For 12345 (odd), halfLength is 2, giving
                // "12TC345". JJ1 and SC1 both use "JJ". Other game types keep the plain number.
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                        int halfLength = gameId.Length / 2;
                        string firstHalf = (gameId).Substring(0, halfLength);
                        string secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);
                        gameId = firstHalf + "TC" + secondHalf;
                        break;

                    case UIManager.GameType.STW1:
                        halfLength = gameId.Length / 2;
                        firstHalf = (gameId).Substring(0, halfLength);
                        secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);
                        gameId = firstHalf + "SW" + secondHalf;
                        break;

                    case UIManager.GameType.DC1:
                        halfLength = gameId.Length / 2;
                        firstHalf = (gameId).Substring(0, halfLength);
                        secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);
                        gameId = firstHalf + "DC" + secondHalf;
                        break;

                    case UIManager.GameType.JJ1:
                    case UIManager.GameType.SC1:
                        halfLength = gameId.Length / 2;
                        firstHalf = (gameId).Substring(0, halfLength);
                        secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);
                        gameId = firstHalf + "JJ" + secondHalf;
                        break;

                    case UIManager.GameType.RT1:
                        halfLength = gameId.Length / 2;
                        firstHalf = (gameId).Substring(0, halfLength);
                        secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);
                        gameId = firstHalf + "RT" + secondHalf;
                        break;
                }



                // Bets are split by seat label length: one, two or three characters. Labels of any
                // other length are dropped. Each group is then sorted numerically.
                for (int j = 0; j < itemData[i]["bets"].Count; j++)
                {
                    string seatNoo = (string)itemData[i]["bets"][j]["seatNo"];
                    int chipss = (int)itemData[i]["bets"][j]["chips"];
                    Debug.Log(itemData[i]["bets"][j]);
                    double priz = (double)itemData[i]["bets"][j]["prize"];
                    GameUtil.Bets bet = new GameUtil.Bets(seatNoo, chipss, priz);
                    if (seatNoo.Length == 1)
                        singleBets.Add(bet);
                    else if (seatNoo.Length == 2)
                        doubleBets.Add(bet);
                    else if (seatNoo.Length == 3)
                        tripleBets.Add(bet);
                }
                sort(singleBets);
                sort(doubleBets);
                sort(tripleBets);

                // Group bets keep the server's order and are not sorted.
                for (int j = 0; j < itemData[i]["groupBets"].Count; j++)
                {
                    string group = (string)itemData[i]["groupBets"][j]["group"];
                    string seatNoo = (string)itemData[i]["groupBets"][j]["seatNo"];
                    int chipss = (int)itemData[i]["groupBets"][j]["chips"];
                    double priz = (double)itemData[i]["groupBets"][j]["prize"];
                    GameUtil.GroupBets bet = new GameUtil.GroupBets(group, seatNoo, chipss, priz);
                    groupBets.Add(bet);
                }

                GameUtil.GameHistory gameHis = new GameUtil.GameHistory(gameId, pCs, wCs, claimedd, tId, singleBets, doubleBets, tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets, hasBonus, sPoint, ePoint);
                gameHistory.Add(gameHis);
            }
            
            // Printing happens only when UIManager's Print flag is set. AUTO_CLAIM prints this
            // game's tickets, ALL_CLAIM prints the listed claim tickets, and BETSAVED prints the
            // single ticket matching ticketID. Other print types build history without printing.
            if (UIManager.Instance.Print)
            {
                if (printType != PrinterComponents.PrintType.BETSAVED)
                {
                    if (printType == PrinterComponents.PrintType.AUTO_CLAIM)
                    {
                        PrintTickets(printType);
                    }
                    else if (printType == PrinterComponents.PrintType.ALL_CLAIM)
                    {
                        PrintAllTickets(printType);
                    }
                }
                else
                {
                    foreach (GameUtil.GameHistory history in gameHistory)
                    {
                        // ticketId is compared as a string with ticketID, which holds the string
                        // form of the server's long ticket id.
                        if (history.ticketId.ToString() == ticketID)
                            UIManager.Instance.printJob.CreateData(history, printType, 0);
                    }
                }
            }

        }

        /// <summary>
        /// Unity calls this when the application exits, so the server connection is closed even
        /// without Disconnect.
        /// </summary>
        private void OnApplicationQuit()
        {
            SFSConnect.Instance.OnApplicationQuit();
        }

        /// <summary>
        /// Dispatches each extension response by command name. Each case reads its keys from dt,
        /// updates fields here and forwards the values to UIManager. Names not in the map are
        /// ignored. Any exception is logged and swallowed, so a missing key ends that one handler,
        /// but fields already assigned keep their new values.
        /// </summary>
        private void OnExtensionResponse(string cmd, ISFSObject dt)
        {
            try
            {
                Debug.Log("OnExtensionResponse :cmd - " + cmd + " " + DateTime.Now);

                if (cmd != null)
                {
                    int num;
                    // The map is built only once and stored in the static field. timer, history
                    // and max are mapped but do nothing.
                    if (sk == null)
                    {
                        var dictionary = new Dictionary<string, int>(28);
                        dictionary.Add("adjust_points", 0);
                        dictionary.Add("transfer_points", 1);
                        dictionary.Add("init", 2);
                        dictionary.Add("timer", 3);
                        dictionary.Add("current_time", 4);
                        dictionary.Add("lucky", 5);
                        dictionary.Add("betting", 6);
                        dictionary.Add("double", 7);
                        dictionary.Add("clear", 8);
                        dictionary.Add("stop", 9);
                        dictionary.Add("bonus", 10);
                        dictionary.Add("bet_not_saved", 11);
                        dictionary.Add("reset", 12);
                        dictionary.Add("history", 13);
                        dictionary.Add("max", 14);
                        dictionary.Add("bet_saved", 15);
                        dictionary.Add("claim_ticket", 16);
                        dictionary.Add("auto_claim", 17);
                        dictionary.Add("claim_today_tickets", 18);
                        dictionary.Add("delete", 19);
                        dictionary.Add("reBet", 20);
                        dictionary.Add("clrsb", 21);
                        dictionary.Add("betarr", 22);
                        dictionary.Add("clrmb", 23);
                        dictionary.Add("randomBet", 24);
                        dictionary.Add("paySlip", 25);
                        dictionary.Add("bet", 26);
                        dictionary.Add("stop_betting", 27);
                        sk = dictionary;
                    }
                    
                    if (sk.TryGetValue(cmd, out num))
                    {
                        switch (num)
                        {
                            case 0:
                                {
                                    for (int i2 = 0; i2 < dt.GetKeys().Length; i2++)
                                    {
                                        Debug.Log(dt.GetKeys().GetValue(i2));
                                    }
                                    // The float is truncated to int before being widened back to
                                    // float, so 12.9 is sent to the UI as 12.
                                    float adj = (int)dt.GetFloat("adjust_points");
                                    UIManager.Instance.UpdateAdjustPointsResponse(adj);
                                    break;
                                }
                            case 1:
                                {
                                    for (int i7 = 0; i7 < dt.GetKeys().Length; i7++)
                                    {
                                        Debug.Log(dt.GetKeys().GetValue(i7));
                                    }
                                    float transfer = (int)dt.GetFloat("transfer_points");
                                    UIManager.Instance.UpdateTransferPointsResponse(transfer);
                                    break;
                                }
                            // The init response sets up the session: the player's name comes from
                            // the connection's user list by id. Balance, timing, past results,
                            // rules, limits, power spin and prize sections are read, along with
                            // any unfinished bets from a previous spin, and then all of it is
                            // passed to the UI in one call.
                            case 2:
                                {
                                    Debug.Log("OnExtensionResponse : init");
                                    int userId = dt.GetInt("id");
                                    User player = SFSConnect.Instance.GetUserById(userId);
                                    playerBonus = dt.GetBool("psa");
                                    Debug.Log(playerBonus + " playerbonus");
                                    string playerName = player.Name;
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inPlay");
                                    // num is reused here only as a temporary; the switch has
                                    // already chosen this case.
                                    num = dt.GetInt("spin_no");
                                    String spinNo = num.ToString();
                                    int secs = dt.GetInt("sec");
                                    Debug.Log("Game Time: " + secs);
                                    int game_time = dt.GetInt("game_time");
                                    Debug.Log("Total Game Time: " + game_time);
                                    List<GameUtil.SpinHistory> Lnos = new List<GameUtil.SpinHistory>();
                                    ISFSArray nos = dt.GetSFSArray("result");
                                    // Each result entry becomes a SpinHistory with its lucky
                                    // number, bonus value and time, in server order.
                                    foreach (ISFSObject item in nos)
                                    {
                                        string pTime = item.GetText("time");
                                        GameUtil.SpinHistory history = new GameUtil.SpinHistory(item.GetText("lucky_no"), item.GetInt("bonus"), pTime);
                                        Lnos.Add(history);
                                    }
                                    rules = dt.GetText("rules");
                                    singleBetLimit = dt.GetFloat("single_bet_limit");
                                    doubleBetLimit = dt.GetFloat("double_bet_limit");
                                    tripleBetLimit = dt.GetFloat("triple_bet_limit");
                                    bool powerSpinMode = dt.GetBool("power_spin_mode");
                                    int psv = 0;
                                    // When power spin mode is off, the value sent to the UI is 1,
                                    // not the server's value.
                                    if (powerSpinMode)
                                    {
                                        psv = dt.GetInt("power_spin_value");
                                    }
                                    else
                                    {
                                        psv = 1;
                                    }

                                    ISFSArray prizeChips = dt.GetSFSArray("prize_chips");
                                    if (prizeChips != null && prizeChips.Count > 0)
                                    {
                                        foreach (SFSObject item in prizeChips)
                                        {
                                            int prize = item.GetInt("prize");
                                            int section = item.GetInt("section");
                                            // Duplicate sections keep their first prize. Because
                                            // betPriceMap is never cleared, a repeated init cannot
                                            // change a prize already stored.
                                            if (!betPriceMap.ContainsKey(section))
                                            {
                                                betPriceMap.Add(section, prize);
                                            }
                                        }
                                    }
                                    bool started = dt.GetBool("started");

                                    bool claim = false;
                                    float unClaimedPoints = 0;
                                    List<GameUtil.BetDetails> bets = new List<GameUtil.BetDetails>();
                                    long nexttId = 0;
                                    long lastId = 0;

                                    // These keys are optional. When absent, claimed is false,
                                    // unclaimed points 0, the bet list empty and both game ids 0.
                                    if (dt.ContainsKey("claimed"))
                                    {
                                        claim = dt.GetBool("claimed");

                                    }

                                    if (dt.ContainsKey("un_claimed_chips"))
                                    {
                                        unClaimedPoints = dt.GetFloat("un_claimed_chips");
                                        Debug.Log(unClaimedPoints);

                                    }

                                    if (dt.ContainsKey("bets"))
                                    {
                                        ISFSArray b = dt.GetSFSArray("bets");
                                        foreach (SFSObject item in b)
                                        {
                                            // grp_id is optional and defaults to an empty string
                                            // for plain bets.
                                            string gId = item.ContainsKey("grp_id") ? item.GetText("grp_id") : string.Empty;
                                            string s = item.GetText("seats");
                                            int c = item.GetInt("chips");


                                            GameUtil.BetDetails betDetails = new GameUtil.BetDetails(gId, s, c);

                                            bets.Add(betDetails);
                                        }
                                    }

                                    if (dt.ContainsKey("game_id"))
                                    {
                                        nexttId = dt.GetLong("game_id");
                                    }
                                    if (dt.ContainsKey("last_game_id"))
                                    {
                                        lastId = dt.GetLong("last_game_id");
                                    }

                                    // Unclaimed points are truncated to int here, e.g. 49.5
                                    // becomes 49.
                                    GameUtil.PreviousSpinDetails prevSpinDetail = new GameUtil.PreviousSpinDetails(claim, (int)unClaimedPoints, bets, nexttId, lastId);

                                    nextSpin = dt.GetText("next_spin");
                                    // spinID is read from game_id even though that key was treated
                                    // as optional above.
                                    spinID = dt.GetLong("game_id").ToString();
                                    bool autoClaim = dt.GetBool("auto_claim");
                                    string luckyNo = dt.GetText("lucky_no");
                                    Debug.Log("Card Data: " + luckyNo);
                                    Debug.Log("next spin " + nextSpin);
                                    Debug.Log(spinID + " :spinID");
                                    string sNo = dt.GetInt("spin_no").ToString();
                                    UIManager.Instance.UpdateInitResponse(playerName, playerBalance, inPlay, sNo, secs, rules, (int)singleBetLimit, (int)doubleBetLimit, (int)tripleBetLimit, powerSpinMode, psv, Lnos, started, prevSpinDetail, spinID, nextSpin, autoClaim, game_time, luckyNo);
                                    break;
                                }
                            // Only the remaining seconds are read and passed to the UI.
                            case 4:
                                {
                                    int sec = dt.GetInt("sec");
                                    num = sec;
                                    UIManager.Instance.UpdateCurrentTimeResponse(sec);
                                    break;
                                }
                            // The lucky response carries the draw result. Win figures are present
                            // only when the player had a win entry; then load is true, the
                            // per-section wins and the balance are set, and the andar and bahar
                            // wins are added only if their keys exist.
                            case 5:
                                {
                                    string tc = dt.GetText("tc");
                                    bool load = false;
                                    float win = 0f;
                                    float singleWon = 0f;
                                    float doubleWon = 0f;
                                    float tripleWon = 0f;
                                    float andarWon = 0f;
                                    float baharWon = 0f;
                                    GameUtil.TotalWinAmount totalWin = new GameUtil.TotalWinAmount();

                                    playerBonus = dt.GetBool("psa");
                                    Debug.Log(playerBonus + " playerbonus");

                                    if (dt.ContainsKey("win"))
                                    {
                                        load = true;

                                        win = (int)dt.GetFloat("win");
                                        Debug.Log(win + " won");
                                        singleWon = (int)dt.GetFloat("single_bet_won");
                                        doubleWon = (int)dt.GetFloat("double_bet_won");
                                        tripleWon = (int)dt.GetFloat("triple_bet_won");

                                        totalWin.singleWin = singleWon;
                                        totalWin.doubleWin = doubleWon;
                                        totalWin.tripleWin = tripleWon;
                                        if (dt.ContainsKey("andhar_bet_won"))
                                        {
                                            Debug.Log("has andar won");
                                            andarWon = (int)dt.GetFloat("andhar_bet_won");
                                            totalWin.andarWin = andarWon;
                                        }
                                        if (dt.ContainsKey("bahar_bet_won"))
                                        {
                                            Debug.Log("has bahar won");
                                            baharWon = (int)dt.GetFloat("bahar_bet_won");
                                            totalWin.baharWin = baharWon;
                                        }

                                        // The balance is updated only when a win key exists;
                                        // otherwise the stored balance is sent unchanged.
                                        playerBalance = (int)dt.GetFloat("balance");
                                    }
                                    else
                                    {
                                        Debug.Log("no win key");
                                    }

                                    string gameId = dt.GetInt("gid").ToString();
                                    ISFSArray nos = dt.GetSFSArray("lucky_nos");
                                    List<GameUtil.SpinHistory> Lnos = new List<GameUtil.SpinHistory>();
                                    foreach (ISFSObject item in nos)
                                    {
                                        String time = item.GetText("time");
                                        GameUtil.SpinHistory l = new GameUtil.SpinHistory(item.GetText("lucky_no"), (int)item.GetInt("bonus"), time);
                                        Lnos.Add(l);
                                    }

                                    int psv = dt.GetInt("psv");
                                    Debug.Log(psv + " psv");

                                    bool powerSpinMode;
                                    // Power spin is on whenever the multiplier is above 1. For
                                    // example, psv 2 gives true, and psv 1 or 0 gives false.
                                    if (psv > 1)
                                        powerSpinMode = true;
                                    else
                                        powerSpinMode = false;

                                    float totalBet = dt.GetFloat("bet");
                                    UIManager.Instance.UpdateLuckyResponse(tc, load, totalBet, win, totalWin, Lnos, playerBalance, gameId, powerSpinMode, psv);
                                    break;
                                }
                            // The betting, double and clear responses each store the truncated
                            // balance and pass it, with the in-play amount, to their UI update.
                            case 6:
                                {
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    UIManager.Instance.UpdateBettingResponse(dt, playerBalance, inPlay);
                                    break;
                                }
                            case 7:
                                {
                                    ISFSArray sb = dt.GetSFSArray("seats");
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    UIManager.Instance.UpdateDoubleResponse(playerBalance, inPlay, sb);
                                    break;
                                }
                            case 8:
                                {
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    UIManager.Instance.UpdateClearResponse(playerBalance, inPlay);
                                    break;
                                }
                            // Stop command: the same teardown as a lag over five seconds. It stops
                            // listening, clears the game, halts coroutines and invokes, and
                            // returns to the lobby with the retry panel and alert shown.
                            case 9:
                                {
                                    Debug.Log("Game Stopped");

                                    RemoveListener();
                                    UIManager.Instance.ClearGame();
                                    UIManager.Instance.StopGame();

                                    StopAllCoroutines();
                                    SFSConnect.Instance.CancelInvoke();

                                    UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                                    UIManager.Instance.EnableHeader(false);
                                    UIManager.Instance.RestLoginAndLobby(true, false);
                                    UIManager.Instance.frontPanel.SetActive(true);
                                    UIManager.Instance.retryConPanel.SetActive(true);
                                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                                    UIManager.Instance.alertDialog.SetActive(true);
                                    break;
                                }
                            // The power spin value is read only when the mode is on; otherwise 0
                            // is sent.
                            case 10:
                                {
                                    Debug.Log("bonus");
                                    bool bonusMode = dt.GetBool("power_spin_mode");
                                    int bonusValue = 0;
                                    if (bonusMode)
                                    {
                                        bonusValue = dt.GetInt("power_spin_value");
                                    }
                                    UIManager.Instance.UpdateBonusResponse(bonusMode, bonusValue);
                                    break;
                                }
                            // bet_not_saved only shows a dialog; balance and game state are left
                            // as they were.
                            case 11:
                                {
                                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Slow Network Connection");
                                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                                    UIManager.Instance.alertDialog.SetActive(true);
                                    break;
                                }
                            // The reset response starts the next round: it refreshes rules,
                            // limits, spin id and next spin, and passes the spin count, seconds,
                            // game id, next spin and lucky number to the UI.
                            case 12:
                                {
                                    bool bonusMode = false;
                                    int bonusValue = 1;

                                    rules = dt.GetText("rules");
                                    singleBetLimit = dt.GetFloat("single_bet_limit");
                                    doubleBetLimit = dt.GetFloat("double_bet_limit");
                                    tripleBetLimit = dt.GetFloat("triple_bet_limit");
                                    string spinCount = dt.GetInt("spin_no").ToString();
                                    int secs = dt.GetInt("sec");
                                    Debug.Log("Game Time: " + secs);
                                    string gameId = dt.GetLong("game_id").ToString();
                                    spinID = dt.GetLong("game_id").ToString();
                                    nextSpin = dt.GetText("next_spin");
                                    string luckyNo = dt.GetText("lucky_no");

                                    int halfLength = spinID.Length / 2;
                                    string firstHalf = (spinID).Substring(0, halfLength);
                                    string secondHalf = (spinID).Substring(halfLength, spinID.Length - halfLength);

                                    UIManager.Instance.UpdateResetResponse(new GameUtil.ResetData(spinCount, secs, gameId, nextSpin, luckyNo), spinID);
                                    break;
                                }

                            case 14:
                                {

                                }
                                break;
                            // bet_saved: builds a history record for the new ticket from bet_data
                            // with zero win and prize, so the UI can show it at once. It then
                            // stores the ticket id and draw time that a later BETSAVED history
                            // load uses to pick the ticket to print.
                            case 15:
                                {
                                    // The nested bet_data object holds the ticket details, while
                                    // balance, ticket id and next spin for the fields here come
                                    // from the outer object.
                                    SFSObject o = (SFSObject)dt.GetSFSObject("bet_data");
                                    string gameId = o.GetInt("game_id").ToString();
                                    int halfLength = gameId.Length / 2;
                                    string firstHalf = (gameId).Substring(0, halfLength);
                                    string secondHalf = (gameId).Substring(halfLength, gameId.Length - halfLength);

                                    long tId = o.GetLong("ticket_id");
                                    string nextSpin = o.GetText("next_spin");
                                    string ticketTime = o.GetText("ticket_time");
                                    int tChips = 0;
                                    int sPoint = 0;
                                    int ePoint = 0;
                                    SFSArray seats = (SFSArray)o.GetSFSArray("seats");
                                    List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
                                    List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                                    List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
                                    List<GameUtil.GroupBets> groupBets = new List<GameUtil.GroupBets>();
                                    foreach (SFSObject item in seats)
                                    {
                                        string seatNoo = item.GetText("seat");
                                        int chipss = (int)item.GetFloat("chips");
                                        string group = item.GetText("groupId");
                                        // Total played chips is the sum over all seats, e.g. seats
                                        // of 10 and 25 chips give 35. Each seat's chips are
                                        // truncated to int first.
                                        tChips += chipss;
                                        // The listed game types record every seat as a group bet
                                        // with its group id. Other types split seats by label
                                        // length like loadData, without sorting, and drop other
                                        // lengths.
                                        switch (UIManager.Instance.gameType)
                                        {
                                            case UIManager.GameType.FC1:
                                            case UIManager.GameType.SC1:
                                            case UIManager.GameType.ABC1:
                                            case UIManager.GameType.TFC1:
                                            case UIManager.GameType.TWC1:
                                            case UIManager.GameType.ABC2:
                                            case UIManager.GameType.RT1:
                                            case UIManager.GameType.RT2:
                                            case UIManager.GameType.JJ1:
                                                {
                                                    GameUtil.GroupBets groupBet = new GameUtil.GroupBets(group, seatNoo, chipss, 0);
                                                    groupBets.Add(groupBet);
                                                }
                                                break;
                                            default:
                                                {
                                                    GameUtil.Bets bet = new GameUtil.Bets(seatNoo, chipss, 0);
                                                    if (seatNoo.Length == 1)
                                                        singleBets.Add(bet);
                                                    else if (seatNoo.Length == 2)
                                                        doubleBets.Add(bet);
                                                    else if (seatNoo.Length == 3)
                                                        tripleBets.Add(bet);
                                                }
                                                break;
                                        }
                                    }

                                    // The game id stays as the plain number here, without the
                                    // two-letter code loadData inserts.
                                    GameUtil.GameHistory gameHis = new GameUtil.GameHistory(gameId, tChips, 0, false, (int)tId, singleBets, doubleBets, tripleBets, "", 0, nextSpin, ticketTime, false, 0, groupBets, false, sPoint, ePoint);


                                    playerBalance = (int)dt.GetFloat("balance");
                                    // ticketID and nextSpinHis are what loadData later matches and
                                    // uses as the draw time, so they must be set before a BETSAVED
                                    // history load completes.
                                    ticketID = dt.GetLong("ticket_id").ToString();
                                    Debug.Log(ticketID + " bet saved");
                                    nextSpinHis = dt.GetText("next_spin");
                                    UIManager.Instance.UpdateBetSavedResponse(gameHis, playerBalance, ticketID, nextSpinHis);
                                    break;
                                }
                            // A ticket id of 0 skips the balance read, so the stored balance is
                            // sent unchanged. ticketID is overwritten with the new id even when it
                            // is 0.
                            case 16:
                                {
                                    ticketID = dt.GetLong("ticket_id").ToString();
                                    if (dt.GetLong("ticket_id").ToString() != "0")
                                    {
                                        playerBalance = (int)dt.GetFloat("balance");
                                    }

                                    UIManager.Instance.UpdateClaimTicketResponse(ticketID, playerBalance);
                                    break;
                                }
                            case 17:
                                {
                                    // The server's flag replaces the UI's AutoClaim value, the
                                    // status text follows it, and the header checkbox becomes
                                    // usable again.
                                    UIManager.Instance.AutoClaim = dt.GetBool("auto_claim");
                                    Debug.Log("res AutoClaim: " + UIManager.Instance.AutoClaim);
                                    if (UIManager.Instance.AutoClaim)
                                        UIManager.Instance.UpdateStatusMsg("AUTO CLAIM ENABLED");
                                    else
                                        UIManager.Instance.UpdateStatusMsg("AUTO CLAIM DISABLED");

                                    UIManager.Instance.header.autoClaimCheckBox.interactable = true;

                                    Debug.Log(dt.GetBool("auto_claim") + " auto claim");
                                    break;
                                }
                            case 18:
                                {
                                    // Claiming all of today's tickets only returns a new balance,
                                    // which is stored and shown.
                                    playerBalance = (int)dt.GetFloat("balance");
                                    UIManager.Instance.UpdateClaimTodayTicketResponse(playerBalance);

                                    break;
                                }
                            case 19:
                                {
                                    // As with claim_ticket, a ticket id of 0 leaves the balance as
                                    // stored.
                                    string tId = dt.GetLong("ticket_id").ToString();
                                    if (dt.GetLong("ticket_id").ToString() != "0")
                                    {
                                        playerBalance = (int)dt.GetFloat("balance");
                                    }
                                    UIManager.Instance.UpdateDeleteResponse(tId, playerBalance);
                                    break;
                                }
                            // These five responses only update the stored balance after
                            // truncation; nothing is forwarded to the UI here.
                            case 20:
                                {
                                    ISFSArray mb = dt.GetSFSArray("seats");
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    break;
                                }
                            case 21:
                                {
                                    playerBalance = (int)dt.GetFloat("balance");
                                    string seatNo = dt.GetText("seatno");
                                    int bet = dt.GetInt("bet");
                                    int inPlay = dt.GetInt("inplay");
                                    break;
                                }
                            case 22:
                                {
                                    ISFSArray bets = dt.GetSFSArray("bets");
                                    int inPlay = dt.GetInt("inplay");
                                    playerBalance = (int)dt.GetFloat("balance");
                                    break;
                                }
                            case 23:
                                {
                                    ISFSArray mb = dt.GetSFSArray("bets");
                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    break;
                                }
                            case 24:
                                {
                                    ISFSArray ra = dt.GetSFSArray("bets");

                                    playerBalance = (int)dt.GetFloat("balance");
                                    int inPlay = dt.GetInt("inplay");
                                    break;
                                }
                            // The three pay slip arrays go to the UI with section numbers 1, 2 and
                            // 3 for single, double and triple bets.
                            case 25:
                                {
                                    ISFSArray ps1 = dt.GetSFSArray("sb_pay_slip");
                                    ISFSArray ps2 = dt.GetSFSArray("db_pay_slip");
                                    ISFSArray ps3 = dt.GetSFSArray("tb_pay_slip");
                                    UIManager.Instance.PopulatePaySlip(ps1, 1);
                                    UIManager.Instance.PopulatePaySlip(ps2, 2);
                                    UIManager.Instance.PopulatePaySlip(ps3, 3);
                                    break;
                                }
                            // The bet response passes the truncated balance straight to the UI
                            // without storing it in playerBalance.
                            case 26:
                                {
                                    Debug.Log("balkance: " + (int)dt.GetFloat("balance"));
                                    Debug.Log("inplay: " + dt.GetInt("inplay"));
                                    UIManager.Instance.UpdateBetResponse((int)dt.GetFloat("balance"), dt.GetInt("inplay"));
                                    break;
                                }

                            case 27:
                                {
                                    UIManager.Instance.UpdateStopBettingResponse();
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Exception handling response: " + ex.Message + " >>> " + ex.StackTrace);
            }
        }

        private void OnUserLeaveRoom(BaseEvent evt)
        {
            Debug.Log("OnUserLeaveRoom");
        }

        /// <summary>
        /// Returns the parsed integer, or 0 when the text is null or not a whole number, because
        /// TryParse sets its output to 0 on failure. For example, "A" gives 0.
        /// </summary>
        private int parseStrin(string data)
        {
            int num;
            int.TryParse(data, out num);
            return num;
        }

        /// <summary>
        /// Prints in the order of allClaimTickets. The list position is passed as the print index,
        /// so a ticket missing from the history leaves a gap in the indexes, and duplicate history
        /// entries share one index.
        /// </summary>
        private void PrintAllTickets(PrinterComponents.PrintType printType)
        {
            for (int i = 0; i < allClaimTickets.Count; i++)
            {
                foreach (GameUtil.GameHistory history in gameHistory)
                {
                    if (history.ticketId == allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(history, printType, i);
                    }
                }
            }
        }

        /// <summary>
        /// Prints every history entry of the current game. Matching uses the formatted gameId with
        /// its letter code, and the index counts matches from 0.
        /// </summary>
        private void PrintTickets(PrinterComponents.PrintType printType)
        {
            int a = 0;
            foreach (GameUtil.GameHistory history in gameHistory)
            {
                if (history.gameId == gameID)
                {
                    UIManager.Instance.printJob.CreateData(history, printType, a);
                    a++;
                }
            }
        }

        /// <summary>
        /// Caches the GameManager on the object named Canvas, stops the wheel sound and fills the
        /// bet slot lists. The lists are appended to, so they are filled once per component start.
        /// </summary>
        private void Start()
        {
            gameMan = GameObject.Find("Canvas").GetComponent<GameManager>();
            AudioManager.Instance.wheelSpinSound.Stop();

            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
        }

        private void Update()
        {
        }

        #endregion Private Methods
    }
}
