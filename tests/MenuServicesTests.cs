using UnityEngine;
using Xunit;

// Rules the menu services add: the tutorial popup is shown once.
// (Purchases and the leaderboard: ShopAdsTests.)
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
}
