/*
 * Hit-reaction state: Enter stops movement and plays the "damage" animation, and Update returns to
 * IDLE once the animation stops. Catapults skip the animation and return to IDLE on their first
 * update.
 */
using UnityEngine;

public class EntityFsm_BeHit : EntityFsm
{	public EntityFsm_BeHit(Entity _entity) : base(_entity, eFSM_STATE.BEHIT) { }
	
	#region override
	public override void Enter()
	{
		getEntity.getMover.Stop();

		if(getEntity.getRecord.entityKind != eENTITY_KIND.CATAPULT)
			getEntity.getAnimation.Play("damage", 1, false, 0.1f);
	}
	
	public override void Update()
	{
		if(getEntity.getRecord.entityKind == eENTITY_KIND.CATAPULT)
		{	getEntity.getLogic.SetState(eFSM_STATE.IDLE);
			return;
		}
	
		if(getEntity.getAnimation.IsStop())
		{	getEntity.getLogic.SetState(eFSM_STATE.IDLE);
		}
	}
	
	public override void End()
	{
	}
	#endregion
}
