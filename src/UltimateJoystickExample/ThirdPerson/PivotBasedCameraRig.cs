using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UltimateJoystickExample.ThirdPerson
{
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        protected Transform m_Cam; // the transform of the camera
        protected Transform m_Pivot; // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition;

        protected PivotBasedCameraRig()
        {
        }


        // Use this for initialization
        protected virtual void Awake()
        {
            // Needs a child Camera whose parent becomes the pivot, so the camera must sit under a
            // pivot transform.
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
        }
    }
}
