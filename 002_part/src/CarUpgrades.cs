using System;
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
        throw new NotImplementedException();
    }
}
