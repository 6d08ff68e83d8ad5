/*
 * Maps object indices to resource paths, loaded from string-dictionary rows or from a binary file
 * that holds a record count followed by index/path pairs. Records are written back in ascending
 * index order. A duplicate index keeps the first record and logs the rest, and GetRecord logs an
 * error and returns null for an unknown index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

#region ObjectRecord
[Serializable]
public class ObjectRecord
{
	public int index;
	public string path;

	/// <summary>
	/// Reads index then path, the order Write uses.
	/// </summary>
	public ObjectRecord(BinaryReader br)
	{
		index = br.ReadInt32();
		path = br.ReadString();
	}

	public ObjectRecord( Dictionary<string, string> _data )
	{
		index = Converter.Get<int>( _data, "index", 0 );
		path = Converter.Get<string>( _data, "path", string.Empty);
	}

	public void Write( BinaryWriter bw )
	{
		bw.Write( index );
		bw.Write( path );
	}
}
#endregion

#region Table
public class ObjectTable
{
    SortedDictionary<int, ObjectRecord> m_recordList = new SortedDictionary<int, ObjectRecord>();

	public ObjectTable( string _filename )
	{
		GarderioUtil.ReadResFile( _filename, ReadDataDelegate );
	}

	public ObjectTable( List<Dictionary<string, string>> _data )
	{
		m_recordList.Clear();
		foreach( var attObj in _data )
		{
			ObjectRecord record = new ObjectRecord( attObj );

			if( m_recordList.ContainsKey( record.index ) )
			{
				Debug.LogError( this.GetType().ToString() + "[ exist key : " + record.index );
				continue;
			}

			m_recordList.Add(record.index, record);
		}
	}

	public SortedDictionary<int, ObjectRecord> getRecordList { get { return m_recordList; } }

	public void WriteTable( string _filename )
	{
		GarderioUtil.WriteResFile( _filename, WriteDataDelegate );
	}

	public void ReadDataDelegate(BinaryReader br)
	{
		// Adds into the existing dictionary and skips any index already present.
		int tableCount = br.ReadInt32();

		for (int t = 0; t < tableCount; ++t)
		{
			var record = new ObjectRecord(br);

			if (m_recordList.ContainsKey(record.index))
			{
				Debug.LogError(this.GetType().ToString() + "::ReadDataDelegate()[ exist key : " + record.index);
				continue;
			}

			m_recordList.Add(record.index, record);
		}
	}

	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write(m_recordList.Count);

		foreach (var record in m_recordList)
		{
			record.Value.Write( bw );
		}
	}

	public ObjectRecord GetRecord(int _index)
	{
		ObjectRecord record;

		// TryGetValue finds the record with a single lookup rather than a ContainsKey check
		// followed by the indexer.
		if (!m_recordList.TryGetValue(_index, out record))
		{
			Debug.LogError(this.GetType().ToString() + "::GetRecord()[ idx : " + _index );
			return null;
		}

		return record;

	}
}
#endregion
