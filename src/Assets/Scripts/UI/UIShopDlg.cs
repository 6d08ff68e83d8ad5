/*
 * Shop page that steps through eight stat groups and shows the name, level, description and unlock
 * cost of the selected one. SetState wraps the index, loads its StatUpData, toggles the unlock and
 * upgrade buttons, fills the slot list and tells UIMainDlg which group is selected. Unlocking
 * spends cash and saves. Upgrading passes the same StatUpData to UIMainDlg's shopcharupDlg, which
 * calls SetState again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using ES2Types;

public class UIShopDlg : UIBaseDlg
{
    public Button btnClose;
    public Button btnUp;
    public Button btnLeft;
    public Button btnRight;

    public Button btnOpen;
    public Text textDest;
    public Text textTitle;
    public Text textLevel;
    public Text textOpenCost;

    public UIShopStatList statList;

    /// <summary>
    /// The selected stat group, from 1 to 8, cast to eSTAT_KIND when it is looked up.
    /// </summary>
    int m_state = 0;

    StatUpData m_statUpData = null;

    /// <summary>
    /// Reused for the description text; SetState clears it on each call.
    /// </summary>
    StringBuilder m_sb = new StringBuilder();

    public void Open(int index)
    {
        base.Open();

        SetState(index);
    }

    public int getState
    {
        get { return m_state; }
    }

    public void SetState(int _state)
    {
        // The index wraps: 0 becomes 8 and 9 becomes 1, so the arrows cycle endlessly; any value
        // below 1, such as -3, also becomes 8.
        if(_state < 1)
        {
            _state = 8;
        }
        else if(_state > 8)
        {
            _state = 1;
        }

        m_state = _state;

        m_statUpData = GameInfoMgr.Instance.statData.GetStatUpData((eSTAT_KIND)_state);
        // With no data for the kind, the widgets keep showing the previous selection even though
        // m_state has already changed.
        if(null == m_statUpData)
        {
            return;
        }

        // Level 0 or below means locked: the unlock button shows and the slot list hides.
        if(m_statUpData.lv <= 0)
        {
            btnOpen.gameObject.SetActive(true);
            statList.Close();
        }
        else
        {
            btnOpen.gameObject.SetActive(false);
            statList.Open(m_statUpData);
        }

        if(m_statUpData.lv == 0)
        {
            btnUp.gameObject.SetActive(false);
        }
        else
        {
            // Level 0 hides the upgrade button; otherwise it stays visible while lv is below the
            // record's maxLv.
            btnUp.gameObject.SetActive(m_statUpData.lv < m_statUpData.getRecord.maxLv);
        }

        textTitle.text = m_statUpData.getRecord.GetName();
        textLevel.text = m_statUpData.lv.ToString();

        m_sb.Length = 0;

        EntityRecord record = null;
        SkillRecord skillrecord = null;
        // Unit kinds fill a string-table format with the move speed from their entity record and,
        // except for the worker, the attack distance of their first skill; spear reuses the sword
        // format. The tower and skill kinds use a fixed string, and unlisted kinds leave the text
        // empty.
        switch (m_statUpData.statKind)
        {
            case eSTAT_KIND.TOWER:
                {
                    m_sb.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(25));
                }break;
            case eSTAT_KIND.WORKER:
                {
                    record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(1);
                    skillrecord = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(record.skillList[0]);
                    m_sb.AppendFormat(XcSingleton<TableMgr>.Instance.stringTable.GetText(26), record.moveSpeed);
                }break;
            case eSTAT_KIND.SWORD:
                {
                    record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(2);
                    skillrecord = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(record.skillList[0]);
                    m_sb.AppendFormat(XcSingleton<TableMgr>.Instance.stringTable.GetText(27), record.moveSpeed, skillrecord.attackDistance);
                }break;
            case eSTAT_KIND.ARCHER:
                {
                    record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(3);
                    skillrecord = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(record.skillList[0]);
                    m_sb.AppendFormat(XcSingleton<TableMgr>.Instance.stringTable.GetText(28), record.moveSpeed, skillrecord.attackDistance);
                }break;
            case eSTAT_KIND.SPEAR:
                {
                    record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(4);
                    skillrecord = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(record.skillList[0]);
                    m_sb.AppendFormat(XcSingleton<TableMgr>.Instance.stringTable.GetText(27), record.moveSpeed, skillrecord.attackDistance);
                }break;
            case eSTAT_KIND.meteo_skill:
                {
                    m_sb.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(29));
                }break;
            case eSTAT_KIND.heal_skill:
                {
                    m_sb.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(30));
                }break;
        }

        textDest.text = m_sb.ToString();
        textOpenCost.text = m_statUpData.getRecord.openCost.ToString();
        MonoSingletonBase<UIMainDlg>.Instance.SetSelect(m_statUpData.getRecord.type);
    }

    void OnClick_Up()
    {
        MonoSingletonBase<UIMainDlg>.Instance.shopcharupDlg.Open(m_statUpData);
    }

    void OnClick_Left()
    {
        SetState(m_state - 1);
    }

    void OnClick_Right()
    {
        SetState(m_state + 1);
    }

    public void OnClick_Open()
    {
        // A group that is already unlocked ignores the button.
        if (m_statUpData.lv > 0)
        {
            return;
        }

        // Charges the record's openCost once; if cash is short, the cash shop opens and nothing
        // changes.
        int needCash = m_statUpData.getRecord.openCost;
        if (GameInfoMgr.Instance.gameData.getCash < needCash)
        {
            UICashShopDlg.OpenDlg();
            return;
        }

        GameInfoMgr.Instance.gameData.AddCash(-needCash);

        m_statUpData.lv = 1;

        // Both saves come after the level change, so the new cash total and the unlock are written
        // in the same step.
        GameInfoMgr.Instance.gameData.Save();
        GameInfoMgr.Instance.statData.Save();

        // Running SetState again on the same index swaps the unlock button for the slot list now
        // that lv is 1.
        SetState(m_state);

        MonoSingletonBase<UIMainDlg>.Instance.ResetSoldier(m_statUpData.statKind);
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }

        if (null != btnUp)
        {
            btnUp.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnUp.onClick.AddListener(OnClick_Up);
        }

        if (null != btnLeft)
        {
            btnLeft.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnLeft.onClick.AddListener(OnClick_Left);
        }

        if (null != btnRight)
        {
            btnRight.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRight.onClick.AddListener(OnClick_Right);
        }

        if (null != btnOpen)
        {
            btnOpen.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnOpen.onClick.AddListener(OnClick_Open);
        }
    }
}
