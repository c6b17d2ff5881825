/*
 * Declares an empty component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenRecorder : MonoBehaviour
{
}
