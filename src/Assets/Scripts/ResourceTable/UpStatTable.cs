/*
 * Holds upgrade data for each unit kind. Each UpStatRecord carries cost and level figures plus a
 * list of StatRecord entries, and UpStatTable keys the records by eSTAT_KIND. Records are built
 * from a binary resource file or from string dictionaries, and WriteTable saves them in the same
 * binary layout the reader expects. Both loading paths log a record whose kind is already present
 * and drop it, so the first record for a kind wins. Static helpers map between eSTAT_KIND and
 * eENTITY_KIND for seven unit kinds and return NONE for anything else.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

[System.Serializable]
public class UpStatRecord
{
	public int                           nameIdx;
	public eSTAT_KIND                    type; 

	public int                           need;
	public int                           need_lv;   
    public int                           stat_need;
    public int                           stat_need_lv;
	public int                           maxLv;         
    public int                           statMaxLv;
	public float                         cooltime;      
	public int                           openCost;      
  	public int                           spawnNeed;     
	public List<StatRecord>				 statList = new List<StatRecord>();

    // --------------------------------------------------------------
	public UpStatRecord(BinaryReader br)
	{
		// Fields are read in exactly the order Write emits them. First come nameIdx and type, then
		// six int cost and level figures, cooltime as a float, openCost and spawnNeed. Last is a
		// count followed by one int triple per stat. Any change here must be mirrored in Write, or
		// existing files will be misread.
		nameIdx         = br.ReadInt32();
		type            = (eSTAT_KIND)br.ReadInt32();

		need            = br.ReadInt32();
		need_lv         = br.ReadInt32();
        stat_need       = br.ReadInt32();
        stat_need_lv    = br.ReadInt32();
        maxLv           = br.ReadInt32();
        statMaxLv       = br.ReadInt32();
		cooltime        = br.ReadSingle();
		openCost        = br.ReadInt32();
	    spawnNeed       = br.ReadInt32();

        // A count of zero or less runs no iterations and leaves statList empty. C# evaluates
        // arguments left to right, so each triple is read as stat, value, level.
        int count       = br.ReadInt32();
        for (int i = 0; i < count; ++i)
            statList.Add(new StatRecord((eSTAT)br.ReadInt32(), br.ReadInt32(), br.ReadInt32()));
	}

    public UpStatRecord(Dictionary<string, string> _data)
	{
		nameIdx         = Converter.Get<int>(_data, "nameIdx", 0);
		type            = Converter.Get<eSTAT_KIND>(_data, "type", eSTAT_KIND.NONE);

		need            = Converter.Get<int>(_data, "need", 0);
		need_lv         = Converter.Get<int>(_data, "need_lv", 0);
		stat_need       = Converter.Get<int>(_data, "stat_need", 0);
		stat_need_lv    = Converter.Get<int>(_data, "stat_need_lv", 0);
		maxLv           = Converter.Get<int>(_data, "maxLv", 0);
        statMaxLv       = Converter.Get<int>(_data, "statMaxLv", 0);
		cooltime        = Converter.Get<float>(_data, "cooltime", 0f);
		openCost        = Converter.Get<int>(_data, "openCost", 0);
		spawnNeed       = Converter.Get<int>(_data, "spawnNeed", 0);
        statList.Clear();
        // Up to three stat slots are read from the columns stat_type_N, stat_value_N and
        // stat_value_lv_N. A slot whose type is eSTAT.none is skipped, so data with only
        // stat_type_2 set yields a one-entry list.
        for (int i = 0; i < 3; ++i)
        {
            eSTAT stat = Converter.Get<eSTAT>(_data, string.Format("stat_type_{0}", i+1), eSTAT.none);
            if (stat == eSTAT.none) continue;

            int value  = Converter.Get<int>(_data, string.Format("stat_value_{0}", i+1), 0);
            int value_lv  = Converter.Get<int>(_data, string.Format("stat_value_lv_{0}", i+1), 0);
            statList.Add(new StatRecord(stat, value, value_lv));
        }
	}

    /// <summary>
    /// Finds the first record for the stat and lets it compute the value for the level. A missing
    /// stat yields 0, whereas GetStatRecord returns null in that case.
    /// </summary>
    public int GetStatValue(eSTAT _stat, int _lv)
    {
        StatRecord findRecord = statList.Find((StatRecord _record) => { return _record.stat == _stat;});
        if (findRecord == null) return 0;

        return findRecord.GetStatValue(_lv);
    }

    public StatRecord GetStatRecord(eSTAT _stat)
    {
        return statList.Find((StatRecord _record) => { return _record.stat == _stat; });
    }

	public void Write(BinaryWriter bw)
	{
		bw.Write(nameIdx);
        bw.Write((int)type);

		bw.Write(need);
        bw.Write(need_lv);
        bw.Write(stat_need);
        bw.Write(stat_need_lv);
		bw.Write(maxLv);
        bw.Write(statMaxLv);
		bw.Write(cooltime);
		bw.Write(openCost);
		bw.Write(spawnNeed);

        bw.Write(statList.Count);
        for (int i = 0; i < statList.Count; ++i)
        {
            bw.Write((int)statList[i].stat);
            bw.Write(statList[i].stat_value);
			bw.Write(statList[i].stat_lv);
        }
	}

    /// <summary>
    /// Cost grows linearly. At level 1 or below it is need, and each further level adds need_lv;
    /// for example, need 100, need_lv 20 and level 4 give 100 + 3*20 = 160. GetStatNeed follows the
    /// same pattern with the stat fields.
    /// </summary>
    public int GetNeed(int _level)          { return need + Mathf.Max(0, _level - 1) * need_lv; }
    public int GetStatNeed(int _level)      { return stat_need + Mathf.Max(0, _level - 1) * stat_need_lv; }
    /// <summary>
    /// Scales with level; for example, statMaxLv 5 at level 3 gives 15.
    /// </summary>
    public int GetMaxLv(int _level)         { return statMaxLv * _level;  }
    public string GetName()                 { return XcSingleton<TableMgr>.Instance.stringTable.GetText(nameIdx); }
}

public class UpStatTable
{
    /// <summary>
    /// Sorted by kind, so WriteDataDelegate emits records in enum order no matter what order they
    /// were loaded in.
    /// </summary>
    private SortedDictionary<eSTAT_KIND, UpStatRecord> m_recordList = new SortedDictionary<eSTAT_KIND, UpStatRecord>();

    // ----------------------------------------------------------------
    public UpStatTable(string _filename)
	{
		// ReadDataDelegate is passed as the reader callback that fills m_recordList.
		GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
	}

    public UpStatTable(List<Dictionary<string, string>> _data)
    {
        m_recordList.Clear();
        foreach (Dictionary<string, string> param in _data)
        {
            UpStatRecord record = new UpStatRecord(param);
            // A repeated kind is logged and skipped, so the first occurrence is kept.
            if (m_recordList.ContainsKey(record.type))
            {
                Debug.LogError(GetType() + "[ exist key : " + record.type);
                continue;
            }
            m_recordList.Add(record.type, record);
        }
    }

	/// <summary>
	/// Only the seven listed unit kinds map across; every other value becomes eENTITY_KIND.NONE.
	/// </summary>
	public static eENTITY_KIND GetConvertKind(eSTAT_KIND _kind)
	{
		switch (_kind) 
		{
			case eSTAT_KIND.WORKER:		return eENTITY_KIND.WORKER;
			case eSTAT_KIND.SWORD:		return eENTITY_KIND.SWORD;
			case eSTAT_KIND.ARCHER:		return eENTITY_KIND.ARCHER;
			case eSTAT_KIND.SPEAR:		return eENTITY_KIND.SPEAR;
			case eSTAT_KIND.TOWER:		return eENTITY_KIND.TOWER;
			case eSTAT_KIND.MILITIA:	return eENTITY_KIND.MILITIA;
			case eSTAT_KIND.CATAPULT:	return eENTITY_KIND.CATAPULT;
		}
		return eENTITY_KIND.NONE;
	}

	public static eSTAT_KIND GetConvertKind(eENTITY_KIND _kind)
	{
		switch (_kind) 
		{
			case eENTITY_KIND.WORKER:	return eSTAT_KIND.WORKER;
			case eENTITY_KIND.SWORD:	return eSTAT_KIND.SWORD;
			case eENTITY_KIND.ARCHER:	return eSTAT_KIND.ARCHER;
			case eENTITY_KIND.SPEAR:	return eSTAT_KIND.SPEAR;
			case eENTITY_KIND.TOWER:	return eSTAT_KIND.TOWER;
			case eENTITY_KIND.MILITIA:	return eSTAT_KIND.MILITIA;
			case eENTITY_KIND.CATAPULT:	return eSTAT_KIND.CATAPULT;
		}
		return eSTAT_KIND.NONE;
	}

    /// <summary>
    /// Returns the table's own dictionary rather than a copy, so changes made by callers alter the
    /// table.
    /// </summary>
    public SortedDictionary<eSTAT_KIND, UpStatRecord> getRecordList
    {
        get
        {
            return m_recordList;
        }
    }

	public void WriteTable(string _filename)
	{
		GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
	}

	public void ReadDataDelegate(BinaryReader br)
	{
        // The layout is a record count followed by that many records in UpStatRecord's binary
        // form.
        int recordCount = br.ReadInt32();
        for (int i = 0; i < recordCount; ++i)
        {
            UpStatRecord record = new UpStatRecord(br);
            if (m_recordList.ContainsKey(record.type))
            {
                Debug.LogError(GetType() + "::ReadDataDelegate()[ exist key : " + record.type);
                continue;
            }

            m_recordList.Add(record.type, record);
        }
	}

	public void WriteDataDelegate(BinaryWriter bw)
	{
		// The count is written first, matching what ReadDataDelegate reads back.
		bw.Write(m_recordList.Count);
		foreach (KeyValuePair<eSTAT_KIND, UpStatRecord> kp in m_recordList)
		{
			kp.Value.Write(bw);
		}
	}

    /// <summary>
    /// An unknown kind is logged and returns null, so callers must check the result.
    /// </summary>
    public UpStatRecord GetRecord(eSTAT_KIND _index)
    {
        UpStatRecord record;
        if (!m_recordList.TryGetValue(_index, out record))
        {
            Debug.LogError(GetType() + "::GetRecord()[ idx : " + _index);
            return null;
        }

        return record;
    }
}
