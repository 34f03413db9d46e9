// Stand-in for the game server's console: starts GameServer.Server and reads commands on stdin.
//   dotnet run --project stubs/GameServer -- --port P --http-port H --round-seconds R
//       [--users FILE] [--version V] [--bulletin TEXT] [--bulletin-active true|false] [--seed N]
// Commands: "lag MS" delays each pong by MS ms, "drop" closes every client connection,
// "result ROOM VALUE" fixes ROOM's next draw, "quit" stops. Without stdin it runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerOptions options;
            try
            {
                options = ServerOptions.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            options.Log = System.IO.TextWriter.Synchronized(Console.Out);
            Server server = new Server(options);
            server.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                try
                {
                    switch (w[0])
                    {
                        case "lag": server.SetLag(int.Parse(w[1])); break;
                        case "drop": server.DropConnections(); break;
                        case "result": server.ForceResult(w[1], w[2]); break;
                        case "quit": server.Stop(); return 0;
                        default: Console.WriteLine("commands: lag MS, drop, result ROOM VALUE, quit"); break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("bad command: " + e.Message);
                }
            }
            // No (more) stdin: keep serving until the process is ended.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
