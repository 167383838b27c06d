// Replacement for the SimpleInput plug-in (on-screen joystick and buttons; no registry serves it): with
// no on-screen control bound, each value is read from UnityEngine.Input, as the plug-in does.
using UnityEngine;

public static class SimpleInput
{
    public static float GetAxis(string axis) { return Input.GetAxis(axis); }
    public static float GetAxisRaw(string axis) { return Input.GetAxisRaw(axis); }
    public static bool GetButton(string button) { return Input.GetButton(button); }
    public static bool GetButtonDown(string button) { return Input.GetButtonDown(button); }
}
