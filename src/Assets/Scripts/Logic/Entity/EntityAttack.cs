/*
 * Holds one unit's combat state. That covers a target list whose first entry is the current
 * target, a unit to follow with two timers that callers read and write, the skills built from the
 * owner's record, the active skill and a cooldown counter. The constructor turns each record skill
 * into a SkillData and makes the first one active. UpdateLogic ticks every skill for monsters with
 * several skills, then advances m_delayTime toward the active skill's delay. isAttackEnable turns
 * true once that delay is reached, and ResetDelayTime starts the wait over. SetStay starts a
 * separate two-second flag that IsStay polls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EntityAttack
{
	private Entity m_entity;

	[SerializeField]
	private Entity m_follwEntity;

	[SerializeField]
	private float m_followTime;

	[SerializeField]	
	private float m_followUpdateTime;
	
	/// <summary>
	/// Seconds since ResetDelayTime. Example: delay 1.0 with 0.3-second frames goes 0.3, 0.6, 0.9,
	/// 1.2 and then stops growing.
	/// </summary>
	[SerializeField]
	private float m_delayTime;
	
	[SerializeField]
	private List<Entity> m_targetList = new List<Entity>();

    // 스킬 관련 
    #region Skill
    [SerializeField]
    private SkillData m_skill;
    [SerializeField]
    private List<SkillData> m_skillList = new List<SkillData>();
    #endregion

	public EntityAttack (Entity _entity)
	{
		m_entity = _entity;

        // 스킬 세팅
        #region 생성 및 세팅
        m_skillList.Clear();
        // Reads _entity.getRecord, so the owner's record must already be set. The first skill is
        // activated through SetSkill, which calls UseSkill on it.
        for (int i = 0; i < _entity.getRecord.skillList.Count; ++i)
        {
            m_skillList.Add(new SkillData(_entity.getRecord.skillList[i]));
        }

        if (m_skillList.Count > 0)
        {
            SetSkill(m_skillList[0]);
        }
        #endregion
    }



	#region 멈춰있는지 확인하는 함수
	protected float m_stayTime;
	protected bool m_isStay;		
	
	public void SetStay()
	{
		m_isStay = true;
		m_stayTime = 0.0f;
	}
	
	
	public bool IsStay()
	{
		if(false == m_isStay)
		{
			return false;
		}
		
		// Adds Time.deltaTime on every call, so IsStay should be polled once per frame; two calls
		// a frame make the two seconds pass twice as fast.
		m_stayTime += Time.deltaTime;
		
		
		if(m_stayTime > 2.0f)
		{
			m_isStay = false;
			m_stayTime = 0.0f;
			return false;
		}
		
		return true;
	}
	#endregion


    #region 스킬
    public List<SkillData> getSkillList
    {
        get { return m_skillList; }
    }

    public SkillData GetSkillData(int _tableIdx)
    {
        // Returns the first skill with that table index, or null.
        return m_skillList.Find((_search) => _search.tableIdx == _tableIdx);
    }
    #endregion
	
	#region Target
	/// <summary>
	/// 유닛을 지정한다.
	/// </summary>
	/// <param name='_entity'>
	/// _entity : 지정할 유닛
	/// </param>
	
	public void SetTarget(Entity _entity)
	{		
		// Replaces the whole list; a null argument leaves it empty.
		m_targetList.Clear();
		
		if(null == _entity)
		{
			return;
		}
		
		m_targetList.Add(_entity);
	}

	/// <summary>
	/// 유닛을 리스트에 따라간다  
	/// </summary>
	public void AddTarget(Entity _entity)
	{
		// Appends without a null or duplicate check; on an empty list the added unit becomes
		// getTarget.
		m_targetList.Add(_entity);
	}

	/// <summary>
	/// 유닛을 얻어온다.
	/// </summary>
	public Entity getTarget
	{
		get
		{
			if(m_targetList.Count <= 0)
			{
				return null;	
			}
			
			return m_targetList[0];
		}
	}
	
	/// <summary>
	/// 유닛을 얻어온다.
	/// </summary>
	public List<Entity> getTargetList
	{
		get{return m_targetList;}	
	}
	
	public void EmptyTarget()
	{
		m_targetList.Clear();	
	}
	/// <summary>
	/// 따라가는 유닛을 지정한다
	/// </summary>
	/// <param name="_entity">지정할 유닛</param>
	public void SetFollowEntity(Entity _entity)
	{
		m_follwEntity = _entity;
		m_followTime = 0.0f;
		m_followUpdateTime = 0.0f;
	}
	
	/// <summary>
	/// 따라가는 유닛을 얻어온다.
	/// </summary>
	public Entity getFollowEntity
	{
		get{return m_follwEntity;}	
	}
	
	/// <summary>
	/// 따라가는 시간
	/// </summary>
	public float followTime
	{
		get{return m_followTime;}	
		set{m_followTime = value;}
	}
	
	/// <summary>
	/// 따라가는 업데이트 시간
	/// </summary>
	public float followUpdateTime
	{
		get{return m_followUpdateTime;}	
		set{m_followUpdateTime = value;}
	}	
	#endregion
	
	#region Skill
	/// <summary>
	/// 스킬을 얻어온다.
	/// </summary>
	public SkillData getSkill
	{
		get{return m_skill;}	
	}
	
    /// <summary>
	/// 스킬을 지정한다.
	/// </summary>
	public void SetSkill(SkillData _skilldata)
	{
		m_skill = _skilldata;
		// A null skill just clears the active skill. m_delayTime is not reset here.
		if(m_skill != null)
		{
			m_skill.UseSkill();
		}
	}
	
	
	public void SkillTargetFind()
	{
		if(getSkill == null)
			return;
				
		// Any other skillTarget value leaves the target list unchanged.
		switch(getSkill.getSkillRecord.skillTarget)
		{
			case eSKILL_TARGET.me:
			{
				SetTarget(m_entity);
				break;
			}
			case eSKILL_TARGET.enemy:
			{
				Find_enemy_near();
				break;
			}
		}
	}
	
	/// <summary>
	/// 적 가까이 찾기
	/// </summary>
	private void Find_enemy_near()
	{
		Entity _enemy = Define.Find_enemy_near(m_entity);
		// When no enemy is found, the previous targets are kept.
		if(null != _enemy)
		{
			SetTarget( _enemy );
		}
	}	
	
	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
	{
		// Skills, the active skill, m_delayTime and m_followUpdateTime survive this reset.
		m_follwEntity = null;
		m_followTime = 0.0f;
		m_targetList.Clear();
	}
	#endregion
	
	/// <summary>
	/// 공격 가능한가?
	/// </summary>
	public bool isAttackEnable
	{
		get
		{
			// Requires an active skill. Example: delay 1.5 with m_delayTime 0.9 gives false.
			if(getSkill.getSkillRecord.delay > m_delayTime)
			{
				return false;	
			}
			return true;
		}
	}
	
	/// <summary>
	/// 공격 시간 리셋
	/// </summary>
	public void ResetDelayTime()
	{
		m_delayTime = 0.0f;
	}
	
	/// <summary>
	/// UpdateLogic
	/// </summary>
	public void UpdateLogic()
	{
        if (m_entity.getEntityType == eENTITY_TYPE.MONSTER)
        {
            // Only monsters with two or more skills tick each SkillData; other units tick none
            // here.
            if (m_skillList.Count > 1)
            {
                for (int i = 0; i < m_skillList.Count; ++i)
                {
                    SkillData Data = m_skillList[i];
                    if (Data == null)
                        continue;
                    Data.UpdateLogic();
                }
            }
        }

		if(null == getSkill)
		{
			return;
		}
		
		// Counts up only while below the delay, so it stops on the first frame that reaches or
		// passes it.
		if(getSkill.getSkillRecord.delay - m_delayTime	> 0.0f)
		{			
			m_delayTime += Time.deltaTime;
		}
	}
}
