/*
 * Holds per-level data keyed by level index: the experience needed and up to two rewards, each
 * with a type, value and rate. Records come from a binary resource file or from string rows,
 * reward serialization is left to RewardRecordData, and records are written back in ascending
 * index order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class LevelRecord
{
	public int index;
	public int needExp;
	public List<RewardRecordData> rewardList = new List<RewardRecordData>();

	public LevelRecord(BinaryReader br)
	{
		index = br.ReadInt32();
		needExp = br.ReadInt32();
		int count = br.ReadInt32();
		for(int i=0 ; i<count ; i++)
		{
			rewardList.Add(new RewardRecordData(br));
		}
	}
	public LevelRecord(Dictionary<string, string> _data)
	{
		index = Converter.Get<int>(_data, "index", 0);
		needExp = Converter.Get<int>(_data, "needExp", 0);
		// Reads the type_1/value_1/rate_1 and type_2/value_2/rate_2 columns and skips a set whose
		// type is missing or none, so a level can have zero, one or two rewards.
		for(int i=0 ; i<2 ; i++)
		{
			eREWARD_TYPE reward_type = Converter.Get<eREWARD_TYPE>(_data, string.Format("type_{0}", i+1), eREWARD_TYPE.none);

			if(reward_type == eREWARD_TYPE.none)
				continue;

			int reward_value = Converter.Get<int>(_data, string.Format("value_{0}", i+1), 0);
			int reward_rate = Converter.Get<int>(_data, string.Format("rate_{0}", i+1), 0);

			rewardList.Add(new RewardRecordData(reward_type, reward_value, reward_rate));
		}
	}

	public virtual void Write(BinaryWriter bw)
	{
		bw.Write(index);
		bw.Write(needExp);
		// The reward count is written first so the binary constructor knows how many
		// RewardRecordData entries to read.
		bw.Write(rewardList.Count);
		for(int i = 0; i < rewardList.Count; i++)
		{
			rewardList[i].Write(bw);
		}
	}
}

public class LevelTable
{
	private SortedDictionary<int, LevelRecord> m_recordList = new SortedDictionary<int, LevelRecord>();


	public LevelTable(string _filename)
	{
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}
	/// <summary>
	/// A row whose index was already seen is logged and skipped, so the first row keeps the key.
	/// </summary>
	public LevelTable(List<Dictionary<string, string>> _data)
	{	
		foreach(var item in _data)
		{
			var data = new LevelRecord(item);
			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError(GetType() + "::StringTable()[ exist key : " + data.index);
				continue;
			}

			m_recordList.Add(data.index, data);
		}
	}

	public SortedDictionary<int, LevelRecord> getRecordList
	{
		get {return m_recordList;}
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
			var data = new LevelRecord(br);

			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError(GetType() + "::ReadDataDelegate()[ exist key : " + data.index);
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
	/// Returns null after logging when the level index is absent.
	/// </summary>
	public LevelRecord GetRecord(int iIndex)
	{
		if(m_recordList.ContainsKey(iIndex) == false)
		{
			Debug.LogError(GetType() + "::GetRecord()[ not find : " + iIndex);
			return null;
		}
		return m_recordList[iIndex];
	}
}
