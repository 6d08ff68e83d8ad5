/*
 * Battle quick-slot bar that holds the skill slots plus four command buttons. Flag, attack and
 * defence form one exclusive menu choice, kept in m_kind and shown by a single highlight image.
 * Attack and defence also reset StageMgr's location to the monster tower or to the soldier
 * position. Home is a separate toggle tracked by imgHome: it sends user entities home and sets the
 * tower-attack flag, or on the next press respawns the worker and sends them back to work. Start
 * hides slots whose stat level is not above zero, and Update ticks each slot in turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuickSlotDlg : UIBaseDlg
{
    /// <summary>
    /// none and flag_active light no image in SetMenuKind.
    /// </summary>
    public enum eMENU_KIND
    {
        none,
        flag,
        attack,
        defence,
        flag_active,
    }

    public UIQuickSlot[] quickSlotList;

    public GameObject imgFlag;
    public GameObject imgAttack;
    public GameObject imgDefence;
    public GameObject imgHome;

    public Button btnHome;
    public Button btnFlag;
    public Button btnAttack;
    public Button btnDefence;

    /// <summary>
    /// Current menu choice. UIQuickSlot reads it through getKind to ignore skill clicks while flag
    /// is selected.
    /// </summary>
    private eMENU_KIND m_kind;
    /// <summary>
    /// Sound started on entering home mode, kept so that leaving home mode can stop it.
    /// </summary>
    private Sound m_sound;

    public void SetActiveSkill(bool _isActive)
    {
        for ( int i=0; i < quickSlotList.Length; ++i )
        {
            quickSlotList[i].SetActiveSkill(_isActive);
        }
    }

    public eMENU_KIND getKind
    {
        get { return m_kind; }
    }

    public void SetMenuKind(eMENU_KIND _kind)
    {
        this.m_kind = _kind;

        // All three images are cleared first, so at most one is lit afterwards; imgHome is not
        // touched here.
        imgFlag.SetActive(false);
        imgAttack.SetActive(false);
        imgDefence.SetActive(false);   

        switch ( _kind )
        {
            case eMENU_KIND.flag:
                imgFlag.SetActive(true);
                break;
            case eMENU_KIND.defence:
                imgDefence.SetActive(true);
                break;
            case eMENU_KIND.attack:
                imgAttack.SetActive(true);
                break;
        }
    }

    void OnClickFlag()
    {
        // Pressing flag again returns to none, not to the earlier attack or defence choice.
        if (eMENU_KIND.flag == m_kind)
        {
            SetMenuKind(eMENU_KIND.none);
        }
        else
        {
            SetMenuKind(eMENU_KIND.flag);
            MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(18));
            // Choosing flag also cancels targeting on every quick slot.
            MonoSingletonBase<UIPlayBattleDlg>.Instance.quickDlg.SetActiveSkill(false);
        }
    }

    public void OnClickAttack()
    {
        // Repeated presses are ignored, so the sound, the location reset and the text run once per
        // change.
        if ( eMENU_KIND.attack == m_kind )
        {
            return;
        }

        SoundMgr.Instance.PlayEffectSound("sound/attack_go");

        SetMenuKind(eMENU_KIND.attack);

        StageMgr.Instance.ResetLocationPosition(MonsterStageMgr.Instance.towerPos.position);

        MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(23));
    }

    public void OnClickDefence()
    {
        if (eMENU_KIND.defence == m_kind)
        {
            return;
        }

        SoundMgr.Instance.PlayEffectSound("sound/Def");

        SetMenuKind(eMENU_KIND.defence);

        // Defence resets the location to the soldier position instead of the monster tower.
        StageMgr.Instance.ResetLocationPosition(StageMgr.Instance.soldierPos.position);

        MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(22));
    }

    public void OnClickHome()
    {
        // A hidden imgHome means home mode is off, so this press turns it on.
        if (!imgHome.activeSelf)
        {
            m_sound = SoundMgr.Instance.PlayEffectSound("sound/Def_house");

            EntityMgr.Instance.Home(eENTITY_TYPE.USER);

            StageMgr.Instance.isTowerAttack = true;

            MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(7));
        }
        else
        {
            // Only the sound saved on entry is stopped.
            if (m_sound != null)
                m_sound.Stop();

            StageMgr.Instance.RespawnWorker();
            EntityMgr.Instance.ToWork(eENTITY_TYPE.USER);

            StageMgr.Instance.isTowerAttack = false;

            MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(8));
        }

        // The image is flipped after the branch, so it always matches the mode just entered.
        imgHome.SetActive(!imgHome.activeSelf);

    }

    // Use this for initialization
    void Awake()
    {
        if (null != btnFlag)
        {
            // Only flag gets the shared button sound; attack, defence and home play their own
            // effect sounds in their handlers.
            btnFlag.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnFlag.onClick.AddListener(OnClickFlag);
        }
        if (null != btnAttack)
        {
            btnAttack.onClick.AddListener(OnClickAttack);
        }
        if (null != btnDefence)
        {
            btnDefence.onClick.AddListener(OnClickDefence);
        }
        if (null != btnHome)
        {
            btnHome.onClick.AddListener(OnClickHome);
        }

        // The bar starts in defence without calling OnClickDefence, so no sound, location reset or
        // text happens at startup.
        SetMenuKind(eMENU_KIND.defence);

        // Home mode starts off.
        imgHome.SetActive(false);
    }

    void Start()
    {
        for (int i = 0; i < this.quickSlotList.Length; i++)
        {
            switch (this.quickSlotList[i].kind)
            {
                case eSTAT_KIND.meteo_skill:
                    // A slot whose stat level is zero or below is hidden.
                    if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.meteo_skill).lv <= 0)
                    {
                        this.quickSlotList[i].Close();
                    }
                    break;
                case eSTAT_KIND.heal_skill:
                    if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.heal_skill).lv <= 0)
                    {
                        this.quickSlotList[i].Close();
                    }
                    break;
                case eSTAT_KIND.spawn_milittia:
                    if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.spawn_milittia).lv <= 0)
                    {
                        this.quickSlotList[i].Close();
                    }
                    break;
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Slots are ticked from here, in array order.
        for( int i = 0; i < quickSlotList.Length; ++i )
        {
            quickSlotList[i].UpdateLogic();
        }
	}
}
