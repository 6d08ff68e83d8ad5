/*
 * Holds two public monster counters, a maximum and a kill count, each also readable through a
 * get-only property.
 */
using UnityEngine;

public class GameClearLogic
{
	public int m_maxMonsterCount;
	public int m_killMonsterCount;

	public GameClearLogic()
	{
	}

	public void SetDeathEntity( Entity _entity )
	{
	}

	public int getMaxMonsterCount { get{return m_maxMonsterCount;}}
	public int getKillMonsterCount { get{return m_killMonsterCount;}}

	public void Ready()
	{
	}
}
