using UnityEngine;

[System.Serializable]
public class EntityDataSimple : EntityData
{
	/// <summary>
	/// Stats come from the SetMaxHp, SetAttack, SetDefence and SetMaxPoint values rather than the
	/// record, and stay zero until set.
	/// </summary>
	public EntityDataSimple(Entity _entity)
		:base(_entity)
	{}
	
	/// <summary>
	/// 방어력 지정
	/// </summary>
	public override void SetDefence(int _value)
	{
		m_defence = _value;
	}
	
	/// <summary>
	/// 공격력 지정
	/// </summary>
	public override void SetAttack(int _value)
	{
		m_attack = _value;
	}
	
	/// <summary>
	/// HP설정
	/// </summary>
	public override void SetMaxHp(int _value)
	{
		m_maxHp = _value;
	}
	
	
	
	/// <summary>
	/// 최대 HP를 가르친다 (레벨업 가산 포함)
	/// </summary>
	public override int GetMaxHp()
	{
		// Ignores the record and equipment.
		return m_maxHp + Define.GetLevelUpAdd(m_maxHp, getLevel);
	}
	
	
	
	public override int GetMaxPoint()
	{		
		// Stays 0 until SetMaxPoint, so SetPoint clamps every value to 0 until then.
		return m_maxPoint;
	}
	
	/// <summary>
	/// 현재 공격력을 가르친다 (레벨업 가산 포함)
	/// </summary>
	public override int GetAttackValue()
	{
		int _nAtk = m_attack;
		_nAtk += m_entity.getBuffMgr.GetStatValue( ePONTENCY_TYPE.ATK, eCALC_TYPE.PLUS );
		
		// The level bonus is computed from base attack only, so buffs are not scaled by it.
		_nAtk += Define.GetLevelUpAdd(m_attack, getLevel);
		return _nAtk;
	}
	
	/// <summary>
	/// 현재 방어력을 가르친다 (레벨업 가산 포함)
	/// </summary>
	public override int GetDefenceValue()
	{
		int _nDef = m_defence;
		_nDef += m_entity.getBuffMgr.GetStatValue( ePONTENCY_TYPE.DEF, eCALC_TYPE.PLUS );
		
		_nDef += Define.GetLevelUpAdd( m_defence, getLevel);
		
		return _nDef;
	}
}
