/*
 * One battle quick-slot button for a stat kind. The militia kind acts at once: it spawns militia
 * at the support spawn point and starts the cooldown. Meteor and heal kinds instead toggle a
 * targeting mode, stored as the visibility of activeImg. While targeting is on and the cooldown is
 * not showing, UpdateActiveSkill waits for a left click on the world, raycasts it and calls Use at
 * the hit point. Use restarts the cooldown, leaves targeting mode and fires the skill through
 * WeaponMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuickSlot : MonoBehaviour
{
    public eSTAT_KIND kind;
    public Button btnClick;
    public UICoolTime cooltime;
    public GameObject activeImg;

    private SkillData m_skill;
    private ActionRecord m_actionRecord;

    /// <summary>
    /// Fallback cooldown, used when the upgrade stat table has no record for this kind.
    /// </summary>
    private float m_cooltime = 120f;

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void OnClick_Enter()
    {
        // Clicks are ignored while the cooldown is showing.
        if ( null != cooltime && cooltime.isShow)
        {
            return;
        }
        Event_Enter();
    }
    public void Event_Enter()
    {
        if ( kind == eSTAT_KIND.spawn_milittia )
        {
            Vector3 pos = StageMgr.Instance.supportSpawnPos.position;
            // The stat count is read again on every loop test. With a count of 3, three militia
            // spawn at the same position.
            for (int j = 0; j < GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.spawn_milittia, eSTAT.count); j++)
            {
                GameBaseMgr.Instance.CreateEntity(eENTITY_TYPE.USER, eENTITY_KIND.MILITIA, pos, Quaternion.identity);
            }
            cooltime.StartCoolTime(m_cooltime, m_cooltime);
        }
        else
        {
            if (false == isActiveSkill)
            {
                // Entering targeting mode clears the flag/attack/defence menu choice and every
                // slot's targeting, so only this slot waits for the click. String-table text 24 is
                // then shown.
                MonoSingletonBase<UIPlayBattleDlg>.Instance.quickDlg.SetMenuKind(UIQuickSlotDlg.eMENU_KIND.none);
                MonoSingletonBase<UIPlayBattleDlg>.Instance.quickDlg.SetActiveSkill(false);
                SetActiveSkill(true);
                MonoSingletonBase<UIPlayBattleDlg>.Instance.playInfoDlg.OpenText(XcSingleton<TableMgr>.Instance.stringTable.GetText(24));
            }
            else
            {
                // A second click on the slot cancels targeting.
                SetActiveSkill(false);
            }
        }
    }

    public void Use(Vector3 pos)
    {
        cooltime.StartCoolTime(m_cooltime, m_cooltime);
        SetActiveSkill(false);

        switch ( kind )
        {
            case eSTAT_KIND.meteo_skill:
                if ( null == m_skill )
                {
                    // The SkillData is created once, on first use, at level 1 and reused
                    // afterwards.
                    m_skill = new SkillData(500);   // basic skill id
                    m_skill.level = 1;
                }
                {
                    int att = GameInfoMgr.Instance.statData.GetStatValue(kind, eSTAT.attack);
                    // The meteor starts 10 units above the hit point and ends on it. Its maximum
                    // attack comes from Define.GetMaxAttack with the attack stat and the meteor
                    // level.
                    WeaponMgr.Instance.PlayPlayerWeapon(pos + (Vector3.up * 10), pos, m_skill, m_skill.getSkillRecord.getActionRecord, 1, att, GameInfoMgr.Instance.statData.GetStatValue(kind, eSTAT.count), Define.GetMaxAttack(att, GameInfoMgr.Instance.statData.GetLevel(eSTAT_KIND.meteo_skill)));
                }
                break;

            case eSTAT_KIND.heal_skill:
                if ( null == m_skill )
                {
                    m_skill = new SkillData(501);   // basic skill id
                    m_skill.level = 1;
                }
                {
                    int att = GameInfoMgr.Instance.statData.GetStatValue(kind, eSTAT.attack);
                    // Heal starts and ends on the hit point and passes 0 where the meteor passes
                    // its count stat.
                    WeaponMgr.Instance.PlayPlayerWeapon(pos, pos, m_skill, m_skill.getSkillRecord.getActionRecord, 0, att, 0, Define.GetMaxAttack(att, GameInfoMgr.Instance.statData.GetLevel(eSTAT_KIND.heal_skill)));
                }
                break;
        }
    }

    public bool isActiveSkill
    {
        // The targeting state lives in activeImg, so with no image assigned the slot is never in
        // targeting mode.
        get 
        { 
            if ( null == activeImg )
            {
                return false;
            }
            return activeImg.activeSelf;
        }
    }

    public void SetActiveSkill(bool _isActive)
    {
        if ( null == activeImg )
        {
            return;
        }
        activeImg.SetActive(_isActive);
    }

    void Awake()
    {
        if (null != btnClick)
        {
            btnClick.onClick.AddListener(OnClick_Enter);
        }
        // Slots start outside targeting mode.
        SetActiveSkill(false);
    }

    void Start()
    {
        var record = XcSingleton<TableMgr>.Instance.upstatTable.GetRecord(kind);
        if ( null != record )
        {
            m_cooltime = record.cooltime;
        }
        // The cooldown starts at once, so each slot is unusable for one full cooldown after Start
        // runs.
        cooltime.StartCoolTime(m_cooltime, m_cooltime);
    }

    public void UpdateLogic()
    {
        // Only meteor and heal slots poll for clicks; militia acts directly in Event_Enter.
        if (     kind == eSTAT_KIND.meteo_skill
              || kind == eSTAT_KIND.heal_skill )
        {
            UpdateActiveSkill();
        }
    }

    public void UpdateActiveSkill()
    {
        if (false == isActiveSkill)
        {
            return;
        }
        if (cooltime.isShow)
        {
            return;
        }

        if ( Input.GetMouseButtonDown(0) )
        {
            // Clicks over UI are dropped so that pressing a button does not also cast. Clicks
            // while the flag menu is selected are dropped too.
            if (XcSingleton<InputActionMgr>.Instance.IsCheckUIRect())
            {
                return;
            }
            if ( UIQuickSlotDlg.eMENU_KIND.flag == MonoSingletonBase<UIPlayBattleDlg>.Instance.quickDlg.getKind )
            {
                return;
            }

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if ( eSTAT_KIND.meteo_skill == kind )
            {
                // The meteor accepts a hit on any collider within 10000 units; heal only counts
                // hits on the TERRAIN layer.
                if (Physics.Raycast(ray, out hit, 10000.0f))
                {
                    Use(hit.point);
                }
            }
            else if (eSTAT_KIND.heal_skill == kind)
            {
                if (Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("TERRAIN")))
                {
                    Use(hit.point);
                }
            }
        }
    }
}
