using UnityEngine;

/// <summary>
/// On the home screen's camera: two fingers pinch the map's zoom between MinSize and MaxSize. While
/// zoomed in, HomeScreenFuel's idle breathing of the zoom is held (pinchZoomInAction).
/// </summary>
public class PinchZoom : MonoBehaviour
{
    public float ZoomSpeed = 0.01f;
    public float MinSize = 1.5f;
    public float MaxSize = 3.37f;
    Camera Camera;
    HomeScreenFuel HomeScreenFuel;

    void Awake()
    {
        Camera = GetComponent<Camera>();
        HomeScreenFuel = GetComponent<HomeScreenFuel>();
    }

    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
            float now = (a.position - b.position).magnitude;
            Camera.orthographicSize = Mathf.Clamp(Camera.orthographicSize + (before - now) * ZoomSpeed, MinSize, MaxSize);
            HomeScreenFuel.pinchZoomInAction = Camera.orthographicSize < MaxSize;
        }
    }
}
