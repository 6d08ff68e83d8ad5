/*
 * Central ad entry point, created lazily as a singleton on a GameObject that survives scene loads.
 * Init attaches an AdUnityMgr and an AdMobMgr to that same object and initializes both. ShowAds
 * first records the pending reward type and amount, keeping the amount in an obscured long, and
 * then asks AdMob for a rewarded video. The banner, popup and height calls are forwarded to AdMob.
 * Before Init has run, these calls do nothing or return false or zero.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdMgr : MonoBehaviour {
    static private AdMgr m_instance;

    AdUnityMgr adunity;
    AdMobMgr admob;
    eREWARD_TYPE m_rewardType;
    ObscuredLong m_rewardAmount;
    bool m_isShowUnity = false;

    /// <summary>
    /// The getter creates the object on first access but does not call Init, so the caller has to
    /// call Init before ShowAds or the banner calls have any effect.
    /// </summary>
    public static AdMgr Instance {
        get
        {
            if (null == m_instance)
            {
                GameObject obj = new GameObject("AdMgr");
                DontDestroyOnLoad(obj);
                m_instance = obj.AddComponent<AdMgr>();

            }
            return m_instance;
        }
    }

    public eREWARD_TYPE getRewardType{
        get{
            return m_rewardType;
        }
    }

    public long getRewardAmount{
        get{
            return m_rewardAmount;
        }
    }

    public void Init()
    {
        adunity = gameObject.AddComponent<AdUnityMgr>();
        adunity.Init();

        admob = gameObject.AddComponent<AdMobMgr>();
        admob.Init();
    }

    /// <summary>
    /// Stores the reward before the video starts so the two getters can return it afterwards. The
    /// bool that reports whether a video actually started is discarded.
    /// </summary>
    public void ShowAds(eREWARD_TYPE _rewardType, long _reward)
    {
        if (null == adunity)
            return;        

        m_rewardType = _rewardType;
        m_rewardAmount = _reward;

        admob.ShowAds();
    }

    public void OpenBanner()
    {
        if (null == admob)
            return;
        admob.OpenBanner();
    }

    public void CloseBanner()
    {
        if (null == admob)
            return;
        admob.CloseBanner();
    }

    public bool IsBannerOpen()
    {
        if (null == admob)
            return false;
        return admob.IsOpen();
    }

    public void OpenPopup()
    {
        if (null == admob)
            return;
        admob.OpenPopup();
    }

    public float GetHeight()
    {
        if (null == admob)
            return 0;
        return admob.GetHeight();
    }
}
