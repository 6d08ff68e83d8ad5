/*
 * Monster stage. Create builds the tower from the map's tower level, adds the farms and the
 * formation anchor, and picks an AI from the map's ai value. It then sets reward gold, starting
 * gold and closed turrets from the map record. UpdateLogic runs the shared stage update and then
 * the AI.
 */
using UnityEngine;

public class MonsterStageMgr : StageBase 
{
	public static MonsterStageMgr Instance;

	private MonsterAiLogic m_ai;

	void Awake()
	{
		Instance = this;
	}

	public MonsterAiLogic getAi{get{return m_ai;}}

	public override void Create()
	{
		// The index rises every 5 levels and is capped at 6: level 4 gives 1, level 12 gives 3 and
		// level 30 gives 6.
		int towerIdx = GameBaseMgr.Instance.getMapRecord.tower_lv/5  + 1;
		if (towerIdx > 6) {
			towerIdx = 6;
		}
		string path = string.Format("MobTower/MobTower_{0}", towerIdx);
		CreateTower(path);		
		CreateFarm();
		soldierPosition = soldierPos.position;
		// Values 2 and 3 choose MobAi_2 and MobAi_3; any other value uses MobAi_1.
		switch(GameBaseMgr.Instance.getMapRecord.ai)
		{
		case 2:
			m_ai = new MobAi_2();
			break;
		case 3:
			m_ai = new MobAi_3();
			break;
		default:
			m_ai = new MobAi_1();
			break;
		}

		m_rewardGold = GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.TOWER,eSTAT.gold);
		
		SetGold(GameBaseMgr.Instance.getMapRecord.initGold);

		for (int i = 0; i < towerAttack.Length; ++i) {
			towerAttack[i].attackValue = GameBaseMgr.Instance.getMapRecord.GetStatValue(eSTAT_KIND.TOWER, eSTAT.attack);
			towerAttack[i].maxAttackValue = Define.GetMaxAttack(towerAttack[i].attackValue,GameBaseMgr.Instance.getMapRecord.GetLevel(eSTAT_KIND.TOWER));
			towerAttack[i].Close();
		}
	}

	/// <summary>
	/// Unlike the base version, this stops if loading fails, registers the tower as a monster and
	/// takes max HP from the upstat table at the map's tower level.
	/// </summary>
	public override void CreateTower(string _path)
	{
		if (tower != null){
			Destroy(tower.gameObject);
		}
		GameObject towerObj = ResUtil.CreateGameObject(_path, towerPos);
		if (null == towerObj){
			return;
		}
		tower = towerObj.GetComponent< Tower >();
		tower.transform.localRotation = Quaternion.AngleAxis(90, Vector3.left);
		tower.Init(0, eENTITY_TYPE.MONSTER, eTEAM.MONSTER,  XcSingleton< TableMgr >.Instance.entityTable.GetRecord(500), towerPos.position, Quaternion.identity);
		EntityMgr.Instance.monsterList.Add(tower);
		UpStatRecord record = XcSingleton< TableMgr >.Instance.upstatTable.GetRecord(eSTAT_KIND.TOWER);
		tower.getData.SetMaxHp(record.GetStatValue(eSTAT.hp, GameBaseMgr.Instance.getMapRecord.tower_lv));
		tower.transform.localScale = new Vector3(1,1,0.7f);
		tower.getData.Init();
		tower.GetPanel();
	}	

	public override void UpdateLogic()
	{
		base.UpdateLogic();
		
		m_ai.UpdateLogic();
	}
}
