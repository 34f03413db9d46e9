// Stand-in for the game server's settings: the command line of the console program.
using System;
using System.IO;

namespace GameServer
{
    public class ServerOptions
    {
        public int Port = 9933;              // TCP (0: any free port; see Server.Port)
        public int HttpPort = 8080;          // HTTP (0: any free port; see Server.HttpPort)
        public int RoundSeconds = 30;
        public string UsersFile = Path.Combine(AppContext.BaseDirectory, "users.json");
        public string Version = "1.0";       // getversion's D (and P, M)
        public string Bulletin = "Welcome! Results every round, good luck.";
        public bool BulletinActive = true;
        public int? Seed;                    // fixed seed for the draws
        public bool PowerSpins = true;       // false: no round gets a power spin (for tests that need a plain win)
        public TextWriter Log;               // null: silent

        /// <summary>
        /// --port P --http-port H --round-seconds R [--users FILE] [--version V]
        /// [--bulletin TEXT] [--bulletin-active true|false] [--seed N]
        /// </summary>
        public static ServerOptions Parse(string[] args)
        {
            ServerOptions o = new ServerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": o.Port = int.Parse(v); i++; break;
                    case "--http-port": o.HttpPort = int.Parse(v); i++; break;
                    case "--round-seconds": o.RoundSeconds = int.Parse(v); i++; break;
                    case "--users": o.UsersFile = v; i++; break;
                    case "--version": o.Version = v; i++; break;
                    case "--bulletin": o.Bulletin = v; i++; break;
                    case "--bulletin-active": o.BulletinActive = bool.Parse(v); i++; break;
                    case "--seed": o.Seed = int.Parse(v); i++; break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            return o;
        }
    }
}
