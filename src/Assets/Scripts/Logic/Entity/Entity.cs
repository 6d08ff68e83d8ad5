/*
 * Holds one game unit and puts its parts together. Init builds the animation, 3D model, mover,
 * attack, data and buff-manager helpers. It also registers eleven FSM states in m_logic, then
 * places the unit and fills its HP. UpdateLogic drives buffs, mover, attack, data, the state
 * machine and the model each frame, in that order. Delete deactivates the GameObject, and Revival
 * brings it back with a new record, team and pose by re-initialising the existing helpers. IsLife
 * and the distance helpers tell other code whether a unit can be targeted and how far it sees or
 * hits, with both units' collider widths added to each range.
 */
using UnityEngine;

public class Entity : MonoBehaviour 
{
    #region 생성 관련
	[SerializeField]
	protected int m_team = 0;
	
	[SerializeField]
	protected eENTITY_TYPE m_entityType;
	
	[SerializeField]
	protected EntityRecord m_record;	
	
	[SerializeField]
	protected bool m_isDeath;	
	
	/// <summary>
	/// Not serialized; set by Init or through the resIdx setter.
	/// </summary>
	protected int m_resIdx;
	
	
	protected EntityAnimation m_animation;
	protected EntityModel m_model;
	
	protected EntityMover m_mover;
	
	[SerializeField]
	protected EntityAttack m_attack;
	
	[SerializeField]
	protected EntityData m_data;
	
	[SerializeField]
	protected BuffMgr m_buffMgr;
	
	[SerializeField]
	protected UIPanelEntity panel;	
	
	/// <summary>
	/// Filled by Init with GetComponent on this GameObject and may be null, which is why Delete
	/// checks it.
	/// </summary>
	public UnityEngine.NavMeshAgent agent;
    #endregion


    #region 타겟팅 관련
    [SerializeField]
	protected bool m_isAutoAttack = true;
	
	/// <summary>
	/// Created inline so getLogic is never null before Init; Init clears it and adds the states.
	/// </summary>
	[SerializeField]
	protected EntityFsmClass m_logic = new EntityFsmClass();
	
	public Vector3 locationPosition = Vector3.zero;
	
	public bool isCheckRePosition = true;
	
	public eORDER_MOVE order = eORDER_MOVE.STAY;
    #endregion


    #region 라이프
    /// <summary>
    /// 살아있나?
    /// </summary>
    public static bool IsLife(Entity _entity)
    {
        // Checks run in order: null, inactive GameObject, death flag, then the FSM. A unit whose
        // queued next state is DEATH already counts as dead before the DEATH state runs.
        if (null == _entity)
        {
            return false;
        }

        if (false == _entity.isOpen)
        {
            return false;
        }

        if (true == _entity.isDeath)
        {
            return false;
        }

        if (_entity.getLogic.getCurStateType == eFSM_STATE.DEATH || _entity.getLogic.getNextStateType == eFSM_STATE.DEATH)
        {
            return false;
        }

        return true;
    }

    public bool isOpen
    {
        get
        {
            // Uses activeSelf, not activeInHierarchy, so a unit under an inactive parent still
            // counts as open.
            return gameObject.activeSelf;
        }
    }

    public int getResIdx
    {
        get { return m_resIdx; }
    }

    public int getTeam
    {
        get { return m_team; }
    }

    public eENTITY_TYPE getEntityType
    {
        get { return m_entityType; }
    }


    public bool isDeath
    {
        get { return m_isDeath; }
    }

    public bool isAutoAttack
    {
        get { return m_isAutoAttack; }
        set { m_isAutoAttack = value; }
    }

    public int resIdx
    {
        get
        {
            return m_resIdx;
        }
        set
        {
            m_resIdx = value;
        }
    }

    public EntityAttack getAttack
    {
        get { return m_attack; }
    }


    public EntityModel getModel
    {
        get { return m_model; }
    }

    public EntityData getData
    {
        get { return m_data; }
    }

    public EntityAnimation getAnimation
    {
        get { return m_animation; }
    }

    public EntityFsmClass getLogic
    {
        get { return m_logic; }
    }

    public BuffMgr getBuffMgr
    {
        get { return m_buffMgr; }
    }

    public EntityRecord getRecord
    {
        get { return m_record; }
    }

    public EntityMover getMover
    {
        get { return m_mover; }
    }

    public UIPanelEntity getPanel
    {
        get { return panel; }
    }

    /// <summary>
    /// Closes the panel and drops the reference, so the next GetPanel call creates a new one.
    /// </summary>
    public void ClearPanel()
    {
        if (null != panel)
        {
            panel.Close();
        }

        panel = null;
    }

    public UIPanelEntity GetPanel()
    {
        // Creates the panel lazily. If no UIPanelMgr instance exists it returns null, and a later
        // call tries again.
        if (null == panel)
        {

            if (MonoSingletonBase<UIPanelMgr>.Instance != null)
            {

                // Tower-kind records get a tower panel for USER units and a monster-tower panel
                // otherwise; every other kind gets the generic panel.
                if (getRecord.entityKind == eENTITY_KIND.TOWER)
                {
                    if (getEntityType == eENTITY_TYPE.USER)
                    {
                        panel = MonoSingletonBase<UIPanelMgr>.Instance.CreateEntityPanel_tower(this);
                    }
                    else
                    {
                        panel = MonoSingletonBase<UIPanelMgr>.Instance.CreateEntityPanel_MonsterTower(this);
                    }
                }
                else
                {
                    panel = MonoSingletonBase<UIPanelMgr>.Instance.CreateEntityPanel(this);
                }

            }
        }
        return panel;
    }
    #endregion
    

    #region 거리 계산
    /// <summary>
    /// 시정 거리 가지고 오기
    /// </summary>
    public float GetLookDistance(Entity _entity)
    {
        if (null == _entity)
        {
            return 0f;
        }

        // Example: look distance 5, own collider width 0.5, target width 1 gives 6.5.
        return getData.GetLookDistance() + getModel.GetColliderWidth() + _entity.getModel.GetColliderWidth();
    }

    /// <summary>
    /// 공격 거리 가지고 오기
    /// </summary>
    public float GetAttackDistance()
    {
        // Returns the raw skill range with no collider padding. This reads getAttack, so Init must
        // have run.
        if (null == getAttack.getSkill)
        {
            return 0f;
        }

        return getAttack.getSkill.getSkillRecord.attackDistance;
    }

    /// <summary>
    /// 공격 거리 가지고 오기
    /// </summary>
    public float GetAttackDistance(Entity _entity)
    {
        if (null == _entity)
        {
            return 0f;
        }
		
		if(null == getAttack.getSkill)
		{
			return 0f;
		}
		
		float			fAttackDistance = getAttack.getSkill.getSkillRecord.attackDistance;
		// Example: attackDistance 2, own width 0.5, target width 0.7 gives 3.2.
		fAttackDistance += getModel.GetColliderWidth() + _entity.getModel.GetColliderWidth();
		
		return fAttackDistance;
	}
	#endregion


	/// <summary>
	/// 이동 모숀 스피드 얻기
	/// </summary>
	public float GetMoveAniSpeed()
	{
		// A move speed of 4 gives an animation speed of 2.8.
		return getData.GetMoveSpeed() * 0.7f;
	}


	#region 생성, 사망

	/// <summary>
	/// Only sets the flag; the GameObject and FSM state are left as they are.
	/// </summary>
	public void SetDeath()
    {
		m_isDeath = true;
	}
	
	
	public void Delete()
	{
		m_isDeath = true;
		// Clears targets so the inactive unit holds no references when Revival reuses it.
		getAttack.getTargetList.Clear();
		gameObject.SetActive(false);
		
		if(agent != null)
		{
			agent.enabled = false;
		}
	}
	
	
	public void Revival(Vector3 _pos,Quaternion _rot, int _team, EntityRecord _record)
	{
		gameObject.SetActive(true);	
		
		m_isDeath = false;
		m_record = _record;
		m_team = _team;
		
		isCheckRePosition = true;
		
		// Refills HP to GetMaxHp; the level kept in EntityData is not reset here.
		getData.Init();
		getAttack.Init();
		
		getLogic.SetState(eFSM_STATE.IDLE);
		
		getModel.SetShowShadow(true);
		
		// Movement is stopped and buffs cleared before the unit is repositioned, and getMover.Init
		// runs only after SetPos and SetRot.
		getMover.Stop();
		
		getBuffMgr.ClearBuffList();
		
		getMover.SetPos(_pos);
		getMover.SetRot(_rot);
		
		getMover.Init();
		
		// Scale is reapplied because the new record may differ from the previous one.
		m_model.SetSize(m_record.scale);
		
		getLogic.Init();
		getLogic.SetState(eFSM_STATE.IDLE);
	}
	
	public virtual void Init(int _resIdx, eENTITY_TYPE _entityType, int _team, EntityRecord _record, Vector3 _pos,Quaternion _rot)
	{
		CharacterController cc	= gameObject.GetComponentInChildren<CharacterController>();
		Animation			ani	= gameObject.GetComponentInChildren<Animation>();
		
		agent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
		
		
		
		// The record must be assigned before the helpers are built, because the EntityAttack
		// constructor reads getRecord.skillList.
		m_resIdx = _resIdx;
		m_entityType = _entityType;
		m_record = _record;
		m_team = _team;
		
		m_isDeath = false;
		
		m_animation = new EntityAni_animation(ani);
		m_model = new EntityModel_3D(this, cc);
		m_mover = new EntityMover_3D(this, cc);
		m_attack = new EntityAttack(this);
		m_data = new EntityDataSimple(this);
		m_buffMgr = new BuffMgr(this);
		
		
		// Clears m_logic before the states are added again.
		m_logic.Clear();
		m_logic.AddFsm( new EntityFsm_Spawn(this) );
		m_logic.AddFsm( new EntityFsm_Idle(this) );
		m_logic.AddFsm( new EntityFsm_Run(this) );
		m_logic.AddFsm( new EntityFsm_Hit(this) );
		m_logic.AddFsm( new EntityFsm_HitEnd(this) );
		m_logic.AddFsm( new EntityFsm_BeHit(this) );
		m_logic.AddFsm( new EntityFsm_Death(this) );
		m_logic.AddFsm( new EntityFsm_Victory(this) );
		m_logic.AddFsm( new EntityFsm_Stun(this) );
		m_logic.AddFsm( new EntityFsm_Farm(this) );
		m_logic.AddFsm( new EntityFsm_Home(this) );
		
		m_model.SetSize(m_record.scale);
		m_mover.SetPos(_pos);
		m_mover.SetRot(_rot);
		
		// Runs after the record is assigned, because it sets HP from GetMaxHp.
		m_data.Init();
		m_model.SetShowShadow(true);
    }
	
	public virtual void UpdateLogic()
	{
		// getBuffMgr has no null check, so Init must have run before the first update. The attack
		// cooldown advances before getLogic.Update, so states see this frame's isAttackEnable.
		getBuffMgr.Update();
		
		if(null != getMover)
		{
			getMover.Update();
		}
		
		if(null != getAttack)
		{
			getAttack.UpdateLogic();
		}
		
		if(null != getData)
		{
			getData.Update();
		}
		
		if(null != getLogic)
		{
			getLogic.Update();
		}
		if(null != getModel)
		{
			getModel.UpdateLogic();
		}
    }
	#endregion



	private void OnDrawGizmos()
	{
		// Editor callback; the guard covers drawing before Init has built the mover.
		if(null != getMover)
		{
			getMover.OnDrawGizmos();
		}
	}
}
