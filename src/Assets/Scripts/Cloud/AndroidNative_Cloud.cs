/*
 * Google Play implementation of CloudBase covering sign-in, a leaderboard, achievements and saved
 * games. Init subscribes to the plugin's connection, leaderboard, saved-game and achievement
 * events, then clears the achievement list that CloudMgr shares. Each request is sent and then
 * returns at once. The result handlers report back to CloudMgr through UpdateAction_Success or
 * UpdateAction_Failed. The achievement handlers also copy unlock state into the AchievementCloud
 * entries whose id matches. Score calls always use the first id in CloudMgr.m_rankList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class AndroidNative_Cloud : CloudBase{
    GPLeaderBoard loadedLeaderBoard;

    public override void Init()
    {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;

        GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
        GooglePlayManager.ActionScoresListLoaded += ActionScoreRequestReceived;

        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;

        // The handlers below only update entries that are already in this list and never add any,
        // so entries have to be added after Init for state to be recorded.
        CloudMgr.Instance.getAchieveCloudList.Clear();

        
    }

    public override bool IsLogin()
    {
        return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
    }

    public override void Login()
    {
        
        Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public override void LoadScore()
    {
        // Loads all-time public scores centred on the player from the first leaderboard, with 10
        // as the result count. The outcome arrives in ActionScoreRequestReceived.
        Singleton<GooglePlayManager>.Instance.LoadPlayerCenteredScores(CloudMgr.Instance.m_rankList[0], GPBoardTimeSpan.ALL_TIME, GPCollectionType.PUBLIC, 10);
    }

    public override void ShowRanking(string _id)
    {        
        Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(_id);
    }

    public override void ShowAchievement()
    {
        Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
    }

    public override void SetScore(long _score)
    {
        // Submits to the first leaderboard, and OnScoreSubmitted reports the outcome to CloudMgr.
        Singleton<GooglePlayManager>.Instance.SubmitScoreById(CloudMgr.Instance.m_rankList[0], _score, string.Empty);
    }

    public override void ReadData()
    {
        base.ReadData();
        // The handler is attached for each call and removes itself when it runs, so each ReadData
        // produces one response.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }

    public override void WriteData()
    {
        base.WriteData();
        // The save path runs through the coroutine, which waits for the end of the frame.
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }

    private void ActionNewGameSaveRequest() {
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result) {
        // Removes itself so it runs at most once per subscription.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
    }

    /// <summary>
    /// Waits for the end of the frame because ReadPixels reads the rendered screen. It copies the
    /// whole screen into an RGB24 texture without mipmaps and then destroys that texture.
    /// </summary>
    IEnumerator MakeScreenshotAndSaveGameData() {

        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        UnityEngine.Object.Destroy (Screenshot);
    }

    private void ActionAvailableGameSavesLoaded(GooglePlayResult res) {
        // Unsubscribes first so only the next ReadData subscription receives a later result.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
        if (res.IsSucceeded)
        {

            // On success the main scene opens; on failure a native dialog reports the error.
            GameBaseMgr.Instance.OpenMainScene();

        }
        else
        {
            AndroidMessage.Create("Fail", "Available Game Saves Load failed");
        }
    }

    /// <summary>
    /// Keeps whichever snapshot was modified more recently. For example, with the server snapshot
    /// at 100 and the conflicting one at 200, the conflicting one is resolved. Equal timestamps
    /// keep the server snapshot.
    /// </summary>
    private void ActionConflict(GP_SnapshotConflict result)
    {
        GP_Snapshot serverSnapshot = result.Snapshot;
        GP_Snapshot localSnapshot = result.ConflictingSnapshot;

        GP_Snapshot resolvedSpanshot = serverSnapshot;

        if (serverSnapshot.meta.LastModifiedTimestamp < localSnapshot.meta.LastModifiedTimestamp)
        {
            resolvedSpanshot = localSnapshot;
        }

        result.Resolve(resolvedSpanshot);
    }

    void OnSpanshotLoadDialogComplete(AndroidDialogResult res)
    {
        
        // On YES it loads the first available save by its title. AvailableGameSaves must not be
        // empty, or indexing [0] throws.
        if (res == AndroidDialogResult.YES)
        {
            GP_SnapshotMeta meta = Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];
            Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(meta.Title);
        }
    }

    /// <summary>
    /// CloudMgr counts a successful update as success even when no list entry matches the id; only
    /// a matching entry is switched on.
    /// </summary>
    void OnAchievementUpdated(GP_AchievementResult result)
    {
        if (result.IsSucceeded)
        {
            CloudMgr.Instance.UpdateAction_Success();
            AchievementCloud cloud = CloudMgr.Instance.getAchieveCloudList.Find(_search => _search.id == result.achievementId);
            if (null != cloud)
            {
                cloud.state = AchievementCloud.eSTATE.on;
            }
        }
        else
        {
            CloudMgr.Instance.UpdateAction_Failed();
        }
    }

    public override float GetAchievement(string _achievement)
    {
        GPAchievement achievement = Singleton<GooglePlayManager>.Instance.GetAchievement(_achievement);
        if(null == achievement)
            return 0;

        // An unlocked achievement maps to 1. Any other state, or an id the plugin does not know,
        // maps to 0.
        return achievement.State == GPAchievementState.STATE_UNLOCKED ? 1.0f : 0.0f;
    }

    public override void LoadAchievements()
    {
        Singleton<GooglePlayManager>.Instance.LoadAchievements();
    }

    /// <summary>
    /// On success, every matching list entry is set on or off from the plugin's achievements before
    /// success is reported. Entries with no matching plugin achievement keep their previous state.
    /// </summary>
    void OnAchievementsLoaded(GooglePlayResult result)
    {
        
        if (result.IsSucceeded)
        {
            foreach (GPAchievement achievement in Singleton<GooglePlayManager>.Instance.Achievements)
            {
                AchievementCloud cloud = CloudMgr.Instance.getAchieveCloudList.Find(_search => _search.id == achievement.Id);
                if (null != cloud)
                {
                    cloud.state = achievement.State == GPAchievementState.STATE_UNLOCKED ? AchievementCloud.eSTATE.on : AchievementCloud.eSTATE.off;
                }
            }
            CloudMgr.Instance.UpdateAction_Success();
        }
        else
        {
            CloudMgr.Instance.UpdateAction_Failed();
        }
    }

    public override void SetAchievement(string _achievement, float _percent = 100.0f)
    {
        // The percent argument is not used; the achievement is unlocked outright.
        Singleton<GooglePlayManager>.Instance.UnlockAchievementById(_achievement);
    }

    public override void SetAchievement_step(string _achievement, int _step)
    {
        // Adds _step to an incremental achievement, and OnAchievementUpdated reports the result.
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById(_achievement, _step);
    }

    /// <summary>
    /// The connection events are subscribed in Init but take no action, so nothing reports a login
    /// result to CloudMgr.
    /// </summary>
    void OnPlayerConnected()
    {
    }

    void OnPlayerDisconnected()
    {
    }

    void OnConnectionResult(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
        }
    }

    /// <summary>
    /// Forwards the outcome of LoadScore to CloudMgr.
    /// </summary>
    private void ActionScoreRequestReceived(GooglePlayResult obj)
    {
        if (obj.IsSucceeded)
            CloudMgr.Instance.UpdateAction_Success();
        else
            CloudMgr.Instance.UpdateAction_Failed();
    }

    /// <summary>
    /// Forwards the outcome of SetScore to CloudMgr.
    /// </summary>
    void OnScoreSubmitted(GP_LeaderboardResult result)
    {
        if (result.IsSucceeded)
            CloudMgr.Instance.UpdateAction_Success();
        else
            CloudMgr.Instance.UpdateAction_Failed();
    }
}
