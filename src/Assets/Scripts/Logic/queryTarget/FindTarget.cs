/*
 * Base for target finders; minDistance is a close-range threshold used by finders.
 */
using UnityEngine;

public abstract class FindTarget
{
	public const float minDistance = 1f;
	public abstract void Find( Entity _owner);
}
