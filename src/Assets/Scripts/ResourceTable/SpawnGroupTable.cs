/*
 * Defines spawn groups, each a typed list of object keys from which one can be chosen at random. A
 * table holds the groups keyed by group index. Groups load from a binary resource or from
 * spreadsheet rows, and can be written back to the binary form. In the binary form each group
 * stores its list length before its keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class SpawnGroupRecord
{
    public int index;
    public eSPAWN_OBJ_TYPE objectType;
    public List<int> objectList = new List<int>();

    /// <summary>
    /// Layout is index, type, key count, then that many int keys, matching Write.
    /// </summary>
    public SpawnGroupRecord(BinaryReader br)
    {
        index = br.ReadInt32();
        objectType = (eSPAWN_OBJ_TYPE)br.ReadInt32();
        int _count = br.ReadInt32();
        for (int i = 0; i < _count; i++)
        {
            objectList.Add(br.ReadInt32());
        }
    }

    public SpawnGroupRecord(Dictionary<string, string> _data)
    {
        index = Converter.Get<int>(_data, "index", 0);

        objectType = Converter.Get<eSPAWN_OBJ_TYPE>(_data, "objectType", eSPAWN_OBJ_TYPE.MONSTER);

        objectList.Clear();
        // Reads columns Object_1 through Object_6. A key of 0 means an empty slot and is skipped,
        // so a row yields between zero and six keys. For example, keys 12, 0, 7, 0, 0, 0 give
        // objectList = [12, 7].
        for (int i = 0; i < 6; i++)
        {
            int _objectKey = Converter.Get<int>(_data, string.Format("Object_{0}", i + 1));
            if (_objectKey == 0)
                continue;

            objectList.Add(_objectKey);
        }
    }

    /// <summary>
    /// Picks one key uniformly. The int overload of Random.Range excludes its upper bound, so with
    /// 3 keys it returns position 0, 1 or 2.
    /// </summary>
    public int GetRandomIndex()
    {
        if (objectList.Count <= 0)
        {
            Debug.LogError("GetRandomIndex()[ objectList.Count <= 0 ]");
            // An empty group returns 0, which is also the value treated as "no object" when rows
            // are read.
            return 0;
        }

        return objectList[Random.Range(0, objectList.Count)];
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(index);
        bw.Write((int)objectType);
        bw.Write(objectList.Count);
        for (int i = 0; i < objectList.Count; i++)
        {
            bw.Write(objectList[i]);
        }
    }
}

public class SpawnGroupTable {
    private SortedDictionary<int, SpawnGroupRecord> m_recordList = new SortedDictionary<int, SpawnGroupRecord>();

    public SpawnGroupTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }
    /// <summary>
    /// Duplicate group indexes keep the first row; later ones are logged and dropped.
    /// </summary>
    public SpawnGroupTable(List<Dictionary<string, string>> _data)
    {
        m_recordList.Clear();
        foreach (Dictionary<string, string> _record in _data)
        {
            SpawnGroupRecord _table = new SpawnGroupRecord(_record);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError(GetType().ToString() + "[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public SortedDictionary<int, SpawnGroupRecord> getRecordList
    {
        get { return m_recordList; }
    }
    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

    /// <summary>
    /// The record count precedes the records; a skipped duplicate has still been fully read, so the
    /// stream stays aligned.
    /// </summary>
    public void ReadDataDelegate(BinaryReader br)
    {
        int _nCount = br.ReadInt32();           //녹화 개수
        for (int i = 0; i < _nCount; i++)
        {
            SpawnGroupRecord _table = new SpawnGroupRecord(br);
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
        foreach (KeyValuePair<int, SpawnGroupRecord> pair in m_recordList)
        {
            pair.Value.Write(bw);
        }
    }

    /// <summary>
    /// Returns null with an error log when the index is absent.
    /// </summary>
    public SpawnGroupRecord GetRecord(int _index)
    {
        SpawnGroupRecord record;
        if (!m_recordList.TryGetValue(_index, out record))
        {
            Debug.LogError(GetType().ToString() + "::GetRecord()[ idx : " + _index);
            return null;
        }

        return record;
    }
}
