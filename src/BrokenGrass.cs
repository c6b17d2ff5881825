/*
 * Makes this object follow a target transform with damping, checking every 0.3s. It moves only
 * while it is within 3.5 units horizontally and 4 units vertically of the main camera. Start
 * places it on the target first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrokenGrass : MonoBehaviour
{
    public Transform target;
    private Transform camTrans;
    private float limitx = 3.5f;
    private float limity = 4f;
    private float dampTime = 0.5f;
    private Vector3 velocity = Vector3.zero;
    void Start()
    {
        // Updater starts before camTrans is set, but its first step waits 0.3s, so camTrans is
        // assigned by the time it is read.
        StartCoroutine(Updater());
        camTrans = Camera.main.transform;
        transform.position = target.position;
    }

    IEnumerator Updater()
    {
        yield return new WaitForSeconds(0.3f);
        if (transform.position.x < (camTrans).transform.position.x + limitx)
        {
            if (transform.position.x > (camTrans).transform.position.x - limitx)
            {
                if (transform.position.y < (camTrans).transform.position.y + limity)
                {
                    if (transform.position.y > (camTrans).transform.position.y - limity)
                    {
                        Vector3 point = target.position;
                        Vector3 delta = point - transform.position; //(new vector is at same distance from you as the anchor had)
                        // The delta terms cancel out, so the destination is the target plus 0.3
                        // up; a target at (2, 1, 0) gives (2, 1.3, 0).
                        Vector3 destination = transform.position + delta + new Vector3(0, 0.3f, 0);

                        // SmoothDamp uses one frame's deltaTime but runs only once per 0.3s tick,
                        // so each tick moves a small step; velocity carries over between ticks.
                        transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
                    }
                }
            }
        }
        StartCoroutine(Updater());
    }



}
