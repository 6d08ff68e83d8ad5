/*
 * Sets up a tower entity. Init fills in the identity fields and builds the components (simple
 * data, 3D mover, tower model, no animation). It then registers ten FSM states, initializes the
 * data and enters IDLE.
 */
using UnityEngine;

public class Tower : Entity 
{
	public override void Init(int _resIdx, eENTITY_TYPE _entityType, int _team, EntityRecord _record, Vector3 _pos, Quaternion _rot)
	{
		agent = gameObject.GetComponent< UnityEngine.NavMeshAgent >();
		
		m_resIdx = _resIdx;			
		m_entityType = _entityType;
		m_record = _record;
		m_team = _team;
		m_isDeath = false;
		
		m_attack = new EntityAttack(this);
		m_data = new EntityDataSimple(this);
		m_buffMgr = new BuffMgr(this);
		m_mover = new EntityMover_3D(this,null);
		m_model = new EntityModel_3DTower(this,null);
		m_animation = new EntityAni_NoAni();
		
		// Clears the states from any earlier Init before adding the full set.
		m_logic.Clear();
		m_logic.AddFsm(new EntityFsm_Spawn(this));
		m_logic.AddFsm(new EntityFsm_Idle(this));
		m_logic.AddFsm(new EntityFsm_Run(this));
		m_logic.AddFsm(new EntityFsm_Hit(this));
		m_logic.AddFsm(new EntityFsm_HitEnd(this));
		m_logic.AddFsm(new EntityFsm_BeHit(this));
		m_logic.AddFsm(new EntityFsm_Death(this));
		m_logic.AddFsm(new EntityFsm_Victory(this));	
		m_logic.AddFsm(new EntityFsm_Stun(this));
		m_logic.AddFsm(new EntityFsm_Farm(this));
		
		// Data is initialized only after every component exists, and the tower starts in IDLE
		// rather than SPAWN.
		m_data.Init();
		m_logic.SetState(eFSM_STATE.IDLE);
	}
}
