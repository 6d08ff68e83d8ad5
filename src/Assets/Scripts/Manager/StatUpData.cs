/*
 * Upgrade state for one stat kind: an overall lv plus a StatData level for each stat, with the
 * UpStatRecord looked up from upstatTable by statKind. The kind constructor seeds every stat the
 * record lists at level 1. GetStat adds a level-1 entry on demand when the record lists the stat.
 * GetData writes the stats as numbered key pairs st_i/stlv_i, and SetData reads them back up to
 * the record's stat count.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatUpData
{
    public eSTAT_KIND statKind = new eSTAT_KIND();
    public int lv = new int();

    UpStatRecord m_record;
    public UpStatRecord getRecord
    {
        get
        {
            // The lookup is cached once it finds a record; changing statKind afterwards does not
            // refresh it.
            if (null == m_record)
                m_record = TableMgr.Instance.upstatTable.GetRecord(statKind);
            return m_record;
        }
    }
    public List<StatData> statList = new List<StatData>();

    public StatUpData(eSTAT_KIND _statKind)
    {
        this.statKind = _statKind;
        // Without a record for this kind, statList stays empty.
        if (null == getRecord)
            return;
        this.statList.Clear();
        for (int i = 0; i < getRecord.statList.Count; i++)
        {
            this.statList.Add(new StatData(getRecord.statList[i].stat, 1));
        }
    }
    public StatUpData(Dictionary<string, object> _data)
    {
        SetData(_data);
    }

    public StatData GetStat(eSTAT _stat)
    {
        for(int i = 0; i < statList.Count ; i++)
        {
            if (statList[i].type == _stat)
                return statList[i];
        }

        // Only stats the record lists are created; any other stat returns null.
        StatRecord record = getRecord.statList.Find((_search) => { return (_search.stat == _stat); });
        if (record != null)
        {
            StatData stat = new StatData(_stat, 1);
            statList.Add(stat);
            return stat;
        }

        return null;
    }
    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        // The kind is stored as the enum value, while the other fields are written as strings.
        jsonData.Add("statKind", statKind);
        jsonData.Add("lv", lv.ToString());
        for (int idx = 0; idx < statList.Count; idx++)
        {
            jsonData.Add(string.Format("st_{0}", idx ), statList[idx].type.ToString());
            jsonData.Add(string.Format("stlv_{0}", idx), statList[idx].level.ToString());
        }

        return jsonData;
    }
    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("StatUpData::SetData()[null == _data]");
            return;
        }

        // statKind must be set before getRecord is first read below, so the cached record matches
        // the loaded kind.
        statKind = Converter.Get<eSTAT_KIND>(_data, "statKind", eSTAT_KIND.NONE);
        lv = Converter.Get<int>(_data, "lv", 0);

        statList.Clear();
        // Keys beyond the record's stat count are ignored, and missing st_i entries are logged and
        // skipped, with levels defaulting to 1. For example, a record with 3 stats and data
        // holding st_0 and st_2 yields two entries.
        for (int idx = 0; idx < getRecord.statList.Count; idx++)
        {
            eSTAT stat = Converter.Get<eSTAT>(_data, string.Format("st_{0}", idx), eSTAT.none);
            if (eSTAT.none == stat)
            {
                Debug.LogError("StatUpData::SetData()[eSTAT.none == _stat] : " + getRecord.type);
                continue;
            }
            int level = Converter.Get<int>(_data, string.Format("stlv_{0}", idx), 1);
            statList.Add(new StatData(stat, level));
        }
    }

}
