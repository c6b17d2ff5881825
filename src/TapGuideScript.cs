/*
 * When a tap is released, disables its collider and plays the exit animation.
 */
using UnityEngine;

public class TapGuideScript : MonoBehaviour
{
    void OnMouseUp()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Animation>().Play("TapGuidesExit");
    }
}
