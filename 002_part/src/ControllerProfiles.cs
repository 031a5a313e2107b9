using UnityEngine;

public enum ControlType { Controller, Mobile, Mouse }

/// <summary>
/// Which kind of controls the player has: touch on this platform.
/// </summary>
public class ControllerProfiles : MonoBehaviour
{
    private static ControllerProfiles instance;
    public ControlType ControllerType = ControlType.Mobile;

    public static ControllerProfiles getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }
}
