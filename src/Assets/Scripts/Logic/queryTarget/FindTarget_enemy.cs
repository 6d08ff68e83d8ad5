/*
 * Finder that fills the owner's target list with living entities of another team, drawn from the
 * opposite side's list. Entities within minDistance always qualify; farther ones must be inside
 * the owner's attack distance and the skill's sight angle. Area skills add every qualifying
 * entity. Single-target skills add only the farthest or the nearest one, depending on the skill's
 * target state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindTarget_enemy : FindTarget
{
	public FindTarget_enemy()
	{
	}

	private void FindSearch( Entity _owner , List<Entity> _entityList )
	{
		_owner.getAttack.getTargetList.Clear();
		Entity enemy = null;
		float t_distance = float.MaxValue;
		// Target states other than far or near make the owner target itself.
		switch( _owner.getAttack.getSkill.getSkillRecord.skillTargetState )
		{
			// The running best starts at the worst value for its comparison, so the first
			// qualifying target always replaces it.
			case eSKILL_TARGET_STATE.dis_far:	t_distance = float.MinValue; break;
			case eSKILL_TARGET_STATE.dis_near:	t_distance = float.MaxValue; break;
			default:
				_owner.getAttack.AddTarget( _owner );
				return;
		}

		for ( int i=0 ; i<_entityList.Count ; ++i)
		{
			Entity target = _entityList[i];
			if( Entity.IsLife( target) == false) {
				continue;
			}
		
			if( target.getTeam == _owner.getTeam ) {
				continue;
			}

			float dis = Vector3.Distance( target.getMover.GetPos() , _owner.getMover.GetPos() );
			// E.g. a target at 0.8 units skips the range and angle checks, while one at 3 units
			// needs an attack distance of at least 3 and must be within the angle.
			if( dis > FindTarget.minDistance ) {
				if( dis > _owner.GetAttackDistance(target)) {
					continue;
				}

				if( false == MathUtil.IsSightDetect( _owner.getMover.GetPos() ,
												    _owner.getMover.GetRot() ,
												    target.getMover.GetPos() , 
												    _owner.getAttack.getSkill.getSkillRecord.attackAngle )) {
					continue;
				}
			}

			if( _owner.getAttack.getSkill.getSkillRecord.skillAttackRange == eSKILL_ATTACK_RANGE.all ) {
				_owner.getAttack.AddTarget( target );
			}
			else
			{
				switch( _owner.getAttack.getSkill.getSkillRecord.skillTargetState )
				{
					case eSKILL_TARGET_STATE.dis_far:
						if( t_distance < dis ) {
							enemy = target;
							t_distance = dis;
						}
						break;
					case eSKILL_TARGET_STATE.dis_near:
						if( t_distance > dis ) {
							enemy = target;
							t_distance = dis;
						}
						break;
				}
			}
		}

		// If nothing qualified, the list stays empty after the Clear above.
		if( null != enemy && eSKILL_ATTACK_RANGE.single == _owner.getAttack.getSkill.getSkillRecord.skillAttackRange ) {
			_owner.getAttack.AddTarget( enemy );
		}
	}

	public override void Find( Entity _owner)
	{
		if( _owner.getEntityType == eENTITY_TYPE.USER ) {
			FindSearch( _owner , EntityMgr.Instance.monsterList );
		}else {
			FindSearch( _owner , EntityMgr.Instance.userList );
		}
	}
}
