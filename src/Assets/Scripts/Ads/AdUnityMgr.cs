/*
 * Wraps Unity Ads. Init initializes the SDK with the id from Define, but only on supported
 * platforms. ShowRewardedAd plays an ad and grants the reward only when the player watches it to
 * the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdUnityMgr : MonoBehaviour {

    public void Init()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(XcSingleton<Define>.Instance.getUnityAdsId, false);
        }
    }

    public bool ShowRewardedAd()
    {
        // Returns false without showing anything when no ad is loaded or an ad is already on
        // screen.
        if (!Advertisement.IsReady()) { return false; }
        if (Advertisement.isShowing) { return false; }

        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (result == UnityEngine.Advertisements.ShowResult.Finished)
            {
                Define.RewardAdShow();
            }
        };
        // Returns true as soon as the show is requested. The reward arrives later through the
        // result callback, and a skipped or failed ad grants nothing.
        Advertisement.Show(null, options);

        return true;
    }
}
