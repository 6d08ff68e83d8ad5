// The master tool through the Player's MasterTool scene against the server stand-in on loopback;
// the players' bug reports sent through the Main scene.
public class MasterToolTests : TestGame
{
    /// <summary>
    /// The server's reply after a successful delete. Both the single-slot delete and the clear
    /// buttons for bugs and posts are checked against it, so a change to that reply breaks several
    /// asserts at once.
    /// </summary>
    const string Deleted = "성공적으로 삭제했습니다.";

    public MasterToolTests()
    {
        // These must match the id and password that Tool types in. They are set before StartServer
        // is called.
        Environment.SetEnvironmentVariable("GAME_ADMIN_ID", "boss");
        Environment.SetEnvironmentVariable("GAME_ADMIN_PASSWORD", "secret");
        StartServer();
    }

    // the master tool, the admin's id and password typed in
    static void Tool()
    {
        // Reset drops the game that PlayerIn or SendBug left running, so the tool starts in a
        // fresh scene within the same test.
        Engine.Reset();
        Game.Start("MasterTool");
        Do("type id boss");
        Do("type pass secret");
    }

    // a player starts the game and signs in to the server through the mailbox button
    static void PlayerIn(string playerId)
    {
        // The id is set before the reset so that the restarted game signs in under it. Each call
        // can therefore act as a different user.
        Environment.SetEnvironmentVariable("GAME_PLAYER_ID", playerId);
        Engine.Reset();
        Menu();
        LogIn();
    }

    static void SendBug(string playerId, string dest, string type, string email)
    {
        // Each report comes from a fresh game signed in as playerId. Two calls with different ids
        // give two reports whose UUID fields differ, which the list test checks.
        PlayerIn(playerId);
        Do("click btnOption");
        Do("click optionDlg/btnBug");
        Do("type inputDest " + dest);
        Do("type inputType " + type);
        Do("type inputEmail " + email);
        Do("click bugDlg/btnSend");
    }

    [Fact]
    public void BugReportsListSelectDeleteAndClear()
    {
        // The two reports have different players and texts, so each slot can be found by its text
        // and checked for its own player id.
        SendBug("player-one", "Tower does not shoot", "2", "one@mail.test");
        SendBug("player-two", "Gold vanished", "1", "two@mail.test");

        Tool();
        Do("click btnBugList");
        string s = Do("show");
        // SlotOf finds a slot by its text, so the asserts do not depend on the order in which the
        // list is drawn. It returns "none" when no slot has that text, and the later asserts rely
        // on this.
        string one = SlotOf("Tower does not shoot"), two = SlotOf("Gold vanished");
        Assert.Contains(one + "/textType [input] \"2\"", s);
        Assert.Contains(one + "/textEmail [input] \"one@mail.test\"", s);
        Assert.Contains(one + "/textUUID [input] \"player-one\"", s);
        Assert.Contains(two + "/textUUID [input] \"player-two\"", s);
        // This takes the first show line for the slot's textDate and the value between its first
        // pair of quotes. That value must parse with DateTime.Parse and lie within five minutes of
        // now.
        string date = s.Split('\n').First(l => l.StartsWith(one + "/textDate ")).Split('"')[1];
        Assert.True((DateTime.Now - DateTime.Parse(date)).TotalMinutes < 5);

        Do("click " + two + "/btnClick");
        // Clicking a slot copies its player id into the tool's game_id field, the same field the
        // post tests type the target player into.
        Assert.Contains("UIMasterTool/game_id [input] \"player-two\"", Do("show"));

        Do("click " + one + "/btnReward");
        Assert.Equal(Deleted, Box());
        // The slot stays on screen until the list is reloaded. A second press on it reaches the
        // server again and gets the already-deleted reply instead of a second delete.
        Do("click " + one + "/btnReward");
        Assert.Equal("삭제된 버그입니다.", Box());
        Do("click btnBugList");
        Assert.Equal("none", SlotOf("Tower does not shoot"));
        Assert.NotEqual("none", SlotOf("Gold vanished"));

        Do("click btnBugClear");
        Assert.Equal(Deleted, Box());
        Do("click btnBugList");
        // Clear removes the reports of both players, so no bug slot of any kind is left.
        Assert.DoesNotContain("UIBugSlot", Do("show"));
    }

    [Fact]
    public void PostsAddListDeleteAndClear()
    {
        PlayerIn("player-one");

        Tool();
        Do("type game_id player-one");
        // Each row holds a post type, value and text. Types 2, 1 and 0 give the gold slot, the
        // cash (seed) slot and the text-only slot checked below.
        foreach (string[] p in new[] { new[] { "2", "500", "Gift" }, new[] { "1", "7", "Sorry" }, new[] { "0", "0", "Hello" } })
        {
            Do("type inputPostType " + p[0]);
            Do("type inputPostValue " + p[1]);
            Do("type inputPostText " + p[2]);
            Do("click btnPostAdd");
            Assert.Equal("성공적으로 추가했습니다.", Box());
        }
        Do("click btnPostList");
        string s = Do("show");
        string gift = SlotOf("Gift"), sorry = SlotOf("Sorry"), hello = SlotOf("Hello");
        Assert.Contains(gift + "/gold \"[gold]\"", s);
        // The count is compared with the output of MathUtil.GetGoldString(500) rather than a fixed
        // string, so the check follows that formatter.
        Assert.Contains(gift + "/textRewardCount \"" + MathUtil.GetGoldString(500) + "\"", s);
        Assert.Contains(sorry + "/seed \"[cash]\"", s);
        Assert.Contains(hello + "/imgOnlyText", s);

        Do("click " + sorry + "/btnReward");
        Assert.Equal(Deleted, Box());
        Do("click " + sorry + "/btnReward");
        Assert.Equal("삭제된 우편입니다.", Box());
        Do("click btnPostList");
        Assert.Equal("none", SlotOf("Sorry"));

        Do("click btnPostClear");
        Assert.Equal(Deleted, Box());
        Do("click btnPostList");
        Assert.DoesNotContain("UIPostSlot", Do("show"));
    }

    [Fact]
    public void EmptyPostTextShowsTheServersMessage()
    {
        // The player signs in first so that the server knows the user the tool's game_id names.
        PlayerIn("player-one");
        Tool();
        Do("type game_id player-one");
        Do("type inputPostType 2");
        Do("type inputPostValue 100");
        // No post text is typed. The server's reply is shown and no post is stored, as the list
        // check below confirms.
        Do("click btnPostAdd");
        Assert.Equal("텍스트를 입력하셔야 합니다.", Box());
        Do("click btnPostList");
        Assert.DoesNotContain("UIPostSlot", Do("show"));
    }
}
