using UnityEngine;

/// <summary>
/// Player two in combat.
/// </summary>
public class PlayerTwoCorgi : MonoBehaviour
{
    public bool godMode;
}
