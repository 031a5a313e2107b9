using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cursor that a gamepad moves over menus. Objects that run their own gamepad menu block it
/// while they are registered.
/// </summary>
public class GlobalGamepadHandler : MonoBehaviour
{
    public enum ButtonState { Normal, Highlighted, Pressed }

    private static GlobalGamepadHandler instance;
    private static List<GameObject> blockingObjects = new List<GameObject>();
    public ButtonState currentButtonState;

    public static GlobalGamepadHandler Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public void SetCurrentButtonStateNormal()
    {
        currentButtonState = ButtonState.Normal;
    }

    public static void addBlockingGameObject(GameObject blocker)
    {
        blockingObjects.Add(blocker);
    }

    public static void removeBlockingGameObject(GameObject blocker)
    {
        blockingObjects.Remove(blocker);
    }
}
