/*
 * Monster AI that first waits 10 seconds and then acts every 5 to 14 seconds. It attacks when the
 * monster attack count beats the user's count plus 0 to 2, or when 50 monsters exist; otherwise it
 * regroups at the soldier point.
 */
using UnityEngine;

public class MobAi_2 : MonsterAiLogic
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
		m_maxRandom = Random.Range(5,15);
		m_attackCheckTime = 0;
		if (m_monster_attack_count > m_user_attack_count + Random.Range(0,3) || EntityMgr.Instance.GetMonsterCount() >= 50) {
			// Coin flip between the StageMgr tower and the fixed point.
			if (Random.Range(0,100) < 50) {
				MonsterStageMgr.Instance.ResetLocationPosition(StageMgr.Instance.towerPos.position);
			}
			else {
				MonsterStageMgr.Instance.ResetLocationPosition(new Vector3(0,0,-30));
			}
		}
		else {
			MonsterStageMgr.Instance.ResetLocationPosition(MonsterStageMgr.Instance.soldierPos.position);
		}
	}
}
