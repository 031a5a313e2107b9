using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static facade over the platform the game runs on. SetPlatform creates it; every call goes to it.
/// </summary>
public static class Platform
{
    static IPlatform current;
    static int cloudPull;

    /// <summary>
    /// Creates the Android platform on an object that outlives level loads, so its coroutines run.
    /// </summary>
    public static void SetPlatform()
    {
        GameObject platformObject = new GameObject("AndroidPlatform");
        UnityEngine.Object.DontDestroyOnLoad(platformObject);
        current = platformObject.AddComponent<AndroidPlatform>();
    }

    public static IEnumerator Init(Action OnInit)
    {
        return current.Init(OnInit);
    }

    public static IEnumerator Load(Action<string> OnSuccess, Action<string> OnFailure)
    {
        return current.Load(OnSuccess, OnFailure);
    }

    /// <summary>
    /// The time of the save is passed for platforms that keep it; nothing reads it here.
    /// </summary>
    public static IEnumerator Save(string saveString, float time, Action OnSuccess, Action<string> OnFailure)
    {
        return current.Save(saveString, OnSuccess, OnFailure);
    }

    public static IEnumerator PushCloudSave(string saveString, int saveSlotIndex, Action OnSuccess, Action<string> OnFailure)
    {
        return current.PushCloudSave(saveString, saveSlotIndex, OnSuccess, OnFailure);
    }

    /// <summary>
    /// The callbacks of a pull are dropped once a later pull starts or ForceStopCloudPull is called.
    /// </summary>
    public static IEnumerator PullCloudSave(int saveSlotIndex, Action<string> OnSuccess, Action<string> OnFailure)
    {
        int pull = ++cloudPull;
        return current.PullCloudSave(saveSlotIndex, (string data) => { if (pull == cloudPull) OnSuccess(data); }, (string reason) => { if (pull == cloudPull) OnFailure(reason); });
    }

    public static void ForceStopCloudPull()
    {
        cloudPull++;
    }

    public static IEnumerator GetScores(string leaderboardName, LeaderboardFilterInfo filterInfo, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure)
    {
        return current.GetScores(leaderboardName, filterInfo, OnSuccess, OnFailure);
    }

    public static bool HasCloudSaves() { return current.HasCloudSaves(); }
    public static bool HasTwitter() { return current.HasTwitter(); }
    public static bool HasNetworkLeaderboards() { return current.HasNetworkLeaderboards(); }
    public static bool DisplaysNetworkLeaderboards() { return current.DisplaysNetworkLeaderboards(); }
    public static string GetExternalLeaderboardString() { return current.GetExternalLeaderboardString(); }
    public static void OpenExternalLeaderboardScreen() { current.OpenExternalLeaderboardScreen(); }
    public static float SystemDisplayRatio() { return current.SystemDisplayRatio(); }
    public static void DecorateAchievements(AchievementSystem system) { current.DecorateAchievements(system); }
    public static bool DecoratedAchievementsAreEqual(object Achievement1, object Achievement2) { return current.DecoratedAchievementsAreEqual(Achievement1, Achievement2); }
    public static void UnlockAchievement(OrganTrailAchievement achievement) { current.UnlockAchievement(achievement); }
}
