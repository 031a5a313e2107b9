using System;

/// <summary>
/// The destination's shop stock and jobs, kept in the save slot.
/// </summary>
public static class Market
{
    public static void GenerateMarket(CarUp carUpgrade, CombatTech combatTech)
    {
        throw new NotImplementedException();
    }

    public static void GenerateJobs()
    {
        throw new NotImplementedException();
    }

    public static void Save(bool flush)
    {
        throw new NotImplementedException();
    }
}
