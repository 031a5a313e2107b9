using UnityEngine;

/// <summary>
/// Sprites that scroll past while the car moves, at speed times GPS's speed modifier, each going
/// round to the far end when it leaves the screen.
/// </summary>
public class ScrollingBackground : MonoBehaviour
{
    public GameObject[] spritePrefabs;
    public float speed = 200f;
    public float width = 1024f;

    public virtual void Update()
    {
        if (GPS.Instance != null && GPS.Instance.Move)
        {
            foreach (GameObject sprite in spritePrefabs)
            {
                sprite.transform.Translate(Vector3.left * speed * GPS.Instance.GetSpeedModifier() * Time.deltaTime, Space.World);
                if (sprite.transform.localPosition.x < -width)
                {
                    sprite.transform.localPosition += Vector3.right * width * spritePrefabs.Length;
                }
            }
        }
    }
}
