/*
 * Defines item records and the stat entries they share with entity records, plus helpers that turn
 * stats into UI icon paths and labels. ItemTable loads ItemRecords from a binary file or from
 * string rows, keeps them sorted by index and writes them back in that order. Each StatRecord
 * derives a level-scaled value from a base and a per-level step, and records sum every entry that
 * matches a stat. Item binary data keeps only stat id and base value, so items carry no per-level
 * growth.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StatRecord
{
	public eSTAT stat;
	public int stat_value;
	public int stat_lv;

	public StatRecord(eSTAT _stat, int _value, int _level = 0)
	{
		stat = _stat;
		stat_value = _value;
		stat_lv = _level;
	}
	/// <summary>
	/// Level 1 and below give the base. Value 50 with step 5 at level 4 gives 50 + 5 * 3 = 65, and
	/// level 0 gives 50 because of the Max clamp.
	/// </summary>
	public int GetStatValue(int _level)
	{
		return stat_value + stat_lv * Mathf.Max(0, _level-1);
	}



	/// <summary>
	/// hp uses the defence icon, and every stat not listed falls back to the attack icon.
	/// </summary>
	public static string GetStatImgPath(eSTAT _stat)
	{
		switch(_stat)
		{
			case eSTAT.attack:	return "UI/attack";
			case eSTAT.defence:
			case eSTAT.hp:			return "UI/defence";
			default :						return "UI/attack";
		}
	}
	/// <summary>
	/// Chooses a label by stat kind, some fixed and some taken from the string table by index. Any
	/// pair not listed returns the enum name, so WORKER with defence gives "defence".
	/// </summary>
	public static string GetStatText(eSTAT_KIND _kind, eSTAT _stat)
	{
		if(_kind == eSTAT_KIND.TOWER)
		{
			switch(_stat)
			{
				case eSTAT.hp:			return "HP";
				case eSTAT.heal:		return XcSingleton<TableMgr>.Instance.stringTable.GetText(31);
				case eSTAT.gold:		return XcSingleton<TableMgr>.Instance.stringTable.GetText(32);
				case eSTAT.attack:	return "ATK";
			}
		}
		else if(_kind == eSTAT_KIND.WORKER)
		{
			switch(_stat)
			{
				case eSTAT.hp:			return "HP";
				case eSTAT.attack:	return XcSingleton<TableMgr>.Instance.stringTable.GetText(33);
				case eSTAT.bag:			return XcSingleton<TableMgr>.Instance.stringTable.GetText(34);
			}
		}
		else if(_kind == eSTAT_KIND.meteo_skill)
		{
			switch(_stat)
			{
				case eSTAT.count:		return XcSingleton<TableMgr>.Instance.stringTable.GetText(35);
				case eSTAT.attack:	return "ATK";
			}
		}
		else if(_kind == eSTAT_KIND.heal_skill)
		{
			switch(_stat)
			{
				case eSTAT.attack:	return XcSingleton<TableMgr>.Instance.stringTable.GetText(36);
			}
		}
		else 
		{
			switch(_stat)
			{
				case eSTAT.hp:			return "HP";
				case eSTAT.attack:	return "ATK";
				case eSTAT.defence:	return "DEF";
			}
		}
		return _stat.ToString();
	}
	/// <summary>
	/// Every stat type maps to its level unchanged.
	/// </summary>
	public static int GetStatValue(StatData _stat)
	{
		switch(_stat.type)
		{
			case eSTAT.attack:				return _stat.level;
			case eSTAT.defence:				return _stat.level;
			case eSTAT.max_hp:				return _stat.level;
			case eSTAT.cri:						return _stat.level;
		}
		return _stat.level;
	}
	public static string GetStatValueText(StatData _stat)
	{
		switch(_stat.type)
		{
			// Crit is shown as a percentage, so level 7 gives "7%".
			case eSTAT.cri:						return string.Format("{0}%", GetStatValue(_stat));
		}
		return GetStatValue(_stat).ToString();
	}
}
[System.Serializable]
public class ItemRecord
{
	public int index;
	public int nameIdx;
	public int destIdx;
	public eITEM_TYPE type;
	public int subType;
	public string path;
	public string icon;
	public long sellCost;
	public long needCost;
	public List<StatRecord> statList = new List<StatRecord>();

	public ItemRecord(BinaryReader br)
	{
		index = br.ReadInt32();
		nameIdx = br.ReadInt32();
		destIdx = br.ReadInt32();
		type = (eITEM_TYPE)br.ReadInt32();
		subType = br.ReadInt32();
		path = br.ReadString();
		icon = br.ReadString();
		sellCost = br.ReadInt64();
		needCost = br.ReadInt64();
		int count = br.ReadInt32();
		for(int i=0 ; i<count ; i++)
		{
			// Only stat id and base value are stored for each item stat, so these entries get
			// level step 0 and always report their base value.
			statList.Add(new StatRecord((eSTAT)br.ReadInt32(), br.ReadInt32()));
		}
	}
	public ItemRecord(Dictionary<string, string> _data)
	{
		index = Converter.Get<int>(_data, "index", 0);
		nameIdx = Converter.Get<int>(_data, "nameIdx", 0);
		destIdx = Converter.Get<int>(_data, "destIdx", 0);
		type = Converter.Get<eITEM_TYPE>(_data, "type", eITEM_TYPE.NONE);
		// subType is filled only for EQUIP items, with the eEQUIP value; other item types keep 0.
		switch(type)
		{
			case eITEM_TYPE.EQUIP: 	
			{
				var equip_type = Converter.Get<eEQUIP>(_data, "subType", eEQUIP.NONE);
				subType = (int)equip_type;
				break;
			}
		}
		path = Converter.Get<string>(_data, "path", string.Empty);
		icon = Converter.Get<string>(_data, "icon", string.Empty);
		sellCost = Converter.Get<long>(_data, "sellCost", 0);
		needCost = Converter.Get<long>(_data, "needCost", 0);
		// Reads the stat_1 and stat_2 columns and skips any pair whose stat column is missing or
		// none.
		for(int i=0 ; i<2 ; i++)
		{
			eSTAT stat = Converter.Get<eSTAT>(_data, string.Format("stat_{0}", i+1), eSTAT.none);

			if(stat == eSTAT.none)
				continue;

			statList.Add(new StatRecord(stat, Converter.Get<int>(_data, string.Format("stat_value_{0}", i+1), 0)));
		}
	}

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


	public eEQUIP getEquipType
	{
		get {return (eEQUIP)subType;}
	}
	public string getName
	{
		get
		{
			return XcSingleton<TableMgr>.Instance.stringTable.GetText(nameIdx);
		}
	}
	public string getDest
	{
		get
		{
			return XcSingleton<TableMgr>.Instance.stringTable.GetText(destIdx);
		}
	}
	/// <summary>
	/// Cost grows linearly with level: needCost 100 at level 3 gives 300, and level 0 gives 0.
	/// </summary>
	public long GetNeed(int _level)
	{
		return needCost * _level;
	}
	/// <summary>
	/// Must mirror the binary constructor's order; each stat writes only its id and value, which is
	/// all that constructor reads.
	/// </summary>
	public virtual void Write(BinaryWriter bw)
	{
		bw.Write(index);
		bw.Write(nameIdx);
		bw.Write(destIdx);
		bw.Write((int)type);
		bw.Write(subType);
		bw.Write(path);
		bw.Write(icon);
		bw.Write(sellCost);
		bw.Write(needCost);
		bw.Write(statList.Count);
		for( int i=0 ; i<statList.Count ; ++i)
		{
			bw.Write((int)statList[i].stat);
			bw.Write(statList[i].stat_value);
		}
	}
}

public class ItemTable
{
	private SortedDictionary<int, ItemRecord> m_recordList = new SortedDictionary<int, ItemRecord>();


	public ItemTable(string _filename)
	{
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}
	/// <summary>
	/// A row whose index was already seen is logged and skipped, so the first row keeps the key.
	/// </summary>
	public ItemTable(List<Dictionary<string, string>> _data)
	{	
		foreach(var item in _data)
		{
			var data = new ItemRecord(item);
			if(m_recordList.ContainsKey(data.index))
			{
				Debug.LogError(GetType() + "::StringTable()[ exist key : " + data.index);
				continue;
			}

			m_recordList.Add(data.index, data);
		}
	}

	public SortedDictionary<int, ItemRecord> getRecordList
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
			var data = new ItemRecord(br);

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

	public ItemRecord GetRecord(int iIndex)
	{
		if(m_recordList.ContainsKey(iIndex) == false)
		{
			Debug.LogError(GetType() + "::GetRecord()[ not find : " + iIndex);
			return null;
		}
		return m_recordList[iIndex];
	}
}
