/*
 * Runs the game lobby: it shows only the game buttons whose names are in the assigned list,
 * switches between five tabs of game buttons, and reacts to server extension responses. Start
 * filters gameButtons by name, wires each tab button by hierarchy path to EnableTabAt and opens
 * the first tab. Opening a tab animates its visible buttons in and routes their clicks to
 * OnClickGame, which sets the device type and joins a room through SFSConnect. OnLobbyJoined
 * switches the shared UIManager state to the lobby view. The extension-response handler stays
 * subscribed only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Sfs2X.Entities.Data;

using Aptitude;


public class LobbyCS : MonoBehaviour {

    public GameObject bannerDialog;

    private Button tab1Btn;
    private Button tab2Btn;
    private Button tab3Btn;
    private Button tab4Btn;
    private Button tab5Btn;

    public GameObject[] tabs;

    public Text[] tabTitle;

    public bool showBanner { get; set; }

    public GameObject[] gameButtons;

    [Space(5)]
    public TutorialManager tutorialManager;
    public bool showTutorial = false;

    /// <summary>
    /// Set in Awake and cleared once the tutorial is shown, so OnLobbyJoined offers the tutorial at
    /// most once per lifetime of this component.
    /// </summary>
    private bool newLogin;

    public bool normalGame = false;

    private void Awake()
    {
        newLogin = true;
    }

    // Use this for initialization
    void Start () {

        if (gameButtons.Length > 0)
        {
            // disabling all buttons at start
            foreach (GameObject button in gameButtons) {
                button.gameObject.SetActive(false);
            }

            // enabling the buttons whe are assigned
            foreach (String name in Aptitude.GameController.Instance.assginedGames) {
                for (int i = 0; i < gameButtons.Length; i++)
                {
                    if (gameButtons[i].name == name)
                    {
                        gameButtons[i].SetActive(true);
                    }
                }
            }
        }

        // Hierarchy paths must match the child names exactly; each button opens the tab at the
        // same zero-based index in tabs.
        transform.Find("buttonpanel/tab1Btn").GetComponent<Button>().onClick.AddListener(() => {
                 EnableTabAt(0, true);
             }
       );

       transform.Find("buttonpanel/tab2Btn").GetComponent<Button>().onClick.AddListener(() => {
                 EnableTabAt(1, true);
             }
       );

       transform.Find("buttonpanel/tab3Btn").GetComponent<Button>().onClick.AddListener(() => {
                 EnableTabAt(2, true);
             }
       );

       transform.Find("buttonpanel/tab4Btn").GetComponent<Button>().onClick.AddListener(() => {
                 EnableTabAt(3, true);
             }
       );

       transform.Find("buttonpanel/tab5Btn").GetComponent<Button>().onClick.AddListener(() => {
                 EnableTabAt(4, true);
             }
       );

        EnableTabAt(0, true);

    }

    /// <summary>
    /// Walks tabs with a running index, activating the tab at index and deactivating every other
    /// one; an index outside the array leaves every tab inactive.
    /// </summary>
    private void EnableTabAt(int index, bool enable) {

        int i = 0;

        foreach (GameObject tab in tabs) {

            if (i == index) {
                tab.SetActive (true);

                // res counts the tab's buttons whose own active flag is set; only those buttons
                // are animated below.
                int res = 0;
                foreach (ImageHover b in tab.GetComponent<GameTab>().gameButtons)
                {
                    if (b.gameObject.activeSelf)
                    {
                        res++;
                    }
                }
                  
                for (int j = 0; j < tab.GetComponent<GameTab>().gameButtons.Length; j++) {
                    // Every button starts at zero scale, so the tween grows it from nothing each
                    // time the tab is opened.
                    tab.GetComponent<GameTab>().gameButtons[j].transform.localScale = new Vector3 (0, 0, 0);
                }

                for (int j = 0; j < tab.GetComponent<GameTab>().gameButtons.Length; j++) {
                    // Removing before adding keeps exactly one OnClickGame subscription per
                    // button, however many times the tab is reopened.
                    tab.GetComponent<GameTab>().gameButtons[j].GetComponent<ImageHover>().onClick -= OnClickGame;
                    tab.GetComponent<GameTab>().gameButtons[j].GetComponent<ImageHover>().onClick += OnClickGame;

                    if (tab.GetComponent<GameTab>().gameButtons[j].gameObject.activeSelf) {
                        // The delay is the array index j divided by twice the active count. With
                        // res 4, the button at j 2 starts after 0.25 s, so the buttons pop in one
                        // after another. res is never 0 here, because this branch needs an active
                        // button.
                        LeanTween.scale(tab.GetComponent<GameTab>().gameButtons[j].GetComponent<RectTransform> (), new Vector3 (1, 1, 1), 0.3f).setDelay(j / (res * 2.0f))
                        .setEaseInOutBack();
                    }
                }

            } else {
                for (int j = 0; j < tab.GetComponent<GameTab>().gameButtons.Length; j++) {
                    // Hidden tabs lose their subscription, so only the open tab's buttons can
                    // trigger a room join.
                    tab.GetComponent<GameTab>().gameButtons[j].GetComponent<ImageHover>().onClick -= OnClickGame;
                }
                tab.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Only index 18 is handled; clicks with any other index do nothing. The device type is stored
    /// on UIManager before joining, and a normal game forces timer index 2 instead of the UI's
    /// selected one.
    /// </summary>
    private void OnClickGame(String gameName, int index) {

        switch (index) {
            case 18: // k3 AB game

                if (normalGame)
                {
                    UIManager.Instance.deviceType = GameUtil.GameDeviceType.NORMAL;
                }
                else
                {
                    // In a non-normal game the room is PRINT only when the UI is in printer mode;
                    // otherwise it is NORMAL.
                    if (UIManager.Instance.printerGame)
                    {
                        UIManager.Instance.deviceType = GameUtil.GameDeviceType.PRINT;
                    }
                    else
                    {
                        UIManager.Instance.deviceType = GameUtil.GameDeviceType.NORMAL;
                    }
                }

                int time_ = UIManager.Instance.gameTimerIndex;

                if (normalGame)
                    time_ = 2;

                // The second argument is true only when the device type just chosen is PRINT.
                SFSConnect.Instance.JoinRoom(gameName, UIManager.Instance.deviceType == GameUtil.GameDeviceType.PRINT, time_);

                break;
        }
    }

    public void OnLobbyJoined() {
        // Resets the shared UI to the lobby: it hides login, shows the header, lobby and lobby
        // tab, hides the triple-chance tab and sets the game type to NO_GAME.
        UIManager ui = UIManager.Instance;

        ui.login.gameObject.SetActive(false);
        ui.EnableHeader(true);
        ui.lobby.SetActive(true);

        ui.lobbyTab.SetActive(true);
        ui.tripleChanceTab.SetActive(false);

        ui.SwapLobbyTabSprite(true);
        ui.login.EnableBtnHolderBg(false);

        ui.lobbyTab.GetComponent<Button>().interactable = true;
        ui.header.GetComponent<Header>().ToggleLoobyFontOpacity(false);

        UIManager.Instance.header.SwitchToLobby();

        UIManager.Instance.gameType = UIManager.GameType.NO_GAME;

        UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);

        // All three must hold: the tutorial is enabled, fewer than 10 plays are recorded, and this
        // is the first lobby join since Awake.
        if (showTutorial && UIManager.Instance.tutorialPlayed < 10 && newLogin) {
            tutorialManager.EnablePanel(true);
            tutorialManager.PrepareVideo();

            newLogin = false;
        }
    }

    private void OnEnable() {
        // Paired with OnDisable, so the handler is registered once and stops receiving responses
        // while the lobby is inactive.
        SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
    }

    private void OnDisable() {
        SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
    }

    public void gamePlayBtnPressed(String roomName) {
    
    }

    private void OnExtensionResponse(string cmd, ISFSObject dt)
    {
        // Handles three command names and ignores the rest; any exception thrown while handling is
        // swallowed, so it does not leave this handler.
        try
        {
			if (cmd == "password_change_invalid")
            {
                UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
            }
            else if (cmd == "password_change_success")
            {
                UIManager.Instance.passwordDialog.EnablePanel(false, PassPanelState.NORMAL);
                UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);
            }
            else if (cmd == "join_room")
            {
                // A join_room response is treated as a refusal and shown as an authorization
                // message, with the server's error code only logged.
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("You are not authorized to join this room...");
                UIManager.Instance.alertDialog.SetActive(true);

                Debug.Log("room join failed " + dt.GetLong("error_code"));
            }
        }
        catch (Exception)
        {
        }
    }
}
