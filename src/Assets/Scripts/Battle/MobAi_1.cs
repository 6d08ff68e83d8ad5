/*
 * Monster AI that first waits 10 seconds and then picks a new formation target every 7 to 17
 * seconds. It chooses between the soldier point, a spot in front of its own tower, the StageMgr
 * tower and a fixed point, based on tower health and attack counts.
 */
using UnityEngine;

public class MobAi_1 : MonsterAiLogic
{
	private float m_attackCheckTime = 0;
	private float m_maxRandom = 10.0f;

	public override void Init()
	{
		base.Init();
	}

	public override void UpdateLogic()
	{
		base.UpdateLogic();

		m_attackCheckTime += Time.deltaTime;
		if (m_attackCheckTime < m_maxRandom){
			return;
		}
		m_maxRandom = Random.Range(7,18);
		m_attackCheckTime = 0;
		// Integer sixty percent of max HP, so a max of 1000 gives 600.
		int hpLimit = MonsterStageMgr.Instance.tower.getData.GetMaxHp() * 60 / 100;
		if (MonsterStageMgr.Instance.tower.getData.getHp > hpLimit && m_monster_attack_count + Random.Range(2,7) < m_user_attack_count) {
			int userMeleeCount = m_user_attack_count - m_user_attack_arrow;
			if (userMeleeCount < Random.Range(2,7)) {
				MonsterStageMgr.Instance.ResetLocationPosition(MonsterStageMgr.Instance.soldierPos.position);
			}
			else {
				Vector3 pos = MonsterStageMgr.Instance.towerPos.position;
				pos.z -= 3.0f;
				MonsterStageMgr.Instance.ResetLocationPosition(pos);
			}
		}
		else if (m_monster_attack_count > Random.Range(3,15)) {
			MonsterStageMgr.Instance.ResetLocationPosition(StageMgr.Instance.towerPos.position);
		}
		else if (m_monster_attack_count > Random.Range(3,15)) {
			MonsterStageMgr.Instance.ResetLocationPosition(new Vector3(0,0,-30));
		}
		else {
			MonsterStageMgr.Instance.ResetLocationPosition(MonsterStageMgr.Instance.soldierPos.position);
		}
	}
}
