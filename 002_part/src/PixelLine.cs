using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A line on the map between two icons, drawn over frames, full or dotted.
/// </summary>
public class PixelLine : MonoBehaviour
{
    public enum ePixelColor { White, Orange, Grey }

    public bool bDrawing;
    public bool bFull = true;
    public bool bImmediate;
    public ePixelColor pixelColor;

    public IEnumerator Init(GameObject from, GameObject to)
    {
        throw new NotImplementedException();
    }

    public void Full()
    {
        throw new NotImplementedException();
    }

    public void Dotted()
    {
        throw new NotImplementedException();
    }
}
