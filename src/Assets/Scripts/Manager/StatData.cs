/*
 * Pairs a stat type with a level. GetData writes both as strings, and SetData reads them back
 * through Converter, falling back to eSTAT.none and level 0.
 */
using System.Collections.Generic;

public class StatData
{
    public eSTAT type;
    public int level;

    public StatData(eSTAT _type, int _level)
    {
        type = _type;
        level = _level;
    }
    /// <summary>
    /// With a null dictionary, SetData logs and returns, so type and level keep their field
    /// defaults.
    /// </summary>
    public StatData( Dictionary<string, object> _data)
    {
        SetData(_data);
    }

    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();


        jsonData.Add("type", type.ToString());
        jsonData.Add("level", level.ToString());

        return jsonData;
    }
    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            UnityEngine.Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        type = Converter.Get<eSTAT>(_data, "type", eSTAT.none);
        level = Converter.Get<int>(_data, "level", 0);
    }
}
