using UnityEngine;

/// <summary>
/// A zombie on the road that the car can run over.
/// </summary>
public class RoadZombie : MonoBehaviour
{
    public bool bDead;

    public void KillZombie()
    {
        bDead = true;
        GetComponent<PackedSprite>().PlayAnim("Dead");
    }
}
