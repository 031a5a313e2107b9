using System;

/// <summary>
/// A combat technique, and whether the party has learned it.
/// </summary>
[Serializable]
public class CombatTech
{
    public string name;
    public bool bOn;
}
