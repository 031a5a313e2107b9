using UnityEngine;

/// <summary>
/// Combat encounters: their templates, and the launch of one.
/// </summary>
public static partial class Stats
{
    public enum LocationType { LOC_NoOverride, LOC_City }

    public static CombatTemplate CurrentCombatTemplate;

    /// <summary>
    /// Makes the template current and goes to the combat level; LevelManager.GameOver returns to
    /// the level the template was launched from.
    /// </summary>
    public static void LaunchCombat(CombatTemplate template)
    {
        CurrentCombatTemplate = template;
        GameManager.Transition("Combat");
    }

    /// <summary>
    /// An encounter's settings as its caller passes them: the nine numbers in their order, the
    /// location and the name, with the level it is launched from.
    /// </summary>
    public class CombatTemplate
    {
        public string Name;
        public float[] Settings;
        public LocationType Location;
        public string LaunchedFrom;

        // Decide: a template is launched from the level it is made in (CarPickPanel's too).
        // Decide: a template given no name takes its factory's, as the callers name theirs.
        CombatTemplate(string kind, string name, LocationType location, params float[] settings)
        {
            Name = name ?? kind;
            Location = location;
            Settings = settings;
            LaunchedFrom = Application.loadedLevelName;
        }

        public static CombatTemplate ScavengeTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ScavengeTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate BearTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BearTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate ShootoutTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ShootoutTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate DefendTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DefendTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate TurretTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TurretTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate CollectTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("CollectTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate DeerTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DeerTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate ChaseTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ChaseTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate HitAndRunTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("HitAndRunTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate BanditBusTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BanditBusTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate AlienTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("AlienTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate BanditKingTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BanditKingTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate DogTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DogTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate TravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TravelTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate TutorialTravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TutorialTravelTemplate", name, location, a, b, c, d, e, f, g, h, i);
        }

        public static CombatTemplate PutDownTemplate()
        {
            return new CombatTemplate("PutDownTemplate", null, LocationType.LOC_NoOverride);
        }

        public static CombatTemplate HealTemplate()
        {
            return new CombatTemplate("HealTemplate", null, LocationType.LOC_NoOverride);
        }

        public static CombatTemplate CloseEncounterTemplate()
        {
            return new CombatTemplate("CloseEncounterTemplate", null, LocationType.LOC_NoOverride);
        }

        public static CombatTemplate LastChanceTemplate()
        {
            // The finale's loss count, which OTDebug sets before launching so the template sees it.
            return new CombatTemplate("LastChanceTemplate", null, LocationType.LOC_NoOverride, GameManager.friendsLostInFinale);
        }

        public static CombatTemplate OctoTemplate()
        {
            return new CombatTemplate("OctoTemplate", null, LocationType.LOC_NoOverride);
        }

        public static CombatTemplate HostageTemplate()
        {
            return new CombatTemplate("HostageTemplate", null, LocationType.LOC_NoOverride);
        }

        public static CombatTemplate GraveyardTemplate()
        {
            return new CombatTemplate("GraveyardTemplate", null, LocationType.LOC_NoOverride);
        }
    }
}
