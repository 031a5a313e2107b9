/// <summary>
/// A script that takes gamepad input through GamepadUtil.
/// </summary>
public interface IGamepadInputListener
{
    void onGamepadButtonEvent(GamepadUtil.GamepadButton button, GamepadUtil.GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex);

    void onGamepadAxisInput(GamepadUtil.GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex);
}
