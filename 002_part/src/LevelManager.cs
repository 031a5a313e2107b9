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
    /// Ends the combat: won or lost, the game goes back to the level the combat was launched from.
    /// A death in it is left to GameManager's game-over check.
    /// </summary>
    public static void GameOver(bool won)
    {
        GameManager.Transition(Stats.CurrentCombatTemplate.LaunchedFrom);
    }
}
