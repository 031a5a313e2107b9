using UnityEngine;

/// <summary>
/// The combat levels, the quest level, the debug panel and the epitaphs.
/// </summary>
public static class CombatLevels
{
    public static void Register()
    {
        Engine.RegisterLevel("Combat", () => { });
        Engine.RegisterLevel("CombatLoadTest", () => { });
        Engine.RegisterLevel("PointOfInterest", () => { });
        Engine.RegisterLevel("Fuck", () => { });
    }

    public static GameObject DebugDisplay(GameManager gm)
    {
        return Scene.Object("OTDebug", gm.transform, false);
    }

    public static GameObject EpitaphsPrefab()
    {
        Epitaphs epitaphs = Scene.Add<Epitaphs>();
        epitaphs.Epitaph.AddRange(new[] { "Gone ahead to scout.", "Died as they drove: too fast.", "Should have packed more food.", "Bitten, not shy.", "Here lies a good navigator." });
        return epitaphs.gameObject;
    }
}
