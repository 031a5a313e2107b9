using UnityEngine;

public enum eHordeApproach { Drive, Merc }

/// <summary>
/// How the party meets the horde at a fording.
/// </summary>
public class FordingState : MonoBehaviour
{
    public eHordeApproach hordeApproach;
}
