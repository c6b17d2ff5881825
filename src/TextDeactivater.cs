/*
 * Hides its object on the first Start, then removes this component.
 */
using UnityEngine;

public class TextDeactivater : MonoBehaviour
{
	void Start ()
    {
        gameObject.SetActive(false);
        Destroy(this);
	}
}
