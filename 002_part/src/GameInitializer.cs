using UnityEngine;

/// <summary>
/// The first level's script: once the core has loaded the save and synced, the game goes to the
/// title.
/// </summary>
public class GameInitializer : MonoBehaviour
{
    void Update()
    {
        if (CoreStuff.Instance.GameReady)
        {
            enabled = false;
            GameManager.Transition("Title");
        }
    }
}
