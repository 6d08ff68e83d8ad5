/*
 * Pairs an equipment slot with an index and converts both to and from a string-valued dictionary
 * for JSON saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipData  
{
    public eEQUIP equip = eEQUIP.NONE;

    public int index = 0; 

    public EquipData(eEQUIP _equip, int _index)
    {
        equip = _equip; 
        index = _index; 
    }    

    public EquipData(Dictionary<string, object> _data)
    {
        SetData(_data); 
    }

    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        // Both values are stored as strings, with the enum stored by name. SetData turns them back
        // through Converter.Get.
        data.Add("equip", equip.ToString());
        data.Add("index", index.ToString()); 

        return data;
    }

    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        // Missing keys fall back to NONE and 0. A null dictionary logs an error and leaves the
        // current values unchanged.
        equip = Converter.Get<eEQUIP>(_data, "equip", eEQUIP.NONE);
        index = Converter.Get<int>(_data, "index", 0); 
    }
}
