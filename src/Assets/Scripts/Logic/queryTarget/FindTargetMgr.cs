/*
 * Singleton that maps each skill target kind to its finder and, in SetFind, runs the finder
 * matching the skill's target kind for an owner. It logs an error and does nothing for a null
 * owner, null skill data or an unregistered target kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindTargetMgr : XcSingleton< FindTargetMgr>
{
	/// <summary>
	/// Filled once in the constructor with me, enemy and my_team; Add would throw on a duplicate
	/// key.
	/// </summary>
	private SortedDictionary<eSKILL_TARGET , FindTarget > m_targetList = new SortedDictionary<eSKILL_TARGET, FindTarget>();

	public FindTargetMgr()
	{
		m_targetList.Add( eSKILL_TARGET.me , new FindTarget_me() );
		m_targetList.Add( eSKILL_TARGET.enemy, new FindTarget_enemy() );
		m_targetList.Add( eSKILL_TARGET.my_team, new FindTarget_myTeam() );		
	}
	
	public void SetFind( Entity _owner, SkillData _skillData)
	{
		if( null == _owner ) {
			Debug.LogError("FindTargetMgr::SetFind()[ null == _owner]");
			return;
		}

		if( null == _skillData ) {
			Debug.LogError("FindTargetMgr::SetFind()[ null == _skillData]");
			return;
		}

		if( false == m_targetList.ContainsKey( _skillData.getSkillRecord.skillTarget) ) {
			Debug.LogError("FindTargetMgr::SetFind()[ skilltarget not find : " + _skillData.getSkillRecord.skillTarget);
			return;
		}

		m_targetList[_skillData.getSkillRecord.skillTarget].Find( _owner );
	}
}
