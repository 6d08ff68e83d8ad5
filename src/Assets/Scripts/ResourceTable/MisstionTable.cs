/*
 * Groups mission records by mission type, each type holding a list of per-level entries built from
 * string-dictionary rows or from a binary resource file. The binary file stores one flat list
 * after a total count; reading regroups the records by check_type. Writing walks the types in
 * ascending order and each type's list in stored order. Lookups return the highest level of a type
 * or the entry at a given level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

//eMISSTION_TYPE = 미션타입
//check_amount = 현재갯수
//level = 레벨
//destIdx = 설명인덱스
//reward_type = 보상타입
//reward_amount = 보상수치
public class MisstionRecord
{
	public eMISSTION_TYPE check_type;
	public int check_amount;
	public int level;
	public int destIdx;
	public eREWARD_TYPE reward_type;
	public int reward_amount;

	public MisstionRecord( BinaryReader br )
	{
		// The field order must match Write exactly, since records are packed with no separators.
		check_type = (eMISSTION_TYPE)br.ReadInt32();
		check_amount = br.ReadInt32();
		level = br.ReadInt32();
		destIdx = br.ReadInt32();
		reward_type = (eREWARD_TYPE)br.ReadInt32();
		reward_amount = br.ReadInt32();
	}

	public MisstionRecord( Dictionary<string,string> _data )
	{
		check_type = Converter.Get<eMISSTION_TYPE>( _data, "check_type", eMISSTION_TYPE.facebook );
		check_amount = Converter.Get<int>( _data, "check_amount", 0 );
		level = Converter.Get<int>( _data, "level", 0 );
		destIdx = Converter.Get<int>( _data, "destIdx", 0 );
		reward_type = Converter.Get<eREWARD_TYPE>( _data, "reward_type", eREWARD_TYPE.none );
		reward_amount = Converter.Get<int>( _data, "reward_amount", 0 );
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( (int)check_type );
		bw.Write( check_amount );
		bw.Write( level );
		bw.Write( destIdx );
		bw.Write( (int)reward_type );
		bw.Write( reward_amount );
	}

	public string getDest
	{
		get
		{
			// For these types the localized text is used as a format string, and check_amount,
			// formatted by MathUtil.GetGoldString, fills its {0}. Every other type returns the
			// text unchanged.
			switch ( check_type ) 
			{
				case eMISSTION_TYPE.star_collect :
				case eMISSTION_TYPE.kill_monster :
				case eMISSTION_TYPE.kill_tower :
				case eMISSTION_TYPE.show_ads :
				case eMISSTION_TYPE.day_reward : return string.Format( XcSingleton< TableMgr >.Instance.stringTable.GetText( destIdx ), MathUtil.GetGoldString( check_amount ) );
			}
			
			return XcSingleton< TableMgr >.Instance.stringTable.GetText( destIdx );
		}
	}
}

public class MisstionTable
{
	SortedDictionary< eMISSTION_TYPE, List< MisstionRecord > >	m_recordList = new SortedDictionary< eMISSTION_TYPE, List< MisstionRecord > >();

	public SortedDictionary< eMISSTION_TYPE, List< MisstionRecord > > getRecordList { get { return m_recordList; } }


	public MisstionTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public MisstionTable( List<Dictionary< string, string >> _data )
	{
		foreach( var attObj in _data )
		{
			MisstionRecord record = new MisstionRecord( attObj );

			// There is no duplicate check: several records with the same type and level are all
			// kept, and GetRecord returns the first of them.
			if ( !m_recordList.ContainsKey( record.check_type ) ) m_recordList.Add( record.check_type, new List< MisstionRecord >() );
			m_recordList[ record.check_type ].Add( record );
		}
	}

	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate  );
	}

	public void ReadDataDelegate( BinaryReader br )
	{
		int tableCount = br.ReadInt32();
		
		for (int t = 0; t < tableCount; ++t) 
		{
			var emRecord = new MisstionRecord( br );
			
			if ( !m_recordList.ContainsKey( emRecord.check_type ) ) m_recordList.Add( emRecord.check_type, new List< MisstionRecord >() );
			m_recordList[ emRecord.check_type ].Add( emRecord );
		}
	}

	public void WriteDataDelegate( BinaryWriter bw )
	{
		// The total across all types is needed up front because the file holds a single flat
		// count, not one per type.
		int count = 0;
		foreach( var records in m_recordList )
		{
			count += records.Value.Count;
		}

		bw.Write( count );

		foreach( var records in m_recordList )
		{
			for( int i = 0 ; i < records.Value.Count ; ++i  )
			{
				records.Value[i].Write( bw );
			}
		}
	}

	//MAX 레벨위하여
	public int GetMaxLevel( eMISSTION_TYPE _type )
	{
		// Returns 0 when the type is missing. Otherwise returns the largest level, which also
		// stays 0 if every level is 0 or below.
		if (!m_recordList.ContainsKey( _type ))
		{
			Debug.LogError( "SelectTable::GetRecord()[MapTable::GetMaxLevel()[not find : " + _type );
			return 0;
		}

		int level = 0;
		for( int i = 0 ; i < m_recordList[ _type ].Count ; ++i )
		{
			if ( m_recordList[ _type ][i].level > level ) level = m_recordList[ _type ][i].level;
		}
		
		return level;
	}

	public MisstionRecord GetRecord( eMISSTION_TYPE _type, int _level )
	{
		if (!m_recordList.ContainsKey( _type ))
		{
			Debug.LogError( "SelectTable::GetRecord()[MapTable::GetRecord()[not find : " + _type );
			return null;
		}

		// Null when the type exists but no entry has that level.
		return m_recordList[ _type ].Find( ( MisstionRecord _find ) => { return _level == _find.level; } );
	}
}
