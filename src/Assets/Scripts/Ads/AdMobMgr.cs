/*
 * Owns a single AdMobBase, which Init always creates as the Android implementation, and forwards
 * banner, interstitial popup, height and rewarded-video calls to it. Until Init runs, every call
 * does nothing or returns false or zero.
 */
using UnityEngine;

public class AdMobMgr : MonoBehaviour {
    AdMobBase m_admob;

    public void Init()
    {
        m_admob = gameObject.AddComponent<AndAdMob>();
        m_admob.Init();
    }

    public void OpenBanner()
    {
        if (null == m_admob)
            return;
        m_admob.Open();
    }

    public void CloseBanner()
    {
        if (null == m_admob)
            return;
        m_admob.Close();
    }

    public void OpenPopup()
    {
        if (null == m_admob)
            return;
        m_admob.OpenPopup();
    }

    public float GetHeight()
    {
        if (null == m_admob)
            return 0f;

        return m_admob.GetHeight();
    }

    /// <summary>
    /// Returns the wrapper's answer: true only if a rewarded video was started now.
    /// </summary>
    public bool ShowAds()
    {
        if (null == m_admob)
            return false;

        return m_admob.ShowVideo();
    }

    public bool IsOpen()
    {
        if (null == m_admob)
            return false;
        return m_admob.IsShow();
    }
}
