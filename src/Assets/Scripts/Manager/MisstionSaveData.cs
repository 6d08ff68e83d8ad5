/*
 * Holds one mission's progress: its type as an int, its level, its counter and its state. It
 * converts these to and from a dictionary with one-letter keys for saving. getRecord fetches the
 * matching mission-table record and fetches it again whenever the type or level no longer matches
 * the cached one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MisstionSaveData  
{
    public int misstion_type = 0; 

    public int level= 1; 

    public int complete_count = 0; 

    public eMISSTION_STATE state = eMISSTION_STATE.idle; 

    private MisstionRecord m_misstionRecord = null; 

    public MisstionSaveData(int _misstionType, int _level)
    {
        misstion_type = _misstionType; 
        level = _level; 
    }

    public MisstionSaveData(Dictionary<string, object> _data)
    {
        SetData(_data); 
    }

    public void SetData(Dictionary<string, object> _data)
    {
        // A missing type keeps the current value, which is 0 when loading through the dictionary
        // constructor. Level defaults to 1 and the count to 0.
        misstion_type = Converter.Get<int>(_data, "m", misstion_type); 
        level = Converter.Get<int>(_data, "l", 1); 
        state = Converter.Get<eMISSTION_STATE>(_data, "s", eMISSTION_STATE.idle); 
        complete_count = Converter.Get<int>(_data, "c", 0); 
    }

    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        
        data.Add("m", misstion_type.ToString()); 
        data.Add("l", level.ToString()); 
        data.Add("s", state.ToString()); 
        data.Add("c", complete_count.ToString()); 

        return data; 
    }

    public MisstionRecord getRecord
    {
        get 
        {
            // Example: after level changes from 1 to 2, the cached level-1 record fails the
            // CompareTo check, so the next read looks up level 2. A null lookup is retried on
            // every access.
            if (null == m_misstionRecord || ((int)m_misstionRecord.check_type != misstion_type || m_misstionRecord.level.CompareTo(level) != 0) )
            {
                m_misstionRecord = XcSingleton<TableMgr>.Instance.misstionTable.GetRecord((eMISSTION_TYPE)misstion_type, level);
            }

            return m_misstionRecord; 
        }
    }
}
