using UnityEngine;

/// <summary>
/// A point of interest's screen: its list of choices and the warning that it scrolls.
/// </summary>
public class PointOfInterest : MonoBehaviour
{
    public GameObject scrollWarning;
    public UIScrollList scrollList;
}
