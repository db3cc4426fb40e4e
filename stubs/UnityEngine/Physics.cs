// Stand-in for Unity's physics, plain: every collider is an axis-aligned box from its transform's
// position and scale, rigidbodies integrate forces, torques and drag each fixed step, and overlaps
// that begin send OnCollisionEnter or OnTriggerEnter to the scripts on both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// The box is always centred on the transform's position, since this stub has no center
        /// offset as Unity's BoxCollider does.
        /// </summary>
        public Vector3 size = Vector3.one;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal Vector3 Min { get { return Mid - Half; } }
        internal Vector3 Max { get { return Mid + Half; } }
        Vector3 Mid { get { return transform.position; } }
        Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, angularDrag = 0.05f;
        public bool useGravity = true;
        const float maxAngularVelocity = 7f;
        Vector3 force, torque;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // A mass of 1: a force is the acceleration it gives.
        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { torque += t; }

        internal void Integrate(float dt)
        {
            velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity += torque * dt;
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { colliders.Clear(); bodies.Clear(); touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in bodies.ToList())
                if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
            List<Collider> active = colliders.Where(c => c.Active).ToList();
            List<Collider> moving = active.Where(c => c.attachedRigidbody != null).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in moving)
                foreach (Collider b in active)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b)) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (!now.Add(pair) || touching.Contains(pair)) continue;
                    // Solid overlaps only get OnCollisionEnter here; nothing stops, separates or
                    // bounces the bodies, unlike Unity, which resolves the contact.
                    if (a.isTrigger || b.isTrigger) { Notify(a, "OnTriggerEnter", b); Notify(b, "OnTriggerEnter", a); }
                    else { Notify(a, "OnCollisionEnter", new Collision { collider = b }); Notify(b, "OnCollisionEnter", new Collision { collider = a }); }
                }
            // Only the start of an overlap is reported, so OnCollisionStay, OnCollisionExit,
            // OnTriggerStay and OnTriggerExit, which Unity sends, never arrive in this stub.
            touching = now;
        }

        static void Notify(Collider c, string message, object argument)
        {
            if (!c.Active) return;
            Engine.SendToObject(c.gameObject, message, argument);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.SendToObject(rb.gameObject, message, argument);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Slab test of a ray against a box; entry distance, or -1 on a miss or when it starts inside.
        static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
        {
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(origin, i), d = Axis(dir, i), lo = Axis(min, i), hi = Axis(max, i);
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1f; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin > 0f ? tmin : -1f;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 dir, Vector3 half, float maxDistance, int layerMask)
        {
            dir = dir.normalized;
            foreach (Collider c in colliders.Where(c => c.Active && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = Enter(origin, dir, c.Min - half, c.Max + half);
                if (t >= 0f && t <= maxDistance) yield return new RaycastHit { collider = c, distance = t, point = origin + dir * t };
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return BoxCast(origin, Vector3.zero, direction, out hitInfo, Quaternion.identity, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            return Cast(origin, direction, Vector3.zero, maxDistance, DefaultRaycastLayers).ToArray();
        }
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
        {
            // The turned box is cast as the axis-aligned box around it.
            Vector3 x = orientation * new Vector3(halfExtents.x, 0f, 0f), y = orientation * new Vector3(0f, halfExtents.y, 0f), z = orientation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 half = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
            hitInfo = Cast(center, direction, half, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }
}
