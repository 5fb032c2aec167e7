using UnityEngine;

/// <summary>
/// The menu and confirm buttons of keyboard and gamepad, and which of the two the player uses.
/// </summary>
public static class InputHelper
{
    public static bool IsUsingGamepad = false;

    /// <summary>
    /// Called once a frame: a gamepad button switches to gamepad use, the mouse or keyboard back.
    /// </summary>
    public static void Update()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton7))
            IsUsingGamepad = true;
        else if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
            IsUsingGamepad = false;
    }

    public static bool PressedMenuButton()
    {
        return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7);
    }

    public static bool PressedConfirmButton()
    {
        return Input.GetKeyDown(KeyCode.JoystickButton0);
    }
}
