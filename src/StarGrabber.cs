using UnityEngine;

/// <summary>
/// The hero's star magnet: a trigger circle that pulls stars in. The attractor skill sets its
/// level; level 1 and level 2 widen the circle.
/// </summary>
public class StarGrabber : MonoBehaviour
{
    public CircleCollider2D GrabCircle;
    public float Level1Radius = 3f;
    public float Level2Radius = 6f;

    public void AttractorLevel1()
    {
        GrabCircle.radius = Level1Radius;
        GrabCircle.enabled = true;
    }

    public void AttractorLevel2()
    {
        GrabCircle.radius = Level2Radius;
        GrabCircle.enabled = true;
    }
}
