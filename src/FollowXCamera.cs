/*
 * Keeps the starting y and z, and each frame sets x to the target's x plus 0.79.
 */
using UnityEngine;

public class FollowXCamera : MonoBehaviour
{
    private Vector3 Pos;
    private Vector3 v;
    public Transform followWhat;
    void Awake()
    {
        Pos = transform.position;
    }

    void Update()
    {
        v = Pos;
        v.x = followWhat.transform.position.x + 0.79f;
        transform.position = v;
    }
}
