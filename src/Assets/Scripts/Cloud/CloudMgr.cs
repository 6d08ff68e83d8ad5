/*
 * Keeps one persistent CloudMgr that adds the Android cloud component on its first Init or Login,
 * and passes sign-in, ranking and achievement calls to it. AddAction queues CloudState objects.
 * Update starts the oldest one only when no other is running and the player is signed in, and then
 * calls its ActionLogic. m_curAction stays set until EndAction clears it, either directly or
 * through the success and failure callbacks, so the next request starts only after that.
 */
using UnityEngine;
using System.Collections.Generic;

// Game service (Google Play / Game Center) front: sign-in, the leaderboard of stars, achievements.
// Score and achievement requests wait in a queue and run one at a time while signed in;
// the cloud's result callbacks end each (UpdateAction_Success/Failed).
public class CloudMgr : MonoBehaviour
{
    static private CloudMgr m_instance;

    /// <summary>
    /// Creates the manager on first use on a new GameObject kept across scene loads, so every
    /// caller shares one queue and one cloud component.
    /// </summary>
    public static CloudMgr Instance
    {
        get
        {
            if (null == m_instance)
            {
                GameObject obj = new GameObject("CloudMgr");
                DontDestroyOnLoad(obj);
                m_instance = obj.AddComponent<CloudMgr>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// ShowRanking opens only the first id in this list.
    /// </summary>
    public List<string> m_rankList = new List<string>() { "leaderboard_total_star" };

    /// <summary>
    /// SetAchievement looks up entries here by id; an entry whose state is on is not sent again.
    /// </summary>
    private List<AchievementCloud> m_achieveCloudList = new List<AchievementCloud>();
    private List<CloudState> m_actionList = new List<CloudState>();
    /// <summary>
    /// Null means Update may start the next queued request.
    /// </summary>
    private CloudState m_curAction;
    /// <summary>
    /// Stays null until Init, and IsLogin reports signed out while it is null.
    /// </summary>
    private CloudBase m_cloudBase;

    public CloudBase getCloudBase
    {
        get { return m_cloudBase; }
    }

    public List<AchievementCloud> getAchieveCloudList
    {
        get { return m_achieveCloudList; }
    }

    /// <summary>
    /// Any call after the first returns early, so a second cloud component is never added.
    /// </summary>
    public void Init()
    {
        if (null != m_cloudBase)
            return;

        m_cloudBase = gameObject.AddComponent<AndroidNative_Cloud>();
        m_cloudBase.Init();
    }

    public bool IsLogin()
    {
        if (null == m_cloudBase)
            return false;

        return m_cloudBase.IsLogin();
    }

    /// <summary>
    /// Init runs first so that m_cloudBase exists before the login check and the login call.
    /// </summary>
    public void Login()
    {
        Init();

        if (IsLogin())
            return;

        m_cloudBase.Login();
    }

    /// <summary>
    /// When signed out, this only starts sign-in and returns; the board opens on a later call made
    /// while signed in.
    /// </summary>
    public void ShowRanking()
    {
        if (!IsLogin())
        {
            Login();
            return;
        }

        m_cloudBase.ShowRanking(m_rankList[0]);
    }

    public void ShowAchievement()
    {
        if (!IsLogin())
        {
            Login();
            return;
        }

        m_cloudBase.ShowAchievement();
    }

    // a stage was won: the total stars go to the leaderboard
    public void GameResult()
    {
        AddAction(new Cloud_SetScore(GameInfoMgr.Instance.stageData.GetTotalStar()));
    }

    /// <summary>
    /// An achievement already on ends the running request here without a cloud call; otherwise
    /// ending it is left to UpdateAction_Success or UpdateAction_Failed.
    /// </summary>
    public void SetAchievement(string _key, float _percent)
    {
        AchievementCloud cloud = m_achieveCloudList.Find(_search => _search.id == _key);
        if (null != cloud && cloud.state == AchievementCloud.eSTATE.on)
        {
            EndAction();
            return;
        }

        m_cloudBase.SetAchievement(_key, _percent);
    }

    public void AddAction(CloudState _action)
    {
        m_actionList.Add(_action);
    }

    /// <summary>
    /// Clearing m_curAction is what lets Update start the next queued request.
    /// </summary>
    public void EndAction()
    {
        m_curAction = null;
    }

    public void UpdateAction_Success()
    {
        EndAction();
    }

    public void UpdateAction_Failed()
    {
        // Logs the failed request before dropping it; it is not put back in the queue.
        Debug.LogWarning("CloudMgr::UpdateAction_Failed()[ " + m_curAction + " ]");
        EndAction();
    }

    void Update()
    {
        // Example: with two requests queued while signed in, the first frame starts the first one;
        // later frames return here while it is running; the frame after EndAction starts the
        // second.
        if (null != m_curAction || m_actionList.Count <= 0 || !IsLogin())
            return;

        // The request leaves the queue before ActionLogic runs, so an AddAction made inside it
        // goes behind the remaining requests.
        m_curAction = m_actionList[0];
        m_actionList.RemoveAt(0);
        m_curAction.ActionLogic();
    }
}
