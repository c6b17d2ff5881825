// Stand-in for the Unity engine (UnityEngine): 2D physics without a solver. Rigidbody2D keeps its velocity and
// forces change it; colliders have bounds for ray tests; contacts reach scripts when the host or a test sends them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public bool isKinematic;

        // A force acts for one fixed step; an impulse changes the velocity at once (both by force / mass).
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Unlike Unity, where forces do not move kinematic bodies, isKinematic is not checked
            // here.
            float k = (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass;
            velocity += force * k;
        }
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForceAtPosition(force, position, ForceMode2D.Force); }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            AddForce(force, mode);
            Vector2 r = position - (Vector2)transform.position;
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            // Unity divides torque by the body's inertia; this stub divides by mass and turns the
            // result into degrees.
            angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass * Mathf.Rad2Deg;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Size;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 1f));
            }
        }
        /// <summary>
        /// For circles and polygons alike, this tests the axis-aligned box bounds, not the shape as
        /// Unity does.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; internal override Vector2 Size { get { return size; } } }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } } }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2 Size
        {
            get { return new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y)); }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = -5;

        // Every enabled collider on an active object in the mask whose bounds the ray meets in the collider's plane, nearest first.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Mathf.Abs(ray.direction.z) < 1e-6f) continue;
                float d = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.GetPoint(d);
                if (d >= 0 && d <= distance && c.OverlapPoint(p))
                    hits.Add(new RaycastHit2D { collider = c, point = p, distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
