using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;

namespace Game.Tests
{
    /// <summary>
    /// One run of the program: the server stand-in in this process on free loopback ports, and the
    /// start (Player) as a child process fed with player-loop commands. What the player would see is
    /// read back with the loop's show command; the printer and PlayerPrefs files live in a folder of
    /// the run's own.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public readonly Server Server;
        public readonly string Folder;
        Process player;
        readonly List<string> output = new List<string>();
        readonly StringWriter log = new StringWriter();

        public Session(int roundSeconds = 10, string serverVersion = "1.0", bool bulletinActive = true, string folder = null, bool powerSpins = false)
        {
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Server = new Server(new ServerOptions { Port = 0, HttpPort = 0, RoundSeconds = roundSeconds, Version = serverVersion, BulletinActive = bulletinActive, PowerSpins = powerSpins });
            Server.Start();
        }

        public string PrinterFile { get { return Path.Combine(Folder, "printer.txt"); } }
        public string PlayerPrefsFile { get { return Path.Combine(Folder, "playerprefs.json"); } }
        public string Printed { get { return File.Exists(PrinterFile) ? File.ReadAllText(PrinterFile) : string.Empty; } }

        /// <summary>
        /// Starts the program and waits for the login screen, or for what stands instead of it.
        /// </summary>
        public Session Start(string appVersion = "1.0")
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = Folder,
            };
            info.Environment["SFS_HOST"] = "127.0.0.1";
            info.Environment["SFS_PORT"] = Server.Port.ToString();
            info.Environment["WWW_BASE"] = "http://127.0.0.1:" + Server.HttpPort;
            info.Environment["PLAYERPREFS_FILE"] = PlayerPrefsFile;
            info.Environment["PRINTER_FILE"] = PrinterFile;
            info.Environment["APP_VERSION"] = appVersion;
            info.Environment["TEMP"] = Folder;
            player = Process.Start(info);
            player.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) { output.Add(e.Data); Monitor.PulseAll(output); } };
            player.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.WriteLine(e.Data); };
            player.BeginOutputReadLine();
            player.BeginErrorReadLine();
            return this;
        }

        public void Do(string command)
        {
            player.StandardInput.WriteLine(command);
            player.StandardInput.Flush();
        }

        /// <summary>
        /// The active objects under path, one line each: "path", then " = \"text\"" for a Text.
        /// </summary>
        public List<string> Show(string path = "")
        {
            int start;
            lock (output) start = output.Count;
            Do("show " + path);
            lock (output)
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                while (true)
                {
                    int end = output.FindIndex(start, l => l == "." || l.StartsWith("! "));
                    if (end >= 0) return output.GetRange(start, end - start);
                    if (DateTime.Now > until || player.HasExited) throw new TimeoutException("no answer to show " + path + "\n" + Log);
                    Monitor.Wait(output, 200);
                }
            }
        }

        /// <summary>
        /// The text of the Text on the object at path, or null when it is not active.
        /// </summary>
        public string Text(string path)
        {
            string line = Show(path).FirstOrDefault();
            if (line == null || !line.StartsWith(path.TrimStart('/') + " = \"")) return line == null ? null : string.Empty;
            return line.Substring(path.TrimStart('/').Length + 4).TrimEnd('"');
        }

        public bool IsActive(string path)
        {
            return Show(path).Count > 0;
        }

        /// <summary>
        /// Polls the player until the condition holds; fails with the player's log after the time.
        /// </summary>
        public void WaitUntil(Func<bool> condition, double seconds, string what)
        {
            WaitUntil(condition, seconds, () => what);
        }

        public void WaitUntil(Func<bool> condition, double seconds, Func<string> what)
        {
            // The program runs in real time beside other tests' programs: a busy machine gets slack.
            DateTime until = DateTime.Now.AddSeconds(seconds * 2);
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException("waited " + seconds + " s for " + what() + "\n" + Log);
                Thread.Sleep(250);
            }
        }

        public string WaitText(string path, Func<string, bool> condition, double seconds)
        {
            string text = null;
            WaitUntil(() => { text = Text(path); return text != null && condition(text); }, seconds, () => path + " (last: " + text + ")");
            return text;
        }

        public void WaitActive(string path, double seconds)
        {
            WaitUntil(() => IsActive(path), seconds, path + " active");
        }

        /// <summary>
        /// Waits for the login screen to take input: connected to the server.
        /// </summary>
        public Session WaitForLogin()
        {
            WaitUntil(() => Show("UIManager/login/loginButton").FirstOrDefault() == "UIManager/login/loginButton", 20, "the login screen");
            return this;
        }

        /// <summary>
        /// Logs in from the login screen.
        /// </summary>
        public Session Login(string user = "player", string password = "secret")
        {
            WaitForLogin();
            Do("type UIManager/login/nameInput " + user);
            Do("type UIManager/login/passInput " + password);
            Do("key Return");
            return this;
        }

        public bool HasExited
        {
            get { return player.HasExited; }
        }

        public string Log
        {
            get { lock (log) return log.ToString(); }
        }

        public void Dispose()
        {
            if (player != null && !player.HasExited)
            {
                try { Do("quit"); } catch (IOException) { }
                if (!player.WaitForExit(5000)) player.Kill(true);
            }
            Server.Dispose();
        }
    }
}
