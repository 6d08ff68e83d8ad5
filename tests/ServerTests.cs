/*
 * Exercises the player client's server requests against a local game server held in m_server,
 * checking both what the client shows and what the server recorded. The constructor starts that
 * server and fixes the player's id and name, so each test works with one user whose record Me
 * reads once logged in. Requests go either through the UI (Menu, LogIn, the option and mailbox
 * buttons) or directly through Send. Send attaches or reuses a request component on HttpMgr, runs
 * the engine until the request ends and returns the message box text. Expected messages come from
 * Text(n) or from the server's own reply strings.
 */
using SA.Common.Pattern;
using UnityEngine.Purchasing;

// The server requests through the Player's Main scene against the server stand-in on loopback,
// and the result codes the clients branch on.
public class ServerTests : TestGame
{
    public ServerTests()
    {
        StartServer();
        Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "player-7");
        Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Tester");
    }

    /// <summary>
    /// Single throws unless the server holds exactly one user. Any test reading Me therefore also
    /// checks that login created only one record.
    /// </summary>
    GameServer.User Me => m_server.Data.Users.Single();

    // a game request sent on its own (the master tool's and the clients' classes); the message it shows
    static string Send<T>(Action<T> set) where T : HttpBase
    {
        // Reuses a component of that request type already on HttpMgr, or else adds one. The set
        // callback fills its fields before it is sent.
        T http = HttpMgr.Instance.GetComponent<T>() ?? HttpMgr.Instance.gameObject.AddComponent<T>();
        set(http);
        HttpMgr.Instance.SendHttp(http);
        // The request has ended once isConnecting clears. The five-second bound fails the test
        // instead of letting it hang.
        Assert.True(Engine.RunUntil(() => !http.isConnecting, 5f));
        return Box();
    }

    static string AddPost(int type, int value, string text) => Send<Http_PostAdd_Edit>(h =>
    {
        // The post targets the signed-in player's playerId, so LogIn has to run before this for
        // the server to know that user.
        h.id = "admin"; h.pass = "admin"; h.UUID = Singleton<GooglePlayManager>.Instance.player.playerId;
        h.postType = type; h.postValue = value; h.postText = text;
    });

    [Fact]
    public void FirstServerPressSignsInAndLogsIn()
    {
        // from the start: the intro signs in, the first press logs in, the next does its job
        StartToMenu();
        Assert.True(CloudMgr.Instance.IsLogin());
        // The first server press after the intro logs in but opens nothing. The post dialog only
        // opens on the next press.
        LogIn();
        Assert.DoesNotContain("postDlg/btnClose", Do("show"));
        Assert.Equal("player-7", Me.UUID);
        Assert.Equal("Tester", Me.NickName);
        Assert.Equal(Me.GameUserID, HttpMgr.Instance.GameUserID);
        // The client keeps the user id and token that the server issued for this user.
        Assert.Equal(Me.Token, HttpMgr.Instance.token);
        Do("click btnPost");
        Assert.Contains("postDlg/btnClose", Do("show"));

        // not signed in yet: the press only signs in, the next logs in
        Engine.Reset();
        // Menu without the intro leaves the player signed out.
        Menu();
        Assert.False(CloudMgr.Instance.IsLogin());
        Do("click btnOption");
        Do("click optionDlg/btnSave");
        Assert.True(Engine.RunUntil(() => CloudMgr.Instance.IsLogin(), 5f));
        // The first press only signs in, so HttpMgr is not yet initialized. The second press
        // performs the login.
        Assert.False(HttpMgr.Instance.isInit);
        Do("click optionDlg/btnSave");
        Assert.True(Engine.RunUntil(() => HttpMgr.Instance.isInit, 5f));
        // Still one user, so the second login in this test reused the record for the same UUID.
        Assert.Single(m_server.Data.Users);
    }

    [Fact]
    public void NewerServerVersionPromptsTheUpdate()
    {
        // the menu after a login to a server of that version, back from a battle
        string MenuOf(string _version)
        {
            Engine.Reset();
            // The version is set before the login so that the client gets it from that login.
            // OpenMainScene then re-enters the menu as after a battle, where the prompt is shown.
            m_server.Version = _version;
            Menu();
            LogIn();
            GameBaseMgr.Instance.OpenMainScene();
            Engine.Run(0.5f);
            return Do("show");
        }

        string show = MenuOf("1.1");
        Assert.Contains("MsgBox(Clone)/text \"" + Text(10) + "\"", show);
        Assert.Contains("OpenURL: " + Define.review_url, Output(() => Do("click MsgBox(Clone)/btnOk")));
        Assert.DoesNotContain("MsgBox(Clone)", MenuOf("1.0"));
        Assert.Contains("MsgBox(Clone)/text \"" + Text(10) + "\"", MenuOf("1.0.1"));   // compared part by part
    }

    // progress a player made: gold, an upgrade, a won stage, a mission
    static void Progress(long gold)
    {
        // Progress touches the game, stat, stage and mission parts, so each saved part can be
        // compared on its own.
        Info.gameData.SetGold(gold);
        Info.statData.GetStatUpData(eSTAT_KIND.ARCHER).lv = 2;
        Info.stageData.AddStage(1, 60, 3);
        Info.misstionData.SetMisstion(eMISSTION_TYPE.facebook);
        Info.Save();
    }

    void SaveToServer()
    {
        Do("click btnOption");
        Do("click optionDlg/btnSave");
        // The save asks for confirmation with Text(37) first. Only after OK does the result
        // Text(40) appear.
        Assert.Equal(Text(37), Box(false));
        Do("click MsgBox(Clone)/btnOk");
        Assert.Equal(Text(40), Box());
    }

    [Fact]
    public void SaveSendsTheProgressAndTheServerKeepsIt()
    {
        Menu();
        LogIn();
        Progress(4321);
        SaveToServer();

        Assert.Equal(Info.GetData_gameData(), Me.Saved["gameData"]);
        // The stat data is stored under the key "shopData", not "statData".
        Assert.Equal(Info.GetData_statData(), Me.Saved["shopData"]);
        Assert.Equal(Info.GetData_stageData(), Me.Saved["stageData"]);
        Assert.Equal(Info.GetData_misstionData(), Me.Saved["misstionData"]);
        Assert.Contains("4321", Me.Saved["gameData"]);
        // The client keeps the same save time that the server recorded.
        Assert.Equal(Me.SaveTime, HttpMgr.Instance.saveTime);
        Assert.True((DateTime.Now - DateTime.Parse(Me.SaveTime)).TotalMinutes < 5);
    }

    [Fact]
    public void LoadShowsTheSaveTimeAndReplacesTheLocalProgress()
    {
        Menu();
        LogIn();
        Progress(4321);
        string stages = Info.GetData_stageData(), stats = Info.GetData_statData();
        SaveToServer();
        // Local progress is changed and saved after the upload, so the load has to overwrite it.
        Info.gameData.SetGold(10);
        Info.stageData.Init();
        Info.Save();

        DateTime t = DateTime.Parse(Me.SaveTime);
        Do("click optionDlg/btnLoad");
        // The server's save time is added without zero padding. For example, 9:05 shows as "9:5"
        // and March as "3".
        Assert.Equal(Text(38) + string.Format("\n({0}.{1}.{2} {3}:{4})", t.Year, t.Month, t.Day, t.Hour, t.Minute), Box(false));
        Do("click MsgBox(Clone)/btnOk");
        Assert.Equal(Text(41), Box());
        Assert.Equal(4321, Info.gameData.getGold);
        Assert.Equal(stages, Info.GetData_stageData());
        Assert.Equal(stats, Info.GetData_statData());

        // the program starts again: the loaded progress is on the device
        Assert.Contains("UIMainDlg/btnGold [button] \"4,321\"", Restart());
        // After the restart the stage data still matches, so the load was written to the device
        // and not only to memory.
        Assert.Equal(stages, Info.GetData_stageData());
    }

    [Fact]
    public void MailboxListsPostsAndReceivingAddsTheReward()
    {
        Menu();
        LogIn();
        // Type 2 with value 500 becomes a gold post, and type 1 with value 7 becomes a cash post.
        Assert.Equal("성공적으로 추가했습니다.", AddPost(2, 500, "Gift"));
        Assert.Equal("성공적으로 추가했습니다.", AddPost(1, 7, "Sorry"));
        long gold = Info.gameData.getGold, cash = Info.gameData.getCash;

        // Entering the menu checks the mail, which raises the post alarm.
        GameBaseMgr.Instance.OpenMainScene();   // the menu checks the mail
        Engine.Run(0.5f);
        Assert.Contains("UIMainDlg/alarmPost \"(!)\"", Do("show"));

        Do("click btnPost");
        string s = Do("show"), gift = SlotOf("Gift");
        // Posts[0] is the gift, since it was added first. Its date uses the same unpadded format
        // as the load prompt.
        DateTime t = DateTime.Parse(m_server.Data.Posts[0].CreatedAt);
        Assert.Contains(gift + "/textDate \"" + string.Format("{0}.{1}.{2} {3}:{4}", t.Year, t.Month, t.Day, t.Hour, t.Minute) + "\"", s);
        Assert.Contains(gift + "/gold \"[gold]\"", s);
        Assert.Contains(gift + "/textRewardCount \"500\"", s);
        Assert.Contains(SlotOf("Sorry") + "/seed \"[cash]\"", s);

        Do("click " + gift + "/btnReward");
        Assert.Equal(string.Format(Text(11), "500"), Box());
        Assert.Equal(gold + 500, Info.gameData.getGold);
        // A received post is removed from the mailbox list.
        Assert.Equal("none", SlotOf("Gift"));

        m_server.Data.Posts.Single(p => p.PostText == "Sorry").Received = true;   // taken on another device
        Do("click " + SlotOf("Sorry") + "/btnReward");
        Assert.Equal(Text(52), Box());
        // The refused claim leaves cash unchanged.
        Assert.Equal(cash, Info.gameData.getCash);
    }

    [Fact]
    public void BugReportSendsTextTypeAndEmail()
    {
        Menu();
        Do("click btnOption");
        Do("click optionDlg/btnBug");
        // The bug button follows the same order as the save button: the first press signs in, the
        // second logs in and the third opens the dialog.
        Assert.True(Engine.RunUntil(() => CloudMgr.Instance.IsLogin(), 5f));
        Do("click optionDlg/btnBug");
        Assert.True(Engine.RunUntil(() => HttpMgr.Instance.isInit, 5f));
        Do("click optionDlg/btnBug");
        Do("type inputDest The tower does not shoot");
        Do("type inputType 2");
        Do("type inputEmail me@mail.test");
        Do("click bugDlg/btnSend");
        Assert.Equal(Text(53), Box());

        GameServer.Bug bug = m_server.Data.Bugs.Single();
        Assert.Equal("The tower does not shoot", bug.Dest);
        // The typed "2" reaches the server as the integer 2.
        Assert.Equal(2, bug.BugType);
        Assert.Equal("me@mail.test", bug.Email);
        Assert.Equal("player-7", bug.UUID);
    }

    [Fact]
    public void APurchaseSendsItsReceipt()
    {
        Menu();
        LogIn();
        InappMgr.Instance.InitializePurchasing();
        InappMgr.Instance.BuyProductID(InappMgr.Instance.getGold_1);   // declined: nothing sent
        Engine.Run(0.5f);
        Assert.Empty(m_server.Data.Receipts);

        // Completing the purchase at the store makes the client send the receipt.
        StandInStore.CompletePurchaseForTest(InappMgr.Instance.getGold_1);
        Assert.True(Engine.RunUntil(() => m_server.Data.Receipts.Count == 1, 5f));
        GameServer.Receipt r = m_server.Data.Receipts[0];
        Assert.Equal(InappMgr.Instance.getGold_1, r.ProductName);
        Assert.Contains("StandInStore", r.Data);
        // The receipt carries the logged-in user's id and the player's UUID.
        Assert.Equal(Me.GameUserID, r.GameUserID);
        Assert.Equal("player-7", r.UUID);
    }

    [Fact]
    public void NoServerShowsTheFailureAndLosesNothing()
    {
        Menu();
        LogIn();
        Progress(777);
        // The server stops after the progress was saved on the device, so each request below
        // fails.
        m_server.Stop();

        Do("click btnOption");
        Do("click optionDlg/btnSave");
        Do("click MsgBox(Clone)/btnOk");
        // Each failed request shows Text(51). The failed load leaves the 777 gold in place.
        Assert.Equal(Text(51), Box());
        Do("click optionDlg/btnLoad");
        Do("click MsgBox(Clone)/btnOk");
        Assert.Equal(Text(51), Box());
        Assert.Equal(777, Info.gameData.getGold);
        Do("click optionDlg/btnBug");
        Do("type inputDest Lost");
        Do("click bugDlg/btnSend");
        Assert.Equal(Text(51), Box());
        Do("click optionDlg/btnClose");
        Do("click btnPost");
        Assert.Equal(Text(51), Box());

        // not logged in yet: the login fails quietly (Http_Login shows no failure) and the progress stays
        Restart();
        // After the restart the client is not logged in, so this press tries to log in. That
        // failure opens no message box, so Box(false) reports "none".
        Do("click btnPost");
        Engine.Run(0.5f);
        Assert.False(HttpMgr.Instance.isInit);
        Assert.Equal("none", Box(false));
        Assert.Contains("UIMainDlg/btnGold [button] \"777\"", Do("show"));
    }

    [Fact]
    public void ResultCodesShowTheClientsMessages()
    {
        Menu();
        // 100: a request for a user the server does not know (a post received already: MailboxListsPostsAndReceivingAddsTheReward)
        Assert.Equal("server error : 100", Send<Http_SaveGameData>(h => { }));
        Assert.Equal("server error : 100", Send<Http_PostInfo>(h => { }));
        LogIn();
        // 1: no such post; 102: a wrong admin password (101, an empty post text: MasterToolTests)
        Assert.Equal(Text(53), Send<Http_PostReceive>(h => h.postId = 99));
        Assert.Equal("아이디 또는 패스워드가 틀립니다.", Send<Http_PostAdd_Edit>(h => { h.id = "admin"; h.pass = "guess"; h.postText = "x"; }));
        // The request with the wrong password stored no post.
        Assert.Empty(m_server.Data.Posts);
    }
}
