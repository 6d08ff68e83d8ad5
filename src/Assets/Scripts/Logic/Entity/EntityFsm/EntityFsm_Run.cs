/*
 * Run state that plays the run animation and applies the idle state's order-based decisions on
 * each Update. For default orders it adds one rule: a unit that needs to move back and is more
 * than 10 units from its location switches its order to DEF. When the mover stops, the state
 * returns to IDLE.
 */
using UnityEngine;

[System.Serializable]
public class EntityFsm_Run : EntityFsm
{
	private float m_time;

	public EntityFsm_Run( Entity _entity)	:
		base( _entity, eFSM_STATE.RUN)
	{

	}

	public override void Enter()
	{
		getEntity.getAnimation.Play( "run");	
    }

	public override void Update()
	{
		// Unlike idle, there is no check on the game state here.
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
						if( IsNeedBackMove() ) 
						{
							float distance = Vector3.Distance( getEntity.getMover.GetPos() , getEntity.locationPosition );
							// E.g. 12 units away switches the order to DEF, while 8 units does
							// not.
							if( distance > 10 ) {
								getEntity.order = eORDER_MOVE.DEF;
								return;
							}
						}
						if( FindTarget_attack() ){ return;}
						if( false == getEntity.getAttack.IsStay() ) {
							if( FindTarget_Look() ) { return;}		
						}
						break;
				}
				if( getEntity.getMover.isStop ) {
					getEntity.getLogic.SetState(eFSM_STATE.IDLE);
				}
				break;
		}
	}

	public override void End()
	{
	}
}
