/// <summary>
/// The cars in the order the car pick screen shows them (0 to 5).
/// </summary>
public enum eCar { StationWagon, Hummer, Jaguar, MadMax, SamRami, UFO, MAX }

/// <summary>
/// The driver's skins: the base ones 0 to 7 (each in two looks), then the unlockable ones.
/// </summary>
public enum eSkin
{
    WhiteMale = 0, WhiteMaleAlt, WhiteFemale, WhiteFemaleAlt, BlackMale, BlackMaleAlt, BlackFemale, BlackFemaleAlt,
    NotClements = 8, RoadWarrior = 9, TheKing = 10, TheDirector = 11, TheSurvivor = 13, TheStranger = 16,
    MAX = 17
}

public static class CarTypeInfo
{
    static readonly string[] Names = { "Station Wagon", "SUV", "The Jag", "Interceptor", "\"The Classic\"", "UFO" };

    /// <summary>
    /// The chosen car's name in capitals.
    /// </summary>
    public static string NameUp
    {
        get { return Names[(int)Stats.CarType].ToUpper(); }
    }

    public static void UnlockCar(eCar car)
    {
        Stats.carUnlocks[(int)car] = true;
        Stats.SaveUnlocks(true);
    }
}
