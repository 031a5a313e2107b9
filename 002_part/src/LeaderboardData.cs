using System;
using System.Collections.Generic;

/// <summary>
/// The range of ranks a leaderboard screen shows (from 1, ten at a time) and the fetch of it.
/// </summary>
public class LeaderboardData
{
    private int rangeStart = 1;
    private int rangeSize = 10;

    public void GetRange(out int start, out int size)
    {
        start = rangeStart;
        size = rangeSize;
    }

    public void MoveRange(int delta)
    {
        SetStartIndex(rangeStart + delta);
    }

    public void SetStartIndex(int index)
    {
        rangeStart = Math.Max(1, index);
    }

    public void ResetRangeToStart()
    {
        rangeStart = 1;
    }

    public void PullScores(string leaderboard, LeaderboardFilterType filterType, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure)
    {
        LeaderboardFilterInfo filter = new LeaderboardFilterInfo { filterType = filterType, rangeStart = rangeStart, rangeSize = rangeSize };
        CoreStuff.Instance.StartCoroutine(Platform.GetScores(leaderboard, filter, OnSuccess, OnFailure));
    }
}
