using UnityEngine;

/// <summary>
/// A message on the road or over its menu; on close GPS goes on.
/// </summary>
public class RoadPopup : MonoBehaviour
{
    public SpriteText messageText;

    public void Close()
    {
        GameManager.bMenuMessagePopup = false;
        GPS.Instance.PopUpClosed();
        Destroy(gameObject);
    }
}
