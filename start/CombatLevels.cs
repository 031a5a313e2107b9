using UnityEngine;

/// <summary>
/// The combat levels, the quest level, the debug panel and the epitaphs.
/// </summary>
public static class CombatLevels
{
    public static void Register()
    {
        Engine.RegisterLevel("Combat", BuildCombat);
        Engine.RegisterLevel("CombatLoadTest", () => Scene.Add<CombatLoadTest>());
        Engine.RegisterLevel("PointOfInterest", BuildPointOfInterest);
        Engine.RegisterLevel("Fuck", () => Scene.Add<FuckStats>().QuestCamera = Scene.Add<Camera>("QuestCamera"));
    }

    /// <summary>
    /// The manager with its two players, the pause menu's script, the encounter's name (the
    /// stand-in's picture of the fight) and FakeStart, for a debug start of the level alone.
    /// </summary>
    static void BuildCombat()
    {
        LevelManager manager = Scene.Add<LevelManager>();
        manager._Player = Scene.Add<Player>(manager.transform).gameObject;
        manager._Player2Corgi = Scene.Add<PlayerTwoCorgi>(manager.transform).gameObject;
        Stats.CombatTemplate template = Stats.CurrentCombatTemplate;
        Scene.Text("Encounter", manager.transform, template == null ? string.Empty : template.Name);
        Scene.Add<Pause>();
        Scene.Add<FakeStart>();
    }

    static void BuildPointOfInterest()
    {
        PointOfInterest poi = Scene.Add<PointOfInterest>();
        poi.scrollWarning = Scene.Text("ScrollWarning", poi.transform, "Scroll for more").gameObject;
        poi.scrollList = Scene.Add<UIScrollList>(poi.transform);
        Scene.Add<PointOfInterestGamepadHandler>(poi.transform).manager = poi;
    }

    /// <summary>
    /// The OTDebug panel: its picked member's name, the expansions, and four panels (the stats
    /// panel, shown first, holds statField; the party panel partyField).
    /// </summary>
    public static GameObject DebugDisplay(GameManager gm)
    {
        OTDebug debug = Scene.Add<OTDebug>(gm.transform, false);
        debug.GM = gm;
        debug.debugDisplay = Scene.Text("DebugDisplay", debug.transform);
        debug.expansions = Scene.Text("Expansions", debug.transform);
        debug.pm = Scene.Add<BetterPanelManager>("DebugPanelManager", debug.transform);
        debug.statsPanel = Scene.Object("StatsPanel", debug.pm.transform);
        debug.partyPanel = Scene.Object("PartyPanel", debug.pm.transform, false);
        debug.levelPanel = Scene.Object("LevelPanel", debug.pm.transform, false);
        debug.otherPanel = Scene.Object("OtherPanel", debug.pm.transform, false);
        debug.statField = Scene.Add<UITextField>("statField", debug.statsPanel.transform);
        debug.partyField = Scene.Add<UITextField>("partyField", debug.partyPanel.transform);
        return debug.gameObject;
    }

    public static GameObject EpitaphsPrefab()
    {
        Epitaphs epitaphs = Scene.Add<Epitaphs>();
        epitaphs.Epitaph.AddRange(new[] { "Gone ahead to scout.", "Died as they drove: too fast.", "Should have packed more food.", "Bitten, not shy.", "Here lies a good navigator." });
        return epitaphs.gameObject;
    }
}
