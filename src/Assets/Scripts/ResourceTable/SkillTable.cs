/*
 * Defines skill records and a table that holds them keyed by skill index. Records are built either
 * from a binary resource stream or from one spreadsheet row. The table can write its records back
 * to the same binary layout. The binary layout is a record count followed by each record's fields
 * in a fixed order, so the read constructor and Write must stay field-for-field in step. Related
 * potency, action and string data are not stored here; they are looked up through TableMgr when
 * first asked for.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkillRecord
{
    public int index;
    public int nameIdx;
    public int destIdx;
    public string icon = string.Empty;
    public eSKILL_KIND skillKind;
    public eSKILL_TARGET skillTarget;
    public eSKILL_TARGET_STATE skillTargetState;
    public eSKILL_ATTACK_RANGE skillAttackRange;

    public float attackDistance;    //Sphere반경
    public float attackAngle;       //fan 인경우 각도 제한 
    public float backDistance;      //지속 시간 
    public float teleportDistance;  //순간이동거리 
    public bool Pierce;               //관통여부    
    public float delay;               //fan 모양차이때문에 딜레이 사용중 
    public int nt;
    public float cooltime;
    public int actionIdx;
    //data
    private List<PontencyRecord> m_pontencyRecord;
    private ActionRecord m_actionRecord;

    public List<PontencyRecord> getPontencyRecord
    {
        get
        {
            // A null result from the lookup is not cached, so the next access tries the potency
            // table again.
            if (m_pontencyRecord == null)
            {
                // Potency entries are looked up by this skill's own index, not by a separate
                // field, so each skill index maps to its own list.
                m_pontencyRecord = TableMgr.Instance.pontencyTable.GetRecord(index);
            }
            return m_pontencyRecord;
        }
    }
    public ActionRecord getActionRecord
    {
        get
        {
            // Same lazy pattern as above, but keyed by actionIdx; this needs TableMgr's
            // actionTable to be loaded before first access.
            if (m_actionRecord == null)
            {
                m_actionRecord = TableMgr.Instance.actionTable.GetRecord(actionIdx);
            }
            return m_actionRecord;
        }
    }
    /// <summary>
    /// Reads fields in exactly the order Write emits them: four ints, the icon string, four enums
    /// stored as ints, four floats, a bool, a float, an int, a float, then an int. Any change to
    /// one side must be mirrored in the other, or every following record in the stream shifts.
    /// </summary>
    public SkillRecord(BinaryReader br)
    {
        index = br.ReadInt32();
        nameIdx = br.ReadInt32();
        destIdx = br.ReadInt32();
        icon = br.ReadString();
        skillKind = (eSKILL_KIND)br.ReadInt32();
        skillTarget = (eSKILL_TARGET)br.ReadInt32();
        skillTargetState = (eSKILL_TARGET_STATE)br.ReadInt32();
        skillAttackRange = (eSKILL_ATTACK_RANGE)br.ReadInt32();
        attackDistance = br.ReadSingle();
        attackAngle = br.ReadSingle();
        backDistance = br.ReadSingle();
        teleportDistance = br.ReadSingle();
        Pierce = br.ReadBoolean();
        delay = br.ReadSingle();
        nt = br.ReadInt32();
        cooltime = br.ReadSingle();
        actionIdx = br.ReadInt32();
    }

    /// <summary>
    /// Builds a record from one spreadsheet row, reading each field by its column name. The column
    /// names here must match the sheet headers exactly.
    /// </summary>
    public SkillRecord(Dictionary<string, string> _data)
    {
        index = Converter.Get<int>(_data, "index", 0);
        nameIdx = Converter.Get<int>(_data, "nameIdx", 0);
        destIdx = Converter.Get<int>(_data, "destIdx", 0);
        icon = Converter.Get<string>(_data, "icon", string.Empty);
        skillKind = Converter.Get<eSKILL_KIND>(_data, "skillKind", eSKILL_KIND.normal);
        skillTarget = Converter.Get<eSKILL_TARGET>(_data, "skillTarget", eSKILL_TARGET.me);
        skillTargetState = Converter.Get<eSKILL_TARGET_STATE>(_data, "skillTargetState", eSKILL_TARGET_STATE.self);
        skillAttackRange = Converter.Get<eSKILL_ATTACK_RANGE>(_data, "skillAttackRange", eSKILL_ATTACK_RANGE.one);
        attackDistance = Converter.Get<float> (_data, "attackDistance", 0f);
        attackAngle = Converter.Get<float>(_data, "attackAngle", 0f);
        backDistance = Converter.Get<float>(_data, "backDistance", 0f);
        teleportDistance = Converter.Get<float>(_data, "teleportDistance", 0f);
        Pierce = Converter.Get<bool>(_data, "Pierce", false);
        delay = Converter.Get<float>(_data, "delay", 0f);
        nt = Converter.Get<int>(_data, "nt", 0);
        cooltime = Converter.Get<float>(_data, "cooltime", 0f);
        actionIdx = Converter.Get<int>(_data, "actionIdx", 0);
    }

    /// <summary>
    /// Enums are written as their int values so the read constructor can cast them back.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(index);
        bw.Write(nameIdx);
        bw.Write(destIdx);
        bw.Write(icon);
        bw.Write((int)skillKind);
        bw.Write((int)skillTarget);
        bw.Write((int)skillTargetState);
        bw.Write((int)skillAttackRange);
        bw.Write(attackDistance);
        bw.Write(attackAngle);
        bw.Write(backDistance);
        bw.Write(teleportDistance);
        bw.Write(Pierce);
        bw.Write(delay);
        bw.Write(nt);
        bw.Write(cooltime);
        bw.Write(actionIdx);
    }

    public string getName
    {
        get
        {
            // Returns an empty name instead of failing when the string table has not been loaded
            // yet.
            if (TableMgr.Instance.stringTable == null)
                return string.Empty;

            return TableMgr.Instance.stringTable.GetText(nameIdx);
        }
    }
    public string getDest
    {
        get
        {
            if (TableMgr.Instance.stringTable == null)
                return string.Empty;
            return TableMgr.Instance.stringTable.GetText(destIdx);
        }
    }
}

/// <summary>
/// Records are kept in a SortedDictionary, so lookups are by skill index and writes come out in
/// ascending index order.
/// </summary>
public class SkillTable {
    private SortedDictionary<int, SkillRecord> m_recordList = new SortedDictionary<int, SkillRecord>();

    public SkillTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }

    /// <summary>
    /// When two rows share an index, the first is kept and each later one is logged and skipped.
    /// </summary>
    public SkillTable(List<Dictionary<string, string>> _data)
    {
        foreach (Dictionary<string, string> _record in _data)
        {
            SkillRecord _table = new SkillRecord(_record);
            if (m_recordList.ContainsKey(_table.index))
            {
                // The log text names StringTable, but it is reporting a duplicate skill index.
                Debug.LogError("SkillTable::StringTable()[ exist key : " + _table.index);
                continue;
            }
            else
                m_recordList.Add(_table.index, _table);
        }
    }

    public SortedDictionary<int, SkillRecord> getRecordList
    {
        get { return m_recordList; }
    }

    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

    /// <summary>
    /// Reads the count first, then that many records; the stream must hold at least that many
    /// complete records. A duplicate index keeps the earlier record, but the later one's bytes are
    /// still consumed, so reading stays aligned.
    /// </summary>
    public void ReadDataDelegate(BinaryReader br)
    {
        int _nCount = br.ReadInt32();           //녹화 개수
        for (int i = 0; i < _nCount; i++)
        {            
            SkillRecord _table = new SkillRecord(br);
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
        // The count is written before the records so ReadDataDelegate knows how many to read back.
        bw.Write(m_recordList.Count);           //녹화 개수
        foreach(KeyValuePair<int, SkillRecord> pair in m_recordList)
        {
            pair.Value.Write(bw);
        }
    }


    /// <summary>
    /// Returns null and logs an error for an unknown index, so callers must check the result.
    /// </summary>
    public SkillRecord GetRecord(int _index)
    {
        SkillRecord record;
        if (!m_recordList.TryGetValue(_index, out record))
        {
            Debug.LogError(GetType().ToString() + "::GetRecord()[ idx : " + _index);
            return null;
        }

        return record;
    }
}
