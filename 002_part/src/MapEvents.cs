using System;
using UnityEngine;

/// <summary>
/// One road event: its text, its kind and, for a combat, the encounter's name.
/// </summary>
[Serializable]
public class MapEvent
{
    public string Text;
    public eEvent EventKind;
    public string Combat;
}

/// <summary>
/// The event rolled for the coming hour, with the message it shows.
/// </summary>
public class PendingEvent
{
    public MapEvent mapEvent;
    public string message;

    public eEvent GetEventKind()
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// The road's events, as data on this object.
/// </summary>
public class MapEvents : MonoBehaviour
{
    private static MapEvents instance;
    public MapEvent[] Events;

    public static MapEvents Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public PendingEvent GetPendingEvent()
    {
        throw new NotImplementedException();
    }

    public PendingEvent GetMyTombstone()
    {
        throw new NotImplementedException();
    }

    public string ApplyPendingEvent(PendingEvent pendingEvent)
    {
        throw new NotImplementedException();
    }
}
