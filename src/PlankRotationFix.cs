using UnityEngine;

/// <summary>
/// On a tappable plank. PlayerController2D enables it on the first tap and calls
/// TapGuideDeactivate on later ones, which hides the plank's tap hint; enabled, it does nothing else.
/// </summary>
public class PlankRotationFix : MonoBehaviour
{
    public GameObject TapGuide;

    public void TapGuideDeactivate()
    {
        TapGuide.SetActive(false);
    }
}
