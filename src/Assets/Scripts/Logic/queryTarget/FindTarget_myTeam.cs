/*
 * Finder that clears the owner's target list and adds every living entity from its team's list:
 * userList for the USER team and monsterList for any other team.
 */
using UnityEngine;

public class FindTarget_myTeam : FindTarget
{
	public FindTarget_myTeam()
	{
	}

	public override void Find( Entity _owner)
	{
		// Here the list is chosen by team, while the enemy finder chooses by entity type.
		if( _owner.getTeam == eTEAM.USER ) {
			_owner.getAttack.getTargetList.Clear();
			for (int i=0 ; i<EntityMgr.Instance.userList.Count ; ++i)
			{
				Entity target = EntityMgr.Instance.userList[i]; 
				if( Entity.IsLife( target) == false) {
					continue;
				}
				_owner.getAttack.AddTarget( target );
			}
		} else {
			_owner.getAttack.getTargetList.Clear();
			for (int i=0 ; i<EntityMgr.Instance.monsterList.Count ; ++i)
			{
				Entity target = EntityMgr.Instance.monsterList[i]; 
				if( Entity.IsLife( target) == false) {
					continue;
				}
				_owner.getAttack.AddTarget( target );
			}
		}
	}
}
