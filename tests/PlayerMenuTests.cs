/*
 * Drives the player's menu scenes through typed commands and checks both the text that `show`
 * prints and the state held in Info, the managers and the saved preferences. Tests change progress
 * directly through Info, write it with SaveAll and then call Restart to see what a new start reads
 * back, so SaveAll has to come before Restart for a change to be kept. Tests begin with Game.Start
 * or Menu. MainDlg reads the UIMainDlg singleton each time it is used, so after a restart it gives
 * the current menu's dialog.
 */
using CodeStage.AntiCheat.ObscuredTypes;

// The main menu through the Player's scenes, as a user drives them: typed commands, read by `show`.
public class PlayerMenuTests : TestGame
{
    /// <summary>
    /// An expression-bodied property is evaluated on every access, so it never holds a dialog from
    /// a scene that Restart has replaced.
    /// </summary>
    static UIMainDlg MainDlg => MonoSingletonBase<UIMainDlg>.Instance;

    /// <summary>
    /// Writes both the game info and PlayerPrefs. The tests call it before Restart so that the new
    /// start reads the changed values.
    /// </summary>
    static void SaveAll()
    {
        Info.Save();
        PlayerPrefs.Save();
    }

    [Fact]
    public void StartLeadsThroughTheStoryOnceThenStraightToTheMenu()
    {
        Game.Start();
        Assert.Contains("UIIntroDlg/btnStart [button] \"Start\"", Do("show"));
        // Signing in and purchasing are already set up once the intro shows, before any press.
        Assert.True(CloudMgr.Instance.IsLogin());
        Assert.True(InappMgr.Instance.IsInitialized());

        // The first Start press goes through the story. After a reset, the second start goes
        // straight to Main, so having seen the story is kept across Engine.Reset.
        Do("click btnStart");
        Assert.Equal("Tutorial", Scene);

        Engine.Reset();
        Game.Start();
        Do("click btnStart");
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void MenuShowsSavedMoneyUnitsAlarmPopupOnceAndEscapeQuits()
    {
        // A fresh start straight in Main shows the tutorial popup once, with only its menu page,
        // page0.
        Game.Start("Main");
        string s = Do("show");
        Assert.Contains("UITutorialPopupDlg(Clone)/btnClose", s);
        Assert.Contains("UITutorialPopupDlg(Clone)/page0/label", s);     // the menu's page, not the battle's
        Assert.DoesNotContain("UITutorialPopupDlg(Clone)/page1", s);
        Do("click UITutorialPopupDlg(Clone)/btnClose");
        // Gold is set to 1234 so that the restarted menu must show it with a thousands separator,
        // "1,234".
        Info.gameData.SetGold(1234);
        Info.gameData.SetCash(56);
        SaveAll();

        s = Restart();
        Assert.DoesNotContain("UITutorialPopupDlg", s);
        Assert.Contains("UIMainDlg/btnGold [button] \"1,234\"", s);
        Assert.Contains("UIMainDlg/btnCash [button] \"56\"", s);
        // Fresh progress has tower, worker and sword at level 1 and archer at level 0, so only the
        // archer's menu object is missing.
        Assert.NotNull(MainDlg.tower);
        Assert.NotNull(MainDlg.worker);
        Assert.NotNull(MainDlg.sword);
        Assert.Null(MainDlg.archer);
        Assert.DoesNotContain("alarmMisstion", s);

        Info.misstionData.SetMisstion(eMISSTION_TYPE.facebook);
        // The alarm mark shows only after a short wait. The output of the wait and of show are
        // joined and searched together.
        Assert.Contains("UIMainDlg/alarmMisstion \"(!)\"", Do("wait 0.1") + Do("show"));

        Do("key escape");
        Assert.Contains("MsgBox(Clone)/text \"Quit the game?\"", Do("show"));
        // Confirming the quit box ends the game.
        Do("click MsgBox(Clone)/btnOk");
        Assert.True(Game.isOver);
    }

    [Fact]
    public void StageSelectShowsStatesAndTheReadyStageStartsPlay()
    {
        // Menu returns the show output of the menu it opened.
        string s = Menu();
        Assert.Contains("stage1/readyImg \"[ready]\"", s);
        Assert.Contains("stage1/textNumber \"1\"", s);
        Assert.Contains("stage2/closeImg \"[locked]\"", s);
        Assert.DoesNotContain("stage2/textNumber", s);

        // A locked stage ignores the click and opens no ready dialog.
        Do("click stage2");
        Assert.DoesNotContain("readyDlg", Do("show"));

        // AddStage(1, 90, 3) records stage 1 as won with score 90 and 3 stars. After the restart,
        // stage 1 is open with stars and stage 2 becomes ready.
        Info.stageData.AddStage(1, 90, 3);
        SaveAll();
        s = Restart();
        Assert.Contains("stage1/openImg \"[open]\"", s);
        Assert.Contains("stage1/star/star2 \"*\"", s);
        Assert.Contains("stage2/readyImg \"[ready]\"", s);

        Do("click stage2");
        s = Do("show");
        // The expected name comes from map table record 2, so the check follows the table's
        // contents.
        MapRecord map = XcSingleton<TableMgr>.Instance.mapTable.GetRecord(2);
        Assert.Contains("readyDlg/textName \"" + map.getName + "\"", s);
        Do("click readyDlg/btnStart");
        Assert.Equal("Play", Scene);
        Assert.Equal(2, GameBaseMgr.Instance.getMapRecord.index);
    }

    [Fact]
    public void UpgradeShopWalksKindsUnlocksForCashAndUpgradesForGold()
    {
        Menu();
        Do("click UIMainDlg/btnShop");
        Assert.Contains("shopDlg/textTitle \"Tower\"", Do("show"));
        // Three presses of btnRight move the shop from Tower to Archer.
        Do("click btnRight");
        Do("click btnRight");
        Do("click btnRight");
        string s = Do("show");
        Assert.Contains("shopDlg/textTitle \"Archer\"", s);
        StatUpData archer = Info.statData.GetStatUpData(eSTAT_KIND.ARCHER);
        Assert.Contains("shopDlg/btnOpen [button]", s);
        Assert.Contains("shopDlg/textOpenCost \"" + archer.getRecord.openCost + "\"", s);

        // too little cash opens the cash shop; enough unlocks the archer, kept after a restart
        Info.gameData.SetCash(archer.getRecord.openCost - 1);
        // With cash one short of openCost, the press opens the cash shop and unlocks nothing.
        Do("click btnOpen");
        Assert.Contains("UICashShopDlg(Clone)", Do("show"));
        Do("click UICashShopDlg(Clone)/btnClose");
        // Cash of openCost plus 7 leaves exactly 7 after the unlock, which shows that the unlock
        // costs openCost exactly.
        Info.gameData.SetCash(archer.getRecord.openCost + 7);
        Do("click btnOpen");
        Assert.Equal(7, Info.gameData.getCash);
        Assert.Equal(1, archer.lv);
        Assert.NotNull(MainDlg.archer);
        Restart();
        Assert.Equal(1, Info.statData.GetStatUpData(eSTAT_KIND.ARCHER).lv);

        // a stat upgrade costs gold; too little gold opens the gold shop
        Do("click UIMainDlg/btnShop");
        StatUpData tower = Info.statData.GetStatUpData(eSTAT_KIND.TOWER);
        // hp is the first stat in the tower's list. Its price comes from GetStatNeed at the stat's
        // current level.
        StatData hp = tower.GetStat(tower.getRecord.statList[0].stat);
        int need = tower.getRecord.GetStatNeed(hp.level);
        // With need + 5 gold, the first press raises hp from 1 to 2 and leaves 5 gold. The second
        // press fails, keeps level 2 and opens the gold shop.
        Info.gameData.SetGold(need + 5);
        Do("click statList/listAttackParent/UIShotStatSlot(Clone)/btnUp");
        Assert.Equal(2, hp.level);
        Assert.Equal(5, Info.gameData.getGold);
        Do("click statList/listAttackParent/UIShotStatSlot(Clone)/btnUp");
        Assert.Equal(2, hp.level);
        Assert.Contains("UIGoldShopDlg(Clone)", Do("show"));
        Do("click UIGoldShopDlg(Clone)/btnClose");

        // the level-up dialog raises the kind's maximum for cash
        Info.gameData.SetCash(Define.needUpCost);
        Do("click shopDlg/btnUp");
        Do("click shopcharupDlg/btnUp");
        Assert.Equal(2, tower.lv);
        Assert.Equal(0, Info.gameData.getCash);
    }

    [Fact]
    public void MissionsShowProgressAndAreClaimedOnce()
    {
        Menu();
        // The facebook mission is made claimable before the dialog opens, so its slot shows a
        // reward button with 0 progress.
        Info.misstionData.SetMisstion(eMISSTION_TYPE.facebook);
        Do("click UIMainDlg/btnMisstion");
        MisstionSaveData fb = Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.facebook);
        string slot = SlotOf(fb.getRecord.getDest);
        string s = Do("show");
        Assert.Contains(slot + "/btnReward [button] ", s);
        Assert.Contains("/textComplete \"0/", s);

        // The reward may be paid in gold or in cash, so the sum of both is compared.
        long money = Info.gameData.getGold + Info.gameData.getCash;
        int reward = fb.getRecord.reward_amount;
        Do("click " + slot + "/btnReward");
        Assert.Equal(money + reward, Info.gameData.getGold + Info.gameData.getCash);
        Assert.Contains("MsgBox(Clone)/text \"You received " + reward, Do("show"));
        // After the claim the button is no longer interactable, so a second click reports that and
        // pays nothing.
        Assert.StartsWith("not interactable", Do("click " + slot + "/btnReward"));
        Assert.Equal(eMISSTION_STATE.complete, fb.state);   // a one-time mission
        Assert.Contains(slot + "/biComplete \"[complete]\"", Do("show"));

        // the daily reward becomes claimable a day later
        Info.misstionData.day_reward_time = DateTime.Now.AddDays(-2).Ticks;
        // day_reward_time is set two days back and saved. On the restart, opening the missions
        // makes the daily reward claimable.
        SaveAll();
        Restart();
        Do("click UIMainDlg/btnMisstion");
        Assert.Equal(eMISSTION_STATE.reward, Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.day_reward).state);
    }

    [Fact]
    public void TheReviewButtonSetsTheReviewMission()
    {
        Menu();
        Do("click UIMainDlg/btnReview");
        // The review button makes the review mission claimable and then hides itself.
        Assert.Equal(eMISSTION_STATE.reward, Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.review).state);
        Assert.DoesNotContain("btnReview", Do("show"));
    }

    [Fact]
    public void OptionsSoundLanguageStoryControlsFacebookNickname()
    {
        Menu();
        Do("click btnOption");
        // Turning bgm off sets its volume to 0. The restart below checks that both the toggle and
        // the volume are kept.
        Do("toggle optionDlg/toggleBgm off");
        Assert.Equal(0f, SoundMgr.Instance.getVolume_bgm);

        Do("click btnLange");
        // The second language toggle selects Korean. The shop button's label must then equal
        // Text(MenuScenes.sShop) in that language.
        Do("toggle toggleLanguage2 on");
        Assert.Contains("UIMainDlg/btnShop [button] \"" + Text(MenuScenes.sShop) + "\"", Do("show"));
        Assert.Equal(SystemLanguage.Korean, Info.gameData.getLanguage);

        // The opened URL is checked through the captured output. The same press also makes the
        // facebook mission claimable.
        Assert.Contains("OpenURL: " + Define.facebook_url, Output(() => Do("click btnFacebook")));
        Assert.Equal(eMISSTION_STATE.reward, Info.misstionData.GetMisstionSaveData(eMISSTION_TYPE.facebook).state);

        Do("click btnNickName");
        // OK with an empty nickname leaves the dialog open. Only after "Hero" is typed does OK
        // close it, and the name is kept across the restart.
        Do("click nickNameDlg/btnOk");
        Assert.Contains("nickNameDlg/nickName [input] \"\"", Do("show"));
        Do("type nickNameDlg/nickName Hero");
        Do("click nickNameDlg/btnOk");
        Assert.DoesNotContain("nickNameDlg", Do("show"));

        // the controls dialog (opened from the battle's pause) sets the drag speed
        MainDlg.touchMoveDlg.Open();
        Do("toggle toggleDelta4 on");
        // The default of 2 passed to GetInt differs from 4, so the assert passes only if the
        // toggle wrote the key.
        Assert.Equal(4, ObscuredPrefs.GetInt("movedelta", 2));

        Restart();
        Assert.Equal("Hero", Info.gameData.getNickName);
        Assert.Contains("optionDlg/toggleBgm [toggle off]", Do("click btnOption") + Do("show"));
        Assert.Equal(0f, SoundMgr.Instance.getVolume_bgm);
        Assert.Equal(SystemLanguage.Korean, Info.gameData.getLanguage);

        // The story button leads back into the Tutorial scene, whose title uses the language
        // chosen earlier.
        Do("click btnStory");
        Assert.Equal("Tutorial", Scene);
        Assert.Contains("story/title \"" + Text(MenuScenes.sGameTitle) + "\"", Do("show"));   // in the chosen language
    }
}
