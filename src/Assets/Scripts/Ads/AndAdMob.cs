/*
 * Android AdMob wrapper for a bottom banner, an interstitial popup and rewarded videos. Init sets
 * the three unit ids from Define, subscribes to the load, open, close and reward events, and
 * starts loading an interstitial and a rewarded video. Two flags track readiness: each loaded
 * event sets its flag and each opened event clears it, and the close events request the next load.
 * A show request that finds nothing ready only requests a load and reports failure, so callers
 * have to retry later.
 */
using UnityEngine;
using SA.Common.Pattern;


public class AndAdMob : AdMobBase {
    GoogleMobileAdBanner m_banner;
    private bool m_IsInterstisialsAdReady;
    private bool m_isReadyVideo = false;

    /// <summary>
    /// Init can run more than once, because Open and ShowVideo call it again whenever the
    /// controller reports that it is not initialized.
    /// </summary>
    public override void Init()
    {
        Singleton<AndroidAdMobController>.Instance.Init(XcSingleton<Define>.Instance.banner_id);
        

        AndroidAdMob.Client.SetInterstisialsUnitID(XcSingleton<Define>.Instance.interstitial_id);
        Singleton<AndroidAdMobController>.Instance.SetRewardedVideoAdUnitID(XcSingleton<Define>.Instance.rewarded_video_id);
        AndroidAdMob.Client.LoadInterstitialAd();

        AndroidAdMob.Client.OnInterstitialLoaded += OnInterstisialsLoaded;
        AndroidAdMob.Client.OnInterstitialOpened += OnInterstisialsOpen;
        AndroidAdMob.Client.OnInterstitialClosed += OnInterstitialClosed;

        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
        Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
        Singleton<AndroidAdMobController>.Instance.OnRewarded += OnRewarded;

        // The load is requested again now that the handlers are attached, so its loaded event sets
        // m_IsInterstisialsAdReady.
        AndroidAdMob.Client.LoadInterstitialAd();

        // Cleared before the load so the flag is only true after HandleOnRewardedVideoLoaded has
        // fired.
        m_isReadyVideo = false;
        Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
    }

    public override void Open()
    {
        if (null == m_banner)
        {
            if (Singleton<AndroidAdMobController>.Instance.IsInited == false)
            {
                Init();
            }

            // The banner is created once, anchored bottom centre at the standard banner size, and
            // later Open calls reuse it.
            m_banner = Singleton<AndroidAdMobController>.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        }

        if (null != m_banner)
            m_banner.Show();
    }

    public override float GetHeight()
    {
        if (null == m_banner)
            return 0;
        // Reports half of the banner's height, or 0 before the first Open has created the banner.
        return m_banner.height/2;
    }

    public override bool IsShow()
    {
        if (null == m_banner)
            return false;
        // Returns the banner's ShowOnLoad setting, not whether Show or Hide was called last.
        return m_banner.ShowOnLoad;
    }

    public override void Close()
    {
        if(null != m_banner)
            m_banner.Hide();
    }

    /// <summary>
    /// Returns true only when a loaded video is shown. If the controller is not initialized, Init
    /// runs and the method returns false. If no video is loaded, a new load starts and the method
    /// returns false.
    /// </summary>
    public override bool ShowVideo()
    {
        if(Singleton<AndroidAdMobController>.Instance.IsInited == false)
        {
            Init();
            return false;
        }

        if(m_isReadyVideo){
            Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo();
            //admob video ad open
            
            
        }else{
            //새로운 비디오 광고 생성
            Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
            return false;
        }

        return true;
    }

    public override void OpenPopup()
    {
        // Shows the interstitial only when it is loaded. Otherwise this call just starts a load,
        // and a later call can show it.
        if (m_IsInterstisialsAdReady)
        {
            AndroidAdMob.Client.ShowInterstitialAd();
        }
        else {
            AndroidAdMob.Client.LoadInterstitialAd();
        }
    }

    /// <summary>
    /// Grants the reward whenever the plugin reports one, without looking at the arguments.
    /// </summary>
    void OnRewarded(string _str, int _id)
    {
        Define.RewardAdShow();
    }

    /// <summary>
    /// Loads the next video after each close so that HandleOnRewardedVideoLoaded can set the ready
    /// flag again.
    /// </summary>
    void OnRewardedVideoAdClosed() { //admob video ad close
        Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
    }

    void OnRewardedVideoAdOpened() //admob video ad open
    {
        // Cleared on open so a video that has already played is not shown a second time.
        m_isReadyVideo = false;
    }

    void HandleOnRewardedVideoLoaded()
    {
        m_isReadyVideo = true;
    }

    void OnInterstisialsLoaded() {   m_IsInterstisialsAdReady = true;                                    }
    void OnInterstisialsOpen() { m_IsInterstisialsAdReady = false;                                    }
    /// <summary>
    /// Requests a new interstitial after each close; its loaded event sets the ready flag again.
    /// </summary>
    void OnInterstitialClosed() {
        AndroidAdMob.Client.LoadInterstitialAd();
    }
}
