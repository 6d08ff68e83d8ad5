/*
 * Holds per-map spawn layouts. Each record is a list of spawn points: move waypoints and monster
 * spawns linked to a parent. The points carry both stored placement data and runtime state showing
 * whether something spawned there and what it became. The table loads and saves the placement data
 * in a binary resource, and callers can also add or replace layouts in code. Runtime state is
 * never written out, so callers reset it with ResetSpawn before reusing a layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class SpawnData
{
    public int index;       //mapIndex
    public int parentIdx;    //parentIdx
    public eSPAWN_OBJ_TYPE spawnType;
    public Vector3 pos;
    public float rot;
    public bool isBoss;
    public int number;

    public SpawnData()
    { 
    }
    /// <summary>
    /// The binary order is index, parentIdx, number, type, position x/y/z, rotation, boss flag.
    /// Note that number comes before type, unlike the field declarations; Write uses the same
    /// order.
    /// </summary>
    public SpawnData(BinaryReader br)
    {
        index = br.ReadInt32();
        parentIdx = br.ReadInt32();
        number = br.ReadInt32();
        spawnType = (eSPAWN_OBJ_TYPE)br.ReadInt32();
        pos.x = br.ReadSingle();
        pos.y = br.ReadSingle();
        pos.z = br.ReadSingle();
        rot = br.ReadSingle();
        isBoss = br.ReadBoolean();
    }

    /// <summary>
    /// Runtime-only state, not read or written by the binary methods. It is set when a point is
    /// used and cleared by ResetSpawn.
    /// </summary>
    public Entity spawnEntity;
    public bool isSpawn;

    public void ResetSpawn()
    {
        spawnEntity = null;
        isSpawn = false;
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(index);
        bw.Write(parentIdx);
        bw.Write(number);
        bw.Write((int)spawnType);
        bw.Write(pos.x);
        bw.Write(pos.y);
        bw.Write(pos.z);
        bw.Write(rot);
        bw.Write(isBoss);
    }
}

public class SpawnRecord
{
    public int index;
    public List<SpawnData> spawnList = new List<SpawnData>();

    public SpawnRecord(int _spawnIndex)
    {
        index = _spawnIndex;
    }

    /// <summary>
    /// Layout is the record index, a point count, then that many SpawnData blocks.
    /// </summary>
    public SpawnRecord(BinaryReader br)
    {
        index = br.ReadInt32();
        int _nCount = br.ReadInt32();
        spawnList.Clear();
        for (int i = 0; i < _nCount; i++) 
        {
            SpawnData _record = new SpawnData(br);
            spawnList.Add(_record);
        }
    }

    /// <summary>
    /// Returns the position of the first MOVE point whose number equals _index. If none matches, it
    /// logs and returns Vector3.zero, which cannot be told apart from a real point at the origin.
    /// </summary>
    public Vector3 GetPos(int _index)
    {
        SpawnData _data = spawnList.Find(delegate (SpawnData _find)
        {
            return _find.spawnType == eSPAWN_OBJ_TYPE.MOVE
                && _index == _find.number;
        }
        );

        if (_data == null)
        {
            Debug.LogError("SpawnRecord::GetPos()[ null == _data ] : " + _index);
            return Vector3.zero;
        }
        return _data.pos;
    }
    /// <summary>
    /// Counts MOVE points only. For example, a list with 3 MOVE points and 5 MONSTER points returns
    /// 3.
    /// </summary>
    public int GetMoveMaxIndex()
    {
        int _maxIndex = 0;
        for(int i = 0; i < spawnList.Count; ++i)
        {
            SpawnData _spawnData = spawnList[i];
            if (_spawnData.spawnType != eSPAWN_OBJ_TYPE.MOVE)
                continue;

            ++_maxIndex;
        }

        return _maxIndex;
    }

    /// <summary>
    /// True only when every MONSTER point under parent _index has spawned and its entity is no
    /// longer alive. A point that never spawned returns false at once. A parent with no monster
    /// points counts as cleared.
    /// </summary>
    public bool IsClearMonster(int _index)
    {
        for (int i = 0; i < spawnList.Count; ++i)
        {
            SpawnData _spawnData = spawnList[i];
            if (_spawnData.spawnType != eSPAWN_OBJ_TYPE.MONSTER)
                continue;
            if (_spawnData.parentIdx != _index)
                continue;

            if (_spawnData.isSpawn == false)
                return false;
            if (Entity.IsLife(_spawnData.spawnEntity))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Counts MONSTER points across all parents, not per parent.
    /// </summary>
    public int GetMonsterCount()
    {
        int _count = 0;
        for (int i = 0; i < spawnList.Count; ++i)
        {
            SpawnData _spawnData = spawnList[i];
            if (_spawnData.spawnType != eSPAWN_OBJ_TYPE.MONSTER)
                continue;

            ++_count;
        }
        return _count;
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(index);          //녹화 인덱스

        bw.Write(spawnList.Count);              //녹화 개수

        for (int i = 0; i < spawnList.Count; i++)
        {
            spawnList[i].Write(bw);
        }
    }

    /// <summary>
    /// Clears the runtime spawn state on every point so the layout can be run again.
    /// </summary>
    public void ResetSpawn()
    {
        for (int i = 0; i < spawnList.Count; ++i)
        {
            spawnList[i].ResetSpawn();
        }
    }
}

/// <summary>
/// Unlike the other tables it has no spreadsheet constructor; records come from the binary file or
/// from AddRecord/SetRecord.
/// </summary>
public class SpawnTable {
    private SortedDictionary<int, SpawnRecord> m_recordList = new SortedDictionary<int, SpawnRecord>();
    
    public SpawnTable(string _filename)
    {
        GarderioUtil.ReadResFile(_filename, ReadDataDelegate);
    }

    public void WriteTable(string _filename)
    {
        GarderioUtil.WriteResFile(_filename, WriteDataDelegate);
    }

    /// <summary>
    /// A duplicate index keeps the earlier record. The duplicate's bytes, including all its points,
    /// are still consumed, so the next record reads correctly.
    /// </summary>
    public void ReadDataDelegate(BinaryReader br)
    {
        int _nDataCount = br.ReadInt32();               //전체 개수
        for (int j = 0; j < _nDataCount; j++)
        {
            SpawnRecord _table = new SpawnRecord(br);
            if (m_recordList.ContainsKey(_table.index))
            {
                Debug.LogError(GetType().ToString() + "::ReadDataDelegate()[ exist key : " + _table.index);
                continue;
            }

            m_recordList.Add(_table.index, _table);
        }
    }

    public void WriteDataDelegate(BinaryWriter bw)
    {
        bw.Write(m_recordList.Count);               //전체 개수
        foreach (KeyValuePair<int, SpawnRecord> pair in m_recordList)
        {
            pair.Value.Write(bw);
        }
    }
    
    
    /// <summary>
    /// Returns null if the index already exists, so an existing layout is never replaced here.
    /// Otherwise it creates an empty record and stores it.
    /// </summary>
    public SpawnRecord AddRecord(int _index)
    {
        if (GetRecord(_index) != null)
            return null;
        SpawnRecord _record = new SpawnRecord(_index);
        SetRecord(_record);
        return _record;
    }

    /// <summary>
    /// Logs an error and returns null when absent, including when AddRecord is only checking for
    /// existence.
    /// </summary>
    public SpawnRecord GetRecord(int _index)
    {
        if (!m_recordList.ContainsKey(_index))
        {
            Debug.LogError(GetType().ToString() + "::GetRecord()[ActionTable::GetRecord()[not find : " + _index);
            return null;
        }
        return m_recordList[_index];
    }

    /// <summary>
    /// Unlike the loaders, this overwrites an existing entry with the same index; null is ignored.
    /// </summary>
    public void SetRecord(SpawnRecord _record)
    {
        if (_record == null)
            return;

        if (m_recordList.ContainsKey(_record.index))
            m_recordList[_record.index] = _record;
        else
            m_recordList.Add(_record.index, _record);
    }
}
