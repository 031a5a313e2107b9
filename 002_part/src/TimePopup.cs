using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows hours passing; on close they pass and GameManager.bTimePopup clears. On the road the
/// hours' messages follow as menu messages.
/// </summary>
public class TimePopup : MonoBehaviour
{
    public int hours;
    public eTimeChange timeChange;
    public SpriteText messageText;

    void Start()
    {
        messageText.Text = hours + " hours pass.";
    }

    public void Close()
    {
        for (int i = 0; i < hours; i++)
        {
            Stats.IncrementTime();
            Stack<string> messages = Stats.IncrementHealth(timeChange);
            messages.Push(Stats.IncrementFood());
            foreach (string message in messages.Where(m => m != null && GPS.Instance != null))
            {
                GameManager.MenuMessagePopup(message);
            }
        }
        Stats.Save();
        GameManager.bTimePopup = false;
        Destroy(gameObject);
    }
}
