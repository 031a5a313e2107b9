using System;
using UnityEngine;

/// <summary>
/// Runs a combat level: its two players, and its end.
/// </summary>
public class LevelManager : MonoBehaviour
{
    private static LevelManager instance;
    public GameObject _Player;
    public GameObject _Player2Corgi;

    public static LevelManager getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public static void GameOver(bool won)
    {
        throw new NotImplementedException();
    }
}
