using UnityEngine;

/// <summary>
/// On a boss's reward (Squirkle): the tutorial popup shown after the first boss.
/// </summary>
public class SquirkleTut : MonoBehaviour
{
    public GameObject Tut;
}
