/*
 * Keeps the best result of each stage (score and stars) and works out the current stage from it,
 * passing "stage_12" to the InfoManagement base. Every change to the list goes through ResetStage:
 * AddStage, Init and a SetData that gets past its null and list checks. ResetStage sets stageIdx
 * to one past the highest index with at least one star. GetStageState compares indices against
 * stageIdx. GetData and SetData convert the list to and from a dictionary under "stage".
 */
using System.Collections.Generic;

using UnityEngine;

public class StageDataManagement : InfoManagement
{
    /// <summary>
    /// Current playable stage; recomputed by ResetStage rather than set directly.
    /// </summary>
    public int stageIdx = 1;
    public List<StageData> stageList = new List<StageData>();

    public StageDataManagement()
        : base("stage_12")
    { }

    public int GetTotalStar()
    {
        int star = 0;
        for (int idx = 0; idx < stageList.Count; idx++)
        {
            StageData data = stageList[idx];
            if (null == data)
                continue;

            star += data.star;
        }
        return star;
    }

    /// <summary>
    /// The local stageIdx shadows the field. For example, entries 1 (2 stars), 2 (3 stars) and 3 (0
    /// stars) give 2, so the field becomes 3. An empty list or no starred stage gives 1.
    /// </summary>
    public void ResetStage()
    {
        int stageIdx = 0;
        for (int idx = 0; idx < stageList.Count; idx++)
        {
            StageData data = stageList[idx];
            if (null == data)
                continue;
            if (0 >= data.star)
                continue;
            if (stageIdx < data.index)
                stageIdx = data.index;
        }
        this.stageIdx = stageIdx + 1;
    }

    /// <summary>
    /// Stage equal to current is READY, a higher one is CLOSE and a lower one is OPEN.
    /// </summary>
    public eSTAGE_STATE GetStageState(int _index)
    {
        if (stageIdx == _index)
            return eSTAGE_STATE.READY;
        if( stageIdx < _index )
            return eSTAGE_STATE.CLOSE;
        return eSTAGE_STATE.OPEN;
    }

    public void AddStage(int _index, int _time, int _star)
    {
        StageData stage = GetStage(_index);
        if (null == stage)
        {
            stageList.Add(stage = new StageData(_index));
            stage.score = _time;
            stage.star = _star;
            ResetStage();
        }
        else
        {
            // A score of 0 counts as no result yet, and otherwise a lower time wins: an existing
            // 40 is replaced by 35 but kept against 45. The stars are overwritten together with
            // the score.
            if (0 == stage.score || stage.score > _time)
            {
                stage.score = _time;
                stage.star = _star;
                ResetStage();
            }
        }
    }

    /// <summary>
    /// Stage 1 is created and appended on demand, so AddStage for index 1 always takes its update
    /// branch. Any other missing index returns null.
    /// </summary>
    public StageData GetStage(int _index)
    {
        StageData stage = stageList.Find((_search) => { return _search.index == _index; });
        if (null == stage)
        {
            if (1 == _index)
            {
                stage = new StageData(1);
                stageList.Add(stage);
            }
        }
        return stage;
    }

    public override void Init()
    {
        base.Init();

        stageList.Clear();
        ResetStage();
    }

    public override Dictionary<string, object> GetData()
    {
        m_jsonData.Clear();

        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        for (int idx = 0; idx < stageList.Count; idx++)
        {
            list.Add(stageList[idx].GetData());
        }
        m_jsonData.Add("stage", list);

        return m_jsonData;
    }

    public override void SetData(Dictionary<string, object> _data)
    {
        if (null == _data)
        {
            Debug.LogError("UserData::SetData()[null == _data]");
            return;
        }

        // If the key is missing, the current list is kept and only ResetStage runs. A non-list
        // value returns before ResetStage.
        if (true == _data.ContainsKey("stage"))
        {
            List<object> _userListTemp = (_data["stage"]) as List<object>;
            if (null == _userListTemp)
            {
                Debug.LogError("UserData::Read()[ null == _userListTemp ]");
                return;
            }

            stageList.Clear();

            for (int i = 0; i < _userListTemp.Count; i++)
            {
                StageData data = new StageData(_userListTemp[i] as Dictionary<string, object>);
                stageList.Add(data);
            }
        }

        ResetStage();
    }
}
