/*
 * Lets a gamepad scroll a PointOfInterest's scroll list, and holds off the global gamepad cursor
 * while that manager's scroll warning is up. Start registers this component's button and axis
 * delegates, and OnDestroy unregisters the same pair. Update watches the warning each frame.
 * onGamepadAxisInput turns vertical stick or d-pad input into scroll steps, choosing the allowed
 * axes from each pad's stick mode.
 */
using UnityEngine;

/// <summary>
/// Special cursor mode to go here and operate menus.
/// </summary>
public class PointOfInterestGamepadHandler : MonoBehaviour, IGamepadInputListener
{
    /// <summary>
    /// Must be set; if it is gone when axis input arrives, the whole object destroys itself.
    /// </summary>
    public PointOfInterest manager;
    /// <summary>
    /// Makes Update add and remove the blocker only once for each change of the warning's state.
    /// </summary>
    private bool _blockingGlobalCursor = false;
    /// <summary>
    /// Axis values with a magnitude below 0.25 are ignored.
    /// </summary>
    private float thumbstickDeadZoneFactor = 0.25f;
    /// <summary>
    /// Negative, so the stick direction is inverted: 0.8 becomes ScrollWheel(-0.0008).
    /// </summary>
    private float scrollFactor = -0.001f;

    void Start()
    {
        GamepadUtil.registerDelegateForAllGamepadButtonAndAxisInput(onGamepadButtonEvent, onGamepadAxisInput);
    }

    void OnDestroy()
    {
        GamepadUtil.unregisterDelegateForAllGamepadButtonAndAxisInput(onGamepadButtonEvent, onGamepadAxisInput);
    }

    /// <summary>
    /// Button events are received but ignored.
    /// </summary>
    public void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex)
    {
    }

    void Update()
    {
        // We want to block the global cursor when we're in a gamepad menu. We currently do this while the scroll warning is
        // up.
        if (!_blockingGlobalCursor && manager.scrollWarning.activeInHierarchy)
        {
            GlobalGamepadHandler.addBlockingGameObject(this.gameObject);
            _blockingGlobalCursor = true;
        }
        else if(_blockingGlobalCursor && !manager.scrollWarning.activeInHierarchy)
        {
            GlobalGamepadHandler.removeBlockingGameObject(this.gameObject);
            _blockingGlobalCursor = false;
        }
    }

    public void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
    {
        if (manager == null)
        {
            Destroy(this.gameObject);
            return;
        }

        if (Mathf.Abs(axisValue) < thumbstickDeadZoneFactor)
        {
            return;
        }

        // Pad 0 reads Stats.StickMode and pad 1 reads Stats.StickMode2; any other pad index never
        // scrolls.
        if ((gamepadIndex == 0 && Stats.StickMode == (int) Stats.eStickMode.Normal) ||
            (gamepadIndex == 1 && Stats.StickMode2 == (int) Stats.eStickMode.Normal))
        {
            if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.DpadVertical)
            {
                manager.scrollList.ScrollWheel(axisValue * scrollFactor);
            }
        }
        else if ((gamepadIndex == 0 && Stats.StickMode == (int) Stats.eStickMode.LeftHanded) ||
                (gamepadIndex == 1 && Stats.StickMode2 == (int) Stats.eStickMode.LeftHanded))
        {
            // Left-handed mode also accepts the left stick.
            if (axis == GamepadUtil.GamepadAxis.LeftThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.RightThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.DpadVertical)
            {
                manager.scrollList.ScrollWheel(axisValue * scrollFactor);
            }
        }
        else if ((gamepadIndex == 0 && Stats.StickMode == (int) Stats.eStickMode.SeparateAims) ||
                 (gamepadIndex == 1 && Stats.StickMode2 == (int) Stats.eStickMode.SeparateAims))
        {
            if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.DpadVertical)
            {
                manager.scrollList.ScrollWheel(axisValue * scrollFactor);
            }
        }
        else if (gamepadIndex == 0 && Stats.StickMode == (int) Stats.eStickMode.SecondPlayer)
        {
            // First player in this mode
            if (axis == GamepadUtil.GamepadAxis.LeftThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.DpadVertical)
            {
                manager.scrollList.ScrollWheel(axisValue * scrollFactor);
            }
        }
        else if (gamepadIndex == 1 && Stats.StickMode == (int) Stats.eStickMode.SecondPlayer)
        {
            // Second player in this mode
            if (axis == GamepadUtil.GamepadAxis.RightThumbstickVertical ||
                axis == GamepadUtil.GamepadAxis.DpadVertical)
            {
                manager.scrollList.ScrollWheel(axisValue * scrollFactor);
            }    
        }
    }
}
