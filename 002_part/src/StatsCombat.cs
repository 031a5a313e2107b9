/*
 * Builds encounter descriptions and starts a fight with one. Each factory calls the private
 * constructor with its own kind string and an optional name. The numeric arguments and the
 * location are accepted but not kept, so a template holds only its name and the level it was made
 * in. LaunchCombat stores the template in CurrentCombatTemplate and only then switches to the
 * combat level.
 */
using UnityEngine;

/// <summary>
/// Combat encounters: their templates, and the launch of one.
/// </summary>
public static partial class Stats
{
    /// <summary>
    /// Passed to the nine-number factories but never stored in a template.
    /// </summary>
    public enum LocationType { LOC_NoOverride, LOC_City }

    /// <summary>
    /// Null until the first LaunchCombat. Nothing in this class clears it, so after a fight it
    /// still holds the last template launched.
    /// </summary>
    public static CombatTemplate CurrentCombatTemplate;

    /// <summary>
    /// Makes the template current and goes to the combat level; LevelManager.GameOver returns to
    /// the level the template was launched from.
    /// </summary>
    public static void LaunchCombat(CombatTemplate template)
    {
        // Set before Transition, so the template is already in place when the combat level comes
        // up.
        CurrentCombatTemplate = template;
        GameManager.Transition("Combat");
    }

    /// <summary>
    /// An encounter: its name and the level it is launched from. The numbers and the location that
    /// the callers pass are for the fight, which has no scripts here.
    /// </summary>
    public class CombatTemplate
    {
        public string Name;
        /// <summary>
        /// The level loaded when the template was constructed, which is not necessarily the one
        /// active when it is launched.
        /// </summary>
        public string LaunchedFrom;

        /// <summary>
        /// A template is launched from the level it is made in (CarPickPanel's too); one given no
        /// name takes its factory's.
        /// </summary>
        CombatTemplate(string kind, string name)
        {
            // The fallback applies only to null: ScavengeTemplate with no name is named
            // "ScavengeTemplate", while passing "Bank" names it "Bank". An empty string is kept as
            // given.
            Name = name ?? kind;
            // Read at construction, so a template built in one level and launched from another
            // records the first level.
            LaunchedFrom = Application.loadedLevelName;
        }

        /// <summary>
        /// The nine numbers and the location do not reach the template; only the name and the
        /// calling level do.
        /// </summary>
        public static CombatTemplate ScavengeTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ScavengeTemplate", name);
        }

        public static CombatTemplate BearTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BearTemplate", name);
        }

        public static CombatTemplate ShootoutTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ShootoutTemplate", name);
        }

        public static CombatTemplate DefendTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DefendTemplate", name);
        }

        public static CombatTemplate TurretTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TurretTemplate", name);
        }

        public static CombatTemplate CollectTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("CollectTemplate", name);
        }

        public static CombatTemplate DeerTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DeerTemplate", name);
        }

        public static CombatTemplate ChaseTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("ChaseTemplate", name);
        }

        public static CombatTemplate HitAndRunTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("HitAndRunTemplate", name);
        }

        public static CombatTemplate BanditBusTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BanditBusTemplate", name);
        }

        public static CombatTemplate AlienTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("AlienTemplate", name);
        }

        public static CombatTemplate BanditKingTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("BanditKingTemplate", name);
        }

        public static CombatTemplate DogTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("DogTemplate", name);
        }

        /// <summary>
        /// TravelTemplate and TutorialTravelTemplate differ only in the kind string that becomes
        /// the default name.
        /// </summary>
        public static CombatTemplate TravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TravelTemplate", name);
        }

        public static CombatTemplate TutorialTravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            return new CombatTemplate("TutorialTravelTemplate", name);
        }

        /// <summary>
        /// The parameterless factories always take their kind as the name, here "PutDownTemplate",
        /// and offer no way to pass another.
        /// </summary>
        public static CombatTemplate PutDownTemplate()
        {
            return new CombatTemplate("PutDownTemplate", null);
        }

        public static CombatTemplate HealTemplate()
        {
            return new CombatTemplate("HealTemplate", null);
        }

        public static CombatTemplate CloseEncounterTemplate()
        {
            return new CombatTemplate("CloseEncounterTemplate", null);
        }

        public static CombatTemplate LastChanceTemplate()
        {
            return new CombatTemplate("LastChanceTemplate", null);
        }

        public static CombatTemplate OctoTemplate()
        {
            return new CombatTemplate("OctoTemplate", null);
        }

        public static CombatTemplate HostageTemplate()
        {
            return new CombatTemplate("HostageTemplate", null);
        }

        /// <summary>
        /// Like the other parameterless factories, it records the current level as LaunchedFrom at
        /// the moment it is called.
        /// </summary>
        public static CombatTemplate GraveyardTemplate()
        {
            return new CombatTemplate("GraveyardTemplate", null);
        }
    }
}
