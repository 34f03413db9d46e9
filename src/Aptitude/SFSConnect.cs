using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Aptitude
{
    /// <summary>
    /// The connection to the game server: holds the SmartFox client, turns its events into the
    /// callbacks the login, lobby and game code listen to, and pings the server by Invoke so the
    /// games can adjust their timers to the lag.
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        public string host = "127.0.0.1";
        public int port = 9933;
        public string zone = "GameZone";

        /// <summary>
        /// Seconds between two pings.
        /// </summary>
        public float pingInterval = 3f;

        /// <summary>
        /// A connection that takes longer than this many seconds counts as slow.
        /// </summary>
        public float slowConnectSeconds = 3f;

        public event Action<bool> onConnection;
        public event Action<string> onConnectionLost;
        public event Action onLogout;
        public event Action onUDPInitSuccess;
        public event Action<string> onUDPInitFailure;
        public event Action<string> onError;
        public event Action<string, string> onLoginError;
        public event Action onLoginSuccess;
        public event Action<string, string, string, DeveiceConfig> onLobbyDataRecieved;
        public event Action<string> onRoomJoined;
        public event Action<string> onConStatusUpdate;
        public event Action onUserLeaveRoom;
        public event Action<string, ISFSObject> onExtensionResponse;
        public event Action<int> onPingPong;

        private static SFSConnect instance;
        private SmartFox sfs;
        private float connectStartTime;

        public static SFSConnect Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<SFSConnect>();
                }
                return instance;
            }
        }

        public static bool IsInitialized
        {
            get { return Instance.sfs != null; }
        }

        public static bool IsConnected
        {
            get { return IsInitialized && Instance.sfs.IsConnected; }
        }

        public bool IsSlowInternetConnectivity { get; private set; }

        /// <summary>
        /// Drops the old client, if any, and makes a new one with every listener attached.
        /// </summary>
        public void InitSmartFox()
        {
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                if (sfs.IsConnected)
                {
                    sfs.Disconnect();
                }
            }

            sfs = new SmartFox();
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(SFSEvent.UDP_INIT, OnUDPInit);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
        }

        public void Connect()
        {
            connectStartTime = Time.realtimeSinceStartup;
            if (onConStatusUpdate != null) onConStatusUpdate("Connecting...");
            sfs.Connect(host, port);
        }

        public void SendLoginRequest(string user, string password, ISFSObject loginParams = null)
        {
            sfs.Send(new LoginRequest(user, password, zone, loginParams));
        }

        public void SendLogoutRequest()
        {
            sfs.Send(new LogoutRequest());
        }

        /// <summary>
        /// The server extension checks that the room is assigned to the user and joins him; a
        /// refusal comes back as the extension response "join_room" with an error_code.
        /// </summary>
        public void JoinRoom(string roomName, bool isPrinter, int timerType)
        {
            ISFSObject data = new SFSObject();
            data.PutUtfString("room", roomName);
            data.PutBool("print", isPrinter);
            data.PutInt("timer", timerType);
            SendExtensionRequest("join_room", data);
        }

        public void SendExtensionRequest(string cmd, ISFSObject data)
        {
            sfs.Send(new ExtensionRequest(cmd, data, sfs.LastJoinedRoom));
        }

        public void SendNeverExpireSessionRequest()
        {
            ISFSObject data = new SFSObject();
            data.PutUtfString("cmd", "never_expire_session");
            SendExtensionRequest("never_expire_session", data);
        }

        public User GetUserById(int id)
        {
            return sfs.UserManager.GetUserById(id);
        }

        /// <summary>
        /// Closes the connection; safe to call more than once.
        /// </summary>
        public void OnApplicationQuit()
        {
            CancelInvoke();
            if (sfs != null && sfs.IsConnected)
            {
                sfs.Disconnect();
            }
        }

        void Update()
        {
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }

        void Ping()
        {
            if (sfs != null && sfs.IsConnected)
            {
                sfs.Send(new PingPongRequest());
                Invoke("Ping", pingInterval);
            }
        }

        void OnConnection(BaseEvent evt)
        {
            bool success = (bool)evt.Params["success"];
            IsSlowInternetConnectivity = Time.realtimeSinceStartup - connectStartTime > slowConnectSeconds;
            if (onConStatusUpdate != null) onConStatusUpdate(success ? "Connected" : "Connection failed");
            if (onConnection != null) onConnection(success);
        }

        void OnConnectionLost(BaseEvent evt)
        {
            CancelInvoke();
            if (onConnectionLost != null) onConnectionLost((string)evt.Params["reason"]);
        }

        /// <summary>
        /// The login data carries the lobby: the user name, balance, assigned rooms and device
        /// config. It is handed on before UDP is initialised, so the lobby has its games when it
        /// opens on onUDPInitSuccess.
        /// </summary>
        void OnLogin(BaseEvent evt)
        {
            ISFSObject data = (ISFSObject)evt.Params["data"];
            if (onLoginSuccess != null) onLoginSuccess();

            DeveiceConfig config = new DeveiceConfig();
            config.deviceType = data.GetText("device_type");
            config.spinType = data.GetText("spin_type");
            if (onLobbyDataRecieved != null)
            {
                onLobbyDataRecieved(data.GetText("name"), data.GetFloat("balance").ToString(), data.GetText("rooms"), config);
            }

            CancelInvoke();
            Invoke("Ping", pingInterval);
            sfs.InitUDP();
        }

        void OnLoginError(BaseEvent evt)
        {
            if (onLoginError != null) onLoginError((string)evt.Params["errorMessage"], evt.Params["errorCode"].ToString());
        }

        void OnLogout(BaseEvent evt)
        {
            CancelInvoke();
            if (onLogout != null) onLogout();
        }

        void OnUDPInit(BaseEvent evt)
        {
            if ((bool)evt.Params["success"])
            {
                if (onUDPInitSuccess != null) onUDPInitSuccess();
            }
            else
            {
                if (onUDPInitFailure != null) onUDPInitFailure("UDP initialisation failed");
            }
        }

        void OnRoomJoin(BaseEvent evt)
        {
            if (onRoomJoined != null) onRoomJoined(((Room)evt.Params["room"]).Name);
        }

        void OnRoomJoinError(BaseEvent evt)
        {
            if (onError != null) onError((string)evt.Params["errorMessage"]);
        }

        void OnUserExitRoom(BaseEvent evt)
        {
            User user = (User)evt.Params["user"];
            if (user.Id == sfs.MySelf.Id && onUserLeaveRoom != null)
            {
                onUserLeaveRoom();
            }
        }

        void OnExtensionResponse(BaseEvent evt)
        {
            if (onExtensionResponse != null) onExtensionResponse((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"]);
        }

        void OnPingPong(BaseEvent evt)
        {
            if (onPingPong != null) onPingPong((int)evt.Params["lagValue"]);
        }
    }

    /// <summary>
    /// The device and timer the server assigns to the user at login.
    /// </summary>
    public class DeveiceConfig
    {
        public string deviceType;
        public string spinType;
    }
}
