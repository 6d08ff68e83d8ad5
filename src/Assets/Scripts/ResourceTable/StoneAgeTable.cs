/*
 * Defines entries that each carry an icon, a name string index, one stat bonus and a token cost.
 * The table keeps them keyed by index and round-trips them through the binary resource or builds
 * them from spreadsheet rows. In the binary form the single stat is stored as its kind followed by
 * its value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class StoneAgeRecord
{
    public int index;
    public string icon;
    public int nameIdx;
    public StatRecord stat;
    public int needToken;

    public StoneAgeRecord(BinaryReader br)
    {
        index = br.ReadInt32();
        icon = br.ReadString();
        nameIdx = br.ReadInt32();
        // C# evaluates arguments left to right, so the stat kind is read before its value,
        // matching Write's order.
        stat = new StatRecord((eSTAT)br.ReadInt32(), br.ReadInt32());
        needToken = br.ReadInt32();
    }

    public StoneAgeRecord(Dictionary<string, string> _data)
    {
        index = Converter.Get<int>(_data, "index", 0);
        icon = Converter.Get<string>(_data, "icon", string.Empty);
        nameIdx = Converter.Get<int>(_data, "nameIdx", 0);
        // The spreadsheet keeps the stat kind and amount in two columns, stat and stat_value,
        // which are combined into one StatRecord.
        stat = new StatRecord(Converter.Get<eSTAT>(_data, "stat", eSTAT.none),
            Converter.Get<int>(_data, "stat_value", 0));
        needToken = Converter.Get<int>(_data, "needToken", 0);
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(index);
        bw.Write(icon);
        bw.Write(nameIdx);
        bw.Write((int)stat.stat);
        bw.Write(stat.stat_value);
        bw.Write(needToken);
    }

    /// <summary>
    /// Goes straight to the string table with no load check, so it needs TableMgr's stringTable in
    /// place.
    /// </summary>
    public string GetName()
    {
        return TableMgr.Instance.stringTable.GetText(nameIdx);
    }
}

public class StoneAgeTable
{
    private SortedDictionary<int, StoneAgeRecord> m_recordList = new SortedDictionary<int, StoneAgeRecord>();

    public StoneAgeTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }
    /// <summary>
    /// Duplicate indexes keep the first row and log the rest.
    /// </summary>
    public StoneAgeTable(List<Dictionary<string, string>> _data)
    {
        m_recordList.Clear();
        foreach (Dictionary<string, string> _record in _data)
        {
            StoneAgeRecord _table = new StoneAgeRecord(_record);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError(GetType().ToString() + "[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public SortedDictionary<int, StoneAgeRecord> getRecordList
    {
        get { return m_recordList; }
    }
    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }


    /// <summary>
    /// Reads the count, then the records; a duplicate is still fully read before it is dropped.
    /// </summary>
    public void ReadDataDelegate(BinaryReader br)
    {
        int _nCount = br.ReadInt32();           //녹화 개수
        for (int i = 0; i < _nCount; i++)
        {
            StoneAgeRecord _table = new StoneAgeRecord(br);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError(GetType().ToString() + "::ReadDataDelegate()[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public void WriteDataDelegate(BinaryWriter bw)
    {
        bw.Write(m_recordList.Count);           //녹화 개수
        foreach (KeyValuePair<int, StoneAgeRecord> pair in m_recordList)
        {
            pair.Value.Write(bw);
        }
    }

    /// <summary>
    /// Returns null with an error log for an unknown index.
    /// </summary>
    public StoneAgeRecord GetRecord(int _index)
    {
        StoneAgeRecord record;
        if (!m_recordList.TryGetValue(_index, out record))
        {
            Debug.LogError(GetType().ToString() + "::GetRecord()[ idx : " + _index);
            return null;
        }

        return record;
    }
}
