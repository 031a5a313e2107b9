using System;

/// <summary>
/// A car upgrade and the slot it fits.
/// </summary>
[Serializable]
public class CarUp
{
    public string name;
    public eCarSlot slot;
}
