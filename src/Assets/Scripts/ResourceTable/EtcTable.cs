/*
 * Stores loose configuration values, each a single int, float or string tagged with its type and
 * keyed by index. Records come from a binary resource file or from string rows, and are written
 * back in ascending index order. Callers read a value through the typed getter that matches its
 * stored type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class EtcRecord
{
	public enum eTYPE
	{
		INT,
		FLOAT,
		STRING,
	}
	public int index;
	public eTYPE type;
	public float data_float;
	public int data_int;
	public string data_str;

	/// <summary>
	/// Only the field that matches the type tag is read, and the other two keep their defaults.
	/// Write uses the same switch, so the tag decides which payload follows it in the stream.
	/// </summary>
	public EtcRecord(BinaryReader br)
	{
		index = br.ReadInt32();
		type = (eTYPE)br.ReadInt32();
		switch(type)
		{
			case eTYPE.FLOAT : data_float = br.ReadSingle();break;
			case eTYPE.INT : data_int = br.ReadInt32();break;
			case eTYPE.STRING : data_str = br.ReadString();break;
		}
	}
	public EtcRecord(Dictionary<string, string> _data)
	{
		index = Converter.Get<int>(_data, "index", 0);
		// A missing type column means INT, and every type reads its value from the same data
		// column.
		type = Converter.Get<eTYPE>(_data, "type", eTYPE.INT);
		switch(type)
		{
			case eTYPE.FLOAT :
			{
				data_float = Converter.Get<float>(_data, "data", 0);
			}break;
			case eTYPE.INT :
			{
				data_int = Converter.Get<int>(_data, "data", 0);
			}break;
			case eTYPE.STRING :
			{
				data_str = Converter.Get<string>(_data, "data", string.Empty);
			}break;
		}
	}
	public void Write(BinaryWriter bw)
	{
		bw.Write(index);
		bw.Write((int)type);
		switch(type)
		{
			case eTYPE.FLOAT : bw.Write(data_float);break;
			case eTYPE.INT : bw.Write(data_int);break;
			case eTYPE.STRING : bw.Write(data_str);break;
		}
	}
}

public class EtcTable
{
	private SortedDictionary<int, EtcRecord> m_recordList = new SortedDictionary<int, EtcRecord>();


	public EtcTable(string _filename)
	{
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}
	/// <summary>
	/// A row whose index was already seen is logged and skipped, so the first row keeps the key.
	/// </summary>
	public EtcTable(List<Dictionary<string, string>> _data)
	{	
		m_recordList.Clear();
		foreach(var item in _data)
		{
			var data = new EtcRecord(item);

			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError("error : " + GetType() + "[ exist key : " + data.index);
				continue;
			}

			m_recordList.Add(data.index, data);
		}
	}

	public void WriteTable(string _filename)
	{
		GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
	}

	public void ReadDataDelegate(BinaryReader br)
	{
		int count = br.ReadInt32();
		for(int i=0 ; i<count ; i++)
		{
			var data = new EtcRecord(br);

			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError("ReadDataDelegate : " + GetType() + "[ exist key : " + data.index);
				continue;
			}

			m_recordList.Add(data.index, data);
		}
	}

	public void WriteDataDelegate(BinaryWriter bw)
	{
		bw.Write(m_recordList.Count);
		foreach(var item in m_recordList)
		{
			item.Value.Write(bw);
		}
	}

	/// <summary>
	/// Returns 0 with a logged error both when the index is missing and when the record holds
	/// another type, so a 0 result does not prove the stored value is 0.
	/// </summary>
	public float GetData_float(int _index)
	{
		if(m_recordList.ContainsKey(_index) == false )
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return 0;
		}

		if(m_recordList[_index].type != EtcRecord.eTYPE.FLOAT)
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return 0;
		}

		return m_recordList[_index].data_float;
	}
	public int GetData_int(int _index)
	{
		if(m_recordList.ContainsKey(_index) == false )
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return 0;
		}

		if(m_recordList[_index].type != EtcRecord.eTYPE.INT)
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return 0;
		}

		return m_recordList[_index].data_int;
	}
	/// <summary>
	/// Runs the same two checks as the numeric getters and returns an empty string when either
	/// fails.
	/// </summary>
	public string GetData_str(int _index)
	{
		if(m_recordList.ContainsKey(_index) == false )
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return string.Empty;
		}

		if(m_recordList[_index].type != EtcRecord.eTYPE.STRING)
		{
			Debug.LogError("EtcTable::GetData()[not find : " + _index);
			return string.Empty;
		}

		return m_recordList[_index].data_str;
	}
}
