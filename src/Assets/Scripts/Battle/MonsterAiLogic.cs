/*
 * Base monster AI that UpdateLogic runs in three steps. Update_check refreshes counts every 3
 * seconds, SpawnLogic tries one spawn of the least-present kind, and TowerAttackLogic runs a
 * one-time support wave and switches tower defense on or off. The counts go into MonsterSpawn
 * weights, which both pick the kind to spawn and add up to m_monster_attack_count. That count is
 * compared against the user's attackers. m_time is shared: TowerAttackLogic advances it and waits
 * on it, while Create checks it against spawn cooldowns and zeroes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSpawn
{
	public eSTAT_KIND kind;
	public int m_weight;

	public MonsterSpawn(eSTAT_KIND _kind,int _weight)
	{
		kind = _kind;
		m_weight = _weight;
	}
	/// <summary>
	/// Workers under 5 weigh 0 and workers over 10 weigh 1000; counts from 5 to 10 stay as they
	/// are. Catapults weigh triple, so 2 catapults give 6.
	/// </summary>
	public int weight
	{
		get {
			if (kind == eSTAT_KIND.WORKER) {
				if (m_weight < 5) {
					return 0;
				}
				else if (m_weight > 10) {
					return 1000;
				}
			}
			if (kind == eSTAT_KIND.CATAPULT) {
				return m_weight * 3;
			}
			return m_weight;
		}
	}
}

public class MonsterAiLogic
{
	protected float m_time = 0;
	protected int m_user_attack_count = 0;
	protected int m_monster_attack_count = 0;
	protected bool m_isSpawnSupport = false;

	/// <summary>
	/// The smallest adjusted weight wins. The strict comparison keeps the earliest entry on ties,
	/// and an empty list returns NONE.
	/// </summary>
	public virtual eSTAT_KIND GetNeedKind()
	{
		MonsterSpawn get = null;
		int minWeight = int.MaxValue;
		for (int i = 0; i < m_spawnList.Count; ++i) {
			if (minWeight > m_spawnList[i].weight) {
				minWeight = m_spawnList[i].weight;
				get = m_spawnList[i];
			}
		}
		if (get == null) {
			return eSTAT_KIND.NONE;
		}
		return get.kind;
	}

	/// <summary>
	/// Spawns only when the upstat record exists, gold covers spawnNeed and m_time has reached that
	/// kind's cooldown. On success it zeroes m_time, pays the cost and zeroes the record's
	/// cooltime.
	/// </summary>
	public virtual bool Create(MapSpawnRecord _record)
	{
		UpStatRecord record = XcSingleton< TableMgr >.Instance.upstatTable.GetRecord( _record.kind );
		if (null == record){
			return false;
		}

		if (record.spawnNeed > MonsterStageMgr.Instance.getGold){
			_record.cooltime = 0;
			return false;
		}
		
		if (record.cooltime > m_time){
			return false;
		}

		m_time = 0;
		GameBaseMgr.Instance.CreateEntity(eENTITY_TYPE.MONSTER, UpStatTable.GetConvertKind(_record.kind), MonsterStageMgr.Instance.spawnPos.position, Quaternion.identity);
		MonsterStageMgr.Instance.SetGold(MonsterStageMgr.Instance.getGold - record.spawnNeed);
		_record.cooltime = 0;	        
		return true;
	}

	protected List< MonsterSpawn > m_spawnList = new List< MonsterSpawn >();
	protected float m_checkTime = 0;
	protected int m_user_attack_arrow = 0;
	
	/// <summary>
	/// Sets a zero weight for each kind in the map's spawn list, then creates worker_count workers
	/// at the spawn point.
	/// </summary>
	public virtual void Init()
	{
		m_spawnList.Clear();
		for (int i = 0; i < GameBaseMgr.Instance.getMapRecord.spawnList.Count; ++i) {
			m_spawnList.Add(new MonsterSpawn(GameBaseMgr.Instance.getMapRecord.spawnList[i].kind,0));
		}
		for (int i = 0; i < GameBaseMgr.Instance.getMapRecord.worker_count; ++i) {
			GameBaseMgr.Instance.CreateEntity(eENTITY_TYPE.MONSTER, eENTITY_KIND.WORKER, MonsterStageMgr.Instance.spawnPos.position, Quaternion.identity);		
		}
	}

	public virtual void SpawnLogic()
	{
		// At 50 or more monsters nothing spawns; otherwise at most one spawn is tried per call.
		if (50 <= EntityMgr.Instance.GetMonsterCount())
		{
			return;
		}
		eSTAT_KIND kind = GetNeedKind();
		if (eSTAT_KIND.NONE == kind) {
			return;
		}
		MapSpawnRecord spawnRec = GameBaseMgr.Instance.getMapRecord.GetSpawnRecord(kind);
		if (null == spawnRec){
			return;
		}		
		Create(spawnRec);
	}

	public virtual void TowerAttackLogic()
	{
		// The support wave fires once, since m_isSpawnSupport stays set. When the tower drops
		// below 90% HP it shows string 50, spawns support_count units at the support point
		// (skipping null records) and re-forms without the reposition flag.
		if (null != MonsterStageMgr.Instance.tower && false == m_isSpawnSupport && 0 < GameBaseMgr.Instance.getMapRecord.support_count){
			int hpLimit = MonsterStageMgr.Instance.tower.getData.GetMaxHp() * 90 / 100;
			if (MonsterStageMgr.Instance.tower.getData.getHp < hpLimit)
			{
				m_isSpawnSupport = true;
				MonoSingletonBase< UIPlayBattleDlg >.Instance.playInfoDlg.OpenText(XcSingleton< TableMgr >.Instance.stringTable.GetText(50));
				for (int i = 0; i < GameBaseMgr.Instance.getMapRecord.support_count; ++i){
					MapSpawnRecord spawnRec = GameBaseMgr.Instance.getMapRecord.GetSpawnRecord();
					if (null == spawnRec){
						continue;
					}
					GameBaseMgr.Instance.CreateEntity(eENTITY_TYPE.MONSTER, UpStatTable.GetConvertKind(spawnRec.kind), MonsterStageMgr.Instance.supportSpawnPos.position, Quaternion.identity);
				}
				MonsterStageMgr.Instance.ResetLocationPosition(false);
			}
		}

		m_time += Time.deltaTime;
		// Defense decisions wait until m_time reaches 3, so every spawn delays them.
		if (m_time < 3.0f) {
			return;
		}
		// Defense turns on when monsters are outnumbered and users are near the tower. It turns
		// off once the counts are matched or the warning clears, which sends monsters back to work
		// and respawns the stored workers.
		if (false == MonsterStageMgr.Instance.isTowerAttack){
			if (m_monster_attack_count < m_user_attack_count) {
				if (EntityMgr.Instance.IsUserAttackWarning(MonsterStageMgr.Instance.towerPos.position)) {
					MonsterStageMgr.Instance.isTowerAttack = true;
					EntityMgr.Instance.Home(eENTITY_TYPE.MONSTER);
				}
			}
		}
		else{
			if(m_monster_attack_count >= m_user_attack_count || false == EntityMgr.Instance.IsUserAttackWarning(MonsterStageMgr.Instance.towerPos.position)){
				MonsterStageMgr.Instance.isTowerAttack = false;
				EntityMgr.Instance.ToWork(eENTITY_TYPE.MONSTER);
				MonsterStageMgr.Instance.RespawnWorker();
			}
		}
	}

	public virtual void UpdateLogic()
	{
		Update_check();
		SpawnLogic();
		TowerAttackLogic();
	}

	public virtual void Update_check()
	{
		// Snapshot taken every 3 seconds. Workers are left out of the attack count; every other
		// kind adds its adjusted weight.
		m_checkTime += Time.deltaTime;
		if (m_checkTime < 3.0f) {
			return;
		}
		m_checkTime = 0;

		m_user_attack_count = EntityMgr.Instance.GetUserAttackCount();
		m_user_attack_arrow = EntityMgr.Instance.GetUserAttackArrowCount();
		m_monster_attack_count = 0;
		for (int i = 0; i < m_spawnList.Count; ++i) {
			eENTITY_KIND kind = UpStatTable.GetConvertKind(m_spawnList[i].kind);
			m_spawnList[i].m_weight = EntityMgr.Instance.GetMonsterCount(kind);
			if (kind != eENTITY_KIND.WORKER) {
				m_monster_attack_count += m_spawnList[i].weight;
			}
		}
	}
}
