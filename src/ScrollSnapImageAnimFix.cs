/*
 * Reapplies the stored weights of Animator layers 1 and 2 each time the object is enabled.
 */
using UnityEngine;

public class ScrollSnapImageAnimFix : MonoBehaviour
{
    [HideInInspector]public Animator thisAnimator;
    [HideInInspector]public float brownWt;
    [HideInInspector]public float coloredWt;
    void OnEnable()
    {
        thisAnimator.SetLayerWeight(1, brownWt);
        thisAnimator.SetLayerWeight(2, coloredWt);
    }
}
