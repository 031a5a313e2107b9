using UnityEngine;

/// <summary>
/// A zombie on the road that the car can run over.
/// </summary>
public class RoadZombie : MonoBehaviour
{
    public void KillZombie()
    {
        GetComponent<PackedSprite>().PlayAnim("Dead");
    }
}
