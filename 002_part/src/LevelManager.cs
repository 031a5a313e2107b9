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

    /// <summary>
    /// Ends the combat: the game goes back to the level the combat was launched from.
    /// </summary>
    public static void GameOver(bool won)
    {
        // Decide: won or lost it returns alike; a death in it is GameManager's game-over check's.
        GameManager.Transition(Stats.CurrentCombatTemplate.LaunchedFrom);
    }
}
