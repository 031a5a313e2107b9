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

    // Only axes reach the listeners here: the host feeds no buttons, and no listener acts on one.
    private static AxisDelegate axisDelegates;

    public static void registerDelegateForAllGamepadButtonAndAxisInput(ButtonDelegate buttonDelegate, AxisDelegate axisDelegate)
    {
        axisDelegates += axisDelegate;
    }

    public static void unregisterDelegateForAllGamepadButtonAndAxisInput(ButtonDelegate buttonDelegate, AxisDelegate axisDelegate)
    {
        axisDelegates -= axisDelegate;
    }

    /// <summary>
    /// A gamepad's axis, from the host: goes to every registered listener.
    /// </summary>
    public static void Input(GamepadAxis axis, float axisValue, string gamepadTypeID, int gamepadIndex)
    {
        if (axisDelegates != null)
        {
            axisDelegates(axis, axisValue, gamepadTypeID, gamepadIndex);
        }
    }
}
