using UnityEngine;

/// <summary>
/// On the home screen's gift icon: how many times the gift's reward is given (set by ShowGifts).
/// </summary>
public class SocialShareIcon : MonoBehaviour
{
    [HideInInspector] public int quantitymultiplier = 1;
}
