/*
 * Holds monster groups keyed by group index, each listing monsters with an animation name, a table
 * index and a weight. Groups are built from string-dictionary rows or a binary resource file and
 * can be written back. GetRandomIdx picks one monster of a group by weight through
 * MathUtil.GetRandomRate. In the binary layout each group is an index and a monster count,
 * followed by aniname, tableIdx and rate for each monster; the reader and Write must keep that
 * order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class MonsterGroupData
{
	public string aniname;
	public int tableIdx;
	public int rate;
}

public class MonsterGroupRecord
{
	public int index;
	public List<MonsterGroupData> monsterList = new List<MonsterGroupData>();

	public MonsterGroupRecord( BinaryReader br )
	{
		index = br.ReadInt32();
		int count = br.ReadInt32();
		monsterList.Clear();

		for( int i = 0 ; i < count ; ++i )
		{
			MonsterGroupData groupData = new MonsterGroupData();
			groupData.aniname = br.ReadString();
			groupData.tableIdx = br.ReadInt32();
			groupData.rate = br.ReadInt32();
			monsterList.Add( groupData );
		}
	}

	public MonsterGroupRecord( Dictionary<string,string> _data )
	{
		// The indexer throws KeyNotFoundException when the row has no index column, and int.Parse
		// throws FormatException when the value is not an integer. Every other field falls back to
		// a default instead.
		index = int.Parse( _data[ "index" ] ) ;

		// Only slot 1 is read, from the mob1, aniname1 and rate1 columns. A tableIdx of 0 marks
		// the slot empty, and no monster is added.
		for( int i = 1 ; i <= 1 ; ++i )
		{
			int tableIdx = Converter.Get<int>( _data, string.Format("mob{0}", i ), 0 );
			if ( tableIdx == 0 ) continue;

			MonsterGroupData groupData = new MonsterGroupData();
			groupData.tableIdx = tableIdx;
			groupData.aniname = Converter.Get<string>( _data, string.Format("aniname{0}", i ), string.Empty );
			groupData.rate = Converter.Get<int>( _data, string.Format("rate{0}", i), 0 );
			monsterList.Add( groupData );
		}
	}

	public MonsterGroupData GetRandomIdx()
	{
		if ( monsterList.Count <= 0 ) 
		{
			Debug.LogError( "(monsterList.Count <= 0" );
			return null;
		}

		// The weights form a list parallel to monsterList, so the index GetRandomRate returns maps
		// straight back to a monster. An out-of-range index yields null instead of throwing.
		List<int> rateList = new List<int>();
		for( int i = 0 ; i < monsterList.Count ; ++i )
		{
			rateList.Add( monsterList[i].rate );	
		}

		int randomIdx = MathUtil.GetRandomRate(rateList);
		if ( monsterList.Count <= randomIdx ) return null;
		return monsterList[ randomIdx ];
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( monsterList.Count );

		for( int i = 0 ; i < monsterList.Count ; ++i )
		{
			bw.Write( monsterList[i].aniname );
			bw.Write( monsterList[i].tableIdx );
			bw.Write( monsterList[i].rate );
		}

	}
}

public class MonsterGroupTable
{
	SortedDictionary<int, MonsterGroupRecord>		m_recordList = new SortedDictionary< int, MonsterGroupRecord >();

	public MonsterGroupTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public MonsterGroupTable( List<Dictionary< string, string >> _data )
	{
		foreach( var attObj in _data )
		{
			MonsterGroupRecord emRecord = new MonsterGroupRecord( attObj );
			
			// On a duplicate group index the first row is kept and later ones are logged and
			// dropped.
			if ( m_recordList.ContainsKey( emRecord.index ) )
			{
				Debug.LogError( this.GetType().ToString() + "::MonsterGroupTable()[ exist key : " + emRecord.index );
				continue;
			}
			
			m_recordList.Add( emRecord.index, emRecord );
		}
	}

	public SortedDictionary<int, MonsterGroupRecord> getRecordList { get { return m_recordList; } }

	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate  );
	}

	public void ReadDataDelegate( BinaryReader br )
	{
		// Expects an int group count and then that many groups, added into the existing
		// dictionary.
		int tableCount = br.ReadInt32();
		
		for (int t = 0; t < tableCount; ++t) 
		{
			var emRecord = new MonsterGroupRecord( br );
			
			if ( m_recordList.ContainsKey( emRecord.index ) )
			{
				Debug.LogError( this.GetType().ToString() + "::ReadDataDelegate()[ exist key : " + emRecord.index );
				continue;
			}

			m_recordList.Add( emRecord.index, emRecord );
		}
	}

	public void WriteDataDelegate( BinaryWriter bw )
	{
		// The count comes from the dictionary, so it matches the number of groups written, in
		// ascending index order.
		bw.Write( m_recordList.Count );

		foreach( var kvp in m_recordList )
		{
			kvp.Value.Write( bw );
		}
	}

	public MonsterGroupRecord GetRecord( int _index )
	{
		if (!m_recordList.ContainsKey( _index )) {
			Debug.LogError( this.GetType().ToString() + "::GetRecord()[MonsterGroupTable::GetRecord()[not find : " + _index );
			return null;
		}
		
		return m_recordList[ _index ];
	}

}
