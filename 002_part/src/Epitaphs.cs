using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The epitaphs of the graves found on the road; Stats.Tombstones marks the ones found.
/// </summary>
public class Epitaphs : MonoBehaviour
{
    private static Epitaphs instance;
    public List<string> Epitaph = new List<string>();

    public static Epitaphs Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }
}
