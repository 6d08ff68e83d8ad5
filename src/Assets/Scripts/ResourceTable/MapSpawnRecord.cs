/*
 * Pairs a stat kind with a level; cooltime starts at zero.
 */
using UnityEngine;


public class MapSpawnRecord
{
	public eSTAT_KIND	kind;
	public int				lv;
	public float			cooltime;

	public MapSpawnRecord(eSTAT_KIND _kind, int _lv)
	{
		kind = _kind;
		lv = _lv;
	}
}
