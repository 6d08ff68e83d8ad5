/*
 * Represents one owned item: its slot index, item-table key, stack count and level. The table
 * record is looked up lazily and cached. Level drives both the level-up cost and the stat values
 * taken from that record, and GetData and SetData convert the fields to and from strings for
 * saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 인벤
/// <summary>
/// 당신의 소유 아이템 
/// </summary>
public class InvenData 
{
    public int index; 

    public int tableIdx; 

    public int count; 

    public int level;

    private ItemRecord m_itemRecord = null; 
    

    public InvenData(int _index, int _tableIdx, int _count)
    {
        index = _index; 
        tableIdx = _tableIdx; 
        count = _count; 
        level = 1; 
    }    

    public InvenData(Dictionary<string, object> _data)
    {
        SetData(_data); 
    }


    /// <summary>
    /// The record is fetched by tableIdx and cached, so a later change to tableIdx keeps the old
    /// record. A null lookup is retried on the next access.
    /// </summary>
    public ItemRecord getItemRecord
    {
        get 
        {
            if (null == m_itemRecord)
            {
                m_itemRecord = XcSingleton<TableMgr>.Instance.itemTable.GetRecord(tableIdx);
            }
            return m_itemRecord;
        }
    }

    public void LevelUp()
    {
        level++; 
    }

    /// <summary>
    /// Requires tableIdx to have an item-table record; otherwise getItemRecord is null and this
    /// call throws. GetStatValue has the same requirement.
    /// </summary>
    public long GetNeedLvUp()
    {
        return getItemRecord.GetNeed(level);
    }

    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data.Add("index", index.ToString());
        data.Add("tableIdx", tableIdx.ToString());
        data.Add("level", level.ToString());
        data.Add("count", count.ToString());

        return data;
    }

    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        index = Converter.Get<int>(_data, "index", 0);
        tableIdx = Converter.Get<int>(_data, "tableIdx", 0);
        // A missing level loads as 0, whereas the first constructor starts items at level 1.
        level = Converter.Get<int>(_data, "level", 0);
        count = Converter.Get<int>(_data, "count", 0);
    }

    public int GetStatValue(eSTAT _stat)
    {
        return getItemRecord.GetStatValue(_stat, level); 
    }
}
