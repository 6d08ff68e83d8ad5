/*
 * Victory state that stops all movement, including backward moves, and plays the idle animation.
 */
using UnityEngine;

public class EntityFsm_Victory : EntityFsm
{
	public EntityFsm_Victory( Entity _entity)	:
		base( _entity, eFSM_STATE.VICTORY)
	{

	}

	public override void Enter()
	{
		getEntity.getMover.Stop();
		getEntity.getAnimation.Play( "idle");
	}

	public override void Update()
	{
	}

	public override void End()
	{
	}
}
