using UnityEngine;

/// <summary>
/// On a control layout (joystick or buttons): while enabled, moves its CanvasGroup's alpha to
/// target, a full fade taking time seconds, then disables itself. Callers set target and time and
/// enable it. Unscaled time is used, so a fade also finishes while the game is paused.
/// </summary>
public class ControlsFadeIn : MonoBehaviour
{
    public float target = 1f;
    public float time = 0.2f;
    public CanvasGroup CanvasGroup;

    void Awake()
    {
        if (CanvasGroup == null)
        {
            CanvasGroup = GetComponent<CanvasGroup>();
        }
    }

    void Update()
    {
        CanvasGroup.alpha = time > 0 ? Mathf.MoveTowards(CanvasGroup.alpha, target, Time.unscaledDeltaTime / time) : target;
        if (CanvasGroup.alpha == target)
        {
            enabled = false;
        }
    }
}
