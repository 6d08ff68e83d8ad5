/*
 * Confirm dialog that raises a stat group's level with cash and shows the cost and the max-level
 * change it buys. Open must run first, because OnClick_Up reads the StatUpData it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class UIShopCharUpDlg : UIBaseDlg
{
    public Button btnClose;
    public Button btnUp;

    public Text textNeedCash;

    public Text text_1;
    public Text text_2;

    StatUpData m_statUpData = null;

    public virtual void Open(StatUpData _stat)
    {
        base.Open();
        m_statUpData = _stat;

        // The cost grows linearly with the current level: level 3 costs 3 * Define.needUpCost.
        textNeedCash.text = MathUtil.GetGoldText(m_statUpData.lv * Define.needUpCost);
        text_1.text = string.Format("stat max level {0} -> {1}", m_statUpData.getRecord.GetMaxLv(m_statUpData.lv), m_statUpData.getRecord.GetMaxLv(m_statUpData.lv + 1));
        // The shown bonus is 5 percent per level, so level 4 reads 20%(+5%).
        text_2.text = string.Format("Max {0} {1}%(+{2}%)", StatRecord.GetStatText(m_statUpData.statKind, eSTAT.attack), m_statUpData.lv* 5, 5);
    }

	void OnClick_Close()
    {
        Close();
    }

    void OnClick_Up()
    {
        int needCash = m_statUpData.lv * Define.needUpCost;
        // If cash is short, the cash shop opens instead and the level stays unchanged.
        if (GameInfoMgr.Instance.gameData.getCash < needCash)
        {
            UICashShopDlg.OpenDlg();
            return;
        }

        m_statUpData.lv += 1;

        GameInfoMgr.Instance.gameData.AddCash(-needCash);
        GameInfoMgr.Instance.gameData.Save();
        GameInfoMgr.Instance.statData.Save();

        // Refreshes the shop's slots and details so that the new max levels show before this
        // dialog closes.
        MonoSingletonBase<UIMainDlg>.Instance.shopDlg.statList.ResetData();
        MonoSingletonBase<UIMainDlg>.Instance.shopDlg.SetState(MonoSingletonBase<UIMainDlg>.Instance.shopDlg.getState);
        Close();
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(OnClick_Close);
        }

        if (null != btnUp)
        {
            btnUp.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnUp.onClick.AddListener(OnClick_Up);
        }

    }
}
