/*
 * Draws an IMGUI scroll view of 20 boxes and scrolls it vertically with a one-finger drag. Update
 * writes scrollPos and OnGUI reads it.
 */
using UnityEngine;

public class TouchScroll : MonoBehaviour
{
    private Vector2 scrollPos = new Vector2();

    void OnGUI()
    {
        // The view is 150 high and shows part of a 560-high content rect, which holds 20 boxes at
        // 28 px spacing.
        scrollPos = GUI.BeginScrollView(new Rect(110, 50, 130, 150), scrollPos, new Rect(110, 50, 130, 560), GUIStyle.none, GUIStyle.none);
        for (int i = 0; i < 20; i++)
        {
            GUI.Box(new Rect(110, 50 + i * 28, 100, 25), "xxxx_" + i);
        }
        GUI.EndScrollView();
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch t = Input.touches[0];
        if (t.phase == TouchPhase.Moved)
        {
            // Scales the touch delta to this frame's duration. A zero touch deltaTime gives
            // infinity or NaN, so the factor falls back to 1.
            float dt = Time.deltaTime / t.deltaTime;
            if (dt == 0 || float.IsInfinity(dt) || float.IsNaN(dt))
            {
                dt = 1;
            }

            //스크롤 위치 이동이 드래그 터치에 따라
            Vector2 dP = t.deltaPosition * dt;
            scrollPos.y = scrollPos.y + dP.y;
        }
    }
}
