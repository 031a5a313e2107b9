using UnityEngine;

/// <summary>
/// Sprites that scroll past while the car moves.
/// </summary>
public class ScrollingBackground : MonoBehaviour
{
    public GameObject[] spritePrefabs;

    public virtual void Update()
    {
    }
}
