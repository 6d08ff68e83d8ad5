/*
 * Stores one stage's star count and score by stage index, converting them to and from a string
 * dictionary for saving. It caches the map-table record for that index on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData  
{   
    public int index = -1; 

    public int star = 0;
    public int score = 0;

    private MapRecord m_mapRecord = null; 

    public StageData(int _idx)
    {
        index = _idx; 
    }

    public StageData(Dictionary<string, object> _data)
    {
        SetData(_data); 
    }

    public MapRecord getRecord
    {
        get 
        {
            if( null == m_mapRecord )
            {
                // The record is looked up once, so a later change to index keeps the old record. A
                // null result is retried on the next read.
                m_mapRecord = XcSingleton<TableMgr>.Instance.mapTable.GetRecord(index); 
            }
            return m_mapRecord; 
        }
    }

    public void SetData(Dictionary<string, object> _data)
    {
        // A missing index keeps the current value, which is -1 when loading through the dictionary
        // constructor.
        index = Converter.Get<int>(_data, "index", this.index); 
        star = Converter.Get<int>(_data, "star", 0); 
        score = Converter.Get<int>(_data, "score", 0); 
    }

    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data.Add("index", index.ToString()); 
        data.Add("star", star.ToString());
        data.Add("score", score.ToString()); 

        return data; 
    }
}
