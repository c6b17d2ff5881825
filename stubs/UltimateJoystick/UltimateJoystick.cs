// Stand-in for the on-screen joystick package (UltimateJoystick): named joysticks whose axes the host or a test sets; no touch handling.
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    static readonly Dictionary<string, Vector2> axes = new Dictionary<string, Vector2>();

    // Stand-in only: what a finger on the named joystick would give, each axis -1..1. Stays until changed or ResetAxes().
    public static void SetAxes(string name, float horizontal, float vertical)
    {
        axes[name] = new Vector2(Mathf.Clamp(horizontal, -1f, 1f), Mathf.Clamp(vertical, -1f, 1f));
    }
    // Stand-in only: every joystick back to the centre.
    public static void ResetAxes() { axes.Clear(); }

    // 0 for a joystick nobody has moved.
    public static float GetHorizontalAxis(string joystickName) { return axes.TryGetValue(joystickName, out Vector2 v) ? v.x : 0f; }
    public static float GetVerticalAxis(string joystickName) { return axes.TryGetValue(joystickName, out Vector2 v) ? v.y : 0f; }
}
