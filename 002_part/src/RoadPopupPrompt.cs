using UnityEngine;

/// <summary>
/// A yes or no prompt for a road event: yes goes to the event's level, no closes it.
/// </summary>
public class RoadPopupPrompt : MonoBehaviour
{
    public SpriteText message;
    public eEvent eventType;

    public void Yes()
    {
        GameManager.Transition(eventType == eEvent.Tombstone ? "Tombstone" : "PointOfInterest");
        Destroy(gameObject);
    }

    public void No()
    {
        GPS.Instance.PopUpClosed();
        Destroy(gameObject);
    }
}
