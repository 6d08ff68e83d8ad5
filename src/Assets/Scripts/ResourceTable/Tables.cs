/*
 * Loads and serves several game data tables: skill effect records grouped by index, stage reward
 * groups, weighted reward lists, stage selection settings and shop items. Each table is built
 * either from a list of string-keyed rows, read through Converter.Get with a default per field, or
 * from a binary resource file, where GarderioUtil.ReadResFile calls the table's ReadDataDelegate.
 * WriteTable and WriteDataDelegate write the same layout back. A record's BinaryReader constructor
 * must therefore read fields in exactly the order its Write method emits them. PontencyTable also
 * holds static methods that apply a skill's effect records to a target entity, dispatching by
 * effect type to routines that change HP, state, buffs, experience or points.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

#region -------------------------------- Pontency Table --------------------------------
/// <summary>
/// Table 에서 'pontency_index_' 로 키를 가진 데이터를 가지고 있다.
/// 사용자의 요청에 따라 해당 데이터를 돌려준다.
/// </summary>
public class PontencyTable
{
    /// <summary>
    /// Maps an index to every record that shares it, so one skill can carry several effects;
    /// SortedDictionary keeps keys ascending, so WriteDataDelegate emits the groups in index order.
    /// </summary>
    private SortedDictionary<int, List<PontencyRecord>> m_recordList = new SortedDictionary<int, List<PontencyRecord>>();

    #region constructor
    public PontencyTable(string _filename)
    {
        // ReadResFile is given ReadDataDelegate, which fills m_recordList from the binary stream
        // through AddRecord.
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }

    /// <summary>
    /// Every row becomes one record appended to its index group, so rows sharing an index are all
    /// kept, unlike the other keyed tables, which drop duplicates.
    /// </summary>
    public PontencyTable(List<Dictionary<string, string>> _data)
    {
        foreach (Dictionary<string, string> data in _data)
        {
			PontencyRecord record = new PontencyRecord(data);
			AddRecord(record);
        }
    }
    #endregion

	/// <summary>
	/// Null records are ignored; this is the single entry point for both loading paths, so grouping
	/// rules live here only.
	/// </summary>
	protected void AddRecord(PontencyRecord _record)
	{
		if (_record == null)
			return;

		// The first record of an index creates its list and later ones append in arrival order,
		// e.g. rows with indices 5, 5, 7 give {5: [a, b], 7: [c]}.
		if (!m_recordList.ContainsKey(_record.index))
			m_recordList.Add(_record.index, new List<PontencyRecord>());

		m_recordList[_record.index].Add(_record);
	}

    #region bianary data
    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

	public void ReadDataDelegate(BinaryReader br)
	{
		// Layout is a group count, then for each group a record count followed by that many
		// records; the group key is not stored and comes back from each record's own index, so a
		// group written with zero records leaves no key after reading.
		int pontency_index_cnt = br.ReadInt32();
		for (int i = 0; i < pontency_index_cnt; ++i)
		{
			int record_cnt = br.ReadInt32();
			for (int j = 0; j < record_cnt; ++j)
			{
				PontencyRecord record = new PontencyRecord(br);
				AddRecord(record);
			}
		}
	}

    public void WriteDataDelegate(BinaryWriter bw)
    {
        // Mirrors ReadDataDelegate: the number of index groups, then per group its size and its
        // records in list order.
        bw.Write(m_recordList.Count);

        foreach (KeyValuePair<int, List<PontencyRecord>> item in m_recordList)
        {
            bw.Write(item.Value.Count);

            for (int i = 0; i < item.Value.Count; ++i)
                item.Value[i].Write(bw);
        }
    }
    #endregion

    #region method
    /// <summary>
    /// Returns the list held inside the table, so changes made by the caller alter the table; a
    /// missing index logs an error and returns null, which callers must check.
    /// </summary>
    public List<PontencyRecord> GetRecord(int _index)
    {
        if (!m_recordList.ContainsKey(_index))
        {
            Debug.LogError("Pontency::GetRecord()[ not find : " + _index);
            return null;
        }
		return m_recordList[_index];
    }
	#endregion

	#region control
	/// <summary>
	/// Applies every effect record of the skill from owner to target in list order; a null target
	/// returns silently, while null skill data or a null record list is logged before returning.
	/// </summary>
	public static void UsePontency( Entity _owner, Entity _target, SkillData _skillData )
	{
		if (null == _target)
			return;
		if ( _skillData == null )
		{
			Debug.LogError("PontencyTable::UsePontency()[ null == _skillData ] ");
			return;
		}

		if( _skillData.getPontencyRecord == null )
		{
			Debug.LogError("PontencyTable::UsePontency()[ null == _skillData.getPontencyRecord ] : " + _skillData.getSkillRecord.index );
			return;
		}

		for( int i = 0; i < _skillData.getPontencyRecord.Count; ++i )
		{
			PontencyRecord record = _skillData.getPontencyRecord[ i ];

			UsePontencyApply( _owner, _target, _skillData, record );
		}
	}

    /// <summary>
    /// Ownerless variant: the caller supplies attack, crit rate and crit value directly, and
    /// dispatch goes through the int overload of UsePontencyApply, which has no POINT case, so
    /// POINT records do nothing here and no experience is granted.
    /// </summary>
    public static void UsePontency(int _attack, int _crirate, int _crivalue, Entity _target, SkillData _skillData)
	{
		if (null == _target)
			return;
		if ( _skillData == null)
		{
			Debug.LogError("PontencyTable::UsePontency()[ null == _skillData ] ");
			return;
		}

		if( _skillData.getPontencyRecord == null )
		{
			Debug.LogError("PontencyTable::UsePontency()[ null == _skillData.getPontencyRecord ] : " + _skillData.getSkillRecord.index );
			return;
		}

		for( int i = 0; i < _skillData.getPontencyRecord.Count; ++i )
		{
			PontencyRecord record = _skillData.getPontencyRecord[ i ];

			UsePontencyApply(_attack, _crirate, _crivalue, _target, _skillData, record );
		}
	}


	#region Control

	/// <summary>
	/// 타입에 따라 적용해야할 메소드가 판단되고 실제 적용된다.
	/// </summary>
	private static void UsePontencyApply( Entity _owner, Entity _target, SkillData _skillData, PontencyRecord _record )
	{
		if (_record == null)
		{
			Debug.LogError("PontencyTable::UsePontency()[ PontencyRecord==null]");
			return;
		}

		if (null == _owner)
		{
			Debug.LogError("PontencyTable::UsePontency()[null == _owner]");
			return;
		}

		// Any effect type without a case below is skipped without a log.
		switch ( _record.type )
		{
			case ePONTENCY_TYPE.ATK:
				// Before damage, the target's attack component is pointed at the owner, and the
				// owner gains 1 experience for every ATK hit, hit or kill.
				_target.getAttack.SetFollowEntity( _owner );

				_owner.getData.AddExp(1);

				// HP is sampled before the damage so the kill bonus goes only to the hit that
				// takes HP from above zero to zero or below.
				bool isLife = _target.getData.getHp > 0;
				// Raw attack is the base value plus Random.Range(0, max), whose int form excludes
				// the upper bound, e.g. base 20 and max 10 give 20 to 29.
				UsePontency_attack( _owner.getData.GetAttackValue() + Random.Range( 0, _owner.getData.GetMaxAttack() ), _owner.getData.GetCriRate(), _owner.getData.GetCriValue(), _target, _skillData, _record );

				if (isLife && _target.getData.getHp <= 0)
				{
					// Kill bonus experience equals the target's level, on top of the 1 already
					// added.
					_owner.getData.AddExp(_target.getData.getLevel);
				}
				break;
			case ePONTENCY_TYPE.HP:
				// HP heals by exactly the owner's attack value; the record only gates the type
				// here.
				UsePontency_Hp( _owner.getData.GetAttackValue(), _target, _skillData, _record );
				break;
			case ePONTENCY_TYPE.HP_MAX:
				// HP_MAX heals a percentage of the target's own max HP, taken from the record at
				// the skill level.
				UsePontency_HpMax( _target, _skillData, _record );
				break;
			case ePONTENCY_TYPE.STUN:
				UsePontency_Stun( _target, _skillData, _record );
				break;
			case ePONTENCY_TYPE.POINT:
				UsePontency_point( _owner, _target, _skillData, _record );
				break;
		}
	}

    /// <summary>
    /// Same dispatch as the entity overload, but the supplied _attack replaces owner stats, and for
    /// HP_MAX it is used as the percentage instead of the record value.
    /// </summary>
    private static void UsePontencyApply(int _attack, int _crirate, int _crivalue, Entity _target, SkillData _skillData, PontencyRecord _record )
	{
		if ( _record == null )
		{
			Debug.LogError("PontencyTable::UsePontency()[ PontencyRecord==null]");
			return;
		}

		switch( _record.type )
		{
			case ePONTENCY_TYPE.ATK:
                UsePontency_attack(_attack, _crirate, _crivalue, _target, _skillData, _record);
				break;
			case ePONTENCY_TYPE.HP:
                UsePontency_Hp(_attack, _target, _skillData, _record);
				break;
			case ePONTENCY_TYPE.HP_MAX:
                UsePontency_HpMax(_target, _attack, _skillData, _record);
				break;
			case ePONTENCY_TYPE.STUN:
				UsePontency_Stun( _target, _skillData, _record );
				break;
		}
	}

	/// <summary>
	/// The stun chance is the record's GetAttack with zero attack and defence, read as a percent;
	/// Random.Range(0, 100) yields 0 to 99 and only rolls above the rate fail, so rate 30 succeeds
	/// on 31 of 100 rolls and 99 or more always succeeds.
	/// </summary>
	public static void UsePontency_Stun(Entity _target, SkillData _skillData, PontencyRecord _record)
	{
		if ( !Entity.IsLife( _target ) )
			return;

		int rate = _record.GetAttack( 0, 0, _skillData.level );
		if (Random.Range( 0,100 ) > rate )
			return;

		// A target already in the STUN state or holding a stun buff gets nothing, so stuns neither
		// stack nor refresh their duration.
		if (false == _target.getLogic.IsState(eFSM_STATE.STUN) && false == _target.getBuffMgr.IsExistType(ePONTENCY_TYPE.STUN))
		{
			// Duration comes from the record at the skill level and is handed to the new Buff_Stun
			// along with the skill's table index.
			float duration = _record.GetDuration(_skillData.level);
            _target.getBuffMgr.AddBuff(new Buff_Stun(_target, _record, duration, _skillData.tableIdx));
		}
	}

	public static void UsePontency_Hp(int _attack, Entity _target, SkillData _skillData, PontencyRecord _record)
	{
		if ( !Entity.IsLife( _target ) )
		{
			Debug.LogError("PontencyTable::UsePontency_Hp()[ null == _target ");
			return;
		}

		// A target at or above max HP gets no heal and no floating text.
		if (_target.getData.getHp >= _target.getData.GetMaxHp())
			return;

		// The heal is the raw attack value with no clamp to max HP inside this method.
		int heal = _attack;

		if (null != _target.GetPanel())
		    _target.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.heal, heal);

		_target.getData.AddHp( heal );
	}

	public static void UsePontency_HpMax(Entity _target, SkillData _skillData, PontencyRecord _record)
	{
		if ( !Entity.IsLife( _target ) )
		{
			Debug.LogError("PontencyTable::UsePontency_Hp()[ null == _target ");
			return;
		}

		// Integer math multiplies before dividing, e.g. max HP 850 and 15 percent give 12750 / 100
		// = 127; there is no full-HP check, so text is shown and AddHp runs even at full HP.
		int heal = _target.getData.GetMaxHp() * _record.GetAttack( 0, 0, _skillData.level ) / 100;
		if (null != _target.GetPanel())
            _target.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.heal, heal);

		_target.getData.AddHp( heal );
	}

    public static void UsePontency_HpMax(Entity _target, int _attack, SkillData _skillData, PontencyRecord _record)
	{
		if ( !Entity.IsLife( _target ) )
		{
			Debug.LogError("PontencyTable::UsePontency_Hp()[ null == _target ");
			return;
		}

        // Same percent formula with the caller's value, e.g. max HP 400 and _attack 25 heal 100.
        int heal = _target.getData.GetMaxHp() * _attack / 100;
		if (null != _target.GetPanel())
            _target.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.heal, heal);

		_target.getData.AddHp( heal );
	}

    public static void UsePontency_attack(int _attack, int _criRate, int _criValue, Entity _target, SkillData _skillData, PontencyRecord _record)
	{
		if ( !Entity.IsLife( _target ) )
		{
			Debug.LogError("PontencyTable::UsePontency_attack()[ null == _target ");
			return;
		}

        // The record turns raw attack, target defence and skill level into final damage; a
        // negative result skips the hit entirely, while zero still runs the hit reactions below.
        int targetdef = _target.getData.GetDefenceValue();
        _attack = _record.GetAttack(_attack, targetdef, _skillData.level);
		if ( _attack < 0 )
			return;

		// Damage numbers are shown for every entity kind except FARM; the HP loss itself applies
		// to all kinds.
		if ( _target.getRecord.entityKind != eENTITY_KIND.FARM && null != _target.GetPanel() )
		    _target.GetPanel().AddBuff(UIPanelMgr.eSHOW_TEXT_KIND.damage, -_attack);

        _target.getData.AddHp(-_attack);

		// HP at or below zero switches the target to DEATH, and no hit reaction or tint follows.
		if (_target.getData.getHp <= 0)
		{
			// 사망
			_target.getLogic.SetState( eFSM_STATE.DEATH );
		}
		else
		{
			// A surviving target that is not already in a hit reaction and may change state enters
			// BEHIT on rolls 0 to 29 of 0 to 99, a 30 percent chance; the red tint below applies
			// on every surviving hit regardless.
			if (false == _target.getLogic.IsHit() &&
				_target.getLogic.IsEnableChangeState() &&
				Random.Range( 0, 100 ) < 30
				)
			{
				_target.getLogic.SetState( eFSM_STATE.BEHIT );
			}

			_target.getModel.SetMatColor( Color.red );
		}
	}

	/// <summary>
	/// Both owner and target must be alive, though only the owner changes; points come from the
	/// record using the owner's attack, zero defence and the skill level.
	/// </summary>
	public static void UsePontency_point( Entity _owner, Entity _target, SkillData _skillData, PontencyRecord _record )
	{
		if ( !Entity.IsLife( _owner ) )
		{
			Debug.LogError("PontencyTable::UsePontency_point()[ null == _owner ");
			return;
		}

		if ( !Entity.IsLife( _target ) )
		{
			Debug.LogError("PontencyTable::UsePontency_point()[ null == _target ");
			return;
		}

		int point = _record.GetAttack( _owner.getData.GetAttackValue(), 0, _skillData.level );
		// A negative result adds nothing, while zero still calls SetPoint with an unchanged total.
		if ( point < 0 )
			return;

        _owner.getData.SetPoint(_owner.getData.getPoint + point);
	}
	#endregion
	#endregion
}
#endregion




#region -------------------------------- RewardGroup Table --------------------------------
/// <summary>
/// One reward group row per map kind and group index, with five integer reward values; there is no
/// key, so RewardGroupTable finds rows by scanning.
/// </summary>
public class RewardGroupRecord
{
	// data
	public eMAP_KIND type;			// 노멀, 하드
	public int groupindex;

	public int star_0;
	public int star_1;
	public int star_2;
	public int star_3;
	public int def_reward;

	#region constructor
	/// <summary>
	/// Reads seven Int32 values in this exact order, which must stay in step with Write; the map
	/// kind is stored as its integer value.
	/// </summary>
	public RewardGroupRecord(BinaryReader br)
	{
		type		= (eMAP_KIND)br.ReadInt32();
		groupindex	= br.ReadInt32();
		star_0		= br.ReadInt32();
		star_1		= br.ReadInt32();
		star_2		= br.ReadInt32();
		star_3		= br.ReadInt32();
		def_reward  = br.ReadInt32();
	}

	public RewardGroupRecord(Dictionary<string, string> _data)
	{
		// Missing keys fall back to the normal map kind and zero for every integer field.
		type		= Converter.Get< eMAP_KIND >(_data,		"type",		eMAP_KIND.normal );
		groupindex	= Converter.Get< int >(_data,			"groupindex",			0);
		star_0		= Converter.Get< int >(_data,			"star_0",				0);
		star_1		= Converter.Get< int >(_data,			"star_1",				0);
		star_2		= Converter.Get< int >(_data,			"star_2",				0);
		star_3		= Converter.Get< int >(_data,			"star_3",				0);
		def_reward  = Converter.Get< int >(_data,			"def_reward",			0);

	}
	#endregion

	#region method
	public void Write( BinaryWriter bw )
	{
		bw.Write( (int)type );
		bw.Write( groupindex );
		bw.Write( star_0 );
		bw.Write( star_1 );
		bw.Write( star_2 );
		bw.Write( star_3 );
		bw.Write( def_reward );
	}
	#endregion
}

/// <summary>
/// RewardGroupTable 은 요청된 스테이지에 대한 보상 정보를 알려준다.
/// </summary>
public class RewardGroupTable
{
	/// <summary>
	/// A plain list with no uniqueness check: duplicate kind and group pairs are all kept, and
	/// lookups scan from the front.
	/// </summary>
	private List<RewardGroupRecord> m_recordList = new List<RewardGroupRecord>( ); 

	#region constructor
	public RewardGroupTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public RewardGroupTable( List< Dictionary<string, string> > _data)
	{
		foreach( Dictionary<string, string> data in _data )
		{
			RewardGroupRecord record = new RewardGroupRecord( data );
			
			m_recordList.Add( record );
		}
	}
	#endregion


	#region bianary data
	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate );
	}
	
	public void ReadDataDelegate(BinaryReader br)
	{
		// Layout is a record count followed by that many records, each written by
		// RewardGroupRecord.Write.
		int size = br.ReadInt32();
		for ( int i = 0; i < size; ++i )
		{
			RewardGroupRecord record = new RewardGroupRecord( br );
			m_recordList.Add( record );
		}
	}
	
	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write( m_recordList.Count );

		foreach( RewardGroupRecord record in m_recordList )
		{
			record.Write( bw );
		}
	}
	#endregion

	#region method
	public RewardGroupRecord GetRecord( eMAP_KIND _type, int _groupIdx )
	{
		// List.Find returns the first record matching both group index and map kind, or null when
		// none matches.
		return m_recordList.Find( delegate(RewardGroupRecord _search)
								{
									return ( _search.groupindex == _groupIdx && _search.type == _type );
								}
								);
	}

	#endregion
}
#endregion




#region -------------------------------- Reward Table --------------------------------
/// <summary>
/// One candidate reward: its type, the amount granted and a rate used as its weight when
/// RewardRecord picks one at random.
/// </summary>
public class RewardRecordData
{
	// data
	public eREWARD_TYPE	rewardType;
	public int			amount;		// 획득 수량
	public int			rate;		// 획득 확률

	#region constructor
	public RewardRecordData(BinaryReader br)
	{
		rewardType	= (eREWARD_TYPE)br.ReadInt32();
		amount		= br.ReadInt32();
		rate		= br.ReadInt32();
	}

	public RewardRecordData( eREWARD_TYPE _type, int _amount, int _rate )
	{
		rewardType	= _type;
		amount		= _amount;
		rate		= _rate;
	}

	#endregion

	#region method
	public void Write( BinaryWriter bw )
	{
		bw.Write( (int)rewardType );
		bw.Write( amount );
		bw.Write( rate );
	}
	#endregion
}

public class RewardRecord
{
	// data
	public int		index;
	
	/// <summary>
	/// Candidates in slot order; GetRandomData returns by position in this list, so the order must
	/// match the rate list built from it.
	/// </summary>
	public List< RewardRecordData > dataList = new List< RewardRecordData >( );


	#region constructor
	public RewardRecord(BinaryReader br)
	{
		index			= br.ReadInt32();
		
		// A count prefix followed by that many three-Int32 entries, matching Write.
		int data_count	= br.ReadInt32();
		for ( int i = 0; i < data_count; ++i )
			dataList.Add( new RewardRecordData( br ) );
	}

	public RewardRecord(Dictionary<string, string> _data)
	{
		index			= Converter.Get<int>(_data, "index",	0);

		// Reads up to five slots, type_1 to type_5 with value_n and rate_n; slots whose type is
		// none are skipped, so the list holds zero to five entries and positions close up, e.g.
		// only slots 2 and 4 set give a list of two.
		for ( int i = 0; i < 5; ++i )
		{
			eREWARD_TYPE type	= Converter.Get<eREWARD_TYPE>	( _data, string.Format("type_{0}", ( i + 1 ) ),		eREWARD_TYPE.none );
			if ( type == eREWARD_TYPE.none )
				continue;

			int amount		= Converter.Get<int>			( _data, string.Format("value_{0}", ( i + 1 ) ),		0 );
			int rate		= Converter.Get<int>			( _data, string.Format("rate_{0}", ( i + 1 ) ),			0 );

			dataList.Add( new RewardRecordData( type, amount, rate ) );	
		}
	}
	#endregion

	#region method
	/// <summary>
	/// RewardRecord 는 보상 중 하나를 확률에 따라 돌려준다.
	/// </summary>
	public RewardRecordData GetRandomData( )
	{
		// Builds a weight list parallel to dataList so the index returned by GetRandomRate maps
		// straight back to an entry.
		List< int > rateList = new List< int >( );
		for ( int i = 0; i < dataList.Count; ++i )
			rateList.Add( dataList[ i ].rate );

		int idx = MathUtil.GetRandomRate( rateList );
		// A negative index from GetRandomRate yields null instead of a reward.
		if ( idx < 0 || idx > dataList.Count )
			return null;

		return dataList[ idx ];
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( index );

		bw.Write( dataList.Count );
		for ( int i = 0; i < dataList.Count; ++i )
			dataList[ i ].Write( bw );
	}
	#endregion
}

/// <summary>
/// RewardTable 은 요청된 Reward 에 대한 정보를 알려준다.
/// </summary>
public class RewardTable
{
	/// <summary>
	/// Keyed by reward index; when indices repeat, the first record loaded wins.
	/// </summary>
	private SortedDictionary< int, RewardRecord > m_recordList = new SortedDictionary<int, RewardRecord>( ); 


	#region constructor
	public RewardTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public RewardTable( List< Dictionary<string, string> > _data)
	{
		foreach( Dictionary<string, string> data in _data )
		{
			RewardRecord record = new RewardRecord( data );
			// A repeated index is logged and skipped, keeping the earlier row.
			if ( m_recordList.ContainsKey(record.index) )
			{
				Debug.LogError("MapTable::MapTable()[ exist key : " + record.index );
				continue;
			}else
				m_recordList.Add( record.index, record );
		}
	}
	#endregion
	/// <summary>
	/// Exposes the table's own dictionary, so callers that modify it change the table.
	/// </summary>
	public SortedDictionary<int,RewardRecord> getRecordList    { get { return m_recordList; } }

	#region bianary data
	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate );
	}
	
	public void ReadDataDelegate(BinaryReader br)
	{
		// A record count then the records; each record carries its own index, which becomes the
		// key again on reading.
		int size = br.ReadInt32();
		for ( int i = 0; i < size; ++i )
		{
			RewardRecord record = new RewardRecord( br );
			if ( m_recordList.ContainsKey( record.index ) )
			{
				Debug.LogError("MapTable::ReadDataDelegate()[ exist key : " + record.index );
				continue;
			}else
				m_recordList.Add( record.index, record );
		}
	}
	
	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write( m_recordList.Count );

		foreach( KeyValuePair< int, RewardRecord > item in m_recordList )
		{
			item.Value.Write( bw );
		}
	}
	#endregion

	#region method
	/// <summary>
	/// 요청한 Reward Table 에 대한 정보를 돌려준다.
	/// </summary>
	public RewardRecord GetRecord( int _index )
	{
		// A missing index logs an error and returns null.
		if ( !m_recordList.ContainsKey( _index ) )
		{
			Debug.LogError("SelectTable::GetRecord()[MapTable::GetRecord()[not find : " + _index );
			return null;
		}

		return m_recordList[ _index ];
	}
	#endregion
}
#endregion





#region -------------------------------- SelectTable --------------------------------
public class SelectDataRecord
{
	/// <summary>
	/// Kinds are stored as Int32 in binary files, so inserting or reordering members changes the
	/// meaning of saved data.
	/// </summary>
	public enum eKIND
	{
		none = 0, // 없음
		ice_1,
		ice_2,
		ice_3,
		poison_1,
		poison_2,
		poison_3,
		light_1,
		light_2,
		light_3,
	}

	public eKIND	kind;
	public float	appear_percent;
	/// <summary>
	/// Neither SelectRecord constructor nor Write touches icon, so it stays null after loading
	/// unless set elsewhere.
	/// </summary>
	public GameObject icon;
}

public class SelectRecord
{
	// data
	public int			index;
	public float		playtime;		// 제한시간
	/// <summary>
	/// Stored as a fraction: a row value of 35 becomes 0.35.
	/// </summary>
	public float		star_percent; 	// 우수 보상 확률 ( 값 / 100 )
	public eFIND_TYPE	find_type;		// 능력 찾기 종류 ( 사용유무 판단 )
	public List<SelectDataRecord> selectDataList = new List<SelectDataRecord>();

	#region constructor
	public SelectRecord(BinaryReader br)
	{
		index			= br.ReadInt32();
		playtime		= br.ReadSingle();	
		star_percent	= br.ReadSingle();
		find_type		= (eFIND_TYPE)br.ReadInt32();

		// Each entry is an Int32 kind followed by a Single appear_percent, already a fraction, so
		// no division happens on this path.
		int data_count	= br.ReadInt32();
		for ( int i = 0; i < data_count; ++i )
		{
			SelectDataRecord record = new SelectDataRecord( );
			record.kind				= (SelectDataRecord.eKIND )br.ReadInt32();
			record.appear_percent	= br.ReadSingle();

			selectDataList.Add( record );
		}

	}

	public SelectRecord(Dictionary<string, string> _data)
	{
		index			= Converter.Get<int>(_data, "index", 0);
		playtime		= Converter.Get<float>(_data, "playtime", 0);
		// Rows hold an integer percent divided by 100 as a float, e.g. 35 gives 0.35, and this
		// converted value is what Write stores.
		star_percent	= ((float)Converter.Get<int>(_data, "star_percent", 0) / 100 );
		find_type		= Converter.Get<eFIND_TYPE>(_data, "find_type", eFIND_TYPE.normal);

		// Four optional slots, kind_1 to kind_4; slots of kind none are skipped, so the list holds
		// zero to four entries.
		for ( int i = 0; i < 4; ++i )
		{
			SelectDataRecord.eKIND kind	= Converter.Get<SelectDataRecord.eKIND> ( _data, string.Format("kind_{0}", ( i + 1 ) ),					SelectDataRecord.eKIND.none );
			if ( kind == SelectDataRecord.eKIND.none )
				continue;

			// Same percent conversion, e.g. 20 becomes 0.2.
			float appear_percent	= ( (float)Converter.Get<int> ( _data, string.Format("appear_percent_{0}", ( i + 1 ) ),		0 ) / 100 );

			SelectDataRecord record = new SelectDataRecord();
			record.kind = kind;
			record.appear_percent = appear_percent;
			selectDataList.Add( record );	
		}
	}
	#endregion

	#region method
	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( playtime );
		bw.Write( star_percent );
		bw.Write( (int)find_type );

		// Count prefix then each entry's kind and fraction, matching the BinaryReader constructor.
		bw.Write( selectDataList.Count );
		for ( int i = 0; i < selectDataList.Count; ++i )
		{
			bw.Write( (int)selectDataList[ i ].kind );
			bw.Write( selectDataList[ i ].appear_percent );
		}
	}
	#endregion
}

/// <summary>
/// SelectTable 은 요청된 스테이지에 대한 보상 정보를 알려준다.
/// </summary>
public class SelectTable
{
	/// <summary>
	/// Keyed by stage index; on repeated indices the first record loaded wins.
	/// </summary>
	private SortedDictionary< int, SelectRecord > m_recordList = new SortedDictionary<int, SelectRecord>( ); 


	#region constructor
	public SelectTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public SelectTable( List< Dictionary<string, string> > _data)
	{
		foreach( Dictionary<string, string> data in _data )
		{
			SelectRecord record = new SelectRecord( data );
			// A repeated index is logged and skipped, keeping the earlier row.
			if ( m_recordList.ContainsKey(record.index) )
			{
				Debug.LogError("MapTable::MapTable()[ exist key : " + record.index );
				continue;
			}else
				m_recordList.Add( record.index, record );
		}
	}
	#endregion
	/// <summary>
	/// Exposes the table's own dictionary, so callers that modify it change the table.
	/// </summary>
	public SortedDictionary<int,SelectRecord> getRecordList    { get { return m_recordList; } }

	#region bianary data
	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate );
	}
	
	public void ReadDataDelegate(BinaryReader br)
	{
		// A record count then the records, each carrying its own index as the key.
		int size = br.ReadInt32();
		for ( int i = 0; i < size; ++i )
		{
			SelectRecord record = new SelectRecord( br );
			if ( m_recordList.ContainsKey( record.index ) )
			{
				Debug.LogError("MapTable::ReadDataDelegate()[ exist key : " + record.index );
				continue;
			}else
				m_recordList.Add( record.index, record );
		}
	}
	
	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write( m_recordList.Count );

		foreach( KeyValuePair< int, SelectRecord > item in m_recordList )
		{
			item.Value.Write( bw );
		}
	}
	#endregion

	#region method
	/// <summary>
	/// 요청한 스테이지에 대한 정보를 돌려준다.
	/// </summary>
	public SelectRecord GetRecord( int _index )
	{
		// A missing index logs an error and returns null.
		if ( !m_recordList.ContainsKey( _index ) )
		{
			Debug.LogError("SelectTable::GetRecord()[MapTable::GetRecord()[not find : " + _index );
			return null;
		}

		return m_recordList[ _index ];
	}
	#endregion
}
#endregion



#region -------------------------------- ShopTable --------------------------------
[System.Serializable]	// 인스펙터에 노출하기 위해서 필요한 속성이다.
public class ShopRecord
{
	// data
	public int			index;
	public int			nameIdx;
	public int			destIdx;	
	public eSHAPE_TYPE		shape_type;
	public int				shape_index;
	public string			icon;			// 상점 아이템 이콘
	public eSTAT_TYPE		stat_type;
	public int				stat_amount;
	public eBUY_TYPE		buyType;		// 구매화폐
	public int				buyValue;		// 구매 비용
	public int				buyCal;			// 비용 계산법
	public eLOCK_TYPE		lockType;		// 잠금걸린거
	public int				lockIndex;		// 잠금아이템 번호
	public int				locklevel;		// 잠금해지 레벨
	public eSHOP_TYPE		shop_type;		// 상점 종류
	public int				maxLv;

	#region constructor
	/// <summary>
	/// Reads 16 fields in this exact order; icon is a length-prefixed string from
	/// BinaryReader.ReadString, and the order must match Write.
	/// </summary>
	public ShopRecord(BinaryReader br)
	{
		index			= br.ReadInt32();
		nameIdx			= br.ReadInt32();
		destIdx			= br.ReadInt32();
		shape_type		= (eSHAPE_TYPE)br.ReadInt32();
		shape_index		= br.ReadInt32();
		icon			= br.ReadString();
		stat_type		= (eSTAT_TYPE)br.ReadInt32();
		stat_amount		= br.ReadInt32();
		buyType			= (eBUY_TYPE)br.ReadInt32();
		buyValue		= br.ReadInt32();
		buyCal			= br.ReadInt32();
		lockType		= (eLOCK_TYPE)br.ReadInt32();
		lockIndex		= br.ReadInt32();
		locklevel		= br.ReadInt32();
		shop_type		= (eSHOP_TYPE)br.ReadInt32();
		maxLv			= br.ReadInt32();
	}
	public ShopRecord(Dictionary<string, string> _data)
	{
		index			= Converter.Get<int>			( _data, "index", 0 );
		nameIdx			= Converter.Get<int>			( _data, "nameIdx", 0 );
		destIdx			= Converter.Get<int>			( _data, "destIdx", 0 );
		shape_type		= Converter.Get<eSHAPE_TYPE>	( _data, "shape_type", eSHAPE_TYPE.none );
		shape_index		= Converter.Get<int>			( _data, "shape_index", 0 );
		// A missing icon becomes an empty string, which BinaryWriter.Write can serialize.
		icon			= Converter.Get<string>			( _data, "icon", string.Empty );
		stat_type		= Converter.Get<eSTAT_TYPE>		( _data, "stat_type", eSTAT_TYPE.none );
		stat_amount		= Converter.Get<int>			( _data, "stat_amount", 0 );
		buyType			= Converter.Get<eBUY_TYPE>		( _data, "buyType", eBUY_TYPE.none );
		buyValue		= Converter.Get<int>			( _data, "buyValue", 0 );
		buyCal			= Converter.Get<int>			( _data, "buyCal", 0 );
		lockType		= Converter.Get<eLOCK_TYPE>		( _data, "lockType", eLOCK_TYPE.none );
		lockIndex		= Converter.Get<int>			( _data, "lockIndex", 0 );
		locklevel		= Converter.Get<int>			( _data, "locklevel", 0 );
		shop_type		= Converter.Get<eSHOP_TYPE>		( _data, "shop_type", eSHOP_TYPE.none );
		maxLv			= Converter.Get<int>			( _data, "maxLv", 0 );
	}
	#endregion

	#region method
	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( nameIdx );
		bw.Write( destIdx );
		bw.Write( (int)shape_type );
		bw.Write( shape_index );
		bw.Write( icon );
		bw.Write( (int)stat_type );
		bw.Write( stat_amount );
		bw.Write( (int)buyType );
		bw.Write( buyValue );
		bw.Write( buyCal );
		bw.Write( (int)lockType );
		bw.Write( lockIndex );
		bw.Write( locklevel );
		bw.Write(  (int)shop_type );
		bw.Write( maxLv );
	}

    /// <summary>
    /// Float reward scales by level; sun_add_speed also applies a 0.01 factor, e.g. amount 5 at
    /// level 3 gives 0.15, while other stats give amount times level.
    /// </summary>
    public float GetReward_float(int _level)
    {
        switch(stat_type)
        {
            case eSTAT_TYPE.sun_add_speed:
                return 0.01f * stat_amount * _level;
        }
        return stat_amount * _level;
    }

	/// <summary>
	/// Integer reward: sun_add_speed is logged and returns 0; two stats ignore stat_amount and use
	/// 10 + 5 × level, e.g. level 2 gives 20; blackseed_sunmax is a flat stat_amount regardless of
	/// level; all others use amount times level.
	/// </summary>
	public int GetReward_int( int _level )
	{
        switch (stat_type)
        {
            case eSTAT_TYPE.sun_add_speed:
                Debug.LogError("eSTAT_TYPE.sun_add_speed");
                return 0;
            case eSTAT_TYPE.blackseed_spawn_ratedown:
                return 10 + 5 * _level;
            case eSTAT_TYPE.sun_max_down:
                return 10 + 5 * _level;
            case eSTAT_TYPE.blackseed_sunmax:
                return stat_amount;
        }

        return ( stat_amount * _level );
	}

	/// <summary>
	/// buyCal picks the cost formula. Case 0 adds 50 percent of the base per level with integer
	/// math, e.g. base 100 at level 3 gives 100 + 15000 / 100 = 250. Case 1 doubles per level, e.g.
	/// 100 at level 3 gives 800. Case 2 is flat. Any other value gives base times level, so level 0
	/// costs nothing.
	/// </summary>
	public int GetNeed( int _level )
	{
		switch( buyCal )
		{
			case 0: // 업그레이드 비용의 50%씩 증가
			{
					return buyValue + buyValue * (_level * 50) / 100;
			}
			case 1: // 두배씩 늘어난다.
			{
					int ret = buyValue;
					for ( int i = 1; i <= _level; ++i )
						ret *= 2;
					return ret;
			}
			case 2: // 고정비용
				return ( buyValue );
		}

		return ( buyValue * _level );
	}

	/// <summary>
	/// For these three stats, the text looked up by destIdx is used as a format string with
	/// GetReward_int(_level) filling its placeholder; all other stats return the text unformatted.
	/// </summary>
	public string GetDest( int _level )
	{
		switch ( stat_type )
		{
		case eSTAT_TYPE.seed_reward_up:
				return string.Format( XcSingleton<TableMgr>.Instance.stringTable.GetText( destIdx ),GetReward_int( _level ) );
		case eSTAT_TYPE.blackseed_spawn_ratedown:
				return string.Format( XcSingleton<TableMgr>.Instance.stringTable.GetText( destIdx ),GetReward_int( _level ) );
		case eSTAT_TYPE.sun_max_down:
				return string.Format( XcSingleton<TableMgr>.Instance.stringTable.GetText( destIdx ),GetReward_int( _level ) );
		default:
			return XcSingleton<TableMgr>.Instance.stringTable.GetText( destIdx );
		}
	}

	/// <summary>
	/// The display name is resolved through the shared string table on every call.
	/// </summary>
	public string GetName( )
	{
		return XcSingleton<TableMgr>.Instance.stringTable.GetText( nameIdx );
	}

	/// <summary>
	/// Reports locked whenever lockType is anything other than none.
	/// </summary>
	public bool IsLock(int _level)
	{
		switch ( lockType )
		{
			case eLOCK_TYPE.none:
				return false;
		}

		return true;
	}
	#endregion
}

/// <summary>
/// ShopTable 은 상점에 매물로 나오는 아이템에 대해서 알고 있다.
/// </summary>
public class ShopTable
{
    /// <summary>
    /// Keyed by shop item index; on repeated indices the first record loaded wins.
    /// </summary>
    private SortedDictionary<int, ShopRecord> m_recordList = new SortedDictionary<int, ShopRecord>();
	
	#region constructor
	public ShopTable(string _filename)
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}
	
	public ShopTable(List< Dictionary<string, string> > _data)
	{
        m_recordList.Clear();

		foreach( Dictionary<string, string> data in _data )
		{
			ShopRecord record = new ShopRecord( data );
            // A repeated index is logged with the runtime type name and skipped, keeping the
            // earlier row.
            if (m_recordList.ContainsKey(record.index))
            {
                Debug.LogError(GetType().ToString() + "[ exist key : " + record.index);
                continue;
            }
            else
                m_recordList.Add(record.index, record);
		}
	}
	#endregion

    /// <summary>
    /// Exposes the table's own dictionary, so callers that modify it change the table.
    /// </summary>
    public SortedDictionary<int,ShopRecord>getRecordList    { get { return m_recordList; } }

	#region bianary data
	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate );
	}
	
	public void ReadDataDelegate(BinaryReader br)
	{
		// A record count then the records, each carrying its own index as the key.
		int size = br.ReadInt32();
		for ( int i = 0; i < size; ++i )
		{
			ShopRecord record = new ShopRecord( br );
            if (m_recordList.ContainsKey(record.index))
            {
                Debug.LogError(GetType().ToString() + "::ReadDataDelegate()[ exist key : " + record.index);
                continue;
            }
            else
                m_recordList.Add(record.index, record);
		}
	}
	
	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write( m_recordList.Count );

		foreach( KeyValuePair< int, ShopRecord > item in m_recordList )
		{
			item.Value.Write( bw );
		}
	}
	#endregion

	#region method
	public ShopRecord GetRecord( int _index )
	{
        ShopRecord ret;
        // TryGetValue does the lookup in a single pass; a miss logs an error and returns null.
        if (!m_recordList.TryGetValue(_index, out ret))
        {
            Debug.LogError(GetType().ToString()  + "::GetRecord()[ idx : " + _index);
            return null;
        }

        return (ret);
	}
	#endregion
}
#endregion
