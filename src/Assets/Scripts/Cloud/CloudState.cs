/*
 * Command objects for cloud requests. Each subclass's ActionLogic performs one step through
 * CloudMgr or its current CloudBase, and the constructor arguments carry the score, or the
 * achievement key and percent. Only Cloud_ShowAchievement calls CloudMgr.EndAction itself. On
 * Android, the result handlers of the score requests report back to CloudMgr.
 */
using UnityEngine;

//cloud
public class CloudState {

    public virtual void ActionLogic()
    {
    }
}

//로그인 상태
public class Cloud_login : CloudState
{    
    public override void ActionLogic()
    {
        CloudMgr.Instance.getCloudBase.Login();
        
    }
}

//랭킹보이기
public class Cloud_ShowRank : CloudState
{
    public override void ActionLogic()
    {
        CloudMgr.Instance.ShowRanking();
    }
}

//업적 호출
public class Cloud_ShowAchievement : CloudState
{
    public override void ActionLogic()
    {
        CloudMgr.Instance.ShowAchievement();
        // Ends the action as soon as the UI is opened, without waiting for any callback.
        CloudMgr.Instance.EndAction();
    }
}

//점수 저장
public class Cloud_SetScore : CloudState
{
    public long score;

    public Cloud_SetScore(long _score)
    {
        score = _score;
    }

    public override void ActionLogic()
    {
        CloudMgr.Instance.getCloudBase.SetScore(score);
    }
}

//업적 달성
public class Cloud_SetAchievement : CloudState
{
    public string key;
    public float m_percent;

    /// <summary>
    /// The percent defaults to 100, and the Android implementation ignores it anyway.
    /// </summary>
    public Cloud_SetAchievement(string _key, float _percent = 100.0f)
    {
        key = _key;
        m_percent = _percent;
    }

    public override void ActionLogic()
    {
        CloudMgr.Instance.SetAchievement(key, m_percent);
    }
}

public class Cloud_LoadScore : CloudState
{
    public override void ActionLogic()
    {
        // Calls LoadScoreList, which only has the empty base version, so this does nothing on both
        // platforms shown.
        CloudMgr.Instance.getCloudBase.LoadScoreList();
    }
}

public class Cloud_PlayerLoadScore : CloudState
{
    public override void ActionLogic()
    {
        // The Android result comes back through ActionScoreRequestReceived.
        CloudMgr.Instance.getCloudBase.LoadScore();
    }
}

public class Cloud_LoadAchievement : CloudState
{
    /// <summary>
    /// Does nothing, and it does not end the action either.
    /// </summary>
    public override void ActionLogic()
    {
    }
}

//게임 데이터 가져오기
public class Cloud_LoadData : CloudState
{
    public override void ActionLogic()
    {
        CloudMgr.Instance.getCloudBase.ReadData();
    }
}


//게임 데이터 저장
public class Cloud_SaveData : CloudState
{
    public override void ActionLogic()
    {
        CloudMgr.Instance.getCloudBase.WriteData();
    }
}
