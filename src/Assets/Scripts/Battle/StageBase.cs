/*
 * Shared logic for one side of the battle: its gold, tower, farms and turrets, plus the formation
 * of its living fighters. ResetLocationPosition sorts the living units into sword and archer
 * queues. SetLocationPosition then drains those queues into rows of six around soldierPosition.
 * When UpdateLogic is called, it pays reward gold, runs the delayed re-linking of workers to
 * farms, and opens turrets while isTowerAttack is set. Start calls the virtual Create, which
 * subclasses override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageBase : MonoBehaviour 
{
	public eENTITY_TYPE entityType;

	/// <summary>
	/// SetGold keeps this at zero or above.
	/// </summary>
	[SerializeField]
	protected long m_gold = 500;
	protected int m_rewardGold = 20;
	protected int m_heal = 20;

	public Transform towerPos;
	public Transform[] farmPos;
	public Transform spawnPos;
	public Transform soldierPos;
	public Transform supportSpawnPos;

	public TowerAttack[] towerAttack;

	public bool isTowerAttack = false;

	public Tower tower;
	public List< Farm > farmList = new List< Farm >();

	public Vector3 soldierPosition = Vector3.zero;

	protected float m_flagTime = 0;
	protected float m_rewardGoldTime = 0;
	protected float m_healTime = 0;

	/// <summary>
	/// RespawnWorker recreates this many workers; half of it sets how many turrets open during a
	/// tower attack.
	/// </summary>
	public int workerCount = 0;
	
	protected bool m_needWorkerRePosition = false;
	protected float m_needWorkerRePositionTime = 0;
	
	/// <summary>
	/// Restarts the 3-second wait even if one is already pending.
	/// </summary>
	public void SetNeedWorkerReposition()
	{
		m_needWorkerRePosition = true;
		m_needWorkerRePositionTime = 0;
	}

	public void UpdateWorkerReposition()
	{
		if (false == m_needWorkerRePosition){
			return;
		}

		m_needWorkerRePositionTime += Time.deltaTime;
		// Runs once after more than 3 seconds, then disarms.
		if (3.0f < m_needWorkerRePositionTime){
			DeathCheckFollowFarm();
			m_needWorkerRePositionTime = 0;
			m_needWorkerRePosition = false;
		}
	}
	
	/// <summary>
	/// Frees every farm, recreates workerCount workers at the spawn point, then zeroes the count so
	/// they are not created twice.
	/// </summary>
	public virtual void RespawnWorker()
	{
		for (int i = 0; i < farmList.Count; ++i)
		{
			Farm farm = farmList[i];
			if (null == farm){
				continue;
			}
			farm.worker = null;
			farm.lookWorker.Clear();
		}
		for (int i = 0; i < workerCount; ++i){
			GameBaseMgr.Instance.CreateEntity(entityType, eENTITY_KIND.WORKER, spawnPos.position, Quaternion.identity);	
		}
		workerCount = 0;
	}

	/// <summary>
	/// Every 15 seconds, adds m_rewardGold and shows the gain on the tower panel.
	/// </summary>
	public void UpdateRewardGold()
	{
		m_rewardGoldTime += Time.deltaTime;
		if (m_rewardGoldTime < 15){
			return;
		}
		m_rewardGoldTime = 0;
		
		SetGold(getGold + m_rewardGold);
		tower.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.gold,m_rewardGold);
	}

	/// <summary>
	/// Returns the first farm in list order with no worker, or null.
	/// </summary>
	public Farm GetEmptyFarm()
	{
		for (int i = 0; i < farmList.Count; ++i){
			Farm farm = farmList[i];
			if (farm.worker == null) {
				return farm;
			}
		}
		return null;
	}

	/// <summary>
	/// The farm with the fewest watchers wins, the earliest on ties; returns null when there are no
	/// farms.
	/// </summary>
	public Farm GetFollowFarm()
	{
		Farm get = null;
		int cnt = int.MaxValue;
		for (int i = 0; i < farmList.Count; ++i){
			if (farmList[i].lookWorker.Count < cnt){
				get = farmList[i];
				cnt = farmList[i].lookWorker.Count;
			}
		}
		return get;
	}

	/// <summary>
	/// Rebuilds the watcher lists from scratch. Each living worker of this side drops its follow
	/// target, then follows and joins the farm it is assigned to, if there is one.
	/// </summary>
	public virtual void DeathCheckFollowFarm()
	{
		for (int i = 0; i < farmList.Count; ++i) {
			farmList[i].lookWorker.Clear();
		}

		List< Entity > entityList = EntityMgr.Instance.userList;
		if (entityType == eENTITY_TYPE.MONSTER) {
			entityList = EntityMgr.Instance.monsterList;
		}
		
		for (int i = 0; i < entityList.Count; ++i) {
			Entity entity = entityList[i];
			if (false == Entity.IsLife(entity)) {
				continue;
			}
			
			if (entity.getRecord.entityKind != eENTITY_KIND.WORKER) {
				continue;
			}
			
			entity.getAttack.SetFollowEntity(null);	
			
			for (int j = 0; j < farmList.Count; ++j){
				if (entity == farmList[j].worker) {
					farmList[j].lookWorker.Add(entity);
					entity.getAttack.SetFollowEntity(farmList[j]);					
					break;
				}
			}
		}
	}

	public void ResetLocationPosition(Vector3 _pos)
	{
		soldierPosition = _pos;
		ResetLocationPosition(true);
	}

	/// <summary>
	/// Scratch queues that ResetLocationPosition fills and SetLocationPosition empties.
	/// </summary>
	private Queue< Entity > swordList = new Queue< Entity >();
	private Queue< Entity > archerList = new Queue< Entity >();

	/// <summary>
	/// Sword, spear and militia units join the sword queue; archer and catapult units join the
	/// archer queue. Other kinds, workers included, get no formation slot.
	/// </summary>
	void AddKind(Entity _entity)
	{
		switch(_entity.getRecord.entityKind)
		{
		case eENTITY_KIND.SWORD:
			swordList.Enqueue(_entity);
			break;
		case eENTITY_KIND.ARCHER:
			archerList.Enqueue(_entity);
			break;
		case eENTITY_KIND.SPEAR:
			swordList.Enqueue(_entity);
			break;
		case eENTITY_KIND.MILITIA:
			swordList.Enqueue(_entity);
			break;
		case eENTITY_KIND.CATAPULT:
			archerList.Enqueue(_entity);
			break;
		}
	}

	/// <summary>
	/// By default this re-forms without setting isCheckRePosition.
	/// </summary>
	public void ResetLocationPosition(bool _isRePosition = false)
	{
		swordList.Clear();
		archerList.Clear();
		List< Entity > entityList = EntityMgr.Instance.userList;
		if (entityType == eENTITY_TYPE.MONSTER) {
			entityList = EntityMgr.Instance.monsterList;
		}
		
		for (int i = 0; i < entityList.Count; ++i) {
			Entity entity = entityList[i];
			if (false == Entity.IsLife(entity)) {
				continue;
			}
			AddKind(entity);
		}
		SetLocationPosition(_isRePosition);
	}

	/// <summary>
	/// Builds rows of six spaced 1.5 apart. x runs from -4.5 to 3.0 whatever soldierPosition.x is,
	/// and each row steps 1.5 in z from the anchor.
	/// </summary>
	public virtual void SetLocationPosition(bool _isRePosition)
	{
		int curLine = 0;
		float distance = 1.5f;
		int PosCnt = 0;
		float start = -(6 * distance) * 0.5f;

		int all = swordList.Count + archerList.Count;
		// Swords go first. If the current queue runs out mid-row, the other queue fills the rest
		// of that row.
		bool isSword = (swordList.Count > 0);
		for (int i = 0; i < all; ++i) {
			Entity entity = null;
			if (isSword) {
				if (swordList.Count > 0){
					entity = swordList.Dequeue();
				}
				else if (archerList.Count > 0) {
					entity = archerList.Dequeue();
					isSword = false;
				}
			}
			else {
				if (archerList.Count > 0){
					entity = archerList.Dequeue();
				}
				else if (swordList.Count > 0) {
					entity = swordList.Dequeue();
					isSword = true;
				}
			}
			if (null == entity) {
				continue;
			}
			// Monster rows extend toward +z and user rows toward -z.
			if (entityType == eENTITY_TYPE.MONSTER) {
				entity.locationPosition = new Vector3(start + PosCnt  * distance, 0, soldierPosition.z + curLine * distance);
			}
			else {
				entity.locationPosition = new Vector3(start + PosCnt  * distance, 0, soldierPosition.z - curLine * distance);
			}

			if (_isRePosition) {
				entity.isCheckRePosition = true;
			}
			PosCnt++;
			// At each full row the source switches if the other queue has units. For example, 8
			// swords and 4 archers give row 0 six swords, and row 1 four archers followed by two
			// swords.
			if (PosCnt >= 6) {
				PosCnt = 0;
				curLine++;

				if (isSword) {
					if (archerList.Count > 0) {
						isSword = false;
					}
				}
				else {
					if (swordList.Count > 0) {
						isSword = true;
					}
				}
			}
		}
	}
	
	public long getGold{get{return m_gold;}}
	
	public void SetGold(long _gold)
	{		
		m_gold = _gold;
		if (m_gold < 0){
			m_gold = 0;
		}
	}

	public virtual void Create()
	{

	}

	public virtual void CreateTower(string _path)
	{
		if (tower != null){
			Destroy(tower.gameObject);
		}
		GameObject towerObj = ResUtil.CreateGameObject(_path, towerPos);
		tower = towerObj.GetComponent< Tower >();
		tower.transform.localRotation = Quaternion.AngleAxis(90, Vector3.left);

		tower.Init(0, eENTITY_TYPE.USER, eTEAM.USER, XcSingleton< TableMgr >.Instance.entityTable.GetRecord(500), Vector3.zero, Quaternion.identity);
		EntityMgr.Instance.userList.Add(tower);
		tower.getData.SetMaxHp(GameInfoMgr.Instance.statData.GetStatValue(eSTAT_KIND.TOWER,eSTAT.hp));			
		tower.getData.Init();
		tower.GetPanel();
	}

	/// <summary>
	/// Replaces all farms with one per farmPos, each set up as a user-team entity with record 50.
	/// </summary>
	public virtual void CreateFarm()
	{
		for (int i = 0; i < farmList.Count; ++i)
		{
			Destroy(farmList[i].gameObject);
		}
		farmList.Clear();
		for (int i = 0; i < farmPos.Length; ++i) {
			GameObject obj = ResUtil.CreateGameObject("Tower/food", farmPos[i]);
			Farm farm = obj.GetComponent<Farm>();
			farmList.Add(farm);
			farm.Init(0, eENTITY_TYPE.USER, eTEAM.USER, XcSingleton< TableMgr >.Instance.entityTable.GetRecord(50), farmPos[i].position, Quaternion.identity);
		}
	}

	void Start () 
	{
		Create();
	}

	public virtual void UpdateLogic()
	{
		UpdateWorkerReposition();
		UpdateRewardGold();
		// During a tower attack, closed turrets with an index below workerCount / 2 open, so 5
		// workers open turrets 0 and 1; turrets already open stay open. Otherwise every turret
		// closes.
		if (isTowerAttack) {
			int attackCnt = workerCount / 2;
			for (int i = 0; i < towerAttack.Length; ++i) {
				if (towerAttack[i].isOpen) {
					continue;
				}
				if (i < attackCnt) {
					towerAttack[i].Open();
				}
			}
		}
		else {
			for (int i = 0; i < towerAttack.Length; ++i) {
				towerAttack[i].Close();
			}
		}

		// Only open turrets advance.
		for (int i = 0; i < towerAttack.Length; ++i) {
			if (towerAttack[i].isOpen) {
				towerAttack[i].UpdateLogic();
			}
		}
	}
}
