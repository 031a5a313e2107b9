/*
 * Keeps the upgrade list as a scene singleton set in Awake; GetRandomPart filters it by slot and
 * picks one fitting upgrade, each equally likely.
 */
using System.Linq;
using UnityEngine;

public enum eCarSlot { Front, Bottom, Top, Misc }

/// <summary>
/// Every car upgrade there is.
/// </summary>
public class CarUpgrades : MonoBehaviour
{
    private static CarUpgrades instance;
    public CarUp[] Upgrades;

    public static CarUpgrades Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public CarUp GetRandomPart(eCarSlot slot)
    {
        CarUp[] parts = Upgrades.Where(u => u.slot == slot).ToArray();
        // With no upgrade in the slot, parts is empty and indexing it throws.
        return parts[Random.Range(0, parts.Length)];
    }
}
