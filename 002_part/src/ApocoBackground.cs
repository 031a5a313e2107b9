using UnityEngine;

/// <summary>
/// A road backdrop that follows the destination's background, or the endless one: the road shows
/// the endless environment, the backdrop the endless background.
/// </summary>
public class ApocoBackground : MonoBehaviour
{
    public bool bRoad;

    public void CheckSetting()
    {
        int setting = Stats.Endless ? (bRoad ? Stats.EndlessEnvironment : Stats.EndlessBackground) : (int)Stats.CurrentDestination.background;
        GetComponent<PackedSprite>().PlayAnim(((eBackgroundType)setting).ToString());
    }
}
