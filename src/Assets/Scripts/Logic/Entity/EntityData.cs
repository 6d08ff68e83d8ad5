/*
 * Keeps one unit's numbers: HP, point, level, experience, plus monster-only raw stats that
 * subclasses fill. Max HP, max point, attack, defence and critical are worked out on demand. They
 * come from the owner's record at the current level and the buff manager's flat bonus; when
 * UserData is set, equipment, grown stats and a percentage bonus are added. Virtual methods let
 * EntityDataSimple substitute stored values. SetExp turns experience into levels, and each
 * accepted level refills HP and plays an effect. SetHp and SetPoint clamp their values into the
 * range from 0 to max.
 */
using UnityEngine;

[System.Serializable]
public class EntityData
{
	[SerializeField]
	protected int m_hp;
	
	[SerializeField]
	protected int m_point;
	
	/// <summary>
	/// Starts at 1; SetLevel caps it at 3.
	/// </summary>
	[SerializeField]
	protected int m_level = 1;
	
	[SerializeField]
	protected UserData m_userData;
	
	// 몬스터 전용 
	[SerializeField]
	protected int m_maxHp;
	[SerializeField]
	protected int m_defence;
	[SerializeField]
	protected int m_attack;
	[SerializeField]
	protected int m_maxAttack;
	
	[SerializeField]
	protected int m_maxPoint;
	
	[SerializeField]
	protected int m_exp;
	protected Entity m_entity;
	
	public EntityData(Entity _owner)
	{
		m_entity = _owner;
	}
	#region Exp
	public int getExp
	{
		get{return m_exp;}
	}	
	public int getMaxExp
	{
		// Level 1 needs 10 experience, level 2 needs 20, level 3 needs 30.
		get{return m_level * 10;}
	}
	
	public int getLevel
	{
		get{return m_level;}
	}
	#endregion
	
	/// <summary>
	/// 레벨 설정
	/// </summary>
	public void SetLevel(int _level)
	{
		m_level = _level;
		
		// Above 3 it clamps to 3 and skips the refill, effect and material reset. Any value up to
		// 3, even the same or a lower one, refills HP through Init.
		if(m_level > 3)
		{
			m_level = 3;			
		}
		else
		{
			Init();
			EffectMgr.Instance.Play(m_entity, "fx/levelup", eDUMMY.npc, 1.0f, false);	

			m_entity.getModel.ResetMaterial();	
		}
	}
	#region Exp
	/// <summary>
	/// 경험치 설정
	/// </summary>
	public void SetExp(int _exp)
	{
		m_exp = _exp;
		// Example: level 1 with 25 experience subtracts 10 and goes to level 2, then 15 is below
		// 20 and the loop stops. At level 3 each extra 30 is still subtracted, while SetLevel
		// keeps the level at 3.
		while(true)
		{
			if(m_exp >= getMaxExp)
			{
				m_exp -= getMaxExp;
				SetLevel(getLevel + 1);
			}
			else
			{
				break;	
			}
		}
	}
	
	/// <summary>
	/// 경험치 증가
	/// </summary>
	public void AddExp(int _exp)
	{
		SetExp(m_exp + _exp);
	}
	#endregion
	
	#region Character
	public UserData getUserData
	{
		get{return m_userData;}
	}
	
	public void SetUserData(UserData _data)
	{
		m_userData = _data;
		if(null == m_userData)
		{
			return;
		}
		
		// Applies each equipped item to the model, skipping slots with no inventory data. A null
		// UserData leaves the model alone.
		for(int i=0; i< m_userData.equipList.Count; ++i)
		{
			InvenData data = m_userData.GetInven_slot(m_userData.equipList[i].index);
			if(null ==  data)
			{
				continue;
			}
			
			m_entity.getModel.SetEquip(data);
		}
	}
	#endregion
	
	#region Hp
	public virtual void Init()
	{
		SetHp(GetMaxHp());
	}
	
	public virtual int GetMaxPoint()
	{
		// The base class reads max point from the record; m_maxPoint is used only by the
		// EntityDataSimple override.
		return m_entity.getRecord.GetPoint(getLevel);
	}
	
	public int getPoint
	{
		get{return m_point;}	
	}
	
	public void SetMaxPoint(int _max)
	{
		m_maxPoint = _max;
	}
	
	public void SetPoint(int _point)
	{
		m_point = _point;
		// Example with max 50: setting 70 gives 50, and setting -5 gives 0.
		if(m_point < 0)
		{
			m_point = 0;
		}
		if(m_point > GetMaxPoint())
		{
			m_point = GetMaxPoint();
		}
	}
	
	
	
	public virtual int GetMaxHp()
	{
		// Record value at the current level, plus equipment when UserData is set.
		int nMaxHp = m_entity.getRecord.GetStatValue(eSTAT.max_hp,getLevel);
		if(null != m_userData)
		{
			nMaxHp += m_userData.GetEquipStatValue(eSTAT.max_hp);
		}
		
		return nMaxHp;
	}
	
	public int getHp
	{
		get{return m_hp;}	
	}
	
	public void SetHp(int _hp)
	{
		m_hp = _hp;
				
		if(m_hp < 0)
		{
			m_hp = 0;
		}
		
		// Example: max 100, HP 20 and AddHp(-30) ends at 0.
		int nMaxHp = GetMaxHp();
		
		if(m_hp > nMaxHp)
		{
			m_hp = nMaxHp;
		}
	}
	
	public void AddHp(int _hp)
	{
		SetHp(getHp + _hp);
	}
	#endregion
	
	#region Stat
	/// <summary>
	/// 공격력 얻어오기
	/// </summary>
	public virtual int GetAttackValue()
	{
        int _nStat = 0;
        // Example: buff 5, equipment 20 and grown stat 15 give 40; a 10 percent bonus adds
        // 40*10/100 = 4, for 44. The percentage uses integer division and is taken on the whole
        // subtotal, buff included.
        _nStat += m_entity.getBuffMgr.GetStatValue(ePONTENCY_TYPE.ATK, eCALC_TYPE.PLUS);

        // 캐릭터 라면 아이템값 포함
        if (null != m_userData)
        {
            _nStat += m_userData.GetEquipStatValue(eSTAT.attack);

            // 캐릭터 스텟 성장에 따른 공격력 체인지
            _nStat += m_userData.GetStatValue(eSTAT.attack);

            //석기시대로 인한 공격력 상승
            _nStat += _nStat * m_userData.GetStoneAgeStatValue(eSTAT.attack) / 100;
        }
        else
        {
            _nStat += m_entity.getRecord.GetStatValue(eSTAT.attack, getLevel);
        }

		return _nStat;
	}
	
	/// <summary>
	/// 방어력 얻어오기
	/// </summary>
	public virtual int GetDefenceValue()
	{
        int _nStat = 0;
        // Same steps as GetAttackValue, using the defence stat.
        _nStat += m_entity.getBuffMgr.GetStatValue(ePONTENCY_TYPE.DEF, eCALC_TYPE.PLUS);

        // 캐릭터라면 아이템값 포함
        if (null != m_userData)
        {
            _nStat += m_userData.GetEquipStatValue(eSTAT.defence);

            // 캐릭터 스텟 성장에 따른 방어력 체인지
            _nStat += m_userData.GetStatValue(eSTAT.defence);

            //석기시대로 인한 방어력 상승
            _nStat += _nStat * m_userData.GetStoneAgeStatValue(eSTAT.defence) / 100;
        }
        else
        {
            _nStat += m_entity.getRecord.GetStatValue(eSTAT.defence, getLevel);
        }

		return _nStat;
	}
	
	
	/// <summary>
	/// 크리티컬 얻어오기
	/// </summary>
	public virtual int GetCriValue()
	{		
        int _nStat = 0;
        // Same steps as GetAttackValue, using the critical stat.
        _nStat += m_entity.getBuffMgr.GetStatValue(ePONTENCY_TYPE.CRI, eCALC_TYPE.PLUS);

        // 캐릭터라면 아이템값 포함
        if (null != m_userData)
        {
            _nStat += m_userData.GetEquipStatValue(eSTAT.cri);

            // 캐릭터 스텟 성장에 따른 크리티컬 체인지
            _nStat += m_userData.GetStatValue(eSTAT.cri);

            //석기시대로 인한 크리티컬 상승
            _nStat += _nStat * m_userData.GetStoneAgeStatValue(eSTAT.cri) / 100;
        }
        else
        {
            _nStat += m_entity.getRecord.GetStatValue(eSTAT.cri, getLevel);
        }

		return _nStat;
	}
	
	/// <summary>
	/// 크리티컬 확률 얻어오기
	/// </summary>
	public virtual int GetCriRate()
	{
		// Base rate of 5 plus the flat CRI_RATE buff.
		int _nStat = 5;
		_nStat += m_entity.getBuffMgr.GetStatValue(ePONTENCY_TYPE.CRI_RATE, eCALC_TYPE.PLUS);				
		return _nStat;
	}
	
	/// <summary>
	/// 공격 애니메이션 얻어오기
	/// </summary>
	public virtual float GetHitAniSpeed()
	{
		// The multiply value is treated as a percent, so 120 gives 1.2. Zero or below falls back
		// to 1.0.
		float fResult = m_entity.getBuffMgr.GetStatValue(ePONTENCY_TYPE.ATK_SPD, eCALC_TYPE.MULTIPLY) * 0.01f;
		if(fResult <= 0)
		{
			fResult = 1.0f;	
		}
		return fResult;
	}
	
	/// <summary>
	/// 길이
	/// </summary>
	/// <returns>The look distnace.</returns>
	public virtual float GetLookDistance()
	{
		return m_entity.getRecord.lookDistance;
	}
	
	/// <summary>
	/// 이동 속도 얻어오기
	/// </summary>
	public virtual float GetMoveSpeed()
	{
		return m_entity.getRecord.moveSpeed;
	}
	#endregion
	
	/// <summary>
	/// 업데이트
	/// </summary>
	public virtual void Update()
	{
		
	}
	
	#region Monster
	/// <summary>
	/// 방어력 지정
	/// </summary>
	public virtual void SetDefence(int _value)
	{
		
	}
	/// <summary>
	/// 공격력 지정
	/// </summary>
	public virtual void SetAttack(int _value)
	{
		
	}
	/// <summary>
	/// 최대 공격력 지정
	/// </summary>
	public virtual void SetMaxAttack(int _value)
	{
		// Stored in the base class, and GetMaxAttack returns it unchanged.
		m_maxAttack = _value;
	}
	
	public virtual int GetMaxAttack()
	{
		return m_maxAttack;	
	}
	
	/// <summary>
	/// HP설정
	/// </summary>
	public virtual void SetMaxHp(int _value)
	{
		
	}
	#endregion
}
