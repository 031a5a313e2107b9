using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The journey of the current save slot: the party, the supplies, the car and where the road has
/// led, with the rules that change them every hour on the road.
/// </summary>
public static partial class Stats
{
    public static PartyMember[] players = new PartyMember[5];

    public static float Fuel;
    public static int Food;
    public static int Medkit;
    public static int Ammo;
    public static int Money;
    public static int Scrap;
    public static int Tire;
    public static int Battery;
    public static int Muffler;
    public static bool HasTire = true;
    public static bool HasBattery = true;
    public static bool HasMuffler = true;
    public static int CarHealth = 100;
    public static CarUp FrontCarPart;
    public static CarUp BottomCarPart;
    public static CarUp TopCarPart;
    public static CarUp MiscCarPart;

    public static int Time = 8;
    public static int TotalDistance;
    public static int CurrentStretchDistanceTraveled;
    public static List<int> VisitedLandmarks = new List<int>();
    static int currentDestination = (int)eLandmark.WashingtonDC;
    public static eLocationState LocationState = eLocationState.NotAtCity;
    public static eWeather Weather = eWeather.Normal;
    public static int WeatherTime;
    public static ePace Pace = ePace.Normal;
    public static eRation Rations = eRation.Normal;
    public static int MyGraveDistance;
    public static int EndlessGraveDistance;

    public static string EndlessLocationName = string.Empty;
    public static bool EndlessCity;
    public static int EndlessDistanceToLandmark;
    public static bool EndlessRadiated;
    public static int EndlessEnvTime;
    public static int EndlessBackground;
    public static int EndlessEnvironment;
    public static int EndlessMusic;

    public static string LostPartyMember = string.Empty;
    public static bool Baby;

    /// <summary>
    /// The last landmark visited, the start landmark before any.
    /// </summary>
    public static int LastLandmark
    {
        get { return VisitedLandmarks.Count > 0 ? VisitedLandmarks[VisitedLandmarks.Count - 1] : (int)eLandmark.WashingtonDC; }
    }

    /// <summary>
    /// Kept as the landmark's id, and read from the road's map (null off the road).
    /// </summary>
    public static Landmark CurrentDestination
    {
        get { return GPS.Instance == null ? null : GPS.Instance.GetLandmark(currentDestination); }
        set { currentDestination = value == null ? (int)eLandmark.WashingtonDC : (int)value.landmarkID; }
    }

    public static Landmark GetLandmark(int id)
    {
        return GPS.Instance.GetLandmark(id);
    }

    public static bool PlayerOneAlive()
    {
        return players[0] != null && players[0].condition != eCondition.Dead;
    }

    /// <summary>
    /// Stores or reads the journey under the current slot's keys.
    /// </summary>
    static void SerializeJourney(bool save)
    {
        for (int i = 0; i < players.Length; i++)
        {
            string name = players[i] == null ? string.Empty : players[i].playerName;
            SerializeString(Slot("Player" + i + "Name"), ref name, save);
            if (!save)
            {
                players[i] = name == string.Empty ? null : new PartyMember { playerName = name };
            }
            if (players[i] != null)
            {
                players[i].Serialize(i, save);
            }
        }
        Serialize(Slot("Fuel"), ref Fuel, save);
        Serialize(Slot("Food"), ref Food, save);
        Serialize(Slot("Medkit"), ref Medkit, save);
        Serialize(Slot("Ammo"), ref Ammo, save);
        Serialize(Slot("Money"), ref Money, save);
        Serialize(Slot("Scrap"), ref Scrap, save);
        Serialize(Slot("Tire"), ref Tire, save);
        Serialize(Slot("Battery"), ref Battery, save);
        Serialize(Slot("Muffler"), ref Muffler, save);
        Serialize(Slot("HasTire"), ref HasTire, save);
        Serialize(Slot("HasBattery"), ref HasBattery, save);
        Serialize(Slot("HasMuffler"), ref HasMuffler, save);
        Serialize(Slot("CarHealth"), ref CarHealth, save);
        FrontCarPart = SerializeCarPart("FrontCarPart", FrontCarPart, save);
        BottomCarPart = SerializeCarPart("BottomCarPart", BottomCarPart, save);
        TopCarPart = SerializeCarPart("TopCarPart", TopCarPart, save);
        MiscCarPart = SerializeCarPart("MiscCarPart", MiscCarPart, save);
        Serialize(Slot("Time"), ref Time, save);
        Serialize(Slot("TotalDistance"), ref TotalDistance, save);
        Serialize(Slot("StretchDistance"), ref CurrentStretchDistanceTraveled, save);
        string visited = string.Join(",", VisitedLandmarks);
        SerializeString(Slot("VisitedLandmarks"), ref visited, save);
        VisitedLandmarks = visited.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        Serialize(Slot("CurrentDestination"), ref currentDestination, save);
        Serialize(Slot("LocationState"), ref LocationState, save);
        Serialize(Slot("Weather"), ref Weather, save);
        Serialize(Slot("WeatherTime"), ref WeatherTime, save);
        Serialize(Slot("Pace"), ref Pace, save);
        Serialize(Slot("Rations"), ref Rations, save);
        Serialize(Slot("MyGraveDistance"), ref MyGraveDistance, save);
        Serialize(Slot("EndlessGraveDistance"), ref EndlessGraveDistance, save);
        SerializeString(Slot("LostPartyMember"), ref LostPartyMember, save);
        Serialize(Slot("Baby"), ref Baby, save);
        string techniques = CombatTraining.Instance.GetSaveString();
        SerializeString(Slot("CombatTechs"), ref techniques, save);
        if (!save)
        {
            CombatTraining.Instance.ParseCombatTechs(techniques);
        }
        SerializeEndless(save);
    }

    static CarUp SerializeCarPart(string key, CarUp part, bool save)
    {
        string name = part == null ? string.Empty : part.name;
        SerializeString(Slot(key), ref name, save);
        return name == string.Empty ? null : GetCarUpgrade(name);
    }

    /// <summary>
    /// Stores the endless stop the party is heading for.
    /// </summary>
    public static void SaveEndless(bool flush)
    {
        SerializeEndless(true);
        Flush(flush);
    }

    static void SerializeEndless(bool save)
    {
        SerializeString(Slot("EndlessLocationName"), ref EndlessLocationName, save);
        Serialize(Slot("EndlessCity"), ref EndlessCity, save);
        Serialize(Slot("EndlessDistanceToLandmark"), ref EndlessDistanceToLandmark, save);
        Serialize(Slot("EndlessRadiated"), ref EndlessRadiated, save);
        Serialize(Slot("EndlessEnvTime"), ref EndlessEnvTime, save);
        Serialize(Slot("EndlessBackground"), ref EndlessBackground, save);
        Serialize(Slot("EndlessEnvironment"), ref EndlessEnvironment, save);
        Serialize(Slot("EndlessMusic"), ref EndlessMusic, save);
    }

    /// <summary>
    /// The new member takes the first empty party slot (slot 0 is the driver).
    /// </summary>
    public static void NewPlayer(string name)
    {
        int slot = Array.IndexOf(players, null);
        if (slot >= 0)
        {
            players[slot] = new PartyMember { playerName = name };
        }
    }

    public static PartyMember RandomPartyMember()
    {
        PartyMember none = null;
        return RandomPartyMember(ref none);
    }

    /// <summary>
    /// A living member other than the one excluded, or null when there is none.
    /// </summary>
    public static PartyMember RandomPartyMember(ref PartyMember exclude)
    {
        PartyMember excluded = exclude;
        PartyMember[] living = players.Where(p => p != null && p != excluded && p.condition != eCondition.Dead).ToArray();
        return living.Length == 0 ? null : living[UnityEngine.Random.Range(0, living.Length)];
    }

    /// <summary>
    /// A member's death in endless mode: the screen that scores it is not here, so nothing is kept.
    /// </summary>
    public static void SetEndlessDeath()
    {
    }

    /// <summary>
    /// bPercent: the amount is a percent of the money (MercPanel's -20 takes a fifth of it). A car
    /// that lacks a part fits one of those given.
    /// </summary>
    public static void GiveResource(eResource resource, float amount, bool bPercent = false)
    {
        switch (resource)
        {
            case eResource.Money:
                Money += (int)(bPercent ? Money * amount / 100f : amount);
                break;
            case eResource.Tire:
                Tire = FitPart(Tire + (int)amount, ref HasTire);
                break;
            case eResource.Battery:
                Battery = FitPart(Battery + (int)amount, ref HasBattery);
                break;
            case eResource.Muffler:
                Muffler = FitPart(Muffler + (int)amount, ref HasMuffler);
                break;
        }
    }

    static int FitPart(int spares, ref bool fitted)
    {
        if (!fitted && spares > 0)
        {
            fitted = true;
            spares--;
        }
        return spares;
    }

    /// <summary>
    /// Without a tire, battery or muffler the car has broken down.
    /// </summary>
    public static bool BrokenCarParts()
    {
        return !HasTire || !HasBattery || !HasMuffler;
    }

    /// <summary>
    /// Bad weather lasts six hours; GPS counts them down and clears the sky.
    /// </summary>
    public static void ChangeWeather(eWeather weather)
    {
        Weather = weather;
        WeatherTime = weather == eWeather.Normal ? 0 : 6;
    }

    /// <summary>
    /// Miles an hour: Slow 20, Normal 30, Fast 40.
    /// </summary>
    public static int PaceSpeed()
    {
        return 20 + 10 * (int)Pace;
    }

    /// <summary>
    /// One hour for each living member, by the HelpPanel rules: sickness runs its course, the
    /// incapacitated may die, radiation rises on radiated legs and falls with rest outside them,
    /// and health changes by rations, rest, sickness, infection, hunger and radiation. The driver
    /// takes only radiation damage while passengers live.
    /// </summary>
    public static Stack<string> IncrementHealth(eTimeChange timeChange)
    {
        Stack<string> messages = new Stack<string>();
        bool radiated = Radiated();
        bool passengers = players.Skip(1).Any(p => p != null && p.condition != eCondition.Dead);
        for (int i = 0; i < players.Length; i++)
        {
            PartyMember pm = players[i];
            if (pm == null || pm.condition == eCondition.Dead)
            {
                continue;
            }
            messages.Push(pm.TickSickness());
            if (pm.condition == eCondition.PassedOut)
            {
                // Chance to die each hour: 30% on small rations, 20% on normal, 10% on large.
                messages.Push(pm.ChanceToDie(30 - 10 * (int)Rations));
                continue;
            }
            messages.Push(pm.ChangeRadiation(radiated ? 2 : timeChange == eTimeChange.City ? -2 : 0));
            int amount = -pm.radiation / 33;
            if (i > 0 || !passengers)
            {
                // Rations give -1, 0 or +1 an hour; a rest in town 2 more; sickness costs 2,
                // infection 1 and hunger 5.
                amount += (int)Rations - 1 + (timeChange == eTimeChange.City ? 2 : 0) - (pm.condition == eCondition.Sick ? 2 : 0) - (pm.infected ? 1 : 0) - (Food == 0 ? 5 : 0);
            }
            messages.Push(pm.ChangeHealth(amount));
            // Passengers fall ill 2 hours in 100, the infected 4 in 100.
            if (i > 0 && UnityEngine.Random.Range(0, 100) < (pm.infected ? 4 : 2))
            {
                messages.Push(FallIll(pm, null));
            }
        }
        return messages;
    }

    static readonly string[] Sicknesses = { "a cold", "the flu", "dysentery", "cholera" };

    /// <summary>
    /// A healthy member falls ill for 12 to 24 hours, with the sickness given or a random one (a
    /// severe one when infected); the message, or null when they are not healthy.
    /// </summary>
    public static string FallIll(PartyMember pm, string sickness)
    {
        if (pm.condition != eCondition.Healthy)
        {
            return null;
        }
        pm.condition = eCondition.Sick;
        pm.sickness = sickness ?? Sicknesses[UnityEngine.Random.Range(pm.infected ? 2 : 0, Sicknesses.Length)];
        pm.sicknessTerm = UnityEngine.Random.Range(12, 25);
        return pm.playerName + " has " + pm.sickness + ".";
    }

    /// <summary>
    /// The leg runs into or out of a radiated stop (off the road, as at a fording, none is known).
    /// </summary>
    static bool Radiated()
    {
        if (Endless)
        {
            return EndlessRadiated;
        }
        return GPS.Instance != null && (GetLandmark(LastLandmark).bRadiated || CurrentDestination.bRadiated);
    }

    /// <summary>
    /// An hour of driving wears the car by 1; when it breaks down a scrap repairs 25. Each part
    /// breaks 1 hour in 100 and a spare replaces it; without one the car has broken down.
    /// </summary>
    public static Stack<string> IncrementCarHealth()
    {
        Stack<string> messages = new Stack<string>();
        if (GPS.Instance.MoveSpeed <= 0)
        {
            return messages;
        }
        CarHealth = Mathf.Max(0, CarHealth - 1);
        if (CarHealth == 0 && Scrap > 0)
        {
            Scrap--;
            CarHealth = 25;
            messages.Push("The car broke down. You repaired it with scrap.");
        }
        else if (CarHealth == 0)
        {
            messages.Push("The car broke down. You need scrap to repair it.");
        }
        messages.Push(BreakPart("tire", ref Tire, ref HasTire));
        messages.Push(BreakPart("battery", ref Battery, ref HasBattery));
        messages.Push(BreakPart("muffler", ref Muffler, ref HasMuffler));
        return messages;
    }

    static string BreakPart(string part, ref int spares, ref bool fitted)
    {
        if (!fitted || UnityEngine.Random.Range(0, 100) != 0)
        {
            return null;
        }
        if (spares > 0)
        {
            spares--;
            return "The " + part + " broke. You replaced it with a spare.";
        }
        fitted = false;
        return "The " + part + " broke and you have no spare. The car has broken down.";
    }

    public static void IncrementTime()
    {
        Time = (Time + 1) % 24;
    }

    public static void IncrementDistance()
    {
        TotalDistance += GPS.Instance.MoveSpeed;
        CurrentStretchDistanceTraveled += GPS.Instance.MoveSpeed;
    }

    /// <summary>
    /// Fuel counts tanks, and a tank lasts 4 hours; the message when it runs out.
    /// </summary>
    public static string IncrementFuel()
    {
        bool had = Fuel > 0;
        Fuel = Mathf.Max(0f, Fuel - 0.25f);
        return had && Fuel == 0 ? "You have run out of fuel." : null;
    }

    /// <summary>
    /// Each living member eats 1, 2 or 3 oz an hour by rations; the message when food runs out.
    /// </summary>
    public static string IncrementFood()
    {
        int eaten = players.Count(p => p != null && p.condition != eCondition.Dead) * ((int)Rations + 1);
        bool had = Food > 0;
        Food = Mathf.Max(0, Food - eaten);
        return had && Food == 0 ? "You have run out of food." : null;
    }

    /// <summary>
    /// Places a save made before the branching map on the basic route (the last next stop numbered
    /// 20 or lower, as PickBasicRoute takes), TotalDistance miles from the start.
    /// </summary>
    public static void ParseOldSaveToNewMapData()
    {
        VisitedLandmarks = new List<int>();
        int miles = TotalDistance;
        Landmark landmark = GetLandmark((int)eLandmark.WashingtonDC);
        LandmarkDestination next;
        while ((next = landmark.destinations.LastOrDefault(d => (int)d.landmarkID <= 20)) != null)
        {
            VisitedLandmarks.Add((int)landmark.landmarkID);
            currentDestination = (int)next.landmarkID;
            CurrentStretchDistanceTraveled = Math.Min(miles, landmark.DestinationMiles(next.landmarkID));
            miles -= CurrentStretchDistanceTraveled;
            if (miles <= 0)
            {
                break;
            }
            landmark = GetLandmark((int)next.landmarkID);
        }
        UpgradeSaveSlot = -1;
    }

    public static CarUp GetRandomCarUpgrade()
    {
        CarUp[] upgrades = CarUpgrades.Instance.Upgrades;
        return upgrades[UnityEngine.Random.Range(0, upgrades.Length)];
    }

    /// <summary>
    /// The upgrade of that name, or null when there is none.
    /// </summary>
    public static CarUp GetCarUpgrade(string name)
    {
        return CarUpgrades.Instance.Upgrades.FirstOrDefault(u => u.name == name);
    }

    /// <summary>
    /// Fits the upgrade to its slot, replacing the one there.
    /// </summary>
    public static void GiveCarUpgrade(CarUp upgrade)
    {
        switch (upgrade.slot)
        {
            case eCarSlot.Front:
                FrontCarPart = upgrade;
                break;
            case eCarSlot.Bottom:
                BottomCarPart = upgrade;
                break;
            case eCarSlot.Top:
                TopCarPart = upgrade;
                break;
            case eCarSlot.Misc:
                MiscCarPart = upgrade;
                break;
        }
    }

    /// <summary>
    /// Clears the offers the travel choice keeps for the current slot, so new ones are rolled.
    /// </summary>
    public static void ClearTravelUpgrades(bool flush)
    {
        string none = string.Empty;
        SerializeString(Slot("TravelUpgrades"), ref none, true);
        SerializeString(Slot("TravelEndless"), ref none, true);
        Flush(flush);
    }
}
