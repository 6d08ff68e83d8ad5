// Stand-in for Unity Ads (UnityEngine.Advertisements): "plays" a blank ad and reports it Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string s_gameId;

        public static bool isSupported { get { return true; } }
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            s_gameId = gameId;
            Debug.Log("UnityAds: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady() { return s_gameId != null && !isShowing; }

        public static void Show(string placementId, ShowOptions options)
        {
            isShowing = true;
            Debug.Log("UnityAds: showing a blank ad (" + (placementId ?? "default") + ") to the end");
            isShowing = false;
            // Reports Finished at once, before Show returns; Unity Ads reports only after the ad
            // is closed.
            options.resultCallback(ShowResult.Finished);
        }
    }
}
