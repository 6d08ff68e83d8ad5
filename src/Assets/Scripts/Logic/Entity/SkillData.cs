/*
 * Holds the runtime state of one skill: its table index, level and remaining cooldown, with the
 * skill and potency records loaded from TableMgr by tableIdx on first access and kept afterwards.
 * ResetActionData copies the record's timed effects into a working list. UpdateAction then plays
 * and removes each one once the elapsed time passes its time. Effects flagged isCheckHitState are
 * played by UpdateHitAction and HitAction on a hit. UseSkill starts the cooldown and UpdateLogic
 * counts it down each frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillData
{
    public int tableIdx;
    public int level;
    public float cooltime;


    SkillRecord m_skillRecord;
    List<PontencyRecord> m_pontencyRecord;
    /// <summary>
    /// Working list of effects still waiting to fire for the current use; it is refilled by
    /// ResetActionData and shrinks as UpdateAction plays entries.
    /// </summary>
    List<ActionEffectData> m_actionEffectData = new List<ActionEffectData>();

    public SkillData(int _index)
    {
        tableIdx = _index;
    }
    public List<ActionEffectData> getActionEffectData
    {
        get { return m_actionEffectData;}
    }

    public List<PontencyRecord> getPontencyRecord
    {
        get
        {
            if (null == m_pontencyRecord)
                m_pontencyRecord = TableMgr.Instance.pontencyTable.GetRecord(tableIdx);
            return m_pontencyRecord;
        }
    }
    public SkillRecord getSkillRecord
    {
        get
        {
            if (null == m_skillRecord)
                m_skillRecord = TableMgr.Instance.skillTable.GetRecord(tableIdx);
            return m_skillRecord;
        }
    }

    /// <summary>
    /// Hit-state effects are left out here because they fire on a hit, not on the timeline, so
    /// after this call the list holds only timed effects.
    /// </summary>
    public void ResetActionData()
    {
        m_actionEffectData.Clear();
        for (int i = 0; i < getSkillRecord.getActionRecord.actionEffectList.Count; i++)
        {
            if (getSkillRecord.getActionRecord.actionEffectList[i].isCheckHitState == true)
                continue;
            m_actionEffectData.Add(getSkillRecord.getActionRecord.actionEffectList[i]);
        }
    }

    public void UpdateAction(float _time, Entity _owner, Entity _target)
    {
        int i = 0;
        // The index only advances when nothing was removed, because Remove shifts the later
        // entries down into slot i.
        while (i < getActionEffectData.Count)
        {
            ActionEffectData action = getActionEffectData[i];
            if (action.isCheckHitState == false &&
                action.time < _time)
            {
                action.PlayAction(_owner, _target, true);
                getActionEffectData.Remove(action);
            }
            else
            {
                ++i;
            }
        }
    }

    public void UpdateHitAction(Entity _owner, Entity _target)
    {
        for (int i = 0; i < getSkillRecord.getActionRecord.actionEffectList.Count; i++)
        {
            ActionEffectData action = getSkillRecord.getActionRecord.actionEffectList[i];
            if (action.isCheckHitState == false)
                continue;
            action.PlayAction(_owner, _target, false);
        }

        // Knockback pushes the target backDistance further along the line from owner to target.
        // For example, owner (0,0,0), target (3,0,4) and backDistance 2 give direction (0.6,0,0.8)
        // and a new position of (4.2,0,5.6).
        if (getSkillRecord.backDistance > 0.0f && null != _owner)
        {
            _target.getMover.SetBackward(_target.getMover.GetPos() + (_target.getMover.GetPos() - _owner.getMover.GetPos()).normalized * getSkillRecord.backDistance);
        }
    }

    public void UpdateHitAction(UnityEngine.Vector3 _pos )
    {
        for (int i = 0; i < getActionEffectData.Count; i++)
        {
            ActionEffectData action = getActionEffectData[i];
            if (action.isCheckHitState)
            {
                action.PlayAction(_pos, 1.0f);
                getActionEffectData.Remove(action);
            }
        }
    }
    /// <summary>
    /// Unlike the position overload of UpdateHitAction, this plays from the record's full list and
    /// leaves the working list untouched.
    /// </summary>
    public void HitAction(UnityEngine.Vector3 _pos)
    {
        for (int i = 0; i < getSkillRecord.getActionRecord.actionEffectList.Count; i++)
        {
            ActionEffectData action = getSkillRecord.getActionRecord.actionEffectList[i];
            if (action.isCheckHitState)
            {
                action.PlayAction(_pos, 1.0f);
            }
        }
    }
    public void UseSkill()
    {
        // Reads the cached field rather than getSkillRecord, so the cooldown is only set once the
        // record has been loaded through the property.
        if (null == m_skillRecord)
            return;
        cooltime = m_skillRecord.cooltime;
    }
    public void UpdateLogic()
    {
        // Counting stops once the value goes negative, so it can end slightly below zero: 0.01
        // minus a frame of 0.016 leaves -0.006.
        if (cooltime < 0.0f)
            return;

        cooltime -= Time.deltaTime;
    }
}
