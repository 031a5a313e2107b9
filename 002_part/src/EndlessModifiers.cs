using System;
using UnityEngine;

/// <summary>
/// A rule of endless mode that the player can switch on.
/// </summary>
[Serializable]
public class EndlessModifier
{
    public string name;
    public bool bOn;
}

public class EndlessModifiers : MonoBehaviour
{
    private static EndlessModifiers instance;
    public EndlessModifier[] Modifiers;

    public static EndlessModifiers Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public bool CheckModifierOn(string name)
    {
        EndlessModifier modifier = FindModifier(name);
        return modifier != null && modifier.bOn;
    }

    /// <summary>
    /// The modifier of that name, or null when there is none.
    /// </summary>
    public EndlessModifier FindModifier(string name)
    {
        foreach (EndlessModifier modifier in Modifiers)
        {
            if (modifier.name == name)
            {
                return modifier;
            }
        }
        return null;
    }
}
