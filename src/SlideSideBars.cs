using System.Collections;
using UnityEngine;

/// <summary>
/// The fruits side bar at the home screen's edge, on an object with a PolygonCollider2D (the area
/// the tutorial switches on for the first fruit). RollxHide rolls it back out of view to HiddenX.
/// </summary>
public class SlideSideBars : MonoBehaviour
{
    [HideInInspector] public bool tutted;
    public float HiddenX;

    public IEnumerator RollxHide()
    {
        float elapsedTime = 0f;
        Vector3 temp = transform.localPosition;
        float startX = temp.x;
        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            temp.x = Mathf.Lerp(startX, HiddenX, elapsedTime / 0.5f);
            transform.localPosition = temp;
            yield return null;
        }
    }
}
