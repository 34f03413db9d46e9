// Stand-in for the Sfs2X client library's requests (Sfs2X.Requests). Each request knows the wire
// message it becomes (see the wire format at the top of SmartFox.cs).
using System.Text.Json.Nodes;
using Sfs2X.Bitswarm;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    /// <summary>
    /// The library's IRequest has no ToMessage; its requests build messages for its own binary
    /// protocol.
    /// </summary>
    public interface IRequest
    {
        JsonObject ToMessage();
    }

    public class LoginRequest : IRequest
    {
        private readonly string userName, password, zoneName;
        private readonly ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        public LoginRequest(string userName, string password, string zoneName) : this(userName, password, zoneName, null)
        {
        }

        public LoginRequest(string userName, string password) : this(userName, password, null, null)
        {
        }

        public JsonObject ToMessage()
        {
            // A null zone goes out as an empty string here, while the library takes the zone from
            // the client's config instead.
            return new JsonObject
            {
                ["op"] = "login",
                ["user"] = userName ?? string.Empty,
                ["pass"] = password ?? string.Empty,
                ["zone"] = zoneName ?? string.Empty,
                ["params"] = WireCodec.ToJson(parameters ?? new SFSObject())
            };
        }
    }

    public class LogoutRequest : IRequest
    {
        public JsonObject ToMessage()
        {
            return new JsonObject { ["op"] = "logout" };
        }
    }

    public class JoinRoomRequest : IRequest
    {
        private readonly string roomName;

        public JoinRoomRequest(string roomName)
        {
            this.roomName = roomName;
        }

        public JsonObject ToMessage()
        {
            return new JsonObject { ["op"] = "join", ["room"] = roomName };
        }
    }

    public class ExtensionRequest : IRequest
    {
        private readonly string extCmd;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room)
        {
            this.extCmd = extCmd;
            this.parameters = parameters;
            this.room = room;
        }

        public ExtensionRequest(string extCmd, ISFSObject parameters) : this(extCmd, parameters, null)
        {
        }

        public JsonObject ToMessage()
        {
            JsonObject m = new JsonObject
            {
                ["op"] = "ext",
                ["cmd"] = extCmd,
                ["params"] = WireCodec.ToJson(parameters ?? new SFSObject())
            };
            if (room != null) m["room"] = room.Name;
            return m;
        }
    }

    public class PingPongRequest : IRequest
    {
        public JsonObject ToMessage()
        {
            return new JsonObject { ["op"] = "ping" };
        }
    }
}
