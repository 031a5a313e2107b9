using UnityEngine;

/// <summary>
/// Plays the Halloween animation on Halloween
/// </summary>
public class Halloween : MonoBehaviour
{
    /// <summary>
    /// Checked only once at start; a Stats change later does not play or stop the animation.
    /// </summary>
    private void Start()
    {
        if (Stats.Halloween)
        {
            GetComponent<PackedSprite>().PlayAnim("Halloween");
        }
    }
}
