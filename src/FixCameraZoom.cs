using UnityEngine;

/// <summary>
/// Scales the object with the camera's orthographic size, so it keeps the same on-screen size when
/// zoom changes. For example, size 5 with width 2 gives an x scale of 10.
/// </summary>
public class FixCameraZoom : MonoBehaviour
{
    Camera cam;
    public float width;
    public float height;
    // Use this for initialization
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localScale = new Vector3(cam.orthographicSize * width, cam.orthographicSize * height, transform.localScale.z);
    }
}
