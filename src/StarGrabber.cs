using UnityEngine;

/// <summary>
/// The attractor skill's grab circle: AttractorLevel1 and AttractorLevel2 switch it on at
/// Level1Radius and Level2Radius. It does nothing more; nothing here pulls stars in.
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
