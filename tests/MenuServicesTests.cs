using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Rules the menu services add: the tutorial popup is shown once, purchases grant only when paid,
// a won stage reaches the leaderboard and its achievement.
public class MenuServicesTests
{
    static GameObject TutorialPopup()
    {
        GameObject go = new GameObject("UITutorialPopupDlg");
        UITutorialPopupDlg dlg = go.AddComponent<UITutorialPopupDlg>();
        dlg.pageList = new GameObject[] { new GameObject("menu"), new GameObject("play") };
        dlg.pageList[0].transform.SetParent(go.transform);
        dlg.pageList[1].transform.SetParent(go.transform);
        return go;
    }

    [Fact]
    public void TutorialPopupIsShownOnlyTheFirstTime()
    {
        Engine.Reset();
        Engine.RegisterPrefab("UI/UITutorialPopupDlg", TutorialPopup);
        PlayerPrefs.SetInt("tutorial_popup_MENU", 0);
        Transform parent = new GameObject("UIMsgBoxMgr").transform;

        UITutorialPopupDlg.Checking(parent, UITutorialPopupDlg.eSTAT.MENU);
        Assert.Equal(1, parent.childCount);
        UITutorialPopupDlg popup = parent.GetChild(0).GetComponent<UITutorialPopupDlg>();
        Assert.True(popup.pageList[0].activeSelf);
        Assert.False(popup.pageList[1].activeSelf);

        popup.Close();
        Engine.Step();
        UITutorialPopupDlg.Checking(parent, UITutorialPopupDlg.eSTAT.MENU);
        Assert.Equal(0, parent.childCount);
    }

    [Fact]
    public void PurchasesGrantOnlyWhenPaid()
    {
        Engine.Reset();
        ObscuredPrefs.SetBool(InappMgr.Instance.getAddDelete, false);
        InappMgr.Instance.InitializePurchasing();
        long gold = GameInfoMgr.Instance.gameData.getGold;
        try
        {
            // the store declines: nothing is granted
            InappMgr.Instance.BuyProductID(InappMgr.Instance.getGold_2);
            InappMgr.Instance.BuyProductID(InappMgr.Instance.getAddDelete);
            Assert.Equal(gold, GameInfoMgr.Instance.gameData.getGold);
            Assert.False(InappMgr.Instance.IsAdsHave());

            // paid: the pack's gold and the ad removal
            StandInStore.CompletePurchaseForTest(InappMgr.Instance.getGold_2);
            Assert.Equal(gold + Define.GetRewardGold(1), GameInfoMgr.Instance.gameData.getGold);
            StandInStore.CompletePurchaseForTest(InappMgr.Instance.getAddDelete);
            Assert.True(InappMgr.Instance.IsAdsHave());
        }
        finally
        {
            ObscuredPrefs.SetBool(InappMgr.Instance.getAddDelete, false);
        }
    }

    [Fact]
    public void WonStageReachesLeaderboardAndAchievement()
    {
        Engine.Reset();
        CloudMgr.Instance.Init();
        CloudMgr.Instance.Login();
        Assert.True(Engine.RunUntil(() => CloudMgr.Instance.IsLogin(), 5f));

        GameInfoMgr.Instance.stageData.AddStage(1, 60, 3);
        CloudMgr.Instance.GameResult();
        Engine.Run(1f);

        GooglePlayManager play = Singleton<GooglePlayManager>.Instance;
        GPLeaderBoard board = play.GetLeaderBoard(CloudMgr.Instance.m_rankList[0]);
        Assert.Equal(GameInfoMgr.Instance.stageData.GetTotalStar(), board.Scores.Find(s => s.PlayerId == play.player.playerId).LongScore);
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, play.GetAchievement("achievement_stage_1").State);
        Assert.Null(play.GetAchievement("achievement_stage_5"));
    }
}
