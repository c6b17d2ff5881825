/*
 * Each frame, pins this object to the world point on the screen's left edge, 50 pixels below the
 * top.
 */
using UnityEngine;

public class UIStarsContainer : MonoBehaviour
{
    private Camera cam;

    void Start()
    {
        cam = Camera.main;
    }
    
    void Update()
    {
        transform.position = cam.ScreenToWorldPoint(new Vector3(0, Screen.height - 50, cam.nearClipPlane));
    }
}
