/*
 * Leaderboard entry exposing a username, score and rank, each settable only inside the class.
 */
using GooglePlayGames;
using UnityEngine;

public class AndroidLeaderboardEntry : IPlatformLeaderboardEntry
{
    public string Username
    {
        get; private set;
    }

    public int Score
    {
        get; private set;
    }

    public int Rank
    {
        get; private set;
    }
}
