using UnityEngine;

/// <summary>
/// On a home-screen fruit: enabled when a bought fruit is dropped, it falls from Height above its
/// place to the place in Duration seconds, then disables itself.
/// </summary>
public class FruitDropAnim : MonoBehaviour
{
    public float Height = 3f;
    public float Duration = 0.5f;
    Vector3 place;
    float elapsedTime;

    void OnEnable()
    {
        place = transform.localPosition;
        elapsedTime = 0f;
        transform.localPosition = place + Vector3.up * Height;
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        transform.localPosition = Vector3.Lerp(place + Vector3.up * Height, place, elapsedTime / Duration);
        if (elapsedTime >= Duration)
        {
            enabled = false;
        }
    }
}
