/*
 * Idle state that also makes decisions while the game is in PLAY. Workers run worker logic, towers
 * and farms do nothing, and other units first check for repositioning and then act on their move
 * order. DEF units go back to their location. FREE units attack or look at a target, or return
 * home when able to attack. Other orders attack, or look unless the unit is staying. Every two
 * seconds, an attack-ready unit more than 0.5 units from its location moves back and switches to
 * RUN; otherwise it eases toward its side's facing.
 */
using UnityEngine;

[System.Serializable]
public class EntityFsm_Idle : EntityFsm
{
	private float m_time;
	
	public EntityFsm_Idle( Entity _entity)	:
		base( _entity, eFSM_STATE.IDLE)
	{
	}

	public override void Enter()
	{
		if ( getEntity.getMover.getMoveType != EntityMover.eMOVE_TYPE.backward) {
			getEntity.getMover.Stop();
		}

		// Combat kinds use combat_idle, and all others use plain idle.
		if (getEntity.getRecord.entityKind == eENTITY_KIND.SWORD ||
						getEntity.getRecord.entityKind == eENTITY_KIND.ARCHER ||
						getEntity.getRecord.entityKind == eENTITY_KIND.MILITIA ||
						getEntity.getRecord.entityKind == eENTITY_KIND.SPEAR) {
			getEntity.getAnimation.Play ("combat_idle", 1f, true, 0.5f);	
		} else {
			getEntity.getAnimation.Play ("idle", 1f, true, 0.5f);	
		}

		// Requires at least one skill in the list, since the first one becomes the default skill.
		getEntity.getAttack.SetSkill( getEntity.getAttack.getSkillList[0] );
		m_time = 0;
	}

	private void UpdateLook()
	{
		if ( getEntity.getRecord.entityKind != eENTITY_KIND.TOWER 
		&& getEntity.getRecord.entityKind != eENTITY_KIND.FARM 
		&& getEntity.getRecord.entityKind != eENTITY_KIND.WORKER )
		{
			if( getEntity.getEntityType == eENTITY_TYPE.USER )
			{
				// Users ease toward the identity rotation and others toward 180 degrees about up,
				// at a step of 10 times deltaTime.
				getEntity.getMover.SetRot( Mover.GetLookRotate( getEntity.getMover.GetRot() , Quaternion.identity , 10 * Time.deltaTime ));
			}
			else
			{
				getEntity.getMover.SetRot( Mover.GetLookRotate( getEntity.getMover.GetRot() , Quaternion.AngleAxis( 180 , Vector3.up ) , 10 * Time.deltaTime ));
			}		
		}
	}

	public override void Update()
	{
		// Outside PLAY the unit only plays its idle animation and makes no decisions.
		if( GameBaseMgr.Instance.getLogic.getCurStateType != eGAME_FSM.PLAY ) {
			return;
		}

		switch( getEntity.getRecord.entityKind )
		{
		case eENTITY_KIND.WORKER: Update_worker(); break;
		case eENTITY_KIND.TOWER: break;
		case eENTITY_KIND.FARM: break;
		default:
			if( CheckRePosition() ) {return;}
			switch( getEntity.order )
			{
				case eORDER_MOVE.DEF:
					if( LocationMove() ) { return;}
					break;
				case eORDER_MOVE.FREE:
					if( FindTarget_attack() ){ return;}
					if( FindTarget_Look() ) { return;}
					if( getEntity.getAttack.isAttackEnable ){	if( LocationMove() ) { return;}	}
					break;
				default:
					if( FindTarget_attack() ){ return;}
					if( false == getEntity.getAttack.IsStay()) {
						if( FindTarget_Look() ) { return;}
					}
					break;
			}
		
			if( getEntity.getAttack.isAttackEnable )
			{
				// The timer advances only while attacking is enabled. At 60 fps it passes 2.0
				// after about 121 frames, then resets and checks the distance.
				m_time += Time.deltaTime;
				if( m_time > 2.0f ) {
					m_time = 0;
					float distance = Vector3.Distance( getEntity.getMover.GetPos() , getEntity.locationPosition );
					if( distance > 0.5f ) {
						if( getEntity.getMover.SetMove( getEntity.locationPosition )) {
							getEntity.getLogic.SetState( eFSM_STATE.RUN );
							return;
						}
					}
				}
			}

			if( getEntity.getAttack.isAttackEnable )
			{
				UpdateLook();
			}

			break;
		}
	}

	public override void End()
	{
	}
}
