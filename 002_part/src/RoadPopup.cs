using UnityEngine;

/// <summary>
/// A message over the road menu; on close GPS goes on.
/// </summary>
public class RoadPopup : MonoBehaviour
{
    public SpriteText messageText;
}
