/*
 * Holds entity definitions (kind, model path, movement, rewards, base stats and skills) keyed by
 * index, built either from a binary resource file or from rows of string key/value pairs. The
 * dictionary path fills a fixed set of columns, while the binary path reads back exactly what
 * Write emitted. Level-based values are computed on demand as a base plus per-level growth times
 * the levels above one. Name and description text are looked up through the string table on
 * TableMgr's singleton instance.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;


[System.Serializable]
public class EntityRecord
{
	public int index;
	public int nameIdx;
	public int destIdx;
	public eENTITY_KIND entityKind;
	public string path;
	public float scale;
	public int baseWeapon;
	public float moveSpeed;
	public float lookDistance;
	public int point;
	public int point_lv;
	public int reward_gold;
	public int reward_gold_lv;
	public int reward_exp;
	public int reward_exp_lv;
	public List<StatRecord> statList = new List<StatRecord>();
	public List<int> skillList = new List<int>();

	public EntityRecord(BinaryReader br)
	{
		index = br.ReadInt32();

		nameIdx = br.ReadInt32();
		destIdx = br.ReadInt32();
		entityKind = (eENTITY_KIND)br.ReadInt32();
		path = br.ReadString();
		scale = br.ReadSingle();
		baseWeapon = br.ReadInt32();
		moveSpeed = br.ReadSingle();
		lookDistance = br.ReadSingle();
		point = br.ReadInt32();
		point_lv = br.ReadInt32();
		reward_gold = br.ReadInt32();
		reward_gold_lv = br.ReadInt32();
		reward_exp = br.ReadInt32();
		reward_exp_lv = br.ReadInt32();
		int stat_count = br.ReadInt32();
		for(int i=0 ; i<stat_count ; i++)
		{
			// Each stat entry is three ints in order: stat id, base value, per-level growth.
			statList.Add(new StatRecord((eSTAT)br.ReadInt32(), br.ReadInt32(), br.ReadInt32()));
		}
		stat_count = br.ReadInt32();
		for(int i=0 ; i<stat_count ; i++)
		{
			skillList.Add(br.ReadInt32());
		}
	}
	/// <summary>
	/// Missing columns fall back to zero, an empty string or NONE through the default argument of
	/// Converter.Get.
	/// </summary>
	public EntityRecord(Dictionary<string, string> _data)
	{
		index = Converter.Get<int>(_data, "index", 0);
		nameIdx = Converter.Get<int>(_data, "nameIdx", 0);
		destIdx = Converter.Get<int>(_data, "destIdx", 0);
		path = Converter.Get<string>(_data, "path", string.Empty);
		entityKind = Converter.Get<eENTITY_KIND>(_data, "entityKind", eENTITY_KIND.NONE);
		scale = Converter.Get<float>(_data, "scale", 0);
		baseWeapon = Converter.Get<int>(_data, "baseWeapon", 0);
		moveSpeed = Converter.Get<float>(_data, "moveSpeed", 0);
		lookDistance = Converter.Get<float>(_data, "lookDistance", 0);
		point = Converter.Get<int>(_data, "point", 0);
		point_lv = Converter.Get<int>(_data, "point_lv", 0);
		reward_gold = Converter.Get<int>(_data, "reward_gold", 0);
		reward_gold_lv = Converter.Get<int>(_data, "reward_gold_lv", 0);
		reward_exp = Converter.Get<int>(_data, "reward_exp", 0);
		reward_exp_lv = Converter.Get<int>(_data, "reward_exp_lv", 0);
		statList.Clear();
		int hp = Converter.Get<int>(_data, "hp", 0);
		int hp_lv = Converter.Get<int>(_data, "hp_lv", 0);
		// All four stat entries are added even when both of their values are zero, so this path
		// always produces max_hp, attack, defence and cri in that order.
		statList.Add(new StatRecord(eSTAT.max_hp, hp, hp_lv));
		hp = Converter.Get<int>(_data, "atk", 0);
		hp_lv = Converter.Get<int>(_data, "atk_lv", 0);
		statList.Add(new StatRecord(eSTAT.attack, hp, hp_lv));
		hp = Converter.Get<int>(_data, "def", 0);
		hp_lv = Converter.Get<int>(_data, "def_lv", 0);
		statList.Add(new StatRecord(eSTAT.defence, hp, hp_lv));
		hp = Converter.Get<int>(_data, "cri", 0);
		hp_lv = Converter.Get<int>(_data, "cri_lv", 0);
		statList.Add(new StatRecord(eSTAT.cri, hp, hp_lv));
		skillList.Clear();
		// Reads skill_1 through skill_7, skipping any zero or missing column, so the list holds
		// only nonzero skill ids in column order.
		for(int i=0 ; i<7 ; i++)
		{
			int value = Converter.Get<int>(_data, string.Format("skill_{0}", i+1), 0);
			if( value == 0)	continue;
			skillList.Add(value);
		}
	}
	public void Write(BinaryWriter bw)
	{
		bw.Write(index);

		bw.Write(nameIdx);
		bw.Write(destIdx);
		bw.Write((int)entityKind);
		bw.Write(path);
		bw.Write(scale);
		bw.Write(baseWeapon);
		bw.Write(moveSpeed);
		bw.Write(lookDistance);
		bw.Write(point);
		bw.Write(point_lv);
		bw.Write(reward_gold);
		bw.Write(reward_gold_lv);
		bw.Write(reward_exp);
		bw.Write(reward_exp_lv);
		bw.Write(statList.Count);
		for(int i = 0; i < statList.Count; i++)
		{
			bw.Write((int)statList[i].stat);
			bw.Write(statList[i].stat_value);
			bw.Write(statList[i].stat_lv);
		}
		bw.Write(skillList.Count);
		for(int i = 0; i < skillList.Count; i++)
		{
			bw.Write(skillList[i]);
		}
	}

	public string getName
	{
		get
		{
			// Returns an empty string with a warning when the string table is not loaded yet.
			if(XcSingleton<TableMgr>.Instance.stringTable == null)
			{
				Debug.LogWarning("TableMgr.Instance.stringTable not loaded");
				return string.Empty;
			}
			return XcSingleton<TableMgr>.Instance.stringTable.GetText(nameIdx);
		}
	}
	public string getDest
	{
		get
		{
			if(XcSingleton<TableMgr>.Instance.stringTable == null)
			{
				Debug.LogWarning("TableMgr.Instance.stringTable not loaded");
				return string.Empty;
			}
			return XcSingleton<TableMgr>.Instance.stringTable.GetText(destIdx);
		}
	}

	/// <summary>
	/// Sums every entry that matches the stat, so duplicate entries add up; a stat not in the list
	/// yields zero.
	/// </summary>
	public int GetStatValue(eSTAT _stat, int _level)
	{
		int				ret = 0;
		for( int i=0 ; i<statList.Count ; ++i)
		{
			if( statList[i].stat != _stat)
				continue;
				
			ret					+= statList[i].GetStatValue(_level);
		}
		return ret;
	}

	public int GetPoint(int _lv)
	{
		// Linear growth from level one: point 10 and point_lv 2 at level 5 give 10 + 2 * 4 = 18.
		// There is no clamp here, so level 0 gives 10 - 2 = 8.
		return point + point_lv * (_lv-1);
	}
	public int GetGold(int _lv)
	{
		return reward_gold + reward_gold_lv * (_lv-1);
	}
	public int GetExp(int _lv)
	{
		return reward_exp + reward_exp_lv * (_lv-1);
	}
}

public class EntityTable
{
	private SortedDictionary<int, EntityRecord> m_recordList = new SortedDictionary<int, EntityRecord>();


	public EntityTable(string _filename)
	{
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}
	/// <summary>
	/// A row whose index was already seen is logged and skipped, so the first row keeps the key.
	/// </summary>
	public EntityTable(List<Dictionary<string, string>> _data)
	{	
		m_recordList.Clear();
		foreach(var item in _data)
		{
			var data = new EntityRecord(item);

			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError(GetType() + "[ exist key : " + data.index);
				continue;
			}

			m_recordList.Add(data.index, data);
		}
	}

	/// <summary>
	/// Hands out the live dictionary, so changes made through it change this table and what
	/// WriteDataDelegate writes.
	/// </summary>
	public SortedDictionary<int, EntityRecord> getRecordList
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
			var data = new EntityRecord(br);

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
	/// Returns null after logging when the index is absent, so callers must check the result.
	/// </summary>
	public EntityRecord GetRecord(int _index)
	{
		EntityRecord						rec;
		if(m_recordList.TryGetValue(_index, out rec) == false)
		{
			Debug.LogError(GetType() + "::GetRecord()[ idx : " + _index);
			return null;
		}
		return rec;
	}
}
