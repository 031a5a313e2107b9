using UnityEngine;

/// <summary>
/// The title level and GameManager's persistent panels.
/// </summary>
public static class TitleLevel
{
    public static void Register()
    {
        Engine.RegisterLevel("Title", () => { });
    }

    public static void PersistentPanels(GameManager gm)
    {
        gm._options = Scene.Object("Options", gm.transform, false);
        gm._controls = Scene.Object("ControlsScreen", gm.transform, false);
        gm._achievementPanel = Scene.Object("AchievementPanel", gm.transform, false);
        gm._pauseMenu = Scene.Object("PauseMenu", gm.transform, false);
        gm._helpMenu = Scene.Object("HelpPanel", gm.transform, false);
        gm._skullPanel = Scene.Object("SkullPanel", gm.transform, false);
        gm._tombstonePanel = Scene.Object("TombstonePanel", gm.transform, false);
        gm._resumePanel = Scene.Object("ResumePanel", gm.transform, false);
    }
}
