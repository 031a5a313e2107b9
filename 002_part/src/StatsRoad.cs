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
                players[i] = name == string.Empty ? null : new PartyMember();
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
        SaveEndless(save);
    }

    static CarUp SerializeCarPart(string key, CarUp part, bool save)
    {
        string name = part == null ? string.Empty : part.name;
        SerializeString(Slot(key), ref name, save);
        return name == string.Empty ? null : GetCarUpgrade(name);
    }

    /// <summary>
    /// Stores or reads the endless stop the party is heading for.
    /// </summary>
    public static void SaveEndless(bool save)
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

    public static void SetEndlessDeath()
    {
        throw new NotImplementedException();
    }

    public static void GiveResource(eResource resource, float amount, bool bFlag = false)
    {
        throw new NotImplementedException();
    }

    public static bool BrokenCarParts()
    {
        throw new NotImplementedException();
    }

    public static void ChangeWeather(eWeather weather)
    {
        throw new NotImplementedException();
    }

    public static int PaceSpeed()
    {
        throw new NotImplementedException();
    }

    public static Stack<string> IncrementHealth(eTimeChange timeChange)
    {
        throw new NotImplementedException();
    }

    public static Stack<string> IncrementCarHealth()
    {
        throw new NotImplementedException();
    }

    public static void IncrementTime()
    {
        throw new NotImplementedException();
    }

    public static void IncrementDistance()
    {
        throw new NotImplementedException();
    }

    public static string IncrementFuel()
    {
        throw new NotImplementedException();
    }

    public static string IncrementFood()
    {
        throw new NotImplementedException();
    }

    public static void ParseOldSaveToNewMapData()
    {
        throw new NotImplementedException();
    }

    public static CarUp GetRandomCarUpgrade()
    {
        throw new NotImplementedException();
    }

    public static CarUp GetCarUpgrade(string name)
    {
        throw new NotImplementedException();
    }

    public static void GiveCarUpgrade(CarUp upgrade)
    {
        throw new NotImplementedException();
    }

    public static void ClearTravelUpgrades(bool flush)
    {
        throw new NotImplementedException();
    }
}
