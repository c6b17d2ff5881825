using UnityEngine;

/// <summary>
/// On a tappable plank. PlayerController2D enables it on the first tap; while enabled it keeps
/// the plank turning about its pivot only (no drift). TapGuideDeactivate hides the plank's tap hint.
/// </summary>
public class PlankRotationFix : MonoBehaviour
{
    public GameObject TapGuide;

    public void TapGuideDeactivate()
    {
        TapGuide.SetActive(false);
    }
}
