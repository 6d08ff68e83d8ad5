// Stand-in for Unity Ads (UnityEngine.Advertisements): "plays" a blank ad and reports it Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string s_gameId;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get { return s_gameId != null; } }
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            s_gameId = gameId;
            Debug.Log("UnityAds: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId = null) { return isInitialized && !isShowing; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (!IsReady(placementId))
            {
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            isShowing = true;
            Debug.Log("UnityAds: showing a blank ad (" + (placementId ?? "default") + ") to the end");
            isShowing = false;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
