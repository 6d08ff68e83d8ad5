/*
 * Keeps one StatUpData per stat kind, passing "stat_12" to the InfoManagement base. GetStatUpData
 * finds the entry whose table record has the requested type and creates and appends one when none
 * exists, so every query through it also fills the list. Level and value lookups go through that
 * entry. The tower asset path, shield index and weapon index are all derived from a stat level by
 * integer division, an offset and a cap. GetData and SetData convert the list under "stat".
 */
using System.Collections.Generic;

using UnityEngine;

public class StatDataManagement : InfoManagement
{
    List<StatUpData> statDataList = new List<StatUpData>();

    public StatDataManagement()
        : base("stat_12")
    { }

    /// <summary>
    /// Tower models step every 5 hp levels, capped at 20. For example, hp level 12 gives 12/5+1 =
    /// 3, so "Tower/Tower_3", and level 95 or above gives 20. All other kinds get an empty string.
    /// </summary>
    public string GetPath(eSTAT_KIND _kind)
    {
        switch (_kind)
        {
            case eSTAT_KIND.TOWER:
                {
                    int idx = GetStatUpData(_kind).GetStat(eSTAT.hp).level / 5 + 1;
                    if (20 < idx)
                        idx = 20;
                    return string.Format("Tower/Tower_{0}", idx);
                }
            case eSTAT_KIND.WORKER:
                return string.Empty;
        }
        return string.Empty;
    }
    /// <summary>
    /// Archers use the range 400–409 and every other kind uses 200–258, one step per 5 defence
    /// levels. For example, defence 23 gives 404 for an archer and 204 otherwise.
    /// </summary>
    public int GetShieldIdx(eSTAT_KIND _kind)
    {
        if (_kind == eSTAT_KIND.ARCHER)
        {
            int lv = GetStatLevel(_kind, eSTAT.defence) / 5 + 400;
            if (409 < lv)
                lv = 409;
            return lv;
        }

        {
            int lv = GetStatLevel(_kind, eSTAT.defence) / 5 + 200;
            if (258 < lv)
                lv = 258;
            return lv;
        }
    }
    /// <summary>
    /// Returns 0 and logs an error when either the kind entry or the stat entry is missing.
    /// </summary>
    public int GetStatLevel(eSTAT_KIND _kind, eSTAT _stat)
    {
        StatUpData record = GetStatUpData(_kind);
        if (null == record)
        {
            Debug.LogError("GetStatValue()[null == StatUpData] : " + _kind + " : " + _stat);
            return 0;
        }

        StatData stat = record.GetStat(_stat);
        if (null == stat)
        {
            Debug.LogError("GetStatValue()[null == StatData] : " + _kind + " : " + _stat);
            return 0;
        }

        return stat.level;
    }
    public int GetLevel(eSTAT_KIND _kind)
    {
        StatUpData record = GetStatUpData(_kind);
        if (null == record)
        {
            Debug.LogError("GetStatValue()[null == StatUpData] : " + _kind );
            return 0;
        }
        return record.lv;
    }
    public int GetStatValue(eSTAT_KIND _kind, eSTAT _stat)
    {
        StatUpData record = GetStatUpData(_kind);
        if (null == record)
        {
            Debug.LogError("GetStatValue()[null == StatUpData] : " + _kind + " : " + _stat);
            return 0;
        }

        StatData stat = record.GetStat(_stat);
        if (null == stat)
        {
            Debug.LogError("GetStatValue()[null == StatData] : " + _kind + " : " + _stat);
            return 0;
        }

        // Turns the stored level into an actual stat value through the kind's table record.
        return record.getRecord.GetStatValue(_stat,stat.level);
    }
    /// <summary>
    /// One weapon step per 3 attack levels, offset and capped per kind. For example, a sword at
    /// attack 10 gives 10/3+100 = 103. Kinds without a case, such as TOWER, return 0.
    /// </summary>
    public int GetWeaponIdx(eSTAT_KIND _kind )
    {
        const int totalCount = 3;
        int lv = GetStatLevel(_kind, eSTAT.attack);
        int idx = 0;
        switch (_kind)
        {
            case eSTAT_KIND.WORKER:
                idx = lv / totalCount + 1;
                if (23 < idx)
                    idx = 23;
                return idx;

            case eSTAT_KIND.SWORD:
                idx = lv / totalCount + 100;
                if (133 < idx)
                    idx = 133;
                return idx;

            case eSTAT_KIND.ARCHER:
                idx = lv / totalCount + 300;
                if (305 < idx)
                    idx = 305;
                return idx;

            case eSTAT_KIND.SPEAR:
                idx = lv / totalCount + 500;
                if (524 < idx)
                    idx = 524;
                return idx;
        }

        return 0;

    }

    public StatUpData GetStatUpData(eSTAT_KIND _kind)
    {
        StatUpData data = statDataList.Find((_search) => { return _search.getRecord.type == _kind;});
        if (null == data)
        {
            data = new StatUpData(_kind);
            statDataList.Add(data);
        }
        return data;
    }

    public override Dictionary<string, object> GetData()
    {
        m_jsonData.Clear();

        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < statDataList.Count; idx++)
        {
            list.Add(statDataList[idx].GetData());
        }
        m_jsonData.Add("stat", list);

        return m_jsonData;
    }

    public override void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        // The list is cleared before the key check, so data without "stat" leaves it empty until
        // lookups recreate entries.
        statDataList.Clear();

        if (true == _data.ContainsKey("stat"))
        {
            List<object> _userListTemp = (_data["stat"]) as List<object>;
            if (null == _userListTemp)
            {
                Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                StatUpData data = new StatUpData(_userListTemp[i] as Dictionary<string, object>);
                statDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// Gives tower, worker and sword a level of 1, creating their entries. The list is not cleared
    /// here, and other kinds are created later on first lookup.
    /// </summary>
    public override void Init()
    {
        base.Init();

        StatUpData data = GetStatUpData(eSTAT_KIND.TOWER);
        data.lv = 1;

        data = GetStatUpData(eSTAT_KIND.WORKER);
        data.lv = 1;

        data = GetStatUpData(eSTAT_KIND.SWORD);
        data.lv = 1;

    }
}
