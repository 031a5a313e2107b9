using UnityEngine;

/// <summary>
/// The combat pause menu's script. TryPause stops game time and shows GameManager's pause menu.
/// </summary>
public class Pause : MonoBehaviour
{
    public static Pause Inst;

    protected virtual void Awake()
    {
        Inst = this;
    }

    protected virtual void OnDestroy()
    {
        if (Inst == this)
        {
            Inst = null;
        }
    }

    public void TryPause()
    {
        if (!GameManager.Paused)
        {
            Time.timeScale = 0;
            GameManager.Paused = true;
            GameManager.pauseMenu.SetActive(true);
        }
    }
}
