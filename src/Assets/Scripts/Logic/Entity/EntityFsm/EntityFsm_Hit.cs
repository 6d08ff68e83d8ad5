/*
 * Attack state. Enter takes the current skill and its action record, faces the target, stops
 * movement, resets the skill's action data and plays the action animation at the hit-animation
 * speed. For teleporting skills it also disables the agent and jumps forward. Update advances a
 * scaled action clock, lets the skill run its timed actions, and fires a hit each time the clock
 * passes the next attackTime entry. When the animation stops it moves to HIT_END, and each hit
 * dispatches by skill kind to direct damage or weapon launches.
 */
using UnityEngine;

[System.Serializable]
public class EntityFsm_Hit : EntityFsm
{
	private ActionRecord m_actionRecord;
	
	/// <summary>
	/// Elapsed action time scaled by m_speed, compared against attackTime entries.
	/// </summary>
	private float m_actionTime;
	/// <summary>
	/// Becomes true once every attackTime entry has fired; it stays false while more hits remain.
	/// </summary>
	private bool m_isHit;
	/// <summary>
	/// Index of the next attackTime entry to fire.
	/// </summary>
	private int m_skillHitCount;

	private Entity m_target;
	private SkillData m_skillData;

	private float m_speed = 1;

	public EntityFsm_Hit( Entity _entity)	:
		base( _entity, eFSM_STATE.HIT)
	{

	}

	public override void Enter()
	{
		m_skillData = getEntity.getAttack.getSkill;
		// With no skill or no action record, Enter returns without animating; Update then logs an
		// error and falls back to IDLE.
		if( null == m_skillData ) {
			return;
		}
	
		m_actionRecord = m_skillData.getSkillRecord.getActionRecord;
		if( null == m_actionRecord ) {
			return;
		}

		m_target = getEntity.getAttack.getTarget;
		// Self-targeted skills do not rotate the entity.
		if ( null != m_target && m_target != getEntity ) {
			getEntity.getMover.SetTargetRot( m_target.getMover.GetPos());
		}
		if ( getEntity.getMover.getMoveType != EntityMover.eMOVE_TYPE.backward) {
			getEntity.getMover.Stop();
		}

		// Workers keep their follow entity during the attack; other kinds drop it.
		if ( getEntity.getRecord.entityKind != eENTITY_KIND.WORKER) {
			getEntity.getAttack.SetFollowEntity(null);
		}

		m_skillData.ResetActionData();

		m_speed = getEntity.getData.GetHitAniSpeed();		
		getEntity.getAnimation.Play( m_actionRecord.aniName,m_speed, false, 0.1f);

		if( m_skillData.getSkillRecord.teleportDistance > 0 )
		{
			if( getEntity.agent != null ) {
				getEntity.agent.enabled = false;
			}
			// Destination is the current position plus facing times teleportDistance, e.g. 3 units
			// straight ahead for a distance of 3.
			getEntity.getMover.SetTeleport( getEntity.getMover.GetPos() + getEntity.getMover.GetRot() * Vector3.forward * m_skillData.getSkillRecord.teleportDistance );
		}

		m_isHit = false;
		m_actionTime = 0;	
		m_skillHitCount= 0;
    }

	public override void Update()
	{
		if(null == m_skillData ) {
			Debug.LogError("EntityFsm_Hit::Update()[ m_skillData == null]");
			getEntity.getLogic.SetState(eFSM_STATE.IDLE);
			return;
		}

		if(null == m_actionRecord ) {
			Debug.LogError("EntityFsm_Hit::Update()[m_actionRecord == null]");
			getEntity.getLogic.SetState(eFSM_STATE.IDLE);
			return;
		}

		// E.g. a speed of 1.5 over a 0.02 second frame adds 0.03.
		m_actionTime += Time.deltaTime * m_speed;
		getEntity.getAttack.getSkill.UpdateAction( m_actionTime , getEntity , m_target );
		
		if( false == m_isHit ) 
		{
			// At most one hit fires per frame. With attackTime [0.3, 0.6], hits fire at 0.3 and
			// 0.6; the count then reaches 2 and m_isHit stays true.
			if( m_actionTime >= m_actionRecord.attackTime[m_skillHitCount] ) {
				HitAction();

				m_isHit = true;
				++m_skillHitCount;
				
				if( m_skillHitCount < m_actionRecord.attackTime.Count ) {
					m_isHit = false;
				}
			}
		}

		if( true == getEntity.getAnimation.IsStop() ) 
		{
			getEntity.getLogic.SetState( eFSM_STATE.HIT_END );
		}
	}

	public override void End()
	{
		// Teleporting skills stop the mover on exit.
		if( null != m_skillData && m_skillData.getSkillRecord.teleportDistance > 0 )
		{
			getEntity.getMover.Stop();
		}
	}

	private void HitAction()
	{
		// Skill kinds outside these three cases produce no hit.
		switch( m_skillData.getSkillRecord.skillKind )
		{
		case eSKILL_KIND.normal : Hit_Normal();break;
		case eSKILL_KIND.weapon : Hit_Weapon(); break;
		case eSKILL_KIND.weapon_group : Hit_WeaponGroup();break;
		}
	}

	private void Hit_Normal()
	{
		// Non-workers refresh their target list through the finder before dealing damage, while
		// workers use the list they already have.
		if( getEntity.getRecord.entityKind != eENTITY_KIND.WORKER ) {
			FindTargetMgr.Instance.SetFind( getEntity , m_skillData );
		}

		for ( int i=0 ; i<getEntity.getAttack.getTargetList.Count ; ++i )
		{
			Entity target = getEntity.getAttack.getTargetList[i];
			// Dead targets are skipped, so they get neither hit actions nor potency.
			if( Entity.IsLife( target ) == false) {
				continue;
			}

			m_skillData.UpdateHitAction( getEntity , target );
			PontencyTable.UsePontency( getEntity , target , m_skillData);
		}

	}

	private void Hit_Weapon()
	{
		// Launches one weapon per entry in the target list, passing the attack team and the attack
		// values from the entity's data.
		for ( int i=0 ; i<getEntity.getAttack.getTargetList.Count ; ++i )
		{
			Entity target = getEntity.getAttack.getTargetList[i];
			WeaponMgr.Instance.PlayWeapon( getEntity , target , m_skillData , m_actionRecord , WeaponMgr.GetAttackTeam( getEntity , m_skillData) , getEntity.getData.GetAttackValue() , getEntity.getData.GetMaxAttack());
		}
	}

	/// <summary>
	/// Group weapon skills take the same path as single weapon skills.
	/// </summary>
	public void Hit_WeaponGroup()
	{
		Hit_Weapon();
	}
}
