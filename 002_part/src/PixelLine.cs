using System.Collections;
using UnityEngine;

/// <summary>
/// A line on the map between two icons, drawn over frames, full or dotted. Before it is made full
/// (orange) or grey it is white.
/// </summary>
public class PixelLine : MonoBehaviour
{
    public enum ePixelColor { White, Orange, Grey }

    public bool bDrawing;
    public bool bFull = true;
    public bool bImmediate;
    public ePixelColor pixelColor;
    public float drawTime = 0.5f;
    // The part of the line drawn so far, 0 to 1.
    public float drawn;

    /// <summary>
    /// Draws over drawTime seconds, or at once from the next frame when bImmediate is set.
    /// </summary>
    public IEnumerator Init(GameObject fromIcon, GameObject toIcon)
    {
        bDrawing = true;
        drawn = 0f;
        while (drawn < 1f)
        {
            yield return null;
            drawn = bImmediate ? 1f : Mathf.Min(1f, drawn + Time.deltaTime / drawTime);
        }
        bDrawing = false;
    }

    public void Full()
    {
        bFull = true;
        pixelColor = ePixelColor.Orange;
    }

    public void Dotted()
    {
        bFull = false;
        pixelColor = ePixelColor.White;
    }
}
