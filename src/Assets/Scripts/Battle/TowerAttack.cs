/*
 * Turret that, while its GameObject is active, fires every 2 seconds at the first living enemy
 * within 15 units. attackType picks the target list and team: a MONSTER turret hits the user list
 * with skill 1001, and any other turret hits the monster list with skill 1000. Open restarts the
 * timer, so a freshly opened turret waits a full interval before firing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerAttack : MonoBehaviour 
{
	public eENTITY_TYPE attackType;
	public Transform attack;
	public int attackValue;
	public int maxAttackValue;

	public void Close()
	{
		gameObject.SetActive(false);
	}
	public bool isOpen{ get{ return gameObject.activeSelf; } }
	public void Open()
	{
		gameObject.SetActive(true);
		m_time = 0;
	}

	float attackTime = 2.0f;
	private float m_time = 0;

	SkillData m_skillData;

	public void UpdateLogic()
	{
		m_time += Time.deltaTime;
		if (m_time < attackTime) {
			return;
		}
		m_time = 0;
		List< Entity > entityList = EntityMgr.Instance.monsterList;
		int team = eTEAM.MONSTER;
		if (attackType == eENTITY_TYPE.MONSTER) {
			team = eTEAM.USER;
			entityList = EntityMgr.Instance.userList;
		}

		if (null == m_skillData) {
			// The skill data is built on the first shot and reused after that.
			m_skillData = new SkillData((attackType == eENTITY_TYPE.MONSTER) ? 1001 : 1000);
		}
		for (int i = 0; i < entityList.Count; ++i){
			Entity entity = entityList[i];
			if (false == Entity.IsLife(entity)) {
				continue;
			}
			float delta = Vector3.Distance(entity.getMover.GetPos(), transform.position);
			if (delta < 15.0f) {
				WeaponMgr.Instance.PlayPlayerWeapon(attack.position,entity.getMover.GetPos() + Vector3.up, m_skillData, m_skillData.getSkillRecord.getActionRecord, team, attackValue, 1, maxAttackValue);
				// Hits only one target per volley.
				break;
			}
		}
	}
}
