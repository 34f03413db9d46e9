// Stands in for part of the Unity engine: WWW, a real HTTP GET started at once. When the
// environment variable WWW_BASE is set (e.g. http://127.0.0.1:8081), https://HOST/PATH?Q is
// fetched as $WWW_BASE/HOST/PATH?Q, so every REST call goes to the stand-in server on this machine.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// Every request gives up after 30 seconds, a limit that Unity's WWW does not set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string requestUrl;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile float progressValue;
        byte[] body;
        string failure;

        public WWW(string url)
        {
            requestUrl = url;
            string target;
            try
            {
                target = MapUrl(url);
            }
            catch (Exception e)
            {
                failure = e.Message;
                done = true;
                return;
            }
            Task.Run(() => Fetch(target));
        }

        /// <summary>The address really fetched: raw spaces escaped, and routed through WWW_BASE when set.</summary>
        internal static string MapUrl(string url)
        {
            string u = (url ?? "").Trim().Replace(" ", "%20");
            string b = Environment.GetEnvironmentVariable("WWW_BASE");
            if (string.IsNullOrEmpty(b)) return new Uri(u).AbsoluteUri;
            int scheme = u.IndexOf("://", StringComparison.Ordinal);
            string rest = scheme >= 0 ? u.Substring(scheme + 3) : u;
            return new Uri(b.TrimEnd('/') + "/" + rest).AbsoluteUri;
        }

        async Task Fetch(string target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target, cancel.Token))
                {
                    progressValue = 0.5f;
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            progressValue = 1;
            done = true;
        }

        public string url { get { return requestUrl; } }
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }

        public string text
        {
            get { return done && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; }
        }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }
}
