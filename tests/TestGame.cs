// The namespaces every test file uses.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using Player;
global using UnityEngine;
global using Xunit;

using System.Net;
using System.Net.Sockets;
using UnityEngine.SceneManagement;

// The engine stand-in is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The set-up the tests share: a fresh data folder, the engine reset, the settings a test changes put back after it,
// the server stand-in on a free loopback port, and the Player's typed commands.
public abstract class TestGame : IDisposable
{
    static readonly string[] ms_vars = { "GAME_DATA_PATH", "GAME_SERVER_URL", "GAME_LANGUAGE", "GAME_PLAYER_ID", "GAME_PLAYER_NAME", "GAME_ADMIN_ID", "GAME_ADMIN_PASSWORD" };
    /// <summary>
    /// Field initializers run before the constructor sets GAME_DATA_PATH, so these are the values
    /// from before the test, and Dispose puts them back.
    /// </summary>
    readonly string[] m_old = ms_vars.Select(Environment.GetEnvironmentVariable).ToArray();
    /// <summary>
    /// A new folder for each test, so no save carries over between tests.
    /// </summary>
    protected readonly string m_path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameServer.Server m_server;

    protected TestGame()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_path);
        // Reset after the data path is set, so the engine starts clean on the new folder.
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        // Null when the test started no server.
        m_server?.Stop();
        for (int i = 0; i < ms_vars.Length; ++i) Environment.SetEnvironmentVariable(ms_vars[i], m_old[i]);
        if (Directory.Exists(m_path)) Directory.Delete(m_path, true);
    }

    // the server stand-in on a free loopback port, the game pointed at it
    protected void StartServer()
    {
        // Port 0 lets the system pick a free port. The probe is stopped so the server can take
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_server = new GameServer.Server();
        // HttpListener prefixes must end in a slash. The game's URL is given without one.
        m_server.Start("http://127.0.0.1:" + port + "/");
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
    }

    protected static string Do(string line) => Game.Command(line);
    protected static string Text(int idx) => XcSingleton<TableMgr>.Instance.stringTable.GetText(idx);
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameInfoMgr Info => GameInfoMgr.Instance;

    // the main menu, its first visit's tutorial popup closed
    protected static string Menu()
    {
        Game.Start("Main");
        // Game.Start("Main") skips the intro, so the first visit's tutorial popup is still up.
        Do("click UITutorialPopupDlg(Clone)/btnClose");
        return Do("show");
    }

    // the program's start (the intro sets up the services), on to the menu as a returning player
    protected static void StartToMenu()
    {
        // Set before Game.Start, so the start sees a returning player.
        PlayerPrefs.SetInt("tutorial", 1);
        Game.Start();
        Do("click btnStart");
        Do("click UITutorialPopupDlg(Clone)/btnClose");
    }

    // the program ends (every object destroyed) and starts again on the same device
    protected static string Restart()
    {
        // m_path is kept, so the saved files survive into the next start.
        Engine.Reset();
        Game.Start("Main");
        return Do("show");
    }

    // a server button as a player presses it: a press before sign-in only signs in, the next logs in
    protected static void LogIn()
    {
        if (!CloudMgr.Instance.IsLogin())
        {
            Do("click btnPost");
            Assert.True(Engine.RunUntil(() => CloudMgr.Instance.IsLogin(), 5f));
        }
        Do("click btnPost");
        Assert.True(Engine.RunUntil(() => HttpMgr.Instance.isInit, 5f));
    }

    // what the commands print to the console (the stand-in services' "screens", the browser's OpenURL line, the errors logged)
    protected static string Output(Action run)
    {
        TextWriter old = Console.Out, oldError = Console.Error;
        var w = new StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        // The console is restored even when run throws.
        try { run(); } finally { Console.SetOut(old); Console.SetError(oldError); }
        return w.ToString();
    }

    // the open message box's text (once the loading box is gone); "close" presses its single OK
    protected static string Box(bool close = true)
    {
        // The result is ignored: if loading never ends, the box read is whatever shows after 5
        // seconds.
        Engine.RunUntil(() => null == MonoSingletonBase<UIMsgBoxMgr>.Instance.loading, 5f);
        // The added newline makes the last line end in quote-newline like the others.
        string s = Do("show") + "\n";
        // LastIndexOf picks the newest box when several are open.
        int at = s.LastIndexOf("UIMsgBoxMgr/MsgBox(Clone)/text \"");
        // Pressed whether or not a box was found.
        if (close) Do("click MsgBox(Clone)/btnCenterOk");
        if (at < 0) return "none";
        at = s.IndexOf('"', at) + 1;
        return s.Substring(at, s.IndexOf("\"\n", at) - at);
    }

    // the path of the list slot whose textDest shows that text
    protected static string SlotOf(string dest)
    {
        foreach (string line in Do("show").Split('\n'))
        {
            int at = line.IndexOf("/textDest ");
            // at > 0 keeps the returned path non-empty, and the first matching slot wins.
            if (at > 0 && line.EndsWith("\"" + dest + "\"")) return line.Substring(0, at);
        }
        return "none";
    }
}
