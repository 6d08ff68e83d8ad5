/*
 * Counts how many times one table entry was added, and writes tableIdx and count to a dictionary
 * as strings. Reading back defaults both to 0.
 */
using System.Collections.Generic;

public class StoneAgeData
{
    public int tableIdx;
    /// <summary>
    /// Incremented by UserData.AddStoneAge. GetStoneAgeStatValue multiplies the record's stat value
    /// by it.
    /// </summary>
    public int count;
    StoneAgeRecord m_record;

    public StoneAgeData(int _tableIdx, int _count)
    {
        this.tableIdx = _tableIdx;
        this.count = _count;
    }
    public StoneAgeData(Dictionary<string, object> _data)
    {
        SetData(_data);
    }
    /// <summary>
    /// Returns the m_record field as it stands.
    /// </summary>
    public StoneAgeRecord getRecord
    {
        get
        {
            if (null == m_record)
            {
            }
            return m_record;
        }
    }
    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        jsonData.Add("tableIdx", tableIdx.ToString());
        jsonData.Add("count", count.ToString());
        return jsonData;
    }
    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            UnityEngine.Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        tableIdx = Converter.Get<int>(_data, "tableIdx", 0);
        count = Converter.Get<int>(_data, "count", 0);
    }
}
