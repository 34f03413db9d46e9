// Stand-in for one client connection to the game server: reads wire lines on its own thread and
// writes through a queue, so a slow client never holds up the rounds.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Bitswarm;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Session
    {
        private readonly Server server;
        private readonly TcpClient client;
        private readonly BlockingCollection<string> outbox = new BlockingCollection<string>();
        private int closed;

        public UserAccount User;       // null until logged in
        public GameRoom Room;          // null outside a room
        public int Timer = 2;          // from join_room

        internal Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
        }

        internal void Start()
        {
            Thread r = new Thread(ReadLoop) { IsBackground = true, Name = "session reader" };
            Thread w = new Thread(WriteLoop) { IsBackground = true, Name = "session writer" };
            r.Start();
            w.Start();
        }

        public void Send(JsonObject msg)
        {
            try
            {
                if (closed == 0) outbox.TryAdd(msg.ToJsonString());
            }
            catch (InvalidOperationException)
            {
                // Closed meanwhile.
            }
        }

        /// <summary>{"ev":"ext","cmd":CMD,"params":{typed}}</summary>
        public void SendExt(string cmd, ISFSObject data)
        {
            Send(new JsonObject { ["ev"] = "ext", ["cmd"] = cmd, ["params"] = WireCodec.ToJson(data) });
        }

        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) != 0) return;
            outbox.CompleteAdding();
            client.Close();
        }

        private void ReadLoop()
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject msg = WireCodec.ParseLine(line);
                    if (msg != null) server.Handle(this, msg);
                }
            }
            catch (Exception)
            {
                // The socket closed; handled below.
            }
            Close();
            server.Closed(this);
        }

        private void WriteLoop()
        {
            try
            {
                StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                foreach (string line in outbox.GetConsumingEnumerable())
                    writer.WriteLine(line);
            }
            catch (Exception)
            {
                Close();
            }
        }
    }
}
