// Stand-in for the Sfs2X client library's events (Sfs2X.Core): BaseEvent, SFSEvent and the
// listener delegate.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }

        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public BaseEvent(string type) : this(type, null)
        {
        }
    }

    /// <summary>
    /// Event types raised by SmartFox.ProcessEvents, with their Params:
    /// CONNECTION "success" (bool); CONNECTION_LOST "reason" (string); LOGIN "user" (User),
    /// "data" (ISFSObject); LOGIN_ERROR "errorMessage" (string), "errorCode" (short); LOGOUT none;
    /// ROOM_JOIN "room" (Room); ROOM_JOIN_ERROR "errorMessage", "errorCode"; USER_EXIT_ROOM "user",
    /// "room"; EXTENSION_RESPONSE "cmd" (string), "params" (ISFSObject); PING_PONG "lagValue"
    /// (int, ms); UDP_INIT "success" (bool).
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PING_PONG = "pingPong";
        public const string UDP_INIT = "udpInit";

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
        {
        }
    }
}
