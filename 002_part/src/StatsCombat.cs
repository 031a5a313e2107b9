using System;
using UnityEngine;

/// <summary>
/// Combat encounters: their templates, and the launch of one.
/// </summary>
public static partial class Stats
{
    public enum LocationType { LOC_NoOverride, LOC_City }

    public static CombatTemplate CurrentCombatTemplate;

    public static void LaunchCombat(CombatTemplate template)
    {
        throw new NotImplementedException();
    }

    public class CombatTemplate
    {
        public static CombatTemplate ScavengeTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate BearTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate ShootoutTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate DefendTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate TurretTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate CollectTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate DeerTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate ChaseTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate HitAndRunTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate BanditBusTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate AlienTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate BanditKingTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate DogTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate TravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate TutorialTravelTemplate(float a, float b, float c, float d, float e, float f, float g, float h, float i, LocationType location, string name = null)
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate PutDownTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate HealTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate CloseEncounterTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate LastChanceTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate OctoTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate HostageTemplate()
        {
            throw new NotImplementedException();
        }

        public static CombatTemplate GraveyardTemplate()
        {
            throw new NotImplementedException();
        }
    }
}
