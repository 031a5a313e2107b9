using System.Collections;
using UnityEngine;

/// <summary>
/// The arrival at a landmark: the arrival message over the road menu, then the travel choice.
/// </summary>
public class CityPanel : MonoBehaviour
{
    /// <summary>
    /// At a stop with no road onward (Safe Haven) the finale begins instead.
    /// </summary>
    public IEnumerator VisitCity(string name, int id)
    {
        Landmark landmark = GPS.Instance.GetLandmark(id);
        return Visit(landmark.bCity ? "Welcome to " + name + "." : "You have reached " + name.ToLower() + ".", landmark.destinations.Length == 0);
    }

    public IEnumerator VisitEndlessCity()
    {
        return Visit("Welcome to " + Stats.EndlessLocationName + ".", false);
    }

    /// <summary>
    /// GPS starts this every frame while LocationState is Arrived, so the state moves on at once.
    /// </summary>
    IEnumerator Visit(string arrival, bool bFinale)
    {
        Stats.LocationState = eLocationState.ArrivedAndAfterMessages;
        Stats.Save();
        GPS.Instance.RoadPanelManager.BringIn(GPS.Instance.menuPanel);
        GameManager.MenuMessagePopup(arrival);
        while (GameManager.bMenuMessagePopup)
        {
            yield return null;
        }
        if (bFinale)
        {
            Stats.LaunchCombat(Stats.CombatTemplate.CollectTemplate(0, 8, 20, 900, .1f, 0, 0, 0, 2.5f, Stats.LocationType.LOC_City));
        }
        else
        {
            GPS.Instance.MenuPanelManager.BringIn(GPS.Instance.travelPanel);
        }
    }
}
