/*
 * Holds dialogue lines chosen by an action and the grades of speaker and target. Each record lists
 * up to three string indexes, and one is picked at random and turned into text through the string
 * table. The table keeps records in a plain list in load order, duplicates included. Lookups scan
 * that list for the first record matching all three keys.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


public class TalkRecord
{
    public int self_grade;
    public int target_grade;
    public eTALK_ACTION action;
    public List<int> talkList = new List<int>();

    /// <summary>
    /// Layout is self grade, target grade, action, line count, then that many string indexes,
    /// matching Write.
    /// </summary>
    public TalkRecord(BinaryReader br)
    {
        self_grade = br.ReadInt32();
        target_grade = br.ReadInt32();
        action = (eTALK_ACTION)br.ReadInt32();
        int _nCount = br.ReadInt32();
        talkList.Clear();
        for (int i = 0; i < _nCount; i++)
        {
            talkList.Add(br.ReadInt32());
        }
    }

    public TalkRecord(Dictionary<string, string> _data)
    {
        self_grade = Converter.Get<int>(_data, "self_grade", 0);
        target_grade = Converter.Get<int>(_data, "target_grade", 0);
        action = Converter.Get<eTALK_ACTION>(_data, "action", eTALK_ACTION.smash);
        // Reads columns spaek1 to spaek3, skipping 0 values. For example, 101, 0, 103 gives
        // talkList = [101, 103].
        for(int i = 0; i < 3; i++)
        {
            int _stringIndex = 0;
            _stringIndex = Converter.Get<int>(_data, string.Format("spaek{0}", i+1));
            if (_stringIndex == 0)
                continue;
            talkList.Add(_stringIndex);
        }
    }

    /// <summary>
    /// Returns null when the record has no lines. Otherwise it picks one line uniformly;
    /// Random.Range's int form excludes the upper bound, so two lines give position 0 or 1.
    /// </summary>
    public string GetText()
    {
        if (0 == talkList.Count)
            return null;
        int _index = UnityEngine.Random.Range(0, talkList.Count);
        return TableMgr.Instance.stringTable.GetText(talkList[_index]);
    }
    public void Write(BinaryWriter bw)
    {
        bw.Write(self_grade);
        bw.Write(target_grade);
        bw.Write((int)action);
        bw.Write(talkList.Count);
        for (int i = 0; i < talkList.Count; i++)
        {
            bw.Write(talkList[i]);
        }
    }
}


public class TalkTable{
    /// <summary>
    /// A list rather than a dictionary, since records have no single key and several may share the
    /// same grade and action combination.
    /// </summary>
    private List<TalkRecord> m_recordList = new List<TalkRecord>();

    public TalkTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }

    public TalkTable(List<Dictionary<string, string>> _data)
    {
        foreach (Dictionary<string, string> _record in _data)
        {
            TalkRecord _table = new TalkRecord(_record);
            m_recordList.Add(_table);
        }
    }

    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

    public void ReadDataDelegate(BinaryReader br)
    {
        int _nCount = br.ReadInt32();           //녹화 개수
        for (int i = 0; i < _nCount; i++)
        {
            TalkRecord _table = new TalkRecord(br);
            m_recordList.Add(_table);
        }
    }

    public void WriteDataDelegate(BinaryWriter bw)
    {
        bw.Write(m_recordList.Count);           //녹화 개수
        foreach (TalkRecord record in m_recordList)
        {
            record.Write(bw);
        }
    }

    /// <summary>
    /// Only the first record matching all three keys is used. If that record has no lines it
    /// returns null, even when a later record with the same keys has lines. Null is also returned
    /// when nothing matches.
    /// </summary>
    public string GetText(eTALK_ACTION _action, int _grade, int _entityGrade)
    { 
        for(int i = 0; i < m_recordList.Count; i++)
        {
            TalkRecord _record = m_recordList[i];

            if(_record.self_grade == _grade &&
                _record.target_grade == _entityGrade &&
                _record.action == _action)
            {
                return _record.GetText();
            }
        }

        return null;
    }
}
