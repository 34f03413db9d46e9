/*
 * Runs the front end around a set of casino-style timer games: it switches the login, lobby,
 * header and settings panels, keeps one user record as JSON in PlayerPrefs under the application
 * identifier, loads the chosen game scene additively and forwards server responses to that game.
 * Awake calls Init, which hides panels, creates three win particle objects and reads the saved
 * record through LoadUser and then LoadGameDetails. Start shows the login panel. SwitchGame starts
 * WaitForSceneLoad, which sets gameType, loads the scene, binds its root component as
 * gameInterface, initialises it, switches the tabs to game mode and tells GameController to
 * register and spawn. After that, the Update*Response methods pass server data to gameInterface;
 * most of them need a bound game, while a few check it for null first.
 */
using Aptitude;


using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using PrinterComponents;
using Sfs2X.Entities.Data;
using UnityEngine.SceneManagement;
using SFSLitJson;
using System.Net.Sockets;
using System;
using System.Collections.Generic;

/// <summary>
/// Other scripts reach the single scene instance through Instance. It holds shared flags such as
/// Print, AutoClaim, muteB and gameType, which panels and games read and change.
/// </summary>
public class UIManager : MonoBehaviour
{
    public bool calculateReportFromGameHistory = false;
    /// <summary>
    /// NO_GAME is value 0, so it is the default of gameType. STW2 and ABC_C1, like NO_GAME, have no
    /// case in GameName, SwitchTab, AssignInterface or WaitForSceneLoad. They get an empty name and
    /// an empty scene name, and they leave gameInterface as it was.
    /// </summary>
    public enum GameType { NO_GAME, RT1, RT2, JJ1, DC1, TC1, STW1 ,AB1,LC12_1,LC12_2,LC10_1,FC1,SC1,HR1,ABC1,TFC1,STW2,TWC1,ABC2,ABC_C1}
    /// <summary>
    /// WaitForSceneLoad sets this only after its one second wait, not when SwitchGame is called.
    /// SwitchTab, GameName and AssignInterface read it, so they see the new game only after that
    /// point.
    /// </summary>
    public GameType gameType { set; get; }

    /// <summary>
    /// Holds the component of the loaded game that receives forwarded server responses. It is null
    /// until AssignInterface runs and goes back to null in UnloadGameScene.
    /// </summary>
    GameUtil.GameCentre gameInterface;

    /// <summary>
    /// Backing field for Instance; the getter fills it on first access.
    /// </summary>
    static UIManager uiManager = null;

    [HeaderAttribute("Settings Panel")]
    public SettingsPanel settingsPanel;
    public Button settingsBtn;

    [SpaceAttribute]
    public GameObject frontPanel;
    public Header header;
    public LoginController login;
    public GameObject lobby;
    public GameObject gameLoader;
    public GameObject blackGameLoader;
    public PasswordDialog passwordDialog;
    public GameObject lobbyTab;
    public Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;
    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;
    public Sprite pwdDisable;
    public Sprite pwdEnable;
    public GameObject keyBtn;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject signupPanel;
    public GameObject winParticlePrefab;
   [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;
    public Texture2D cursor;
    [HideInInspector]
    public GameObject game;
    public GameObject bulletinBoard;
    public GameObject updateDialog;



    /// <summary>
    /// Read from the saved record by LoadUser. SaveUser keeps the password only while this is true.
    /// </summary>
    public bool rememberMe = false;
    public bool GameActive = false;
    public Toggle printT;

    public InfoPanelContainer infoPanelContainer;



    public bool cancelPrint = false;
    public bool claimPrint = false;
    /// <summary>
    /// Set from the server in UpdateInitResponse and flipped against the header checkbox in
    /// AutoClaimT. SendAutoClaimRequest sends its negation.
    /// </summary>
    public bool AutoClaim = false;
    /// <summary>
    /// Passed straight to AudioSource.enabled in Mute, so true leaves every source enabled and
    /// false silences them.
    /// </summary>
    public bool muteB = false;
    /// <summary>
    /// Stored as the record's print-ticket flag. printToggle flips it and the load methods match it
    /// against the header checkbox.
    /// </summary>
    public bool Print = true;
    /// <summary>
    /// Timer choice passed to the settings panel. LoadUser replaces a stored 0 with 2, the same
    /// value new records get.
    /// </summary>
    public int gameTimerIndex = 2;
    public enum InputType {Keyboard, Mouse}
    public InputType inputType = InputType.Keyboard;

    /// <summary>
    /// SwitchGame stores the id here, and InitGame passes it to the game only once the scene has
    /// loaded.
    /// </summary>
    private string currentGameID;

    [SpaceAttribute]
    public GameUtil.GameDeviceType deviceType;
    public GameUtil.GameTimerType timerType;

    public bool printerGame = false;

    /// <summary>
    /// Update reports the loader's progress from this while it is set and not done.
    /// </summary>
    private AsyncOperation sceneLoadAsync;
    public GameObject alertDialog;
    public GameObject popUpMsg;

    string dataPath;
    public PrinterJob printJob;
    public Text currentDateTXt, currentDateMini;
    /// <summary>
    /// Counter read from and written to the saved record. At 10 or more, EnableSettingsPanel hides
    /// the watch-tutorial button.
    /// </summary>
    public int tutorialPlayed = 0;
    /// <summary>
    /// Date read from the saved record by LoadUser and written back by SaveUser when a record
    /// exists.
    /// </summary>
    public DateTime currentDate;
    /// <summary>
    /// Date written into newly created default records instead of currentDate.
    /// </summary>
    public DateTime defaultCurrentDate;
    

    /// <summary>
    /// Every label in this array shows "V " followed by Application.version, set once in Start.
    /// </summary>
    public Text[] gameVersion;

	/// <summary>
	/// These user32 imports work only on Windows. Of them, only ShowWindow and GetActiveWindow are
	/// used here.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	static extern int GetWindowThreadProcessId(System.Runtime.InteropServices.HandleRef handle, out int processId);

	delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

	[DllImport("user32.dll")]
	static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

	[DllImport("user32.dll")]
	static extern IntPtr GetActiveWindow();


   
    /// <summary>
    /// In Win32, command 2 for ShowWindow is SW_SHOWMINIMIZED, so this minimizes the player's
    /// active window.
    /// </summary>
    public void OnMinimizeButtonClick()
    {
        ShowWindow(GetActiveWindow(), 2);
    }

    

    /// <summary>
    /// Empty string while no game is bound; otherwise it is the name reported by the game
    /// component.
    /// </summary>
    internal string gameName
    {
        get {
            string s = string.Empty;
            if (gameInterface != null)
            {
                s = gameInterface.gameNameR;
            }

            return s;
        }
    }
 

    /// <summary>
    /// Lazy lookup: the first read searches the scene with FindObjectOfType and caches the result.
    /// Later reads return the cache, and it stays null if no UIManager exists.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = FindObjectOfType<UIManager>();
            }

            return uiManager;
        }
    }

    /// <summary>
    /// Both date labels show the month abbreviation, two-digit day and four-digit year, separated
    /// by spaces. Init must run here, before Start, because Start's RestLoginAndLobby expects the
    /// panels to already be set up.
    /// </summary>
    void  Awake()
    {
        currentDateTXt.text =  System.DateTime.Now.ToString("MMM") + " " + System.DateTime.Now.ToString("dd") + " " + System.DateTime.Now.ToString("yyyy");
        currentDateMini.text = System.DateTime.Now.ToString("MMM") + " " + System.DateTime.Now.ToString("dd") + " " + System.DateTime.Now.ToString("yyyy");
        dataPath = Application.dataPath + "/Data.json";
        Init();
    }

    /// <summary>
    /// LoadUser runs before LoadGameDetails. The second call reads the print flags again from the
    /// same record and matches them against the header checkbox.
    /// </summary>
    public void Init()
    {
        header.gameObject.SetActive(false);
        EnableSettingsPanel(false);
        passwordDialog.EnablePanel(false);
        gameLoader.SetActive(false);
        blackGameLoader.SetActive(false);
        signupPanel.GetComponent<Signup>().Init();
        updateDialog.SetActive(false);
        LoadUser();

        // The three particle objects are created once and reused by PlayWinPS. They are never
        // created per win.
        section1WinPS = Instantiate(winParticlePrefab);
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);

        LoadGameDetails();
    }

	/// <summary>
	/// Read-modify-write of the saved record that changes only the print, cancel-print and
	/// claim-print flags. With no record, GetString returns an empty string and nothing is written.
	/// </summary>
	public void UpdateGameDetails()
	{
		string saveData = PlayerPrefs.GetString(Application.identifier);
		if(saveData != string.Empty)
		{
			JsonData oldData = JsonMapper.ToObject(saveData);
			string user = login.nameInput.text;
			string pass = login.passInput.text;
			bool remember = this.rememberMe;
			// The whole record is deserialised and serialised again, so fields other than the
			// print flags keep their stored values.
			GameUtil.UserLoginDetails data = JsonMapper.ToObject<GameUtil.UserLoginDetails>(saveData);

			data.UpdatePrintData(Print, cancelPrint, claimPrint);

			JsonData json = (JsonData)JsonMapper.ToJson(data);
			UnityEngine.Debug.Log("Saving Data");
			PlayerPrefs.SetString(Application.identifier, json.ToString());
		}
	}

    /// <summary>
    /// Reads the record through Unity's JsonUtility, while the other methods use JsonMapper. It
    /// does nothing when the key is missing or empty.
    /// </summary>
    public void LoadGameDetails()
    {
        if (PlayerPrefs.HasKey(Application.identifier))
        {
            string loadedData = PlayerPrefs.GetString(Application.identifier);
            if (loadedData != string.Empty)
            {
                GameUtil.UserLoginDetails data = JsonUtility.FromJson<GameUtil.UserLoginDetails>(loadedData);
                Print = data.printTicket;
                cancelPrint = data.printCancelTicket;
                claimPrint = data.printClaimTicket;


                // Only a mismatch between Print and the checkbox is handled, and then both are
                // flipped. For example, Print false with the checkbox on becomes Print true with
                // the checkbox off. When Print equals isOn, nothing changes.
                if (Print == false && header.printCheckBox.isOn)
                {
                    Print = true;
                    header.printCheckBox.isOn = false;
                }
                else if (Print == true && header.printCheckBox.isOn == false)
                {
                    Print = false;
                    header.printCheckBox.isOn = true;
                }
            }
        }
    }

    void UpdateGameVersion()
    {
        foreach (Text text in gameVersion)
        {
            text.text = "V "+ Application.version;
        }
    }


    /// <summary>
    /// The login panel shows first with the lobby hidden. The settings button only opens the panel
    /// here; the panel closes itself elsewhere.
    /// </summary>
    void Start()
    {
        RestLoginAndLobby(true, false);
        UpdateGameVersion();
        settingsBtn.onClick.AddListener(() => {
            EnableSettingsPanel(true);
        });
    }

    public void SaveUser()
    {
        // A record that already exists is fully rebuilt from the current login inputs and fields;
        // the password is kept only with remember-me on. With no record, defaults are written and
        // the current inputs are ignored.
        string saveData = PlayerPrefs.GetString(Application.identifier);
        // An empty string means the key is missing, because GetString returns an empty string for
        // a missing key.
        if (saveData != string.Empty)
        {
            JsonData oldData = JsonMapper.ToObject(saveData);
            string user = login.nameInput.text;
            bool remember = this.rememberMe;
            string pass = remember ? login.passInput.text : string.Empty;
            // The argument order is user, password, remember, print, mute, printer game, timer
            // index, cancel print, claim print, tutorial count and date. The default records below
            // follow the same order.
            GameUtil.UserLoginDetails data = new GameUtil.UserLoginDetails(user, pass, remember, Print, muteB, printerGame, gameTimerIndex, cancelPrint, claimPrint,tutorialPlayed,currentDate);

            JsonData json = (JsonData)JsonMapper.ToJson(data);
            UnityEngine.Debug.Log("Saving Data");
            PlayerPrefs.SetString(Application.identifier, json.ToString());
        }
        else
        {
            // Default record: printing off, mute flag false, printer game on, timer 2, cancel and
            // claim printing on, tutorial count 0. The fields in memory are not changed to match
            // it.
            GameUtil.UserLoginDetails data = new GameUtil.UserLoginDetails(string.Empty, string.Empty, false, false, false, true, 2, true, true,0,defaultCurrentDate);

            JsonData json = (JsonData)JsonMapper.ToJson(data);
            PlayerPrefs.SetString(Application.identifier, json.ToString());
        }

    }



    public void LoadUser()
    {
        UnityEngine.Debug.Log("loading user data");
        if( PlayerPrefs.HasKey(Application.identifier))
        {
            string loadedData = PlayerPrefs.GetString(Application.identifier);
            if (loadedData != string.Empty)
            {
                // After reading the record, the flags are copied into fields and the login inputs
                // are filled only when remember-me is set.
                GameUtil.UserLoginDetails data = JsonMapper.ToObject<GameUtil.UserLoginDetails>(loadedData);
                string user = data.userName;
                string pass = data.passWord;
				rememberMe = data.rememberMe;
				this.Print = data.printTicket;
                tutorialPlayed = data.tutorailPlayed;
                currentDate = data.date;
                this.muteB = data.muteB;
                // Mute runs right after muteB is read, so every AudioSource follows the saved
                // flag.
                Mute();
                this.printerGame = data.printGame;
                // 0 is treated as unset and becomes 2; any other stored value, such as 3, is kept.
                gameTimerIndex = (data.timerType == 0) ? 2 : data.timerType;

                if (rememberMe)
                {
                    login.nameInput.text = user;
                    login.passInput.text = pass;
                    login.rememberToggle.isOn = true;
                }
                else
                {
                    login.nameInput.text = string.Empty;
                    login.passInput.text = string.Empty;
                    login.rememberToggle.isOn = false;
                }

                // Same print/checkbox matching as in LoadGameDetails. After Init both methods have
                // run, so the second run sees the state the first one left.
                if(Print == false && header.printCheckBox.isOn)
                {
                    Print = true;
                    header.printCheckBox.isOn = false;
                }
                else if(Print == true && header.printCheckBox.isOn == false)
                {
                    Print = false;
                    header.printCheckBox.isOn = true;
                }

					
            }
            else
            {
                // An empty record is replaced with the same defaults SaveUser writes. Fields in
                // memory keep their current values on this path.
                GameUtil.UserLoginDetails data = new GameUtil.UserLoginDetails(string.Empty, string.Empty, false, false, false, true, 2, true, true,0,defaultCurrentDate);

                JsonData json = (JsonData)JsonMapper.ToJson(data);
                PlayerPrefs.SetString(Application.identifier, json.ToString());
            }
        }
        else
        {
            // First run with no key: unlike the other defaults, this record sets the mute flag to
            // true. printerGame, the timer index (2) and muteB are copied into fields, but Mute is
            // not called.
            GameUtil.UserLoginDetails data = new GameUtil.UserLoginDetails(string.Empty, string.Empty, false, false,true,true,2,true,true,0,defaultCurrentDate);

            JsonData json = (JsonData)JsonMapper.ToJson(data);
            printerGame = data.printGame;
            gameTimerIndex = data.timerType;
            this.muteB = data.muteB;
            PlayerPrefs.SetString(Application.identifier, json.ToString());
            UnityEngine.Debug.Log(json);
        }
        UnityEngine.Debug.Log("loading user data endded");
    }

    /// <summary>
    /// Flips Print and the printT toggle together, then saves only the print flags through
    /// UpdateGameDetails.
    /// </summary>
    public void printToggle()
    {
        if (Print) {
            printT.isOn = false;
            Print = false;
        } else {
            printT.isOn = true;
            Print = true;
        }
        UpdateGameDetails();
    }

    void Update()
    {
        // Holding C and L deletes the saved record on every frame both keys are down. The next
        // LoadUser writes a fresh default record.
        if(Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L))
        {
            UnityEngine.Debug.Log("Player Prefs Cleared");
            PlayerPrefs.DeleteKey(Application.identifier);
        }

        if (sceneLoadAsync != null)
        {
            if (!sceneLoadAsync.isDone)
            {
                // Unity's async scene load reports progress up to 0.9 before activation, so
                // dividing by 0.9 maps that to 0..1. For example, 0.45 shows as 0.5.
                float progress = Mathf.Clamp01(sceneLoadAsync.progress / 0.9f);
                gameLoader.GetComponent<GenericLoader>().SetProgress(progress);
            }
        }
    }

    /// <summary>
    /// The button-holder background follows the login panel's visibility.
    /// </summary>
    public void RestLoginAndLobby(bool enableLogin, bool enableLobby)
    {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);
        login.EnableBtnHolderBg(enableLogin);
    }



    public void EnableLogin(bool enable)
    {
        login.gameObject.SetActive(enable);
    }

    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }

    public void EnableHeader(bool enable)
    {
        header.gameObject.SetActive(enable);
    }
	/// <summary>
	/// Each call pushes the current printer-game, timer and mute values into the panel, so it opens
	/// with the saved state. The hide call from Init does the same. Once tutorialPlayed reaches 10,
	/// the tutorial button is hidden and this method never shows it again.
	/// </summary>
	public void EnableSettingsPanel(bool enable)
	{
		settingsPanel.gameObject.SetActive(enable);
        settingsPanel.UpdateGameDetails(printerGame, gameTimerIndex, muteB);
        if(tutorialPlayed >= 10)
        {
            settingsPanel.watchTuto.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Display title for the tab, chosen from gameType. DC1 and AB1 share a title, and types with
    /// no case return an empty string.
    /// </summary>
    string GameName()
    {
        string name = string.Empty;
        switch (gameType)
        {
            case GameType.STW1:
                name = "SPIN2WIN TIMER"; break;
            case GameType.TC1:
                name = "TRIPLE CHANCE"; break;
            case GameType.DC1:
                name = "DOUBLE CHANCE TIMER"; break;
            case GameType.AB1:
                name = "DOUBLE CHANCE TIMER"; break;
            case GameType.JJ1:
                name = "LUCKY CARD TIMER"; break;
            case GameType.RT1:
                name = "AMERICAN ROULETTE"; break;
            case GameType.RT2:
                name = "EUROPEAN ROULETTE"; break;
            case GameType.SC1:
                name = "16 CARDS TIMER"; break;
            case GameType.FC1:
                name = "52 CARDS TIMER"; break;
            case GameType.TFC1:
                name = "24 CARDS TIMER"; break;
            case GameType.TWC1:
                name = "20 CARDS TIMER"; break;
            case GameType.LC10_1:
                name = "LUCKY SPIN TIMER"; break;
            case GameType.LC12_1:
                name = "DUS KA DUM TIMER"; break;
            case GameType.LC12_2:
                name = "RASHI TIMER"; break;
            case GameType.ABC1:
                name = "ANDAR BAHAR TIMER"; break;
            case GameType.ABC2:
                name = "ANDAR BAHAR CLASSIC TIMER"; break;
            case GameType.HR1:
                name = "HORSE RACE TIMER"; break;
        }
        

		return name;
    }

    /// <summary>
    /// Like most forwarders below, this calls gameInterface without a null check, so a game must
    /// already be bound.
    /// </summary>
    internal void UpdateAdjustPointsResponse(float aPoint)
    {
        gameInterface.UpdateAdjustPointResponse(aPoint);
    }

    internal void UpdateTransferPointsResponse(float tPoint)
    {
        gameInterface.UpdateTransferPointResponse(tPoint);
    }

    /// <summary>
    /// Updates the header from the init data, then passes the game-specific fields on. autoC is
    /// kept here in AutoClaim and is not sent to the game.
    /// </summary>
    internal void UpdateInitResponse(string uName, float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, GameUtil.PreviousSpinDetails psd,string spinID,string nextSpin,bool autoC,int tgt,string cardData)
    {
        UpdateBalance(balance);
        header.GetComponent<Header>().UpdateUserName(uName + "");

        // A zero or negative balance turns off the password button; a positive balance does not
        // turn it back on here.
        if (balance <= 0)
        {
            EnablePasswordButton(false);
        }

        // The close-game button shows only with at least 5 seconds left: 4 hides it, 5 shows it.
        if (gameTime < 5)
        {
            header.GetComponent<Header>().EnableCloseGameBtn(false);
        }
        else
        {
            header.GetComponent<Header>().EnableCloseGameBtn(true);
        }

		switch(deviceType)
        {
            case GameUtil.GameDeviceType.PRINT:

            header.GetComponent<Header>().ClaimPopup.SetActive(true);
            AutoClaim = autoC;
                // The checkbox component is disabled while isOn is set to the server's value and
                // enabled again afterwards. Device types other than PRINT and NORMAL leave the
                // popup as it is.
                header.GetComponent<Header>().autoClaimCheckBox.enabled = false;
            header.GetComponent<Header>().autoClaimCheckBox.isOn = autoC;
                header.GetComponent<Header>().autoClaimCheckBox.enabled = true;

                break;

            case GameUtil.GameDeviceType.NORMAL:
            header.GetComponent<Header>().ClaimPopup.SetActive(false);
                break;
        }
			
		gameInterface.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, psd, spinID, nextSpin,tgt, cardData);
    }


    internal void UpdateCurrentTimeResponse(int sec)
    {
        gameInterface.UpdateCurrentTimeResponse(sec);
    }

    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, float bal, string gID,bool powerSpinM, int powerSpinV)
    {
        gameInterface.UpdateLuckyResponse(luckyNumber, hasWin, betAmount, winAmount, totalWinAmount, spinHistory, bal, gID,powerSpinM,powerSpinV);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateCheckNetworkResponse(cmd, obj);
    }

    public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
    {
        gameInterface.UpdateBettingResponse(dt,bal,betInplay);
    }



    internal void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        gameInterface.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }



    public void UpdateClearResponse(float bal, int betInplay)
    {
        gameInterface.UpdateClearResponse(bal,betInplay);
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateStopResponse(cmd, obj);
    }

	public void UpdateBonusResponse(bool powerMode, int powerValue)
	{
		gameInterface.UpdateBonusResponse(powerMode,powerValue);
	}

	public void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        // Each reset turns the close-game button back on, even if UpdateInitResponse turned it
        // off.
        header.GetComponent<Header>().EnableCloseGameBtn(true);
        gameInterface.UpdateResetResponse(rData, spinID);
    }

	public void UpdateBetSavedResponse(GameUtil.GameHistory tickData, float balance, string ticketID, string nextSpinHis)
    {
		gameInterface.UpdateBetSavedResponse(tickData, balance, ticketID,nextSpinHis);
    }

	public void UpdateClaimTicketResponse(string ticketID, float bal)
    {
        // Turns the claim button back on after ClaimTicket turned it off while its request was
        // pending.
        header.GetComponent<Header>().claimBtn.interactable = true;
        gameInterface.UpdateClaimTicketResponse(ticketID, bal);
    }

    public void UpdateAutoClaimResponse(bool autoC)
    {
        gameInterface.UpdateAutoClaimResponse(autoC);
    }

    public void UpdateClaimTodayTicketResponse(float bal)
    {
        gameInterface.UpdateClaimTodayTicketResponse(bal);
    }

    public void UpdateNotClaimedResponse(string cmd,SFSObject obj)
    {
        gameInterface.UpdateNotClaimedResponse(cmd,obj);
    }

    public void UpdateDeleteResponse(string tid, float balance)
    {
        gameInterface.UpdateDeleteResponse(tid,balance);
    }

    public void UpdateBetResponse(float bal, int betInplay)
    {
        gameInterface.UpdateBetResponse(bal, betInplay);
    }

    public void UpdateStopBettingResponse()
    {
        gameInterface.UpdateStopBettingResponse();
        // On PRINT devices, the end of betting also asks the server for a session that does not
        // expire.
        if(deviceType == GameUtil.GameDeviceType.PRINT)
        {
            SFSConnect.Instance.SendNeverExpireSessionRequest();
        }
    }

    /// <summary>
    /// Unlike most forwarders, this one and the members below it that check gameInterface do
    /// nothing while no game is bound.
    /// </summary>
    internal void UpdateGameTimer(int v, bool h)
    {
        if(gameInterface != null)
        {
            gameInterface.UpdateGameTimer(v, h);
        }
    }

    /// <summary>
    /// Returns 0 while no game is bound.
    /// </summary>
    public int gameTimeR
    {
        get {
            if (gameInterface != null)
            {
                return gameInterface.gameTimeR;
            }

            return 0;
        }
    }

    internal void StopGame()
    {
        if(gameInterface != null)
        {
            gameInterface.StopGame();
        }
    }

    public void UpdateBalance(float bal)
    {
        // The float is turned into text with default formatting, so the header shows values such
        // as 12.5 without fixed decimals.
        header.GetComponent<Header>().UpdateBalance(bal + "");
    }

    /// <summary>
    /// true puts the header and tabs in lobby mode, false in game mode. Each game group has its own
    /// set of header, bulletin board, tab and password-button changes. Types with no case change
    /// only the settings button.
    /// </summary>
    public void SwitchTab(bool lobby)
    {
        if (lobby)
        {
            settingsBtn.gameObject.SetActive(true);
        }
        else
        {
            settingsBtn.gameObject.SetActive(false);
        }

        // In game mode every group sets the same things: the lobby tab button is not interactable,
        // the game tab sprite is active, both tabs show, the title comes from GameName, the
        // password button is off and the header is told the game type.
        switch (gameType)
        {
            case GameType.TC1:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(false);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
					EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(true);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.GetComponent<Header>().ToggleLoobyFontOpacity(true);
					EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;

            case GameType.STW1:
            case GameType.LC12_1:
            case GameType.LC12_2:
            case GameType.LC10_1:
            case GameType.HR1:
            case GameType.ABC1:
            case GameType.ABC2:

                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(false);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    // Only this group switches the header's first two children: in the lobby only
                    // the first stays visible, and in a game both show.
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(true);
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    uiManager.EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;

            case GameType.DC1:
            case GameType.AB1:
                if (lobby)
                {   
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(false);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    lobbyText.gameObject.SetActive(false);

                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(true);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    EnablePasswordButton(false);
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;


            case GameType.JJ1:
            case GameType.FC1:
            case GameType.SC1:
            case GameType.TFC1:
            case GameType.TWC1:

                if (lobby)
                {
                    // In the lobby, this group and the roulette group do not turn the bulletin
                    // board back on and leave lobbyText visible.
                    SwapLobbyTabSprite(true);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(false);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;

            case GameType.RT1:
            case GameType.RT2:

                if (lobby)
                {
                    SwapLobbyTabSprite(true);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(false);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                }
                else
                {
                    uiManager.EnablePasswordButton(false);
                    header.GetComponent<Header>().ClaimPopup.gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.GetComponent<Header>().SwitchGame(gameType);
                }
                break;
        }
      
    }

    /// <summary>
    /// Both tabs use the same pair of enabled and disabled sprites, so this and SwapTCTabSprite are
    /// normally called with opposite values.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        if (enable)
        {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }


    public void SwapTCTabSprite(bool enable)
    {
        if (enable)
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void PopulatePaySlip( ISFSArray betPaySlips,int section)
    {
    }

    /// <summary>
    /// The sprite and interactable state are always set together, so the key button never looks
    /// enabled while unusable, or the reverse.
    /// </summary>
    public void EnablePasswordButton(bool enable)
    {
        if(enable == true)
        {
            keyBtn.GetComponent<Image>().sprite = pwdEnable;
        }
        else
        {
            keyBtn.GetComponent<Image>().sprite = pwdDisable;
        }

        keyBtn.GetComponent<Button>().interactable = enable;

    }

    internal void EnablePanelContainer()
    {
        infoPanelContainer.EnablePanelContainer();
    }

    public void EnableInfoPanel(string curGameID, Sprite rulesImg)
    {
        infoPanelContainer.EnablePanel(true, curGameID, rulesImg);
    }

    /// <summary>
    /// The game type is not stored here. It goes to the coroutine, which sets gameType after its
    /// delay. The random progress values only fill the loaders for show. Destroy removes the old
    /// game at the end of the frame, while gameInterface still points at its component until it is
    /// assigned again.
    /// </summary>
    public void SwitchGame(GameType gameType, string gameID)
    {
        currentGameID = gameID;
        gameLoader.SetActive(false);
        blackGameLoader.SetActive(true);
        blackGameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0f, 0.4f);
        if(game != null)
        {
            Destroy(game);
        }
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.17f, 0.3f);
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    /// <summary>
    /// Binds a game from the already loaded "Game90" scene. The first child of a root canvas there
    /// replaces the argument, and if several canvases qualify the last one wins. If the scene is
    /// not loaded, the passed object is used. The steps after that match the end of
    /// WaitForSceneLoad, but GameController is found on the object named "Main Camera".
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: " + game);
        Scene scene = SceneManager.GetSceneByName("Game90");
        if (scene.isLoaded)
        {
            GameObject[] rootObjs = scene.GetRootGameObjects();

            foreach (GameObject obj in rootObjs)
            {
                Canvas canvas = obj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    if (obj.transform.childCount > 0)
                    {
                        Debug.Log("obj: " + obj.transform.GetChild(0).gameObject.name);
                        game = obj.transform.GetChild(0).gameObject;
                    }
                }

            }
        }

        this.game = game;
        // The game is moved under the object named "Canvas". Zero offsets make its rect fill the
        // parent's anchors, and its scale is reset because reparenting can change it.
        this.game.transform.SetParent(GameObject.Find("Canvas").transform);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0);
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // AssignInterface must come before InitGame, which calls gameInterface. SwitchTab reads
        // gameType, so gameType must already name this game.
        AssignInterface();
        InitGame(currentGameID);
        this.game.SetActive(true);
        this.game.transform.SetAsFirstSibling();
        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        GameController gc = GameObject.Find("Main Camera").GetComponent<GameController>();
        SwitchTab(false);
        gc.AddListener();
        gc.SendSpawnRequest();
    }

    /// <summary>
    /// Picks the component matching gameType on game and stores it as the game interface. Types
    /// without a case leave gameInterface as it was.
    /// </summary>
    void AssignInterface()
    {
        switch(gameType)
        {
            case GameType.TC1:

                gameInterface = game.GetComponent<TC1.Game>();
                break;

            case GameType.STW1:

                gameInterface = game.GetComponent<STW1.GameSpin>();
                break;

            case GameType.DC1:

                gameInterface = (DC1.GameDC)game.GetComponent<DC1.GameDC>();
                break;

            case GameType.JJ1:

                gameInterface = (JJ1.GameJoker) game.GetComponent<JJ1.GameJoker>();
                break;

            case GameType.RT1:

                gameInterface = (RT1.GameR)game.GetComponent<RT1.GameR>();
                break;
            case GameType.RT2:
                gameInterface = (EuropeanRoulette2.GameR)game.GetComponent<EuropeanRoulette2.GameR>();
                break;
            case GameType.AB1:
                gameInterface = (AB1.GameAB)game.GetComponent<AB1.GameAB>();
                break;
            case GameType.LC10_1:
                gameInterface = (LCT.GameLCT)game.GetComponent<LCT.GameLCT>();
                break;

            case GameType.LC12_1:
                gameInterface = (LC12.GameLC12)game.GetComponent<LC12.GameLC12>();
                break;
            case GameType.LC12_2:
                gameInterface = (RK1.GameRK)game.GetComponent<RK1.GameRK>();
                break;

            case GameType.FC1:
                gameInterface = (FC1.GameFC)game.GetComponent<FC1.GameFC>();
                break;
            case GameType.SC1:
                gameInterface = (SC1.GameSC)game.GetComponent<SC1.GameSC>();
                break;
            case GameType.HR1:
                gameInterface = (HR1.GameTez)game.GetComponent<HR1.GameTez>();
                break;
            case GameType.ABC1:
                gameInterface = (ABC1.GameAB)game.GetComponent<ABC1.GameAB>();
                break;
            case GameType.TFC1:
                gameInterface = (TFC1.GameTFC)game.GetComponent<TFC1.GameTFC>();
                break;
            case GameType.TWC1:
                gameInterface = (TWC1.Game20C)game.GetComponent<TWC1.Game20C>();
                break;

            case GameType.ABC2:
                gameInterface = (ABC2.GameAB)game.GetComponent<ABC2.GameAB>();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Passes the id saved by SwitchGame and the device type. It expects AssignInterface to have
    /// set gameInterface.
    /// </summary>
    void InitGame(string gID)
    {
        gameInterface.InitGame(gID, deviceType);
    }

    

    internal void ClearGame()
    {
        if(gameInterface != null)
        {
            gameInterface.ClearGame();
        }
    }

    /// <summary>
    /// After a one-second wait in scaled time, the black loader is swapped for the progress loader.
    /// The coroutine then picks the scene and bundle names for gameType, loads the scene additively
    /// and binds the root object whose name equals the scene name.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameType gameType)
    {
        yield return new WaitForSeconds(1f);

        blackGameLoader.SetActive(false);
        gameLoader.SetActive(true);

        string sceneName = string.Empty;
        string assetBundleName = string.Empty;

        // Only some types set the shared wheel-spin clip. The others keep whatever clip the last
        // game set. The bundle name is only printed below.
        switch (gameType)
        {
            case GameType.STW1:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipSTW;
                assetBundleName = "stw1";
                sceneName = "GameSTW";
                break;

            case GameType.TC1:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
                assetBundleName = "tc1";
                sceneName = "GameTC";
                break;

            case GameType.JJ1:
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj1";
                sceneName = "GameJJ";
                break;          

            case GameType.DC1:
                assetBundleName = "dc1";
                sceneName = "GameDC";
                break;

            case GameType.RT1:
                assetBundleName = "rt1";
                sceneName = "GameR";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameType.RT2:
                assetBundleName = "rt2";
                sceneName = "GameR6";
                break;

            case GameType.AB1:
                assetBundleName = "ab1";
                sceneName = "GameAB";
                AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;


            case GameType.LC10_1:
                assetBundleName = "lc10_1";
                sceneName = "GameLC10";
                break;
            case GameType.LC12_1:
                assetBundleName = "lc12_1";
                sceneName = "GameLC12_1";
                break;
            case GameType.LC12_2:
                assetBundleName = "lc12_2";
                sceneName = "RK1";
                break;
            case GameType.FC1:
                assetBundleName = "fc1";
                sceneName = "GameFC";
                break;
            case GameType.SC1:
                assetBundleName = "sc1";
                sceneName = "GameSC";
                break;
            case GameType.HR1:
                assetBundleName = "hr1";
                sceneName = "GameTez";
                break;
            case GameType.ABC1:
                assetBundleName = "abc1";
                sceneName = "GameABC";
                break;
            case GameType.TFC1:
                assetBundleName = "tfc1";
                sceneName = "GameTFC1";
                break;
            case GameType.TWC1:
                assetBundleName = "tfc1";
                sceneName = "Game20C";
                break;
            case GameType.ABC2:
                assetBundleName = "abc1";
                sceneName = "GameABC2";
                break;

            default:
                break;
        }

        this.gameType = gameType;
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.3f, 0.8f);

            gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.8f, 1f);
            // Additive loading keeps the front-end scene and this manager alive next to the game
            // scene. The yield below waits until loading has finished.
            AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        this.gameType = gameType;

        yield return asyncOperation;

        Scene scene = SceneManager.GetSceneByName(sceneName);
        
        GameObject[] rootObjs = scene.GetRootGameObjects();

        print(assetBundleName);
        foreach (GameObject obj in rootObjs)
        {
            Canvas canvas = obj.GetComponent<Canvas>();
            if (canvas != null)
            {
                // Transform.Find returns null when the canvas has no child named like the scene.
                // Reading gameObject from that null then throws, and the coroutine stops before
                // any binding.
                game = obj.transform.Find(sceneName).gameObject;

                if (game != null)
                {
                    AssignInterface();

                    InitGame(currentGameID);

                    game.SetActive(true);                   

                    game.transform.SetAsFirstSibling();

                    gameLoader.SetActive(false);

                    frontPanel.SetActive(false);

                    SwitchTab(false);

                    // The listener must be added before the spawn request so the reply has a
                    // handler.
                    GameController.Instance.AddListener();

                    GameController.Instance.SendSpawnRequest();
                }
            }

        }
    }

    /// <summary>
    /// The game object is moved under the scene's canvas first, so unloading that scene also
    /// destroys it. If the scene is not loaded, nothing happens, including no clearing of game or
    /// gameInterface.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene scene = SceneManager.GetSceneByName(sceneName);

        if (scene.isLoaded)
        {
            GameObject[] rootObjs = scene.GetRootGameObjects();

            foreach (GameObject obj in rootObjs)
            {
                Canvas canvas = obj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    this.game.transform.SetParent(canvas.transform);
                }
            }

            SceneManager.UnloadSceneAsync(scene);
            game = null;
            gameInterface = null;
        }
    }

    public void Mute()
    {
        // Sets enabled on every AudioSource that exists at call time. Sources created later are
        // not affected until Mute runs again.
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach(AudioSource source in sources)
        {
            source.enabled = muteB;
        }
    }

    /// <summary>
    /// AutoClaim is set to the opposite of the checkbox, and SendAutoClaimRequest sends the
    /// opposite again. For example, with isOn true, AutoClaim becomes false and true is sent. The
    /// checkbox stays non-interactable after this; this method does not turn it back on.
    /// </summary>
    public void AutoClaimT()
    {
        Debug.Log("autoclim");
        if(header.GetComponent<Header>().autoClaimCheckBox.isOn)
        {
			AutoClaim = false;
        }
        else
        {
			AutoClaim = true;
        }
        header.GetComponent<Header>().autoClaimCheckBox.interactable = false;
        SendAutoClaimRequest();
    }

    public void SendAutoClaimRequest()
    {
        Debug.Log("SendAutoClaimRequest: ");
        SFSObject data = new SFSObject();
        bool value = !AutoClaim;
        data.PutBool("auto_claim", value);


        data.PutUtfString("cmd", "auto_claim");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", data);
        Debug.Log("end: ");

    }

    public void UpdateStatusMsg(string msg)
    {
        if(gameInterface != null)
        {
            gameInterface.UpdateStatusMsg(msg);
        }
    }

    public void ShowAlertDialog(string message)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Only text that parses as a long is sent. For example, "12345" sends ticket 12345, while ""
    /// or "12a" shows the invalid-claim status instead, which appears only while a game is bound.
    /// The claim button stays off until UpdateClaimTicketResponse.
    /// </summary>
    public void ClaimTicket(string data)
    {
        long ticketID;
        if(data != string.Empty && long.TryParse(data, out ticketID))
        {
            header.GetComponent<Header>().claimBtn.interactable = false;
            Debug.Log("Ticket claim request sent");
            SFSObject obj = new SFSObject();

            obj.PutLong("ticket_id", ticketID);
            obj.PutUtfString("cmd", "claim_ticket");

            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", obj);
        }
        else
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
    }

    /// <summary>
    /// Index 1 to 3 picks one of the particle objects; any other index does nothing. Setting
    /// transform.parent keeps the world position just copied from parent, and the local scale is
    /// then reset to 1. This method never deactivates the particles.
    /// </summary>
    public void PlayWinPS(Transform parent, int index)
    {
        switch(index)
        {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = parent.transform.position;
                section1WinPS.transform.parent = this.transform;
                section1WinPS.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = parent.transform.position;
                section2WinPS.transform.parent = this.transform;
                section2WinPS.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = parent.transform.position;
                section3WinPS.transform.parent = this.transform;
                section3WinPS.transform.localScale = new Vector3(1f, 1f, 1f);
                break;

        }
    }

    public void UpdateTxtColor(Image text, Color32 color)
    {
        if (text != null)
        {
            // Tweens the image's color to the target over 0.3 seconds; a null image is ignored.
            LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
    }

    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        // Each call schedules its own hide after 2 seconds, so a message shown shortly after
        // another one can be hidden by the earlier call's timer.
        Invoke("hideMsgPopUp", 2f);
    }

    void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }
  

	public void ShowUpdateDialog()
	{
		updateDialog.SetActive(true);
	}

	
	
    /// <summary>
    /// Passes the chosen device configuration straight to the settings panel.
    /// </summary>
    internal void UpdateSelectedDeviceType(DeveiceConfig dType)
    {
        settingsPanel.ChanegDeviceType(dType);
       
        
    }

   
}
