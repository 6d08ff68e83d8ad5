/*
 * Spawn state that re-enables the entity's agent, if present, on its first Update and then moves
 * to IDLE.
 */
using UnityEngine;

public class EntityFsm_Spawn : EntityFsm
{
	public EntityFsm_Spawn( Entity _entity)	:
		base( _entity, eFSM_STATE.SPAWN)
	{

	}

	public override void Enter()
	{
	}

	public override void Update()
	{
		if( null != getEntity.agent) {
			getEntity.agent.enabled = true;
		}
		getEntity.getLogic.SetState( eFSM_STATE.IDLE);
	}

	public override void End()
	{
	}
}
