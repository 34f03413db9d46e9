// Stands in for part of the Unity engine: Debug, Time, Screen, Application and Gizmos.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>One line on stderr.</summary>
        public static void Log(object message)
        {
            Write("[log] ", message);
        }

        public static void LogException(Exception exception)
        {
            Messages.LogException(exception, null, "Debug.LogException");
        }

        internal static void Error(object message)
        {
            Write("[error] ", message);
        }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Each carriage return is dropped and each newline is written as a literal \n, so a
            // message always takes one line on stderr, unlike Unity, which keeps multi-line log
            // messages as they are.
            Console.Error.WriteLine(prefix + text.Replace("\r", "").Replace("\n", "\\n"));
        }
    }

    public static class Time
    {
        internal const float FrameTime = 0.02f;
        internal static double now;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get { return (float)now; } }
        /// <summary>
        /// Each frame counts as a fixed 0.02 s here, unlike Unity, which measures the real length
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get { return FrameTime; } }
        public static float smoothDeltaTime { get { return FrameTime; } }

        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        internal static double timeAsDouble { get { return now; } }
        internal static double realtimeSinceStartupAsDouble { get { return clock.Elapsed.TotalSeconds; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1920 x 1080, unlike Unity, which reports the real size of the
        /// window.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        internal static bool quitting;

        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("APP_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0" : v;
            }
        }

        public static string identifier { get { return "com.betting.terminal"; } }
        public static string productName { get { return "Betting Terminal"; } }
        /// <summary>
        /// The current working directory stands for the data folder, unlike Unity, which gives the
        /// player's own data path.
        /// </summary>
        public static string dataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
        public static bool runInBackground { get; set; }

        /// <summary>Sends OnApplicationQuit to every live script; the player loop ends after this frame.</summary>
        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            foreach (Component c in Engine.components.ToArray())
                if (c is MonoBehaviour && c.IsAlive() && c.awoken)
                    Messages.Send(c, "OnApplicationQuit");
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
