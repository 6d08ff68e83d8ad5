/*
 * Death state for an entity: on entry it stops movement, plays the death animation, hides the
 * shadow and collider, clears the panel, disables the agent and records the kill. A tower's death
 * also sets the game result and moves the game to RESULT. A worker's death asks its side's stage
 * manager to reposition workers. Update waits for the animation to stop before calling SetDeath.
 */
using UnityEngine;

[System.Serializable]
public class EntityFsm_Death : EntityFsm
{
	public EntityFsm_Death( Entity _entity)	:
		base( _entity, eFSM_STATE.DEATH)
	{
	}

	public override void Enter()
	{
		// An entity moving backward keeps that movement; every other move type is stopped.
		if ( getEntity.getMover.getMoveType != EntityMover.eMOVE_TYPE.backward) {
			getEntity.getMover.Stop();
		}

		getEntity.getAnimation.Play("death_A",1 , false , 0.1f );	
		getEntity.getModel.SetShowShadow( false );
		getEntity.getMover.SetActiveCollider(false);

		getEntity.ClearPanel();

		if( null != getEntity.agent) {
			getEntity.agent.enabled = false;
		}

		if( getEntity.getRecord.entityKind == eENTITY_KIND.TOWER ) {
			EffectMgr.Instance.Play( "fx/Fire_MeteorExplosion" , getEntity.getMover.GetPos() + Vector3.up * 1f, Quaternion.identity , 1 , false );
			SoundMgr.Instance.PlayEffectSound( "sound/tower_broke" );

			// A monster-side tower falling counts as success, and any other tower falling counts
			// as failure.
			if( getEntity.getEntityType == eENTITY_TYPE.MONSTER )
			{
				GameBaseMgr.Instance.isSuccess = true;
				GameInfoMgr.Instance.misstionData.KillTower();
			}
			else
			{
				GameBaseMgr.Instance.isSuccess = false;
			}			
			GameBaseMgr.Instance.getLogic.SetState( eGAME_FSM.RESULT );
			getEntity.Delete();
		}
		else
		{
			if( getEntity.getEntityType == eENTITY_TYPE.MONSTER )
			{
				GameInfoMgr.Instance.misstionData.KillMob();
			}
		}

		// This check is separate from the tower branch, so the kind alone picks which manager
		// repositions workers.
		if( getEntity.getRecord.entityKind == eENTITY_KIND.WORKER ) 
		{
			if( getEntity.getEntityType == eENTITY_TYPE.MONSTER ) {
				MonsterStageMgr.Instance.SetNeedWorkerReposition();
			}
			else {
				StageMgr.Instance.SetNeedWorkerReposition();
			}
		}
	}

	public override void Update()
	{
		if( getEntity.getAnimation.IsStop() ) 
		{
			getEntity.SetDeath();
		}
	}

	public override void End()
	{
	}
}
