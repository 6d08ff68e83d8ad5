/*
 * Base state for the entity state machine: it holds the owning Entity and shared helpers that
 * concrete states call from their updates. FindTarget_Look chases a nearby enemy within look
 * distance, FindTarget_attack switches to HIT when an enemy is within attack range, and
 * Update_worker moves workers between farms. The helpers read and write the entity's follow target
 * and order, and they change state through getLogic, so one call can replace the current state
 * partway through an update. EntityFsmClass reports whether a state is current or pending.
 */
using System;
using UnityEngine;


[SerializeField]
public class EntityFsm : FsmState<eFSM_STATE>
{	public EntityFsm (Entity _entity, eFSM_STATE _state) : base(_state)
	{
		m_entity = _entity;
	}

	private Entity m_entity;
	public Entity getEntity{ get{ return m_entity; }	}
	
	#region override
	public override void Enter()
	{
	}
	
	public override void Update()
	{
	}
	
	public override void End()
	{
	}
	#endregion

	/// <summary>
	/// Returns true only when the entity has been sent running toward a live follow target farther
	/// away than attack distance minus 0.1. Follow time grows each frame while the target lives,
	/// and the target is dropped once it reaches 0.7 seconds, so the nearest enemy is looked up
	/// again in the same call.
	/// </summary>
	protected virtual bool	FindTarget_Look()
	{
		if(false == getEntity.isAutoAttack)
			return false;

		if(false == getEntity.getAttack.isAttackEnable)
			return false;

		if(Entity.IsLife(m_entity.getAttack.getFollowEntity) == true)
		{
			m_entity.getAttack.followTime += Time.deltaTime;
			if(m_entity.getAttack.followTime >= 0.7f)
				m_entity.getAttack.SetFollowEntity(null);
		}

		// The nearest enemy is adopted only if it is strictly closer than look distance; with look
		// distance 8, an enemy at exactly 8 is not taken.
		if(Entity.IsLife(m_entity.getAttack.getFollowEntity) == false)
		{
			m_entity.getAttack.SetFollowEntity(null);
			Entity _nearEntity = Define.Find_enemy_near(m_entity);
			if(null != _nearEntity)
			{
				if(m_entity.getData.GetLookDistance()
				   > MathUtil.GetDistance(m_entity.getMover.GetPos(), _nearEntity.getMover.GetPos()) )
				{
					m_entity.getAttack.SetFollowEntity(_nearEntity);
				}
			}
		}

		
		if(Entity.IsLife(m_entity.getAttack.getFollowEntity) == true)
		{
			float _currentDistance = Vector3.Distance(m_entity.getAttack.getFollowEntity.getMover.GetPos(), m_entity.getMover.GetPos());
			// The 0.1 margin stops the entity just inside range: with attack distance 2.0 the
			// threshold is 1.9, so at 1.95 it keeps running.
			float _reserveDistance = m_entity.GetAttackDistance(m_entity.getAttack.getFollowEntity) - 0.1f;
			if(_currentDistance > _reserveDistance)
			{
				m_entity.getMover.SetMove(m_entity.getAttack.getFollowEntity.getMover.GetPos());
				// RUN is set only when it is not already current, which avoids re-entering the
				// state every frame.
				if(m_entity.getLogic.getCurStateType != eFSM_STATE.RUN)
				{	m_entity.getLogic.SetState(eFSM_STATE.RUN);
				}
				
				return true;
			}
		}


		return false;
	}

	/// <summary>
	/// Unlike FindTarget_Look, this needs a skill and compares against the full attack distance
	/// with no margin. On success it sets the attack target and enters HIT.
	/// </summary>
	protected virtual bool	FindTarget_attack()
	{
		if(false == getEntity.getAttack.isAttackEnable)
			return false;
		
		if(false == getEntity.isAutoAttack)
			return false;

		if(m_entity.getAttack.getSkill == null)
			return false;

		Entity _nearEntity = Define.Find_enemy_near(m_entity);

		if(null != _nearEntity)
		{
			if(m_entity.GetAttackDistance(_nearEntity) > Vector3.Distance(m_entity.getMover.GetPos(), _nearEntity.getMover.GetPos()))
			{
				m_entity.getAttack.SetTarget(_nearEntity);
				m_entity.getLogic.SetState(eFSM_STATE.HIT);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Sides are compared by z. A monster is back when its z is below the monster stage's soldier
	/// position; any other entity is back when its z is above the stage's soldier position.
	/// </summary>
	public virtual bool IsNeedBackMove()
	{
		bool isBack = false;
		
		if(getEntity.getEntityType == eENTITY_TYPE.MONSTER)
		{
			isBack = getEntity.getMover.GetPos().z < MonsterStageMgr.Instance.soldierPosition.z;
		}
		else
		{
			isBack = getEntity.getMover.GetPos().z > StageMgr.Instance.soldierPosition.z;
		}

		return isBack;
	}

	/// <summary>
	/// Moves toward locationPosition and enters RUN when SetMove reports true. Within 0.5 of the
	/// spot it clears the follow target, sets order to STAY and sets attack to stay. The result is
	/// false on every path.
	/// </summary>
	public bool	LocationMove()
	{
		if(getEntity.getMover.SetMove(getEntity.locationPosition))
		{
			if(getEntity.getLogic.getCurStateType != eFSM_STATE.RUN)
				getEntity.getLogic.SetState(eFSM_STATE.RUN);
		}

		float _distance = Vector3.Distance(getEntity.getMover.GetPos(), getEntity.locationPosition);
		if(_distance < 0.5f)
		{
			getEntity.getAttack.SetFollowEntity(null);
			getEntity.order = eORDER_MOVE.STAY;
			getEntity.getAttack.SetStay();
		}

		return false;
	}

	/// <summary>
	/// Runs once per request: the flag is cleared before deciding, so later calls return false
	/// until it is set again. Order becomes DEF when a monster's z is below its location z, or
	/// another entity's z is above it; otherwise, including equal z, it becomes ATK.
	/// </summary>
	public bool	CheckRePosition()
	{
		if(false == getEntity.isCheckRePosition)
			return false;
		
		getEntity.isCheckRePosition = false;
	
		if(getEntity.getEntityType == eENTITY_TYPE.MONSTER)
		{
			if(getEntity.getMover.GetPos().z < getEntity.locationPosition.z)
				getEntity.order = eORDER_MOVE.DEF;
			else
				getEntity.order = eORDER_MOVE.ATK;
		}
		else
		{
			if(getEntity.getMover.GetPos().z > getEntity.locationPosition.z)
				getEntity.order = eORDER_MOVE.DEF;
			else
				getEntity.order = eORDER_MOVE.ATK;
		}

		return true;
	}

	/// <summary>
	/// A full bag (point at or above max) sends the worker to FARM. Otherwise the farm comes from
	/// the follow target, or from the stage manager for its side, and a newly picked farm gets the
	/// worker in lookWorker. If another live worker holds the farm, this worker stops running and
	/// waits. In range, it claims the farm and hits it; otherwise it runs to the farm.
	/// </summary>
	public void Update_worker()
	{
		if(m_entity.getData.getPoint >= m_entity.getData.GetMaxPoint())
		{
			m_entity.getLogic.SetState(eFSM_STATE.FARM);
			return;
		}
	
		Farm _followFarm = m_entity.getAttack.getFollowEntity as Farm;

		if(null == _followFarm)
		{
			// USER entities ask StageMgr; all others ask MonsterStageMgr.
			if(m_entity.getEntityType == eENTITY_TYPE.USER)
				_followFarm = StageMgr.Instance.GetFollowFarm();
			else
				_followFarm = MonsterStageMgr.Instance.GetFollowFarm();
			
			if(null != _followFarm)
				_followFarm.lookWorker.Add(getEntity);

			m_entity.getAttack.SetFollowEntity(_followFarm);
		}
	
		if(null != _followFarm && Entity.IsLife(_followFarm.worker))
		{
			if(_followFarm.worker != getEntity)
			{
				// 작업중이며 잠시 이동 중이던 사람이 돌아왔을 경우
				// 다른사람작업중이니까 run 제거
				if(getEntity.getLogic.getCurStateType == eFSM_STATE.RUN)
				{	getEntity.getLogic.SetState(eFSM_STATE.IDLE);
				}

				return;
			}
		}

		if(_followFarm == null)
		{ 	if(getEntity.getLogic.getCurStateType == eFSM_STATE.RUN)
			{	getEntity.getLogic.SetState(eFSM_STATE.IDLE);	}

			return;
		}

		if(getEntity.GetAttackDistance() > Vector3.Distance(getEntity.getMover.GetPos(), _followFarm.transform.position))
		{
			// In range but attack disabled: it returns without claiming, so the next update tries
			// again.
			if(false == m_entity.getAttack.isAttackEnable)
				return;

			_followFarm.worker = getEntity;
			getEntity.getAttack.SetTarget(_followFarm);
			getEntity.getLogic.SetState(eFSM_STATE.HIT);
		}
		else
		{
			getEntity.getAttack.SetTarget(_followFarm);

			getEntity.getMover.SetMove(_followFarm.transform.position);
			if(getEntity.getLogic.getCurStateType != eFSM_STATE.RUN)
			{	getEntity.getLogic.SetState(eFSM_STATE.RUN);
			}
		}
		
	}
}



#region class EntityFsmClass
[System.Serializable]
public class EntityFsmClass : FsmClass<eFSM_STATE>
{	public EntityFsmClass() {}

	/// <summary>
	/// A state counts when it is current or queued as next, so a pending change already reports
	/// true.
	/// </summary>
	public bool IsState(eFSM_STATE _state)
	{
		return getCurStateType == _state || getNextStateType == _state;
	}

	public bool	IsHit()
	{
		return IsState(eFSM_STATE.HIT) || IsState(eFSM_STATE.HIT_END);
	}

	/// <summary>
	/// State changes are refused while STUN is current or pending.
	/// </summary>
	public bool IsEnableChangeState()
	{
		return IsState(eFSM_STATE.STUN) == false;
	}
}

#endregion
