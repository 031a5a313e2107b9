using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The road and fording levels, and the road's data: events, car upgrades, techniques, modifiers.
/// </summary>
public static class RoadLevel
{
    public static void Register()
    {
        Engine.RegisterLevel("Road", () => { });
        Engine.RegisterLevel("Fording", () => { });
    }

    public static GameObject MenuMessagePopup()
    {
        RoadPopup popup = Scene.Add<RoadPopup>();
        popup.messageText = Scene.Text("Message", popup.transform);
        return popup.gameObject;
    }

    public static List<GameObject> InfoPrefabs()
    {
        List<GameObject> prefabs = new List<GameObject>();
        CombatTraining training = Scene.Add<CombatTraining>();
        training.List = new[] { new CombatTech { name = "Headshots" }, new CombatTech { name = "Quick Reload" }, new CombatTech { name = "Steady Aim" } };
        prefabs.Add(training.gameObject);
        CarUpgrades upgrades = Scene.Add<CarUpgrades>();
        upgrades.Upgrades = new[]
        {
            new CarUp { name = "Fog Lights", slot = eCarSlot.Front },
            new CarUp { name = "V6 Engine", slot = eCarSlot.Front },
            new CarUp { name = "Snow Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Rain Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Offroad Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Solar Panel", slot = eCarSlot.Top },
            new CarUp { name = "Air Freshener", slot = eCarSlot.Misc },
        };
        prefabs.Add(upgrades.gameObject);
        EndlessModifiers modifiers = Scene.Add<EndlessModifiers>();
        modifiers.Modifiers = new[] { new EndlessModifier { name = "Closer Landmarks" }, new EndlessModifier { name = "No Fording" } };
        prefabs.Add(modifiers.gameObject);
        MapEvents events = Scene.Add<MapEvents>();
        events.Events = new MapEvent[0];
        prefabs.Add(events.gameObject);
        return prefabs;
    }
}
