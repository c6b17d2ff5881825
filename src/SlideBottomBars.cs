using UnityEngine;

/// <summary>
/// The home screen's bottom bars: each time the object is enabled they slide to TargetY over
/// Duration seconds. elapsedTime times the slide; setting it past Duration (InventorySlide sets 5)
/// ends the slide where it is.
/// </summary>
public class SlideBottomBars : MonoBehaviour
{
    public float TargetY;
    public float Duration = 1.2f;
    [HideInInspector] public float elapsedTime;

    void OnEnable()
    {
        elapsedTime = 0f;
    }

    void Update()
    {
        if (elapsedTime < Duration)
        {
            Vector3 temp = transform.localPosition;
            temp.y = Mathf.Lerp(temp.y, TargetY, elapsedTime / Duration);
            transform.localPosition = temp;
            elapsedTime += Time.deltaTime;
        }
    }
}
