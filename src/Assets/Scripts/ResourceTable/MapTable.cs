/*
 * Loads map definitions from string-dictionary rows or from a binary resource file, keys them by
 * map index, and can write them back in the same binary layout. Each MapRecord holds the map's
 * settings plus a list of spawn kinds with levels. Its helpers turn those levels into stat values,
 * displayed levels, weapon and shield image indices, or a random non-worker spawn. MapRecord's
 * BinaryReader constructor and Write must keep the same field order, because the file is a record
 * count followed by records packed back to back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class MapRecord
{
	public int index;
	public int nameIdx;
	public eMAP_KIND type_kind;
	public string path;
	public int reward;
	public int tower_lv;
	public int worker_count;
	public int ai;
	public int initGold;
	public int stat_rate;
	public int support_count;

	public List< MapSpawnRecord > spawnList = new List<MapSpawnRecord>();

	/// <summary>
	/// Reads the fields in Write's order, then a spawn count and that many kind/level int pairs. A
	/// change on one side that is not mirrored on the other misreads every later record in the
	/// file.
	/// </summary>
	public MapRecord( BinaryReader br )
	{
		index = br.ReadInt32();
		nameIdx = br.ReadInt32();
		type_kind = (eMAP_KIND)br.ReadInt32();
		path = br.ReadString();
		reward = br.ReadInt32();
		tower_lv = br.ReadInt32();
		worker_count = br.ReadInt32();
		ai = br.ReadInt32();
		initGold = br.ReadInt32();
		stat_rate = br.ReadInt32();
		support_count = br.ReadInt32();

		int count = br.ReadInt32();
		for( int i = 0 ; i < count ; ++i )
		{
			// C# evaluates arguments left to right, so the kind is read before the level, matching
			// Write.
			spawnList.Add( new MapSpawnRecord( (eSTAT_KIND)br.ReadInt32(), br.ReadInt32() ) );
		}

	}

	public MapRecord( Dictionary<string,string> _data )
	{
		index = Converter.Get<int>( _data, "index", 0 );
		nameIdx = Converter.Get<int>( _data, "nameIdx", 0 );
		path = Converter.Get< string >( _data, "path", string.Empty );
		type_kind = Converter.Get<eMAP_KIND>( _data, "type_kind", eMAP_KIND.normal );
		reward = Converter.Get<int>( _data, "reward", 0 );
		tower_lv = Converter.Get<int>( _data, "tower_lv", 0 );
		worker_count = Converter.Get<int>( _data, "worker_count", 0 );
		ai = Converter.Get<int>( _data, "ai", 0 );
		initGold = Converter.Get<int>( _data, "initGold", 0 );
		stat_rate = Converter.Get<int>( _data, "stat_rate", 0 );
		support_count = Converter.Get<int>( _data, "support_count", 0 );

		// Scans six fixed column pairs, spawn_type_N and spawn_lv_N for N from 1 to 6. A pair
		// whose type is missing or NONE is skipped, so gaps leave no entry and the list holds at
		// most six spawns.
		for( int i = 0 ; i < 6 ; ++i )
		{			
			eSTAT_KIND kind = Converter.Get<eSTAT_KIND>( _data, string.Format("spawn_type_{0}", i + 1 ), eSTAT_KIND.NONE );
			if ( kind == eSTAT_KIND.NONE ) continue;
			int lv = Converter.Get<int>( _data, string.Format("spawn_lv_{0}", i + 1 ), 0 );
			spawnList.Add( new MapSpawnRecord( kind, lv ) );
		}
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( nameIdx );
		bw.Write( (int)type_kind );
		bw.Write( path );
		bw.Write( reward );
		bw.Write( tower_lv );
		bw.Write( worker_count );
		bw.Write( ai );
		bw.Write( initGold );
		bw.Write( stat_rate );
		bw.Write( support_count );

		bw.Write( spawnList.Count );
		for( int i = 0 ; i < spawnList.Count ; ++i )
		{
			bw.Write( (int)spawnList[i].kind );
			bw.Write( spawnList[i].lv );
		}
	}

	public string getName { get { return XcSingleton< TableMgr >.Instance.stringTable.GetText( nameIdx ); } }

	public int GetStatLevel( eSTAT_KIND _kind )
	{
		// TOWER is answered from tower_lv, never from spawnList. Any other kind without a spawn
		// logs an error and falls back to level 1.
		if ( _kind == eSTAT_KIND.TOWER ) return tower_lv;

		MapSpawnRecord record = spawnList.Find( ( MapSpawnRecord _find ) => { return _find.kind == _kind; } );
		if ( record == null )
		{
			Debug.LogError( "MapTable::GetStatLevel() : " + _kind );
			return 1;
		}
		
		return record.lv;
	}

	public int GetStatValue( eSTAT_KIND _kind, eSTAT _stat )
	{
		// Uses the first upstat record of the same kind; returns 0 when none matches.
		foreach( var table in XcSingleton< TableMgr >.Instance.upstatTable.getRecordList )
		{
			if ( table.Value.type == _kind )
			{
				int level = GetStatLevel( _kind );
				return table.Value.GetStatValue( _stat, level );
			}
		}

		return 0;
	}

	//레벨보기
	public int GetLevel( eSTAT_KIND _kind )
	{
		// Stays 0 when the upstat table has no record of this kind, even if the map spawns it.
		int level = 0;

		foreach( var table in XcSingleton< TableMgr >.Instance.upstatTable.getRecordList )
		{
			if ( table.Value.type == _kind )
			{
				level = GetStatLevel( _kind );
				break;
			}
		}

		return level;
	}

	//무기 이미지 인덱스
	public int GetWeaponIdx( eSTAT_KIND _kind )
	{
		// The index rises by one every 10 levels from a per-kind base and is clamped at a per-kind
		// cap. For example, SWORD at level 37 gives 37 / 10 = 3, so 600 + 3 = 603. Kinds outside
		// the switch return 0, but GetStatLevel still runs first and logs an error if the map has
		// no spawn of that kind.
		int upLevel = 10;
		int level = GetStatLevel( _kind );

		int idx = 0;

		switch( _kind )
		{
			case eSTAT_KIND.WORKER:
			{
				idx = (level / upLevel) + 1;
				if ( idx > 23 ) idx = 23;
			}
			break;

			case eSTAT_KIND.SWORD:
			{
				idx = (level / upLevel) + 600;
				if ( idx > 609 ) idx = 609;
			}
			break;

			case eSTAT_KIND.ARCHER:
			{
				idx = (level / upLevel) + 300;
				if ( idx > 305 ) idx = 305;
			}
			break;

			case eSTAT_KIND.SPEAR:
			{
				idx = (level / upLevel) + 500;
				if ( idx > 524 ) idx = 524;
			}
			break;

			case eSTAT_KIND.MILITIA:
			{
				idx = (level / upLevel) + 700;
				if ( idx > 710 ) idx = 710;
			}
			break;
		}
		
		return idx;
	}

	//방패 이미지 인덱스
	public int GetShieldIdx( eSTAT_KIND _kind )
	{
		// The index steps every 5 levels, from base 400 capped at 409 for ARCHER and from base 200
		// capped at 258 for any other kind. For example, level 12 gives 402 for ARCHER and 202
		// otherwise.
		if ( _kind == eSTAT_KIND.ARCHER )
		{
			int upLevel = 5;
			int level = GetStatLevel( _kind );

			int idx = (level / upLevel) +400;
			if ( idx > 409 ) idx = 409;
			return idx;
		}
		else
		{
			int upLevel = 5;
			int level = GetStatLevel( _kind );

			int idx = (level / upLevel) +200;
			if ( idx > 258 ) idx = 258;
			return idx;
		}
	}

	//스폰레코드 얻어오기
	public MapSpawnRecord GetSpawnRecord( eSTAT_KIND _kind )
	{
		// Returns null without logging when the map has no spawn of that kind.
		return spawnList.Find( ( MapSpawnRecord _search ) => { return _search.kind == _kind; } );
	}

	//스폰레코드 얻어오기
	public MapSpawnRecord GetSpawnRecord()
	{
		// Skips WORKER spawns. The int Random.Range excludes its upper bound, so the pick is a
		// valid index, and null comes back when nothing but workers remains.
		List< MapSpawnRecord > List = new List<MapSpawnRecord>();

		for( int i = 0; i < spawnList.Count ; ++i )
		{
			if ( spawnList[i].kind == eSTAT_KIND.WORKER ) continue;
			List.Add( spawnList[i] );
		}

		if ( List.Count <= 0 ) return null;
		return List[ UnityEngine.Random.Range( 0, List.Count ) ];
	}
}

public class MapTable
{
	/// <summary>
	/// Sorted by map index, so WriteDataDelegate emits records in ascending index order whatever
	/// the load order.
	/// </summary>
	SortedDictionary< int, MapRecord >	m_recordList = new SortedDictionary< int, MapRecord >();

	public SortedDictionary< int, MapRecord > getRecordList { get { return m_recordList; } }

	public MapTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public MapTable( List<Dictionary< string, string >> _data )
	{
		foreach( var attObj in _data )
		{
			MapRecord record = new MapRecord( attObj );
			
			// On a duplicate index the first row wins and later ones are logged and dropped.
			if ( m_recordList.ContainsKey( record.index ) )
			{
				Debug.LogError( this.GetType().ToString() + "::MapTable()[ exist key : " + record.index );
				continue;
			}

			m_recordList.Add( record .index, record );
		}
	}

	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate  );
	}

	public void ReadDataDelegate( BinaryReader br )
	{
		// Adds into the existing dictionary and skips indices already present.
		int tableCount = br.ReadInt32();
		
		for (int t = 0; t < tableCount; ++t) 
		{
			var emRecord = new MapRecord( br );

			if ( m_recordList.ContainsKey( emRecord .index ) )
			{
				Debug.LogError( this.GetType().ToString() + "::ReadDataDelegate()[ exist key : " + emRecord .index );
				continue;
			}

			m_recordList.Add( emRecord .index, emRecord );
		}
	}

	public void WriteDataDelegate( BinaryWriter bw )
	{
		// The count is taken after duplicates were dropped, so it matches the number of records
		// written.
		bw.Write( m_recordList.Count );

		foreach( var record in m_recordList )
		{
			record.Value.Write( bw );
		}
	}

	public MapRecord GetRecord( int _index )
	{
		// Logs and returns null for an unknown index, so callers must check for null.
		if (!m_recordList.ContainsKey( _index ))
		{
			Debug.LogError( this.GetType().ToString() + "::GetRecord()[MapTable::GetRecord()[not find : " + _index );
			return null;
		}
		
		return m_recordList[ _index ];
	}
}
