// Stand-in for the Sfs2X client library's SmartFox client (Sfs2X.SmartFox). It really connects over
// TCP to the host and port it is given, speaking the stand-in's own wire format below; the game
// server stand-in (stubs/GameServer) speaks the same.
//
// Wire format: UTF-8, one JSON object a line, each way.
// Typed SFSObject: a JSON object whose values are [typeCode, value] pairs, typeCode one of
//   "b" bool, "i" int, "l" long, "f" float, "d" double, "s" text, "o" SFSObject, "a" SFSArray
//   (an SFSArray is a JSON array of [typeCode, value] elements), so an Int stays an Int.
//   Example: {"bet":["i",10],"seats":["a",[["o",{"seat":["s","5"]}]]]}
// Client -> server ("op"):
//   {"op":"login","user":U,"pass":P,"zone":Z,"params":{typed}}
//   {"op":"logout"}
//   {"op":"join","room":NAME}
//   {"op":"ext","cmd":CMD,"params":{typed},"room":NAME?}
//   {"op":"ping"}
// Server -> client ("ev"):
//   {"ev":"login","user":{"id":N,"name":S},"data":{typed}}
//   {"ev":"loginError","message":S,"code":N}
//   {"ev":"logout"}
//   {"ev":"roomJoin","room":{"id":N,"name":S}}
//   {"ev":"roomJoinError","message":S,"code":N}
//   {"ev":"userExitRoom","room":{"id":N,"name":S},"user":{"id":N,"name":S}}
//   {"ev":"ext","cmd":CMD,"params":{typed}}
//   {"ev":"pong"}
// PING_PONG's lagValue is measured here: the time in ms from a ping op to its pong.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Bitswarm;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// A background thread reads the socket and queues events; ProcessEvents raises them on the
    /// caller's thread, as the library does when its events are not dispatched at once.
    /// </summary>
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly ConcurrentQueue<BaseEvent> events = new ConcurrentQueue<BaseEvent>();
        private readonly Queue<long> pingTimes = new Queue<long>();
        private readonly object sendLock = new object();
        private TcpClient client;
        private StreamWriter writer;
        private volatile bool connected;
        private volatile bool connecting;
        private volatile bool manualDisconnect;

        public SmartFox()
        {
            UserManager = new SFSUserManager();
        }

        public SmartFox(bool debug) : this()
        {
        }

        public SFSUserManager UserManager { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public ConfigData Config { get; private set; }
        public bool IsConnected { get { return connected; } }
        public bool IsConnecting { get { return connecting; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate d;
            listeners.TryGetValue(eventType, out d);
            listeners[eventType] = d + listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate d;
            if (listeners.TryGetValue(eventType, out d))
                listeners[eventType] = d - listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        public void Connect(ConfigData cfg)
        {
            Config = cfg;
            Connect(cfg.Host, cfg.Port);
        }

        /// <summary>
        /// Connects in the background; CONNECTION (success true or false) follows at a later
        /// ProcessEvents. Ignored while a connection is open or being opened.
        /// </summary>
        public void Connect(string host, int port)
        {
            if (connected || connecting) return;
            connecting = true;
            manualDisconnect = false;
            if (Config == null) Config = new ConfigData { Host = host, Port = port };
            Thread t = new Thread(() => Run(host, port));
            t.IsBackground = true;
            t.Name = "SmartFox reader";
            t.Start();
        }

        /// <summary>Closes the connection; no CONNECTION_LOST is raised for it.</summary>
        public void Disconnect()
        {
            manualDisconnect = true;
            connected = false;
            TcpClient c = client;
            client = null;
            if (c != null) c.Close();
            MySelf = null;
            LastJoinedRoom = null;
        }

        public void Send(IRequest request)
        {
            if (!connected) return;
            JsonObject msg = request.ToMessage();
            lock (sendLock)
            {
                if (request is PingPongRequest)
                {
                    lock (pingTimes) pingTimes.Enqueue(Stopwatch.GetTimestamp());
                }
                try
                {
                    writer.WriteLine(msg.ToJsonString());
                }
                catch (Exception)
                {
                    // A broken socket is reported by the reader thread as CONNECTION_LOST.
                }
            }
        }

        /// <summary>Raises every event received since the last call, in order.</summary>
        public void ProcessEvents()
        {
            BaseEvent evt;
            while (events.TryDequeue(out evt))
            {
                EventListenerDelegate d;
                if (listeners.TryGetValue(evt.Type, out d) && d != null)
                    d(evt);
            }
        }

        /// <summary>There is no UDP here: UDP_INIT succeeds at the next ProcessEvents.</summary>
        public void InitUDP()
        {
            Raise(SFSEvent.UDP_INIT, "success", true);
        }

        public void InitUDP(string udpHost, int udpPort)
        {
            InitUDP();
        }

        private void Run(string host, int port)
        {
            TcpClient c = new TcpClient();
            try
            {
                if (!c.ConnectAsync(host, port).Wait(10000)) throw new SocketException();
                c.NoDelay = true;
                writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                client = c;
                connected = true;
            }
            catch (Exception)
            {
                c.Close();
                connecting = false;
                Raise(SFSEvent.CONNECTION, "success", false);
                return;
            }
            connecting = false;
            lock (pingTimes) pingTimes.Clear();
            Raise(SFSEvent.CONNECTION, "success", true);

            string reason = "unknown";
            try
            {
                StreamReader reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject msg = WireCodec.ParseLine(line);
                    if (msg != null) Receive(msg);
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
            }
            // A socket closed by Disconnect (or replaced by a newer Connect) is no loss.
            bool wasManual = manualDisconnect || client != c;
            if (client == c)
            {
                client = null;
                connected = false;
            }
            c.Close();
            if (!wasManual) Raise(SFSEvent.CONNECTION_LOST, "reason", reason);
        }

        private void Receive(JsonObject msg)
        {
            switch (WireCodec.Str(msg, "ev"))
            {
                case "login":
                    {
                        SFSUser me = ToUser(msg["user"] as JsonObject);
                        me.IsItMe = true;
                        UserManager.AddUser(me);
                        MySelf = me;
                        Dictionary<string, object> p = new Dictionary<string, object>();
                        p["user"] = me;
                        p["data"] = WireCodec.ToSFSObject(msg["data"] as JsonObject);
                        events.Enqueue(new SFSEvent(SFSEvent.LOGIN, p));
                        break;
                    }
                case "loginError":
                case "roomJoinError":
                    {
                        Dictionary<string, object> p = new Dictionary<string, object>();
                        p["errorMessage"] = WireCodec.Str(msg, "message");
                        p["errorCode"] = (short)WireCodec.Num(msg, "code", 0);
                        string type = WireCodec.Str(msg, "ev") == "loginError" ? SFSEvent.LOGIN_ERROR : SFSEvent.ROOM_JOIN_ERROR;
                        events.Enqueue(new SFSEvent(type, p));
                        break;
                    }
                case "logout":
                    MySelf = null;
                    LastJoinedRoom = null;
                    events.Enqueue(new SFSEvent(SFSEvent.LOGOUT, null));
                    break;
                case "roomJoin":
                    {
                        Room room = ToRoom(msg["room"]);
                        LastJoinedRoom = room;
                        Raise(SFSEvent.ROOM_JOIN, "room", room);
                        break;
                    }
                case "userExitRoom":
                    {
                        SFSUser u = ToUser(msg["user"] as JsonObject);
                        User known = UserManager.GetUserById(u.Id);
                        if (known == null) UserManager.AddUser(u);
                        Dictionary<string, object> p = new Dictionary<string, object>();
                        p["user"] = known ?? u;
                        p["room"] = ToRoom(msg["room"]);
                        events.Enqueue(new SFSEvent(SFSEvent.USER_EXIT_ROOM, p));
                        break;
                    }
                case "ext":
                    {
                        Dictionary<string, object> p = new Dictionary<string, object>();
                        p["cmd"] = WireCodec.Str(msg, "cmd");
                        p["params"] = WireCodec.ToSFSObject(msg["params"] as JsonObject);
                        events.Enqueue(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, p));
                        break;
                    }
                case "pong":
                    {
                        long sent;
                        lock (pingTimes)
                        {
                            if (pingTimes.Count == 0) break;
                            sent = pingTimes.Dequeue();
                        }
                        int lag = (int)((Stopwatch.GetTimestamp() - sent) * 1000 / Stopwatch.Frequency);
                        Raise(SFSEvent.PING_PONG, "lagValue", lag);
                        break;
                    }
            }
        }

        private void Raise(string type, string key, object value)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            p[key] = value;
            events.Enqueue(new SFSEvent(type, p));
        }

        private static SFSUser ToUser(JsonObject o)
        {
            if (o == null) return new SFSUser(-1, string.Empty);
            return new SFSUser((int)WireCodec.Num(o, "id", -1), WireCodec.Str(o, "name"));
        }

        // A room is {"id","name"}; a bare name is accepted too.
        private static Room ToRoom(JsonNode n)
        {
            JsonObject o = n as JsonObject;
            if (o != null) return new SFSRoom((int)WireCodec.Num(o, "id", -1), WireCodec.Str(o, "name"));
            return new SFSRoom(-1, n == null ? null : n.ToString());
        }
    }
}
