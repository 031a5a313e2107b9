using System;

/// <summary>
/// The gamepads' buttons and axes, and the listeners their input goes to.
/// </summary>
public static class GamepadUtil
{
    public enum GamepadButton { A, B, X, Y, Start, Back }

    public enum GamepadButtonEventType { Pressed, Released }

    public enum GamepadAxis { LeftThumbstickHorizontal, LeftThumbstickVertical, RightThumbstickHorizontal, RightThumbstickVertical, DpadHorizontal, DpadVertical }

    public delegate void ButtonDelegate(GamepadButton button, GamepadButtonEventType eventType, string gamepadTypeID, int gamepadIndex);

    public delegate void AxisDelegate(GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex);

    public static void registerDelegateForAllGamepadButtonAndAxisInput(ButtonDelegate buttonDelegate, AxisDelegate axisDelegate)
    {
        throw new NotImplementedException();
    }

    public static void unregisterDelegateForAllGamepadButtonAndAxisInput(ButtonDelegate buttonDelegate, AxisDelegate axisDelegate)
    {
        throw new NotImplementedException();
    }
}
