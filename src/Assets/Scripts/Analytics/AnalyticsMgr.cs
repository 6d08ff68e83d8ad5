/*
 * Lazily created, scene-persistent singleton that sends Google Analytics views and events through
 * the Android plugin. Init starts tracking and sets the tracker id. Start, which Unity runs once
 * before the component's first Update, sends a home-screen view. GameResult packs a stage outcome
 * into a single event.
 */
using UnityEngine;
using SA.Common.Pattern;

public class AnalyticsMgr : MonoBehaviour {

    private static AnalyticsMgr m_instance;

    public static AnalyticsMgr Instance
    {
        get
        {
            if (null == m_instance)
            {
                GameObject obj = new GameObject("AnalyticsMgr");
                DontDestroyOnLoad(obj);
                m_instance = obj.AddComponent<AnalyticsMgr>();

            }
            return m_instance;
        }
    }
    
    public void Init()
    {
        Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
        Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-XXXXXXXX-X");
    }

	void Start () 
	{
        Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Screen");                
	}

    public void SendEvent(string _category, string _action, string _label)
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(_category, _action, _label);
    }

    /// <summary>
    /// The fields go out in the plugin's category, action and label positions. For example, stage 3
    /// cleared in 120 gives "stage : True", "stage Idx :3" and "seed:&lt;cash&gt;,
    /// coin:&lt;gold&gt;,  time : 120".
    /// </summary>
    public void GameResult(int _stage, bool _issucc, int _time)
    {
        string action = string.Format("stage : {0}", _issucc);
        string label1 = string.Format("stage Idx :{0}", _stage);
        string label2 = string.Format("seed:{0}, coin:{1},  time : {2}", GameInfoMgr.Instance.gameData.getCash, GameInfoMgr.Instance.gameData.getGold, _time);

        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(action, label1, label2);
    }
}
