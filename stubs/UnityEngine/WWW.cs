// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine not available here): real HTTP through HttpClient; http://game-server.example goes to GAME_SERVER_URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Form fields are URL-encoded into the request body. Each WWW starts its request at once and
    /// stays tracked until isDone sees it finish.
    /// </summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        internal Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        internal byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }

    public class WWW
    {
        const string GameServer = "http://game-server.example";
        /// <summary>
        /// Requests end with an error after 15 seconds, while Unity's WWW has no timeout.
        /// </summary>
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        internal static readonly List<WWW> s_pending = new List<WWW>();
        readonly Task<(string text, string error)> m_task;
        bool m_done;

        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string target = url.StartsWith(GameServer, StringComparison.OrdinalIgnoreCase)
                ? (Environment.GetEnvironmentVariable("GAME_SERVER_URL") is string s && s.Length > 0 ? s : "http://127.0.0.1:8080").TrimEnd('/') + url.Substring(GameServer.Length)
                : url;
            m_task = Send(target, postData, headers ?? new Dictionary<string, string>());
            s_pending.Add(this);
        }

        static async Task<(string, string)> Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "")) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "");
                using HttpResponseMessage res = await s_client.SendAsync(req).ConfigureAwait(false);
                string body = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                return (body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.InnerException?.Message ?? e.Message); }
        }

        internal bool isDone
        {
            get
            {
                if (m_done) return true;
                if (!m_task.IsCompleted) return false;
                (text, error) = m_task.Result;
                s_pending.Remove(this);
                return m_done = true;
            }
        }

        // Lets the host wait on wall-clock time for requests in flight before simulating more frames.
        internal static void WaitPending()
        {
            Task[] tasks = s_pending.Where(w => !w.m_done).Select(w => (Task)w.m_task).ToArray();
            if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(20));
            s_pending.RemoveAll(w => w.m_task.IsCompleted);
        }
    }
}
