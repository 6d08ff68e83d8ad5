/*
 * UserData holds the player's progress: level and experience, inventory slots, equipment slot
 * assignments, stat entries and stone-age counts. GetData and SetData map each list to and from
 * dictionaries under "inven", "equip", "stat" and "stoneage". Inventory slots are reused rather
 * than removed: DeleteInven zeroes a slot and AddInven fills the first zeroed slot before
 * appending. Equipment refers to items by slot index and resolves them through GetInven_slot.
 * UserDataManagement wraps one UserData, passing "userData" to its base, and Init and ResetData
 * both give table item 1 equipped.
 */
using System.Collections.Generic;

public class UserData
{
    /// <summary>
    /// Entries created through GetStatData with _isCreate start at level 0.
    /// </summary>
    public List<StatData> statList = new List<StatData>();

    public List<InvenData> invenList = new List<InvenData>();
    public List<EquipData> equipList = new List<EquipData>();

    int m_exp = 0;
    int m_level = 1;
    int m_tableIdx = 1;
    public List<StoneAgeData> stoneAgeList = new List<StoneAgeData>();

    public UserData(Dictionary<string, object> _data)
    {
        SetData(_data);
    }
    public UserData(int _tableIdx)
    {
        m_tableIdx = _tableIdx;
    }

    /// <summary>
    /// Returns null for a missing stat unless _isCreate is set, in which case a level-0 entry is
    /// appended and returned.
    /// </summary>
    public StatData GetStatData(eSTAT _stat, bool _isCreate = false)
    {
        StatData stat = statList.Find((_search) => { return _search.type == _stat; });
        if (null == stat && _isCreate)
        {
            stat = new StatData(_stat, 0);
            statList.Add(stat);
        }
        return stat;
    }
    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        jsonData.Add("tableIdx", m_tableIdx.ToString());
        jsonData.Add("level", m_level.ToString());
        jsonData.Add("exp", m_exp.ToString());

        List<Dictionary<string, object>> jsonList = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < invenList.Count; idx++)
        {
            jsonList.Add(invenList[idx].GetData());
        }
        jsonData.Add("inven", jsonList);

        jsonList = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < equipList.Count; idx++)
        {
            jsonList.Add(equipList[idx].GetData());
        }
        jsonData.Add("equip", jsonList);

        jsonList = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < statList.Count; idx++)
        {
            jsonList.Add(statList[idx].GetData());
        }
        jsonData.Add("stat", jsonList);


        jsonList = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < stoneAgeList.Count; idx++)
        {
            jsonList.Add(stoneAgeList[idx].GetData());
        }
        jsonData.Add("stoneage", jsonList);

        return jsonData;
    }
    /// <summary>
    /// Each section is cleared just before it is read. If a section holds something other than a
    /// list, the method logs and returns, and the sections after it keep their previous contents.
    /// </summary>
    public void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            UnityEngine.Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }


        // Missing keys fall back to table index 1, level 1 and exp 0, matching the field defaults.
        m_tableIdx = Converter.Get<int>(_data, "tableIdx", 1);
        m_level = Converter.Get<int>(_data, "level", 1);
        m_exp = Converter.Get<int>(_data, "exp", 0);

        invenList.Clear();
        if (true == _data.ContainsKey("inven"))
        {
            List<object> _userListTemp = (_data["inven"]) as List<object>;
            if (null == _userListTemp)
            {
                UnityEngine.Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                InvenData inven = new InvenData(_userListTemp[i] as Dictionary<string, object>);
                invenList.Add(inven);
            }
        }

        equipList.Clear();
        if (true == _data.ContainsKey("equip"))
        {
            List<object> _userListTemp = (_data["equip"]) as List<object>;
            if (null == _userListTemp)
            {
                UnityEngine.Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                EquipData data = new EquipData(_userListTemp[i] as Dictionary<string, object>);
                equipList.Add(data);
            }
        }


        statList.Clear();
        if (true == _data.ContainsKey("stat"))
        {
            List<object> _userListTemp = (_data["stat"]) as List<object>;
            if (null == _userListTemp)
            {
                UnityEngine.Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                StatData data = new StatData(_userListTemp[i] as Dictionary<string, object>);
                statList.Add(data);
            }
        }

        stoneAgeList.Clear();
        if (true == _data.ContainsKey("stoneage"))
        {
            List<object> _userListTemp = (_data["stoneage"]) as List<object>;
            if (null == _userListTemp)
            {
                UnityEngine.Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                StoneAgeData data = new StoneAgeData(_userListTemp[i] as Dictionary<string, object>);
                stoneAgeList.Add(data);
            }
        }

    }

    /// <summary>
    /// Matching is by slot index only, so any equip entry pointing at the slot counts.
    /// </summary>
    public bool IsEquip(InvenData _inven)
    {
        EquipData data = equipList.Find((_find) => { return (_find.index == _inven.index); });
        if (null == data)
            return false;
        return true;
    }
    /// <summary>
    /// Every entry of the requested type adds its value, so duplicate entries stack.
    /// </summary>
    public int GetStatValue(eSTAT _stat)
    {
        int value = 0;
        for (int i = 0; i < statList.Count; i++)
        {
            StatData data = statList[i];
            if (null == data || data.type != _stat)
                continue;

            value += StatRecord.GetStatValue(data);
        }
        return value;
    }

    /// <summary>
    /// Equipment that points at a slot no longer in the list is logged and skipped, contributing
    /// nothing.
    /// </summary>
    public int GetEquipStatValue(eSTAT _stat)
    {
        int value = 0;
        for (int i = 0; i < equipList.Count; i++)
        {
            InvenData data = GetInven_slot(equipList[i].index);
            if (null == data)
            {
                UnityEngine.Debug.LogError("InvenDataManager::GetEquipStatValue()[ " + _stat);
                continue;
            }
            value += data.GetStatValue(_stat);
        }
        return value;
    }

    /// <summary>
    /// Ignores null and non-EQUIP items. An existing entry for the same equip type is redirected to
    /// this slot, otherwise one is appended, so this method keeps at most one entry per equip type.
    /// </summary>
    public void SetEquip(InvenData _inven)
    {
        if (null == _inven)
            return;

        if (_inven.getItemRecord.type != eITEM_TYPE.EQUIP)
            return;

        for (int i = 0; i < equipList.Count; i++)
        {
            EquipData data = equipList[i];
            if (data.equip == _inven.getItemRecord.getEquipType)
            {
                data.index = _inven.index;
                return;
            }
        }

        equipList.Add(new EquipData(_inven.getItemRecord.getEquipType, _inven.index));
    }
    /// <summary>
    /// Returns the level of the item in the first matching slot, or 1 when nothing is equipped
    /// there or its slot is missing.
    /// </summary>
    public int GetEquipLevel(eEQUIP _equipType)
    {

        for (int i = 0; i < equipList.Count; i++)
        {
            EquipData data = equipList[i];
            if (data.equip == _equipType)
            {
                InvenData inven = GetInven_slot(equipList[i].index);
                if (null != inven)
                    return inven.level;
            }
        }
        return 1;
    }
    public InvenData GetInven_slot(int _index)
    {
        return invenList.Find((_search) => { return _search.index == _index; });
    }
    /// <summary>
    /// A slot with tableIdx 0 counts as free and is filled first. For example, with slots 0, 1 and
    /// 2 where slot 1 was deleted, the item goes into slot 1. With no free slot, the new index is
    /// the list count, here 3, which matches its position as long as entries are never removed.
    /// </summary>
    public InvenData AddInven(int _tableIdx, int _count)
    {
        for (int idx = 0; idx < invenList.Count; idx++)
        {
            InvenData inven = invenList[idx];
            if (inven.tableIdx == 0)
            {
                inven.tableIdx = _tableIdx;
                inven.count = _count;
                return inven;
            }
        }

        InvenData data = new InvenData(invenList.Count, _tableIdx, _count);
        invenList.Add(data);
        return data;
    }
    /// <summary>
    /// Finds the entry by reference and blanks it in place so slot indices stay stable. Equip
    /// entries that point at it are left as they are.
    /// </summary>
    public void DeleteInven(InvenData _invenData)
    {
        for (int idx = 0; idx < invenList.Count; idx++)
        {
            InvenData inven = invenList[idx];
            if (inven == _invenData)
            {
                invenList[idx].tableIdx = 0;
                invenList[idx].count = 0;
                break;
            }
        }
    }

    public int getTableIdx
    {
        get { return m_tableIdx; }
    }
    public int getLevel
    {
        get { return m_level; }
    }
    /// <summary>
    /// Total of all stat levels across entries.
    /// </summary>
    public int getUseStat
    {
        get
        {
            int counting = 0;
            for (int i = 0; i < statList.Count; i++)
            {
                counting += statList[i].level;
            }
            return counting;
        }
    }
    /// <summary>
    /// Levels below 1 are clamped to 1.
    /// </summary>
    public void SetLevel(int _level)
    {
        m_level = _level;
        if (m_level <= 0)
            m_level = 1;
    }
    public int getExp
    {
        get { return m_exp; }
    }
    /// <summary>
    /// Experience needed for the next level grows linearly: 50 per level.
    /// </summary>
    public int getMaxExp
    {
        get { return m_level * 50; }
    }
    /// <summary>
    /// Overflow carries into further levels. At level 1, SetExp(130) subtracts 50 to reach level 2
    /// with 80 left, and 80 is under the new threshold of 100, so it stops there. Negative values
    /// are stored as they are.
    /// </summary>
    public void SetExp(int _exp)
    {
        m_exp = _exp;
        while (m_exp >= getMaxExp)
        {
            m_exp -= getMaxExp;
            SetLevel(getLevel + 1);
        }
    }

    public void AddExp(int _exp)
    {
        SetExp(m_exp + _exp);
    }


    /// <summary>
    /// Increments the count of an existing entry with this index, or appends a new entry with count
    /// 1.
    /// </summary>
    public void AddStoneAge(int _index)
    {
        for (int idx = 0; idx < stoneAgeList.Count; idx++)
        {
            if (stoneAgeList[idx].tableIdx == _index)
            {
                stoneAgeList[idx].count += 1;
                return;
            }
        }

        stoneAgeList.Add(new StoneAgeData( _index, 1 ));
    }

    /// <summary>
    /// Each matching entry contributes its record's stat_value times its count.
    /// </summary>
    public int GetStoneAgeStatValue(eSTAT _stat)
    {
        int value = 0;
        for (int idx = 0; idx < stoneAgeList.Count; idx++)
        {
            if (stoneAgeList[idx].getRecord.stat.stat == _stat)
            {
                value += stoneAgeList[idx].getRecord.stat.stat_value * stoneAgeList[idx].count;
            }
        }
        return value;
    }
}

public class UserDataManagement : InfoManagement
{
    /// <summary>
    /// Null until Init or SetData has run; GetData and ResetData dereference it.
    /// </summary>
    public UserData userData;
    public UserDataManagement()
        : base("userData")
    { }

    public override Dictionary<string, object> GetData()
    {
        return userData.GetData();
    }

    /// <summary>
    /// Replaces the whole UserData; null input keeps the previous one.
    /// </summary>
    public override void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            UnityEngine.Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        userData = new UserData(_data);
    }

    public override void Init()
    {
        base.Init();

        // Fresh data with table index 1 at level 1. The starter item takes slot 0 because the
        // inventory is empty, and SetEquip equips it only if its record is of type EQUIP.
        userData = new UserData(1);
        userData.SetLevel(1);

        InvenData inven = userData.AddInven(1, 1);
        userData.SetEquip(inven);
    }

    /// <summary>
    /// Clears inventory, equipment and stats but keeps level, exp, table index and stone-age
    /// counts, then re-adds the starter item in slot 0.
    /// </summary>
    public void ResetData()
    {
        userData.invenList.Clear();
        userData.equipList.Clear();
        userData.statList.Clear();

        InvenData inven = userData.AddInven(1, 1);
        userData.SetEquip(inven);
    }
}
