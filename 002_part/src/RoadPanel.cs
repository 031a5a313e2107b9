using System.Linq;
using UnityEngine;

/// <summary>
/// The road screen: the party's names and conditions, the supplies, and the stop menu. The road
/// moves only while this panel shows.
/// </summary>
public class RoadPanel : MonoBehaviour
{
    public SpriteText partyText;
    public SpriteText suppliesText;

    void OnEnable()
    {
        GameManager.OnRoad = true;
        UpdateDisplay();
    }

    void OnDisable()
    {
        GameManager.OnRoad = false;
    }

    public void OpenMenu()
    {
        GPS.Instance.RoadPanelManager.BringIn(GPS.Instance.menuPanel);
    }

    /// <summary>
    /// Back from the stop menu: the road goes on after GPS's usual delay.
    /// </summary>
    public void CloseMenu()
    {
        GPS.Instance.LastMove = GameManager.GameTime;
        GPS.Instance.RoadPanelManager.BringIn(gameObject);
    }

    public void UpdateDisplay()
    {
        partyText.Text = string.Join("\n", Stats.players.Where(p => p != null).Select(p => p.playerName + ": " + p.GetConditionString()));
        suppliesText.Text = Stats.Time + ":00  " + Stats.TotalDistance + " miles  Fuel " + Stats.Fuel + "  Food " + Stats.Food + "  Car " + Stats.CarHealth + "%";
    }
}
