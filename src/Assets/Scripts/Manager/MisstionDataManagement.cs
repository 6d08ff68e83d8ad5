/*
 * Tracks mission progress and the daily-reward timer, saved under the name md_12. Each mission
 * type has one MisstionSaveData, which GetMisstionSaveData creates on first request only when the
 * mission table has a level-1 record for it. Event methods such as KillMob and ShowAds raise a
 * counter. While the mission is still idle, they move it to reward once check_amount is reached
 * and set isNeedSave for GameInfoMgr's timed write. CheckDayReward instead compares elapsed days
 * with check_amount and saves immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MisstionDataManagement : InfoManagement
{
    /// <summary>
    /// Holds DateTime ticks (100-nanosecond units) of the last daily-reward grant or of
    /// initialisation. CheckDayReward measures elapsed time from this value.
    /// </summary>
    public long day_reward_time = 0; 

    private List<MisstionSaveData> m_misstionDataList = new List<MisstionSaveData>();

    public MisstionDataManagement() : base("md_12")
    {}

    #region GameResult
    public void GameResult_star()
    {
        MisstionSaveData data = GetMisstionSaveData(eMISSTION_TYPE.star_collect); 

        if( null == data )
        {
            return; 
        }

        // The count is set to stageData's total stars rather than incremented. It is updated even
        // after the mission leaves idle, but only the idle path below sets isNeedSave.
        data.complete_count = GameInfoMgr.Instance.stageData.GetTotalStar();

        // 완료했다면 보상테이블로 넘김..
        if( true == (data.state != eMISSTION_STATE.idle) )
        {
            return; 
        }

        if( null == data.getRecord )
        {
            return; 
        }

        // Example: with check_amount 30, a total of 32 stars moves the mission to reward, while 29
        // leaves it idle.
        if( data.complete_count >= data.getRecord.check_amount )
        {
            data.state = eMISSTION_STATE.reward; 
        }

        isNeedSave = true; 
    }

    #endregion

    #region Achievement

    public void ShowAds()
    {
        MisstionSaveData data = GetMisstionSaveData(eMISSTION_TYPE.show_ads); 
        if (null == data)
        {
            return;
        }

        // Counting continues after the mission leaves idle, but isNeedSave is then not set, so
        // those later counts are written only with some other saved change. KillMob and KillTower
        // follow the same pattern.
        data.complete_count++;

        // 완료했다면 보상테이블로 넘김..
        if (true == (data.state != eMISSTION_STATE.idle) )
        {
            return;
        }

        // A mission with no record keeps counting but never completes.
        if (null != data.getRecord && data.complete_count >= data.getRecord.check_amount)
        {
            data.state = eMISSTION_STATE.reward;
        }

        isNeedSave = true;
    }

    public void KillMob()
    {
        MisstionSaveData data = GetMisstionSaveData(eMISSTION_TYPE.kill_monster); 
        
        if( null == data )
        {
            return; 
        }

        data.complete_count ++; 

        // 완료했다면 보상테이블로 넘김..
        if( true == (data.state != eMISSTION_STATE.idle) )
        {
            return; 
        }

        if (null != data.getRecord && data.complete_count >= data.getRecord.check_amount)
        {
            data.state = eMISSTION_STATE.reward;
        }

        isNeedSave = true;
    }

    public void KillTower()
    {
        MisstionSaveData data = GetMisstionSaveData(eMISSTION_TYPE.kill_tower);

        if (null == data)
        {
            return;
        }

        data.complete_count++;

        // 완료했다면 보상테이블로 넘김..
        if (true == (data.state != eMISSTION_STATE.idle) )
        {
            return;
        }

        if (null != data.getRecord && data.complete_count >= data.getRecord.check_amount)
        {
            data.state = eMISSTION_STATE.reward;
        }

        isNeedSave = true;
    }
    #endregion

    /// <summary>
    /// Completes an idle mission outright, ignoring both its count and check_amount. A mission
    /// already out of idle is left unchanged.
    /// </summary>
    public void SetMisstion(eMISSTION_TYPE _misstion)
    {
        MisstionSaveData data = GetMisstionSaveData(_misstion);

        if (null == data)
        {
            return;
        }

        // 완료했다면 보상테이블로 넘김..
        if ( eMISSTION_STATE.idle != data.state )
        {
            return;
        }

        data.state = eMISSTION_STATE.reward;
        isNeedSave = true;
    }

    /// <summary>
    /// Returns true as soon as any mission that has a table record is waiting in the reward state.
    /// </summary>
    public bool IsCompleteMisstion()
    {
        for (int i = 0; i < m_misstionDataList.Count; i++) 
        {
            var data = m_misstionDataList[i]; 
            if( null == data )
            {
                continue; 
            }

            if( null == data.getRecord )
            {
                continue; 
            }

            if( eMISSTION_STATE.reward == data.state )
            {
                return true; 
            }
        }

        return false; 
    }

    /// <summary>
    /// Compares a caller-supplied count with check_amount without storing it in complete_count.
    /// Example: with check_amount 5, a count of 5 completes the mission and 4 does nothing.
    /// isNeedSave is set only on completion.
    /// </summary>
    public void SetMisstion(eMISSTION_TYPE _misstion, int _count)
    {
        MisstionSaveData data = GetMisstionSaveData(_misstion);

        if (null == data)
        {
            return;
        }

        // 완료했다면 보상테이블로 넘김..
        if ( eMISSTION_STATE.idle != data.state )
        {
            return;
        }

        if( null == data.getRecord )
        {
            return; 
        }

        if( data.getRecord.check_amount <= _count )
        {
            data.state = eMISSTION_STATE.reward; 
            isNeedSave = true;
        }
    }

    public void CheckDayReward()
    {
        MisstionSaveData data = GetMisstionSaveData(eMISSTION_TYPE.day_reward); 

        if (null == data)
        {
            return;
        }

        // 완료했다면 보상테이블로 넘김..
        if (eMISSTION_STATE.idle != data.state)
        {
            return;
        }

        // Example: if day_reward_time was 36 hours ago, TotalDays is 1.5, so a check_amount of 1
        // grants the reward and restarts the timer from now.
        long ticksTemp = DateTime.Now.Ticks - day_reward_time; 
        TimeSpan tsTemp = new TimeSpan(ticksTemp); 

        if(data.getRecord.check_amount <= tsTemp.TotalDays)
        {
            data.state = eMISSTION_STATE.reward; 
            // 확인 시간 갱신.. 
            day_reward_time = DateTime.Now.Ticks; 
            // This writes every mission at once and clears isNeedSave, so pending event changes go
            // out in the same file.
            Save();
        }
    }

    /// <summary>
    /// 미션리스트 
    /// </summary>
    public List<MisstionSaveData> getMisstionList
    {
        get 
        {
            return m_misstionDataList;   
        }
    }

    /// <summary>
    /// 미션 데이터 획득.
    /// </summary>
    public MisstionSaveData GetMisstionSaveData(eMISSTION_TYPE _misstionType)
    {
        // 있으먼 return 
        MisstionSaveData data = m_misstionDataList.Find((_find) => { return _find.misstion_type == (int)_misstionType; }); 
        if( null != data )
        {
            return data; 
        }

        data = new MisstionSaveData((int)_misstionType, 1); 

        if( null == data.getRecord )
        {
            return null; 
        }

        // add
        m_misstionDataList.Add(data); 

        return data; 
    }

    public override Dictionary<string, object> GetData()
    {
        m_jsonData.Clear();

        // Ticks are written as a decimal string and parsed back by Converter.Get in SetData.
        m_jsonData.Add("rewardDay", day_reward_time.ToString()); 

        List<Dictionary<string, object>> _userListTemp = new List<Dictionary<string, object>>();
        for (int i = 0; i < m_misstionDataList.Count; i++) 
        {
            _userListTemp.Add(m_misstionDataList[i].GetData());
        }

        m_jsonData.Add("mlist", _userListTemp);

        return m_jsonData; 
    }

    public override void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        // A missing rewardDay starts the daily timer from now, the same as Init.
        day_reward_time = Converter.Get<long>(_data, "rewardDay", DateTime.Now.Ticks); 

        if (_data.ContainsKey("mlist"))
        {
            // If mlist is absent, the current list is kept. If it is present but not a list,
            // loading stops after the timer has been set.
            List<object> _userListTemp = _data["mlist"] as List<object>;
            if (null == _userListTemp)
            {               
                Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            m_misstionDataList.Clear();
            for (int i = 0; i < _userListTemp.Count; i++) 
            {
                // Loaded entries are added without the record check that GetMisstionSaveData
                // applies, so an entry with no table record can stay in the list.
                // IsCompleteMisstion skips such entries.
                MisstionSaveData data= new MisstionSaveData( _userListTemp[i] as Dictionary<string, object>); 
                m_misstionDataList.Add(data); 
            }
        }
    }

    public override void Init()
    {
        base.Init();

        day_reward_time = 0; 

        m_misstionDataList.Clear(); 

        // 시간 설정.
        day_reward_time = DateTime.Now.Ticks; 
    }
}
