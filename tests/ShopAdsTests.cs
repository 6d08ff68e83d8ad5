using SA.Common.Pattern;
using UnityEngine.Purchasing;

// Shops, ads, purchases, leaderboard and analytics from the program's start through the Player's scenes,
// and what they rest on: a watched ad's reward and mission count, the unpaid store, a purchase a test completes.
// (The receipt sent to the server: ServerTests.APurchaseSendsItsReceipt.)
public class ShopAdsTests : TestGame
{
    public ShopAdsTests()
    {
        // Each test gets a fresh instance, so each test gets its own server; TestGame.Dispose
        // stops it.
        StartServer();   // where purchases send their receipts
    }

    static GameDataManagement Data => GameInfoMgr.Instance.gameData;
    static InappMgr Inapp => InappMgr.Instance;
    /// <summary>
    /// This is read again at every use, so complete_count is compared before and after the clicks.
    /// </summary>
    static MisstionSaveData AdMission => GameInfoMgr.Instance.misstionData.GetMisstionSaveData(eMISSTION_TYPE.show_ads);

    [Fact]
    public void ShopsOpenFromTheMenuShowTheStorePricesAndClose()
    {
        StartToMenu();
        Do("click btnGold");
        Assert.Contains("UIGoldShopDlg(Clone)/change0/btnClick [button]", Do("show"));
        Do("click UIGoldShopDlg(Clone)/btnClose");
        Assert.DoesNotContain("UIGoldShopDlg(Clone)", Do("show"));

        Do("click btnCash");
        string s = Do("show");
        for (int slot = 0; slot < 3; ++slot)
        {
            // The inline array maps slot 0..2 to the three gold pack ids; a non-empty price shows
            // the products were set up during StartToMenu.
            string price = Inapp.GetCost(new[] { Inapp.getGold_1, Inapp.getGold_2, Inapp.getGold_3 }[slot]);
            Assert.NotEqual("", price);
            Assert.Contains("UICashShopDlg(Clone)/buy" + slot + "/textMoney \"" + price + "\"", s);
            // The label shows Define.GetRewardGold(slot), which
            // ACompletedPurchaseGrantsTheCashOfItsSlot adds to cash, not to gold.
            Assert.Contains("UICashShopDlg(Clone)/buy" + slot + "/textGold \"" + MathUtil.GetGoldString(Define.GetRewardGold(slot)) + "\"", s);
        }
        Do("click UICashShopDlg(Clone)/btnClose");
        Assert.DoesNotContain("UICashShopDlg(Clone)", Do("show"));
    }

    [Fact]
    public void UnpaidGoldPackGrantsNothingAndTellsThePlayer()
    {
        StartToMenu();
        long gold = Data.getGold;
        Do("click btnCash");
        Do("click UICashShopDlg(Clone)/buy1/btnClick");
        // No loading box is left open, and Text(13) is shown instead of a grant.
        Assert.Null(MonoSingletonBase<UIMsgBoxMgr>.Instance.loading);
        Assert.Equal(Text(13), Box());
        Assert.Equal(gold, Data.getGold);
    }

    [Fact]
    public void ExchangeTurnsCashIntoGoldAfterAConfirmOrOpensTheCashShop()
    {
        StartToMenu();
        Data.SetCash(15);
        Data.SetGold(300);
        Do("click btnGold");
        // needGold and rewardSeed are read from the slot itself, so the expected values follow its
        // data: with needGold n, Ok leaves cash at 15 - n and gold at 300 + rewardSeed.
        UIInappHomeSlot_ChangeCash slot = Game.Find<UIInappHomeSlot_ChangeCash>("UIGoldShopDlg(Clone)/change0", out _);

        Do("click change0/btnClick");
        // Box(false) leaves the confirm box open so that Cancel can be pressed; Cancel must leave
        // the cash at 15.
        Assert.Equal(string.Format(Text(21), slot.needGold, slot.rewardSeed), Box(false));
        Do("click MsgBox(Clone)/btnCancel");
        Assert.Equal(15, Data.getCash);
        Do("click change0/btnClick");
        Do("click MsgBox(Clone)/btnOk");
        Assert.Equal(string.Format(Text(11), slot.rewardSeed), Box());
        Assert.Equal(15 - slot.needGold, Data.getCash);
        Assert.Equal(300 + slot.rewardSeed, Data.getGold);

        // too little cash for the next exchange: the cash shop opens over the gold shop
        Do("click change1/btnClick");
        Assert.Contains("UICashShopDlg(Clone)/btnClose", Do("show"));
        // The cash is unchanged, so opening the cash shop spent nothing.
        Assert.Equal(15 - slot.needGold, Data.getCash);
    }

    [Fact]
    public void AdSlotsPlayARewardedAdGrantTheirRewardAndCountTheAdMission()
    {
        StartToMenu();
        long gold = Data.getGold, cash = Data.getCash;
        int count = AdMission.complete_count;

        Do("click btnGold");
        Do("click UIGoldShopDlg(Clone)/ads/btnEnter");
        Do("click UIGoldShopDlg(Clone)/btnClose");
        Assert.Equal(gold + XcSingleton<Define>.Instance.showAds_reward_gold, Data.getGold);
        Do("click btnCash");
        Do("click UICashShopDlg(Clone)/ads/btnEnter");
        Assert.Equal(cash + XcSingleton<Define>.Instance.showAds_reward_cash, Data.getCash);
        // Each of the two watched ads counts once toward the show_ads mission.
        Assert.Equal(count + 2, AdMission.complete_count);
    }

    [Fact]
    public void MenuBannerShowsUntilAdRemovalIsBoughtAndItsButtonTriesToBuy()
    {
        StartToMenu();
        Assert.True(AdMgr.Instance.IsBannerOpen());
        // With no paid store, the removal purchase fails with the same Text(13) as an unpaid gold
        // pack.
        Do("click btnAdDelete");
        Assert.Equal(Text(13), Box());
        Assert.False(Inapp.IsAdsHave());
        Assert.True(AdMgr.Instance.IsBannerOpen());
        Assert.Contains("UIMainDlg/btnAdDelete [button]", Do("show"));

        // paid (a test's own call): the banner and the button go, also at the next start
        StandInStore.CompletePurchaseForTest(Inapp.getAddDelete);
        // The run gives the game frames to apply the completed purchase before the banner is
        // checked.
        Engine.Run(0.2f);
        Assert.False(AdMgr.Instance.IsBannerOpen());
        Assert.DoesNotContain("btnAdDelete", Do("show"));
        // Reset keeps the data folder, so the second start can only hide the banner if the removal
        // was saved.
        Engine.Reset();
        StartToMenu();
        Assert.False(AdMgr.Instance.IsBannerOpen());
        Assert.DoesNotContain("btnAdDelete", Do("show"));
    }

    [Fact]
    public void QuitPromptMayShowAPopupAdUntilAdRemoval()
    {
        StartToMenu();
        int shown = 0;
        AndroidAdMob.Client.OnInterstitialOpened += () => shown++;
        // A fixed seed makes the random popup choice repeatable; a count between 1 and 19 of 20
        // shows the ad is shown sometimes but not every time.
        UnityEngine.Random.InitState(8);
        for (int i = 0; i < 20; ++i)
        {
            Do("key escape");
            Assert.Equal(Text(57), Box(false));
            // The second escape closes the prompt; quitRequested stays false at the end.
            Do("key escape");
        }
        Assert.InRange(shown, 1, 19);

        StandInStore.CompletePurchaseForTest(Inapp.getAddDelete);
        shown = 0;
        for (int i = 0; i < 10; ++i) { Do("key escape"); Do("key escape"); }
        Assert.Equal(0, shown);
        Assert.False(Engine.quitRequested);
    }

    [Fact]
    public void ProductsAreSetUpAtStartAndRestoreRestoresNothing()
    {
        // Before the program's start no product has a price.
        Assert.Equal("", Inapp.GetCost(Inapp.getGold_1));
        StartToMenu();
        Assert.NotEqual("", Inapp.GetCost(Inapp.getGold_1));
        Do("click btnOption");
        // The restore press leaves ad removal unbought, and the banner stays up.
        Do("click optionDlg/btnResetInapp");
        Assert.False(Inapp.IsAdsHave());
        Assert.True(AdMgr.Instance.IsBannerOpen());
    }

    [Fact]
    public void ACompletedPurchaseGrantsTheCashOfItsSlot()
    {
        StartToMenu();
        Do("click btnCash");
        long cash = Data.getCash, gold = Data.getGold;
        string[] packs = { Inapp.getGold_1, Inapp.getGold_2, Inapp.getGold_3 };
        for (int slot = 0; slot < packs.Length; ++slot)
        {
            StandInStore.CompletePurchaseForTest(packs[slot]);
            Engine.Run(0.2f);
            // Each slot's reward adds to the running cash total; gold stays unchanged.
            cash += Define.GetRewardGold(slot);
            Assert.Equal(cash, Data.getCash);
            Assert.Equal(string.Format(Text(12), MathUtil.GetGoldString(Define.GetRewardGold(slot))), Box());
        }
        Assert.Equal(gold, Data.getGold);
        Assert.False(Inapp.IsAdsHave());
    }

    [Fact]
    public void AchievementsGoThroughTheCloudQueueOnceSignedIn()
    {
        CloudMgr.Instance.Init();
        CloudMgr.Instance.AddAction(new Cloud_SetAchievement("achievement_a"));
        CloudMgr.Instance.AddAction(new Cloud_SetAchievement("achievement_b"));
        Engine.Run(0.5f);
        // Without sign-in the queued actions wait, so nothing is unlocked yet.
        Assert.Empty(Singleton<GooglePlayManager>.Instance.Achievements);

        // After sign-in both queued actions run and unlock their achievements.
        CloudMgr.Instance.Login();
        Engine.Run(0.5f);
        GooglePlayManager play = Singleton<GooglePlayManager>.Instance;
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, play.GetAchievement("achievement_a").State);
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, play.GetAchievement("achievement_b").State);
    }

    // the battle's side loses its tower; the result dialog opens as after any battle
    static void TowerFalls(System.Collections.Generic.List<Entity> side)
    {
        // This waits up to 10 seconds for a living tower on that side, then kills it by setting
        // its hp to 0 and its state to DEATH.
        Assert.True(Engine.RunUntil(() => side.Exists(e => e.getRecord.entityKind == eENTITY_KIND.TOWER && !e.isDeath), 10f));
        Entity tower = side.Find(e => e.getRecord.entityKind == eENTITY_KIND.TOWER);
        tower.getData.SetHp(0);
        tower.getLogic.SetState(eFSM_STATE.DEATH);
        Assert.True(Engine.RunUntil(() => MonoSingletonBase<UIPlayBattleDlg>.Instance.resultDlg.isOpen, 5f));
        // The extra half second lets the work after the result dialog opens run before the checks.
        Engine.Run(0.5f);
    }

    [Fact]
    public void AWonBattleSubmitsTheScoreAndEachResultReachesAnalytics()
    {
        StartToMenu();
        // The same Hits collection is checked after each result.
        var hits = Singleton<AndroidGoogleAnalytics>.Instance.Hits;
        Assert.Contains("view: Home Screen", hits);

        Do("click stage1/btnClick");
        Do("click readyDlg/btnStart");
        // The monsters' tower falling is a win and should give stars; the user's tower falling at
        // 212 is a loss.
        TowerFalls(EntityMgr.Instance.monsterList);
        int stars = GameInfoMgr.Instance.stageData.GetTotalStar();
        Assert.True(stars > 0);
        Assert.Contains(hits, h => h.StartsWith("event: stage : True / stage Idx :1 / "));

        Do("click resultDlg/btnRestart");
        TowerFalls(EntityMgr.Instance.userList);
        Assert.Contains(hits, h => h.StartsWith("event: stage : False / stage Idx :1 / "));

        // the stage ranking button shows the submitted score
        Do("click resultDlg/btnMenu");
        string name = Singleton<GooglePlayManager>.Instance.player.name;
        Assert.Contains("leaderboard " + CloudMgr.Instance.m_rankList[0] + "\n  1. " + name + " " + stars, Output(() => Do("click stageDlg/btnRank")));
    }
}
