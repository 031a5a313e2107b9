using UnityEngine;

/// <summary>
/// Player one in combat.
/// </summary>
public class Player : MonoBehaviour
{
    public bool godMode;
}
