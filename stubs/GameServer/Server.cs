// Stand-in for the game's server (not available here): serves the paths the game's Http_* classes call, on loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class User
    {
        public int GameUserID;
        public string UUID, NickName, Locale, Token, CreatedAt, SaveTime;
        public int DeviceType;
        public Dictionary<string, string> Saved = new Dictionary<string, string>();   // gameData, shopData, stageData, misstionData as sent
    }

    public class Post { public int PostID, GameUserID, PostType, PostValue; public string PostText, CreatedAt; public bool Received; }
    public class Bug { public int BugID, BugType; public string UUID, Email, Dest, SaveAt; }
    public class Receipt { public int GameUserID, DeviceType; public string UUID, Locale, Data, ProductName, Date; }

    public class Store
    {
        public int NextUserID = 1, NextPostID = 1, NextBugID = 1;
        public List<User> Users = new List<User>();
        public List<Post> Posts = new List<Post>();
        public List<Bug> Bugs = new List<Bug>();
        public List<Receipt> Receipts = new List<Receipt>();
    }

    // Result codes: 0 ok, 100 unknown user (post/receive: already received), 101 empty post text,
    // 102 wrong admin id/password, 1 no such post/bug or empty bug text.
    public class Server
    {
        static readonly string[] SaveKeys = { "gameData", "shopData", "stageData", "misstionData" };
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public Store Data = new Store();
        public string Version;     // what user/version answers (GAME_SERVER_VERSION)
        HttpListener m_listener;
        string m_dataPath, m_adminId, m_adminPass;
        readonly object m_lock = new object();

        static string Env(string name, string def) => Environment.GetEnvironmentVariable(name) is string v && v.Length > 0 ? v : def;
        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public static void Main(string[] args)
        {
            var server = new Server();
            server.Start(Env("GAME_SERVER_LISTEN", "http://127.0.0.1:8080/"));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(string prefix)
        {
            m_adminId = Env("GAME_ADMIN_ID", "admin");
            m_adminPass = Env("GAME_ADMIN_PASSWORD", "admin");
            Version = Env("GAME_SERVER_VERSION", "1.0");
            m_dataPath = Env("GAME_SERVER_DATA", null);
            if (m_dataPath != null && File.Exists(m_dataPath))
                Data = JsonSerializer.Deserialize<Store>(File.ReadAllText(m_dataPath), Json);

            m_listener = new HttpListener();
            m_listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            m_listener.Start();
            Console.WriteLine("[GameServer] listening on " + prefix);
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener?.Close();
            m_listener = null;
        }

        void Loop()
        {
            HttpListener listener = m_listener;
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }      // closed by Stop
                Handle(ctx);
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            Dictionary<string, string> form = ReadForm(ctx.Request);
            var answer = new Dictionary<string, object> { ["result"] = 0 };
            bool known;
            lock (m_lock)
            {
                known = Serve(path, form, ctx.Request.Headers["Authorization"] ?? "", answer);
                if (known && m_dataPath != null)
                    File.WriteAllText(m_dataPath, JsonSerializer.Serialize(Data, Json));
            }
            Console.WriteLine("[GameServer] {0} /{1} -> {2}", ctx.Request.HttpMethod, path, known ? "result " + answer["result"] : "404");

            byte[] body = known ? Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, Json)) : Array.Empty<byte>();
            ctx.Response.StatusCode = known ? 200 : 404;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        // The body as WWWForm sends it (application/x-www-form-urlencoded).
        static Dictionary<string, string> ReadForm(HttpListenerRequest req)
        {
            var form = new Dictionary<string, string>();
            string text;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Field(Dictionary<string, string> f, string key) => f.TryGetValue(key, out string v) ? v : "";
        static int Number(Dictionary<string, string> f, string key) => int.TryParse(Field(f, key), out int v) ? v : 0;

        static Dictionary<string, object> PostJson(Post p) => new Dictionary<string, object>
        {
            ["PostID"] = p.PostID, ["postType"] = p.PostType, ["postValue"] = p.PostValue, ["postText"] = p.PostText, ["createData"] = p.CreatedAt,
        };

        static Dictionary<string, object> BugJson(Bug b) => new Dictionary<string, object>
        {
            ["BugID"] = b.BugID, ["BugType"] = b.BugType, ["UUID"] = b.UUID, ["email"] = b.Email, ["dest"] = b.Dest, ["saveAt"] = b.SaveAt,
        };

        // Fills the answer for a path; false for a path the game does not call.
        bool Serve(string path, Dictionary<string, string> f, string auth, Dictionary<string, object> a)
        {
            User byId = Data.Users.Find(u => u.GameUserID == Number(f, "GameUserID"));
            User byUuid = Data.Users.Find(u => u.UUID == Field(f, "UUID"));
            bool admin = Field(f, "id") == m_adminId && Field(f, "pass") == m_adminPass;
            int code = 0;

            switch (path)
            {
                case "user/login":
                    if (Field(f, "UUID").Length == 0) { code = 100; break; }
                    if (byUuid == null)
                        Data.Users.Add(byUuid = new User { GameUserID = Data.NextUserID++, UUID = Field(f, "UUID"), CreatedAt = Now() });
                    byUuid.NickName = Field(f, "NickName");
                    byUuid.Locale = Field(f, "Locale");
                    byUuid.DeviceType = Number(f, "DeviceType");
                    byUuid.Token = Guid.NewGuid().ToString("N");
                    a["token"] = byUuid.Token;
                    break;
                case "user":
                    User user = Data.Users.Find(u => u.Token != null && u.Token == auth);
                    if (user == null) { code = 100; break; }
                    a["UserInfo"] = user.GameUserID;
                    a["time"] = Now();
                    a["saveTime"] = user.SaveTime ?? user.CreatedAt;
                    break;
                case "user/version":
                    a["version"] = Version;
                    break;
                case "user/saveData":
                    if (byId == null) { code = 100; break; }
                    foreach (string key in SaveKeys.Where(f.ContainsKey))
                        byId.Saved[key] = f[key];
                    a["saveTime"] = byId.SaveTime = Now();
                    break;
                case "user/loadData":
                    if (byId == null) { code = 100; break; }
                    a["UserInfo"] = byId.Saved;
                    break;
                case "post/list":
                    if (byId == null) { code = 100; break; }
                    a["list"] = Data.Posts.Where(p => p.GameUserID == byId.GameUserID && !p.Received).Select(PostJson).ToList();
                    break;
                case "post/receive":
                    Post received = Data.Posts.Find(p => p.PostID == Number(f, "PostID"));
                    if (received == null) { code = 1; break; }
                    if (received.Received) { code = 100; break; }
                    received.Received = true;
                    a["data"] = PostJson(received);
                    break;
                case "bug/add":
                    if (byUuid == null) { code = 100; break; }
                    if (Field(f, "dest").Length == 0) { code = 1; break; }
                    Data.Bugs.Add(new Bug { BugID = Data.NextBugID++, BugType = Number(f, "BugType"), UUID = byUuid.UUID, Email = Field(f, "email"), Dest = Field(f, "dest"), SaveAt = Now() });
                    break;
                case "inapp/add":
                    Data.Receipts.Add(new Receipt { GameUserID = Number(f, "GameUserID"), DeviceType = Number(f, "DeviceType"), UUID = Field(f, "UUID"),
                        Locale = Field(f, "Locale"), Data = Field(f, "Receipt"), ProductName = Field(f, "ProductName"), Date = Now() });
                    break;
                case "bug/listEdit":
                case "bug/delete":
                case "bug/clear":
                case "post/listEdit":
                case "post/add":
                case "post/delete":
                case "post/clear":
                    code = admin ? ServeAdmin(path, f, byUuid, a) : 102;
                    break;
                default:
                    return false;
            }
            a["result"] = code;
            return true;
        }

        int ServeAdmin(string path, Dictionary<string, string> f, User byUuid, Dictionary<string, object> a)
        {
            switch (path)
            {
                case "bug/listEdit":
                    a["list"] = Data.Bugs.Select(BugJson).ToList();
                    return 0;
                case "bug/delete":
                    return Data.Bugs.RemoveAll(b => b.BugID == Number(f, "BugID")) > 0 ? 0 : 1;
                case "bug/clear":
                    Data.Bugs.Clear();
                    return 0;
                case "post/listEdit":
                    if (Field(f, "UUID").Length > 0 && byUuid == null)
                        return 100;
                    a["list"] = Data.Posts.Where(p => !p.Received && (byUuid == null || p.GameUserID == byUuid.GameUserID)).Select(PostJson).ToList();
                    return 0;
                case "post/add":
                    if (byUuid == null)
                        return 100;
                    if (Field(f, "postText").Length == 0)
                        return 101;
                    Data.Posts.Add(new Post { PostID = Data.NextPostID++, GameUserID = byUuid.GameUserID, PostType = Number(f, "postType"),
                        PostValue = Number(f, "postValue"), PostText = Field(f, "postText"), CreatedAt = Now() });
                    return 0;
                case "post/delete":
                    return Data.Posts.RemoveAll(p => p.PostID == Number(f, "PostID")) > 0 ? 0 : 1;
                default:
                    Data.Posts.Clear();
                    return 0;
            }
        }
    }
}
