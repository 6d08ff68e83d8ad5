/*
 * Recovery state after an attack: Enter stops movement, resets the skill to the first listed one
 * if any exist and restarts the attack delay, and the next Update goes to IDLE.
 */
using UnityEngine;

public class EntityFsm_HitEnd : EntityFsm
{
	private float m_time;

	public EntityFsm_HitEnd( Entity _entity)	:
		base( _entity, eFSM_STATE.HIT_END)
	{

	}

	public override void Enter()
	{
		m_time = 0;
		if ( getEntity.getMover.getMoveType != EntityMover.eMOVE_TYPE.backward) {
			getEntity.getMover.Stop();
		}
		
		if( getEntity.getAttack.getSkillList.Count > 0 ) {
			getEntity.getAttack.SetSkill( getEntity.getAttack.getSkillList[0] );
		}
		
		getEntity.getAttack.ResetDelayTime();
	}

	public override void Update()
	{
		getEntity.getLogic.SetState( eFSM_STATE.IDLE);
	}

	public override void End()
	{
	}
}
