/*
 * Finder that sets the owner as its own attack target.
 */
using UnityEngine;

public class FindTarget_me : FindTarget
{
	public FindTarget_me()
	{
	}

	public override void Find( Entity _owner)
	{
		_owner.getAttack.SetTarget( _owner);
	}
}
