// Stand-in for Stan's Assets Android Native (Google Play sign-in, leaderboards, achievements, saved games, AdMob, Analytics, dialogs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using SA.Common.Pattern;

namespace SA.Common.Pattern
{
    // MonoBehaviour singleton: the first Instance makes a GameObject with T that survives scene loads.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<T>();
                }
                return s_instance;
            }
        }

        public static bool HasInstance { get { return s_instance != null; } }

        // Results come back a frame after the call, as from the device.
        protected void Later(Action action) { StartCoroutine(RunLater(action)); }

        IEnumerator RunLater(Action action)
        {
            yield return null;
            action();
        }

        // Static events outlive scenes: a listener whose object is destroyed (as by Engine.Reset) no longer hears them.
        static bool Alive(Delegate d) { return !(d.Target is UnityEngine.Object o) || o != null; }

        protected static void Raise(Action handlers)
        {
            if (handlers != null) foreach (Action d in handlers.GetInvocationList()) if (Alive(d)) d();
        }

        protected static void Raise<TArg>(Action<TArg> handlers, TArg arg)
        {
            if (handlers != null) foreach (Action<TArg> d in handlers.GetInvocationList()) if (Alive(d)) d(arg);
        }
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded;
    public GooglePlayResult(bool succeeded) { IsSucceeded = succeeded; }
}

// ---- sign-in ----
public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;

    public GooglePlayerTemplate(string id, string playerName) { playerId = id; name = playerName; }
}

// Signs in as the local player named by GAME_PLAYER_ID / GAME_PLAYER_NAME.
public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

    public static GPConnectionState State { get { return HasInstance ? Instance.m_state : GPConnectionState.STATE_DISCONNECTED; } }
    public static bool IsConnected { get { return State == GPConnectionState.STATE_CONNECTED; } }

    /// <summary>
    /// Unlike Google Play sign-in, which uses the device's account, this takes the player's id and
    /// name from environment variables (defaults "local-player" and "Player") one frame later. It
    /// always succeeds. Nothing here ever returns the state to disconnected or raises
    /// ActionPlayerDisconnected.
    /// </summary>
    public void Connect()
    {
        if (m_state != GPConnectionState.STATE_DISCONNECTED) return;
        m_state = GPConnectionState.STATE_CONNECTING;
        Later(() =>
        {
            Singleton<GooglePlayManager>.Instance.player = new GooglePlayerTemplate(
                Environment.GetEnvironmentVariable("GAME_PLAYER_ID") ?? "local-player",
                Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player");
            m_state = GPConnectionState.STATE_CONNECTED;
            Debug.Log("GooglePlay: signed in as " + Singleton<GooglePlayManager>.Instance.player.name);
            Raise(ActionConnectionResultReceived, new GooglePlayConnectionResult { IsSuccess = true });
            Raise(ActionPlayerConnected);
        });
    }

}

// ---- leaderboards and achievements ----
public enum GPBoardTimeSpan { ALL_TIME = 2 }
public enum GPCollectionType { PUBLIC }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED }

public class GPScore
{
    public string PlayerId;
    public string PlayerName;
    public long LongScore;
}

public class GPLeaderBoard
{
}

public class GPAchievement
{
    public string Id;
    public GPAchievementState State = GPAchievementState.STATE_REVEALED;
    public int CurrentSteps;
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(bool succeeded) : base(succeeded) { }
}

public class GP_AchievementResult : GooglePlayResult
{
    public string achievementId;
    public GP_AchievementResult(string id, bool succeeded) : base(succeeded) { achievementId = id; }
}

// Keeps the scores and achievements it is sent (for the signed-in player); the "UI" calls log them.
public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public static event Action<GooglePlayResult> ActionScoresListLoaded;
    public static event Action<GP_AchievementResult> ActionAchievementUpdated;
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;

    public GooglePlayerTemplate player;
    public List<GPAchievement> Achievements = new List<GPAchievement>();
    readonly Dictionary<string, List<GPScore>> m_boards = new Dictionary<string, List<GPScore>>();

    List<GPScore> Scores(string leaderboardId)
    {
        if (!m_boards.TryGetValue(leaderboardId, out List<GPScore> scores)) m_boards[leaderboardId] = scores = new List<GPScore>();
        return scores;
    }

    public GPAchievement GetAchievement(string id) { return Achievements.Find(a => a.Id == id); }

    // Google Play keeps a player's best score.
    public void SubmitScoreById(string leaderboardId, long score, string scoreTag)
    {
        List<GPScore> scores = Scores(leaderboardId);
        bool ok = GooglePlayConnection.IsConnected;
        if (ok)
        {
            // Scores live only in memory for this run; Google Play keeps them on its servers.
            GPScore mine = scores.Find(s => s.PlayerId == player.playerId);
            if (mine == null) scores.Add(mine = new GPScore { PlayerId = player.playerId, PlayerName = player.name, LongScore = score });
            mine.LongScore = Math.Max(mine.LongScore, score);
        }
        Later(() => Raise(ActionScoreSubmited, new GP_LeaderboardResult(ok)));
    }

    /// <summary>
    /// Only reports whether the player is signed in. No scores are fetched, and span, collection
    /// and maxResults are ignored, where the plug-in loads the board from Google Play.
    /// </summary>
    public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        bool ok = GooglePlayConnection.IsConnected;
        Later(() => Raise(ActionScoresListLoaded, new GooglePlayResult(ok)));
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        // This logs the scores submitted in this run, ranked by score, instead of opening Google
        // Play's leaderboard screen.
        if (!GooglePlayConnection.IsConnected) { Debug.Log("GooglePlay: leaderboard " + leaderboardId + ": not signed in"); return; }
        int rank = 0;
        Debug.Log("GooglePlay: leaderboard " + leaderboardId + string.Concat(Scores(leaderboardId)
            .OrderByDescending(s => s.LongScore).Select(s => string.Format("\n  {0}. {1} {2}", ++rank, s.PlayerName, s.LongScore))));
    }

    public void ShowAchievementsUI()
    {
        if (!GooglePlayConnection.IsConnected) { Debug.Log("GooglePlay: achievements: not signed in"); return; }
        Debug.Log("GooglePlay: achievements" + string.Concat(Achievements.Select(a => string.Format("\n  {0} {1} steps {2}", a.Id, a.State, a.CurrentSteps))));
    }

    GPAchievement Achievement(string id)
    {
        GPAchievement a = GetAchievement(id);
        if (a == null) Achievements.Add(a = new GPAchievement { Id = id });
        return a;
    }

    public void UnlockAchievementById(string id)
    {
        bool ok = GooglePlayConnection.IsConnected;
        // Unlocks and steps are kept in memory only, and are lost when the game quits.
        if (ok) Achievement(id).State = GPAchievementState.STATE_UNLOCKED;
        Later(() => Raise(ActionAchievementUpdated, new GP_AchievementResult(id, ok)));
    }

    public void IncrementAchievementById(string id, int numsteps)
    {
        bool ok = GooglePlayConnection.IsConnected;
        if (ok) Achievement(id).CurrentSteps += numsteps;
        Later(() => Raise(ActionAchievementUpdated, new GP_AchievementResult(id, ok)));
    }

    public void LoadAchievements()
    {
        bool ok = GooglePlayConnection.IsConnected;
        Later(() => Raise(ActionAchievementsLoaded, new GooglePlayResult(ok)));
    }
}

// ---- saved games: one file per snapshot under Application.persistentDataPath/SavedGames ----
public class GP_SnapshotMeta
{
    public string Title { get; set; }
    public long LastModifiedTimestamp { get; set; }
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta { get; set; } = new GP_SnapshotMeta();
    public byte[] bytes { get; set; }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_Snapshot Snapshot;
    public GP_SpanshotLoadResult(GP_Snapshot snapshot, bool succeeded) : base(succeeded) { Snapshot = snapshot; }
}

public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot;
    public GP_Snapshot ConflictingSnapshot;

    public void Resolve(GP_Snapshot snapshot) { Singleton<GooglePlaySavedGamesManager>.Instance.Store(snapshot); }
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GP_SnapshotConflict> ActionConflict;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

    static string Folder { get { return Path.Combine(Application.persistentDataPath, "SavedGames"); } }
    static string FileOf(string title) { return Path.Combine(Folder, title + ".json"); }

    /// <summary>
    /// Reads local JSON files under persistentDataPath rather than Google's cloud saves.
    /// ActionConflict and ActionNewGameSaveRequest are never raised here.
    /// </summary>
    public void LoadAvailableSavedGames()
    {
        bool ok = GooglePlayConnection.IsConnected;
        if (ok)
            AvailableGameSaves = !Directory.Exists(Folder) ? new List<GP_SnapshotMeta>() : Directory.GetFiles(Folder, "*.json")
                .Select(f => JsonSerializer.Deserialize<GP_Snapshot>(File.ReadAllText(f)).meta).ToList();
        Later(() => Raise(ActionAvailableGameSavesLoaded, new GooglePlayResult(ok)));
    }

    public void LoadSpanshotByName(string title)
    {
        bool ok = GooglePlayConnection.IsConnected && File.Exists(FileOf(title));
        GP_Snapshot snapshot = ok ? JsonSerializer.Deserialize<GP_Snapshot>(File.ReadAllText(FileOf(title))) : null;
        Later(() => Raise(ActionGameSaveLoaded, new GP_SpanshotLoadResult(snapshot, ok)));
    }

    // Writes the snapshot (as a conflict resolution does) and reports the save.
    public void Store(GP_Snapshot snapshot)
    {
        bool ok = GooglePlayConnection.IsConnected;
        if (ok)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileOf(snapshot.meta.Title), JsonSerializer.Serialize(snapshot));
        }
        Later(() => Raise(ActionGameSaveResult, new GP_SpanshotLoadResult(snapshot, ok)));
    }
}

// ---- AdMob: blank ads that load at once and are watched to the end ----
public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    readonly TextAnchor m_anchor;
    public bool ShowOnLoad;
    public int height { get { return 50; } }

    public GoogleMobileAdBanner(TextAnchor anchor) { m_anchor = anchor; }

    public void Show() { ShowOnLoad = true; Debug.Log("AdMob: banner shown at " + m_anchor); }
    public void Hide() { ShowOnLoad = false; Debug.Log("AdMob: banner hidden"); }
}

public static class AndroidAdMob
{
    public static AndroidAdMobController Client { get { return Singleton<AndroidAdMobController>.Instance; } }
}

public class AndroidAdMobController : Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded = delegate { };
    public event Action OnInterstitialOpened = delegate { };
    public event Action OnInterstitialClosed = delegate { };
    public event Action OnRewardedVideoLoaded = delegate { };
    public event Action OnRewardedVideoAdOpened = delegate { };
    public event Action OnRewardedVideoAdClosed = delegate { };
    public event Action<string, int> OnRewarded = delegate { };

    public bool IsInited { get; private set; }
    string m_bannerId, m_interstitialId, m_rewardedId;
    bool m_interstitialLoaded, m_rewardedLoaded;

    public void Init(string bannerId) { m_bannerId = bannerId; IsInited = true; }
    public void SetInterstisialsUnitID(string id) { m_interstitialId = id; }
    public void SetRewardedVideoAdUnitID(string id) { m_rewardedId = id; }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("AdMob: banner " + m_bannerId + " created");
        return new GoogleMobileAdBanner(anchor);
    }

    public void LoadInterstitialAd()
    {
        // The ad always loads one frame later with no network request, so no load ever fails.
        Later(() => { m_interstitialLoaded = true; OnInterstitialLoaded(); });
    }

    public void ShowInterstitialAd()
    {
        if (!m_interstitialLoaded) return;
        m_interstitialLoaded = false;
        Debug.Log("AdMob: interstitial " + m_interstitialId + " shown");
        OnInterstitialOpened();
        Later(OnInterstitialClosed);
    }

    public void LoadRewardedVideo()
    {
        Later(() => { m_rewardedLoaded = true; OnRewardedVideoLoaded(); });
    }

    public void ShowRewardedVideo()
    {
        if (!m_rewardedLoaded) return;
        m_rewardedLoaded = false;
        Debug.Log("AdMob: rewarded video " + m_rewardedId + " watched");
        OnRewardedVideoAdOpened();
        // The reward is always "reward" with amount 1. With AdMob, the reward type and amount come
        // from the ad unit's setup.
        Later(() => { OnRewarded("reward", 1); OnRewardedVideoAdClosed(); });
    }
}

// ---- Analytics: keeps every hit it is sent so it can be shown ----
public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
    public List<string> Hits = new List<string>();
    public string TrackerID;
    public bool IsTracking;

    public void StartTracking() { IsTracking = true; }
    public void SetTrackerID(string id) { TrackerID = id; }
    public void SendView(string screen) { Record("view: " + screen); }
    public void SendEvent(string category, string action, string label) { Record(string.Format("event: {0} / {1} / {2}", category, action, label)); }

    void Record(string hit)
    {
        // Hits are only kept in this list and logged; nothing is sent to Google Analytics.
        Hits.Add(hit);
        Debug.Log("Analytics: " + hit);
    }
}

// ---- native dialogs ----
public enum AndroidDialogResult { YES }

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        // No native dialog is shown. The message goes to the console and the call returns at once.
        Console.WriteLine("[" + title + "] " + message + " (OK)");
        return new AndroidMessage();
    }
}
