using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the Platform facade asks of the platform the game runs on (AndroidPlatform here).
/// </summary>
public interface IPlatform
{
    IEnumerator Init(Action OnInit);
    IEnumerator Save(string saveString, Action OnSuccess, Action<string> OnFailure);
    IEnumerator Load(Action<string> OnSuccess, Action<string> OnFailure);
    IEnumerator PushCloudSave(string saveString, int saveSlotIndex, Action OnSuccess, Action<string> OnFailure);
    IEnumerator PullCloudSave(int saveSlotIndex, Action<string> OnSuccess, Action<string> OnFailure);
    IEnumerator GetScores(string leaderboardName, LeaderboardFilterInfo filterInfo, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure);
    bool HasCloudSaves();
    bool HasTwitter();
    bool HasNetworkLeaderboards();
    bool DisplaysNetworkLeaderboards();
    string GetExternalLeaderboardString();
    void OpenExternalLeaderboardScreen();
    float SystemDisplayRatio();
    void DecorateAchievements(AchievementSystem system);
    bool DecoratedAchievementsAreEqual(object Achievement1, object Achievement2);
    void UnlockAchievement(OrganTrailAchievement achievement);
}

public interface IPlatformLeaderboardEntry
{
    string Username { get; }
    int Score { get; }
    int Rank { get; }
}

public enum LeaderboardFilterType
{
    All,
    Friends,
    Me
}

/// <summary>
/// Which entries of a leaderboard are asked for: the filter and the range of ranks.
/// </summary>
public class LeaderboardFilterInfo
{
    public LeaderboardFilterType filterType;
    public int rangeStart;
    public int rangeSize;
}

public enum DLCItems
{
    Endless,
    FinalCut
}
