/*
 * Stage selection dialog whose Open also opens the slot list; its buttons close it, show the cloud
 * ranking, or switch to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageDlg : UIBaseDlg
{

	public Button btnClose;
    public UIStageSlotList stageSlotList;

    public Button btnRank;
    public Button btnShop;

    void OnClick_Rank()
    {
        CloudMgr.Instance.ShowRanking();
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }

        if (null != btnRank)
        {
            btnRank.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRank.onClick.AddListener(OnClick_Rank);
        }

        if (null != btnShop)
        {
            btnShop.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnShop.onClick.AddListener(OnClick_Shop);
        }
    }

    void OnClick_Shop()
    {
        // Opens the shop through the main menu singleton, then closes this dialog, so the shop
        // replaces the stage list.
        MonoSingletonBase<UIMainDlg>.Instance.shopDlg.Open(1);
        Close();
    }

    public override  void Open()
    {
        base.Open();
        stageSlotList.Open();
    }

}
