/*
 * Runs the login screen of a SmartFox client: it starts or reuses the server connection, sends the
 * typed name and password, and reacts to the server events that follow. Start subscribes twelve
 * handlers to events on the SFSConnect singleton, and OnDestroy removes the same twelve, so the
 * two lists must change together. Reconnect locks the login UI until OnConnection unlocks it.
 * OnLoginButtonClick then leads to OnLoginError or OnLoginSuccess, OnLobbyDataRecieved fills the
 * lobby header and GameController, and OnRoomJoined hands over to a game. Logout, leaving a room
 * and a lost connection each stop and clear the running game and bring back the front panel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;


namespace Aptitude
{
    /// <summary>
    /// Unity calls Start, Update, OnEnable and OnDestroy on this component. The scene references
    /// below must be assigned before Start runs, because Start and Update use them directly.
    /// </summary>
    public class LoginController : MonoBehaviour
    {

        public Image clsBtnHolderBg;
        /// <summary>
        /// Loader shown by PlayLoaderAnim and hidden by StopLoaderAnim. Its controller needs a
        /// state named "loadersmall".
        /// </summary>
        public Animator animator;

        [Space]

        public InputField nameInput;
        public InputField passInput;
        /// <summary>
        /// Kept in step with UIManager.Instance.rememberMe through RemeberToggle.
        /// </summary>
        public Toggle rememberToggle;

        [Space]

        public Button loginButton;
        /// <summary>
        /// Text shown inside msgBox by ShowErrorAndMsg.
        /// </summary>
        public Text errorText;
        /// <summary>
        /// Holds the last login error message and is cleared on each login attempt.
        /// </summary>
        public Text loginErrorTxt;
        public GameObject msgBox;
        
        public Image signalBG;
        public Text signalStatusMsg;

        public Text LobbyUserNameTxt;
        public Text LobbyBalanceTxt;

        public Sprite offlineSprite;
        public Sprite onlineSprite;
     

        /// <summary>
        /// Cached in Start; Update uses it for Tab navigation and for reading the current
        /// selection.
        /// </summary>
        private EventSystem system;

        // Use this for initialization
        void Start()
        {
            //get the current event system
            system = EventSystem.current;

            //set the loginbutton to selected object
            system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));

            // The listener ignores the new value. RemeberToggle works out the state from
            // UIManager.Instance.rememberMe instead.
            rememberToggle.onValueChanged.AddListener((bool value) =>
            {
                RemeberToggle();
            });


            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);
            // Keeps the player loop running while the window is unfocused, so connection events
            // are still handled.
            Application.runInBackground = true;


            // These handlers are added on every Start and removed in OnDestroy.
            SFSConnect.Instance.onConnection       += OnConnection;
            SFSConnect.Instance.onConnectionLost   += OnConnectionLost;
            SFSConnect.Instance.onLogout           += OnLogout;
            SFSConnect.Instance.onUDPInitSuccess   += OnUDPInitSuccess;
            SFSConnect.Instance.onUDPInitFailure   += OnUDPInitFailure;

            SFSConnect.Instance.onError            += ShowErrorAndMsg;
            SFSConnect.Instance.onLoginError       += OnLoginError;
            SFSConnect.Instance.onLoginSuccess     += OnLoginSuccess;
            SFSConnect.Instance.onLobbyDataRecieved+= OnLobbyDataRecieved;
            SFSConnect.Instance.onRoomJoined       += OnRoomJoined;
            SFSConnect.Instance.onConStatusUpdate  += OnUpdateConnectionStatus;
            SFSConnect.Instance.onUserLeaveRoom    += OnUserLeaveRoom;
        

            // Clears any message left over from an earlier run.
            errorText.text = string.Empty;

            // Runs after the handlers are attached, so connection events raised by Connect reach
            // this controller.
            Reconnect();
        }

        /// <summary>
        /// Tab moves focus to the element below the current selection. Enter submits the login.
        /// </summary>
        void Update()
        {
            //if tab key is pressed
            if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject)
            {

                //get next ui element to navigate
                Selectable nextElement = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

                if (nextElement != null)
                {
                    InputField inputfield = nextElement.GetComponent<InputField>();
                    if (inputfield != null)
                    {
                        // A simulated click makes the InputField start editing and show a caret,
                        // not just appear selected.
                        inputfield.OnPointerClick(new PointerEventData(system));
                    }

                    system.SetSelectedGameObject(nextElement.gameObject, new BaseEventData(system));
                }
                else
                {
                    //nagivation ended and navigate to first selectable element
                    Debug.Log("next nagivation element not found");
                    // No element lies below, so focus wraps back to nameInput through OnEnable.
                    OnEnable();
                }
            }

            // Enter sends a login request only while the login button is enabled.
            if (loginButton.interactable && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")))
            {
                // Reconnect disables the button until OnConnection(true), so Enter does nothing
                // before a connection exists.
                OnLoginButtonClick();
            }
        }

        /// <summary>
        /// Called by Unity when the component is enabled and by Update when Tab navigation wraps
        /// around.
        /// </summary>
        void OnEnable()
        {
            // Focus to the name input field
            nameInput.Select();
            nameInput.ActivateInputField();
        }

        /// <summary>
        /// Must mirror Start exactly. A handler left attached would keep the singleton referencing
        /// this destroyed controller and its UI.
        /// </summary>
        void OnDestroy()
        {
            SFSConnect.Instance.onConnection       -= OnConnection;
            SFSConnect.Instance.onConnectionLost   -= OnConnectionLost;
            SFSConnect.Instance.onLogout           -= OnLogout;
            SFSConnect.Instance.onUDPInitSuccess   -= OnUDPInitSuccess;
            SFSConnect.Instance.onUDPInitFailure   -= OnUDPInitFailure;

            SFSConnect.Instance.onError            -= ShowErrorAndMsg;
            SFSConnect.Instance.onLoginError       -= OnLoginError;
            SFSConnect.Instance.onLoginSuccess     -= OnLoginSuccess;
            SFSConnect.Instance.onLobbyDataRecieved-= OnLobbyDataRecieved;
            SFSConnect.Instance.onRoomJoined       -= OnRoomJoined;
            SFSConnect.Instance.onConStatusUpdate  -= OnUpdateConnectionStatus;
            SFSConnect.Instance.onUserLeaveRoom    -= OnUserLeaveRoom;
        }

        /// <summary>
        /// Disables the login UI first, and only OnConnection(true) enables it again. If a
        /// connection already exists, OnConnection is called directly with no new connect. If
        /// SmartFox is uninitialized, or initialized but disconnected, it is initialized again and
        /// a new connection is started.
        /// </summary>
        public void Reconnect()
        {
            EnableLoginUI(false);

            if (!SFSConnect.IsInitialized)
            {
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();
            }
            else if (SFSConnect.IsConnected)
            {
                OnConnection(true);
            }
            else
            {
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();
            }
        }

        /// <summary>
        /// Flips the flag and sets the toggle to the new value. Example: rememberMe false gives
        /// isOn true and rememberMe true.
        /// </summary>
        public void RemeberToggle()
        {
            if (UIManager.Instance.rememberMe)
            {
                rememberToggle.isOn = false;
                UIManager.Instance.rememberMe = false;
            }
            else
            {
                rememberToggle.isOn = true;
                UIManager.Instance.rememberMe = true;
            }
        }

        /// <summary>
        /// The reply arrives later through OnLoginError or OnLoginSuccess, and both of them stop
        /// the loader.
        /// </summary>
        public void OnLoginButtonClick()
        {
            // Cleared before sending so an earlier error is not shown next to the new attempt.
            loginErrorTxt.text = string.Empty;

            //show the local loader until the response comes
            UIManager.Instance.login.PlayLoaderAnim();

            // The field text is sent exactly as typed, with no trimming or empty check.
            SFSConnect.Instance.SendLoginRequest(nameInput.text, passInput.text);
        }

        public void OnSignUp()
        {
            UIManager.Instance.signupPanel.SetActive(true);
        }


        public void PlayLoaderAnim()
        {
            animator.gameObject.SetActive(true);
            // A zero-length crossfade jumps straight to the "loadersmall" state.
            animator.CrossFade("loadersmall", 0);
        }

        public void StopLoaderAnim()
        {
            animator.gameObject.SetActive(false);
        }

        public void EnableBtnHolderBg(bool enable)
        {
            clsBtnHolderBg.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Focus is moved to nameInput whether the fields are enabled or disabled.
        /// </summary>
        private void EnableLoginUI(bool enable)
        {
            nameInput.interactable = enable;
            passInput.interactable = enable;
            loginButton.interactable = enable;

            // Focus to the name input field
            nameInput.Select();
            nameInput.ActivateInputField();
        }

        /// <summary>
        /// Used for SmartFox errors, UDP init failures and the slow-connection warning.
        /// </summary>
        public void ShowErrorAndMsg(string msg)
        {
            // Show the dialog with the error msg
            msgBox.SetActive(true);
            errorText.text = msg;
        }

        /// <summary>
        /// Matches the room name exactly and case-sensitively against each known name and opens the
        /// matching game type. Some names map to a differently named type, e.g. "RT5" opens RT1 and
        /// "STW10" opens LC10_1. An unknown name still resets login and lobby but switches no game.
        /// A null name throws at the first Equals.
        /// </summary>
        private void OnRoomJoined(string roomName)
        {
           
                UIManager.Instance.RestLoginAndLobby(false, false);
                    if (roomName.Equals("TC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.TC1,roomName);
                    }
                    else if (roomName.Equals("STW1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.STW1, roomName);
                    }
                    else if (roomName.Equals("DC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.DC1, roomName);
                    }
                    else if (roomName.Equals("JJ1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.JJ1,roomName);
                    }
                    else if (roomName.Equals("JJ2"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.SC1, roomName);
                    }
                    else if (roomName.Equals("RT5"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.RT1, roomName);
                    }
                    else if (roomName.Equals("RT6"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.RT2, roomName);
                    }
                    else if (roomName.Equals("AB1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.AB1, roomName);
                    }
                    else if (roomName.Equals("ABC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.ABC1, roomName);
                    }
                    else if (roomName.Equals("ABSS1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.ABC2, roomName);
                    }
                    else if (roomName.Equals("FC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.FC1, roomName);
                    }
                    else if (roomName.Equals("SC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.SC1, roomName);
                    }
                    else if (roomName.Equals("TFC1"))
                    {
                        UIManager.Instance.SwitchGame(UIManager.GameType.TFC1,roomName);

                  }
                    else if (roomName.Equals("TWC1"))
                    {
                    UIManager.Instance.SwitchGame(UIManager.GameType.TWC1, roomName);
                    
                    }
            else if (roomName.Equals("STW12"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.LC12_1, roomName);

            }
            else if (roomName.Equals("STW10"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.LC10_1, roomName);

            }
            else if (roomName.Equals("HR1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.HR1, roomName);

            }
            else if (roomName.Equals("STW12_2"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.LC12_2, roomName);

            }
        }

        private void OnLobbyDataRecieved(string username, string balance, string rooms,DeveiceConfig dConfig)
        {
            // Rooms arrive as one comma-separated string. "TC1,DC1" gives "TC1" and "DC1". Pieces
            // are not trimmed, so "TC1, DC1" adds " DC1", and an empty string adds one empty
            // entry.
            String[] splittedStrings = rooms.Split(',');
            foreach (var gamePacket in splittedStrings)
            {
                // Entries are added to whatever assginedGames already holds; nothing is cleared
                // here.
                GameController.Instance.assginedGames.Add(gamePacket);
            }

            //enable lobby
            UIManager.Instance.EnablePanelContainer();

            // To display the user name in lobby
            UIManager.Instance.header.usernameTxt.text = username;

            // To store the user name as a static variable in game
            GameController.Instance.userName = username;

            // The balance arrives as text and may hold a fraction; the cast truncates toward zero,
            // so "1250.75" shows as 1250 and "-0.5" as 0. float.Parse uses the invariant culture
            // and throws on malformed input.
            UIManager.Instance.header.balChipTxt.text = ((int)float.Parse(balance, System.Globalization.CultureInfo.InvariantCulture)).ToString();
            // Parsed again with the same culture, so the stored balance equals the displayed one.
            GameController.Instance.playerBalance = (int)float.Parse(balance, System.Globalization.CultureInfo.InvariantCulture);

            // Passes the server's device configuration on to UIManager.
            UIManager.Instance.UpdateSelectedDeviceType(dConfig);
        }

        /// <summary>
        /// The message is always written to loginErrorTxt. Codes not listed below get no further
        /// handling.
        /// </summary>
        private void OnLoginError(string msg, string errorCode)
        {
            loginErrorTxt.text = msg;

            //Stop the username,password loader
            StopLoaderAnim();

            // Convert.ToInt32 throws FormatException on non-numeric text and returns 0 for null,
            // which matches no case.
            switch (Convert.ToInt32(errorCode))
            {
                case 204:
                    UIManager.Instance.ShowUpdateDialog();
                    // Code 204 opens the update dialog and then starts its Upgrade immediately.
                    UIManager.Instance.updateDialog.GetComponent<UpdateDialog>().Upgrade();
                    break;
                case 206:
                    // Codes 206 and 207 both repeat the message in a popup.
                    UIManager.Instance.ShowMsgPopUp(msg);
                    break;
                case 207:
                    UIManager.Instance.ShowMsgPopUp(msg);
                    break;
                case 208:
                    //password expired
                    UIManager.Instance.passwordDialog.EnablePanel(true, PassPanelState.EXPIRED_PASS);
                    break;
                case 209:
                    //Incorrect old password
                    UIManager.Instance.ShowAlertDialog(Constants.INCORRECT_OLD_PASSWORD);
                    UIManager.Instance.passwordDialog.EnablePanel(true, PassPanelState.EXPIRED_PASS);
                    break;
                case 210:
                    //Password changed successfully
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_EXP);
                    UIManager.Instance.passwordDialog.EnablePanel(false, PassPanelState.EXPIRED_PASS);
                    break;
            }
        }


        private void OnLoginSuccess()
        {
            Debug.Log("OnLogin Success");

            // save the credentials in persistant storage if the toggle is on
            UIManager.Instance.SaveUser();


            // Fields are cleared after a successful login unless the user chose to be remembered.
            if (!UIManager.Instance.rememberMe)
            {
                nameInput.text = string.Empty;
                passInput.text = string.Empty;
            }

            // Show the ad banner
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            StopLoaderAnim();

        }

        private void OnLogout()
        {

            // Finds the GameController by the object name "Main Camera". If that object is renamed
            // or missing, this throws.
            GameController controllerObj = GameObject.Find("Main Camera").GetComponent<GameController>();
            // Listeners are removed before the game is stopped, so no game events arrive during
            // teardown.
            controllerObj.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            controllerObj.StopAllCoroutines();
            // Cancels every pending Invoke on the SFSConnect component.
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);

            // Unloads the scene named after the current game, or passes an empty name when no game
            // is set.
            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name: string.Empty);
        }

        /// <summary>
        /// Same teardown as logout, but it returns to the lobby instead of the login form and
        /// leaves the header as it is.
        /// </summary>
        private void OnUserLeaveRoom()
        {

            GameController controllerObj = GameObject.Find("Main Camera").GetComponent<GameController>();
            controllerObj.RemoveListener();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            controllerObj.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();

            UIManager.Instance.frontPanel.SetActive(true);
            // The arguments here are (false, true), where logout and a lost connection pass (true,
            // false).
            UIManager.Instance.RestLoginAndLobby(false, true);

            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();

            UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
        }


      

        private void OnUDPInitSuccess()
        {
            // The lobby is entered only after UDP setup succeeds.
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        private void OnUDPInitFailure(string message)
        {
            ShowErrorAndMsg(message);
        }

        /// <summary>
        /// Same teardown as logout. It then offers the retry panel, whose action can call Reconnect
        /// again.
        /// </summary>
        private void OnConnectionLost(string message)
        {
            GameController controllerObj = GameObject.Find("Main Camera").GetComponent<GameController>();
            controllerObj.RemoveListener();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            controllerObj.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.RestLoginAndLobby(true, false);
            UIManager.Instance.frontPanel.SetActive(true);
            //reopen the connection panel
            UIManager.Instance.retryConPanel.SetActive(true);
        }

        public void OnUpdateConnectionStatus(string message)
        {
        }

        /// <summary>
        /// Called by SFSConnect and, when already connected, directly by Reconnect. Both branches
        /// hide the retry panel.
        /// </summary>
        private void OnConnection(bool connected)
        {

            if (connected)
            {
                UIManager.Instance.retryConPanel.SetActive(false);
                if (SFSConnect.Instance.IsSlowInternetConnectivity)
                {
                    // Only a warning: the login UI is still enabled below.
                    ShowErrorAndMsg("Slow Internet Connectivity. Playing " + Application.productName + " is not recommended on this connection");
                }

                EnableLoginUI(true);
            }
            else
            {
                UIManager.Instance.retryConPanel.SetActive(false);
                // On failure the login UI stays disabled from Reconnect, and the network error
                // panel is shown instead.
                UIManager.Instance.networkErrorPanel.SetActive(true);
            }
        }
    }
}
