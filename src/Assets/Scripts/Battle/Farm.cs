/*
 * Holds a farm's assigned worker and its watching workers, dropping watchers that are no longer
 * alive when CheckLookFarm runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Farm : Entity
{
	public Entity worker;
	public List< Entity > lookWorker = new List<Entity>();

	public void CheckLookFarm()
	{
		for (int i = 0; i < lookWorker.Count;) {
			var worker = lookWorker[i];
			if (false == Entity.IsLife (worker)) {
				lookWorker.RemoveAt(i);
				continue;
			}
			++i;
		}
	}
}
