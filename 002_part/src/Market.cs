using UnityEngine;

/// <summary>
/// The destination's shop stock and jobs, kept in the save slot: a city sells the car upgrade
/// offered and decent supplies, a town the combat technique and light supplies.
/// </summary>
public static class Market
{
    static string Upgrade = string.Empty;
    // Food, fuel, medkits and ammo for sale.
    static int[] Supplies = new int[4];
    static string[] Jobs = { string.Empty, string.Empty };

    static readonly string[] JobList = { "Escort a trader", "Clear out a nest", "Deliver medicine", "Find a lost dog" };

    public static void GenerateMarket(CarUp carUpgrade, CombatTech combatTech)
    {
        bool city = Stats.Endless ? Stats.EndlessCity : Stats.CurrentDestination.bCity;
        Upgrade = city ? carUpgrade.name : combatTech.name;
        for (int i = 0; i < Supplies.Length; i++)
        {
            Supplies[i] = Random.Range(1, 6) * (city ? 2 : 1);
        }
    }

    public static void GenerateJobs()
    {
        for (int i = 0; i < Jobs.Length; i++)
        {
            Jobs[i] = JobList[Random.Range(0, JobList.Length)];
        }
    }

    public static void Save(bool flush)
    {
        Stats.SerializeString(Stats.Slot("MarketUpgrade"), ref Upgrade, true);
        Stats.Serialize(Stats.Slot("MarketSupplies"), Supplies, true);
        Stats.Serialize(Stats.Slot("MarketJobs"), Jobs, true);
        if (flush)
        {
            PreviewLabs.SaveSystem.Flush();
        }
    }
}
