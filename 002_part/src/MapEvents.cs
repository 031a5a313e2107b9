using System;
using UnityEngine;

/// <summary>
/// One road event: its text, its kind and, for a combat, the encounter's name. A generic event's
/// text names a member ({0}) whose health changes by Amount; a sickness event's text is the
/// sickness; a weather event brings Weather.
/// </summary>
[Serializable]
public class MapEvent
{
    public string Text;
    public eEvent EventKind;
    public string Combat;
    public int Amount;
    public eWeather Weather;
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
        return mapEvent.EventKind;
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

    /// <summary>
    /// One hour in five brings an event, any of the list alike; null otherwise.
    /// </summary>
    public PendingEvent GetPendingEvent()
    {
        if (Events.Length == 0 || UnityEngine.Random.Range(0, 5) != 0)
        {
            return null;
        }
        MapEvent mapEvent = Events[UnityEngine.Random.Range(0, Events.Length)];
        return new PendingEvent { mapEvent = mapEvent, message = mapEvent.Text };
    }

    /// <summary>
    /// The party's earlier grave on the road ahead. It is met once: its distance is cleared.
    /// </summary>
    public PendingEvent GetMyTombstone()
    {
        if (Stats.Endless)
        {
            Stats.EndlessGraveDistance = 0;
        }
        else
        {
            Stats.MyGraveDistance = 0;
        }
        MapEvent grave = new MapEvent { Text = "You come across your own grave. Stop and look?", EventKind = eEvent.Tombstone };
        return new PendingEvent { mapEvent = grave, message = grave.Text };
    }

    /// <summary>
    /// Applies the event and returns its message. Road events strike a passenger, the driver only
    /// when none lives; a combat's message comes before GPS launches it.
    /// </summary>
    public string ApplyPendingEvent(PendingEvent pendingEvent)
    {
        MapEvent mapEvent = pendingEvent.mapEvent;
        PartyMember target = Stats.RandomPartyMember(ref Stats.players[0]);
        switch (mapEvent.EventKind)
        {
            case eEvent.Generic:
                target = target ?? Stats.players[0];
                string result = target.ChangeHealth(mapEvent.Amount);
                return string.Format(mapEvent.Text, target.playerName) + (result == null ? string.Empty : " " + result);
            case eEvent.Sickness:
                return target == null ? null : Stats.FallIll(target, mapEvent.Text);
            case eEvent.Weather:
                Stats.ChangeWeather(mapEvent.Weather);
                return mapEvent.Text;
            default:
                return pendingEvent.message;
        }
    }
}
