// Stand-in for Unity's physics (UnityEngine): axis-aligned boxes, gravity, landing on boxes, contact messages, raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
        internal bool Live => !destroyed && enabled && go.activeInHierarchy;
    }

    /// An axis-aligned box: world position + center * lossyScale, size * lossyScale (rotation ignored).
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds()
        {
            transform.GetWorld(out var p, out _, out var s);
            var sz = Vector3.Scale(size, s);
            return new Bounds(p + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// Adds a velocity change away from the centre: force / mass, falling off linearly to 0 at radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
        {
            var d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            var dir = dist > 1e-5f ? d / dist : Vector3.up;
            velocity += dir * (explosionForce / (mass > 0 ? mass : 1) * falloff);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other; this.relativeVelocity = relativeVelocity;
        }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();
        const float Touch = 0.01f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        { ignored[layer1, layer2] = ignore; ignored[layer2, layer1] = ignore; }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static bool Pairable(Collider a, Collider b)
            => a != b && !ignored[a.gameObject.layer & 31, b.gameObject.layer & 31]
               && !a.transform.IsChildOf(b.transform) && !b.transform.IsChildOf(a.transform);
        static bool Overlap(Bounds a, Bounds b, float tol)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return tol > 0
                ? a0.x <= b1.x + tol && a1.x >= b0.x - tol && a0.y <= b1.y + tol && a1.y >= b0.y - tol && a0.z <= b1.z + tol && a1.z >= b0.z - tol
                : a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
        }

        /// One physics step: bodies fall and land on boxes, then contact messages.
        internal static void Step(float dt)
        {
            var boxes = Engine.colliders.FindAll(c => c is BoxCollider && c.Live);
            foreach (var rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                var box = rb.GetComponent<BoxCollider>();
                if (box != null && (!box.Live || box.isTrigger)) box = null;
                float prevBottom = box != null ? box.WorldBounds().min.y : 0;
                rb.transform.position += rb.velocity * dt;
                if (box == null || rb.velocity.y > 0) continue;
                var b = box.WorldBounds();
                float top = float.NegativeInfinity;
                foreach (var o in boxes)
                {
                    if (o.isTrigger || !Pairable(box, o)) continue;
                    var ob = o.WorldBounds();
                    if (Overlap(b, ob, 0) && ob.max.y <= prevBottom + Touch && ob.max.y > top) top = ob.max.y;
                }
                if (top > float.NegativeInfinity)
                {
                    rb.transform.position += new Vector3(0, top - b.min.y, 0);
                    var v = rb.velocity; v.y = 0; rb.velocity = v;
                }
            }

            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            var order = new List<(int, int)>();
            foreach (var a in boxes)
            {
                var rb = a.GetComponent<Rigidbody>();
                if (rb == null || rb.destroyed) continue;
                var ab = a.WorldBounds();
                foreach (var o in boxes)
                {
                    if (!Pairable(a, o) || !Overlap(ab, o.WorldBounds(), Touch)) continue;
                    var key = a.id < o.id ? (a.id, o.id) : (o.id, a.id);
                    if (!now.ContainsKey(key)) { now[key] = (a, o); order.Add(key); }
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var kv in old)
            {
                var (a, b) = kv.Value;
                if (now.ContainsKey(kv.Key) || !a.Live || !b.Live) continue;
                if (a.isTrigger || b.isTrigger) { Send(a, b, "OnTriggerExit", false); }
                else Send(a, b, "OnCollisionExit", true);
            }
            foreach (var key in order)
            {
                if (old.ContainsKey(key)) continue;
                var (a, b) = now[key];
                if (a.isTrigger || b.isTrigger) Send(a, b, "OnTriggerEnter", false);
                else Send(a, b, "OnCollisionEnter", true);
            }
        }

        static void Send(Collider a, Collider b, string message, bool collision)
        {
            if (!a.Live || !b.Live) return;
            To(a, b, message, collision);
            if (a.Live && b.Live) To(b, a, message, collision);
        }
        static void To(Collider self, Collider other, string message, bool collision)
        {
            object arg = other;
            if (collision)
            {
                var rs = self.attachedRigidbody; var ro = other.attachedRigidbody;
                arg = new Collision(other, (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero));
            }
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallMessage(mb, message, arg, true);
        }

        // ---- raycasts: nearest enabled box on an active object, triggers included; a box containing the origin is skipped ----
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, maxDistance, layerMask, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);

        static bool Cast(Vector3 o, Vector3 dir, float maxDistance, int mask, out RaycastHit hit)
        {
            hit = default;
            if (dir.sqrMagnitude < 1e-12f) return false;
            var d = dir.normalized;
            Collider best = null; float bestT = float.PositiveInfinity; int bestAxis = 0;
            foreach (var c in Engine.colliders)
            {
                if (!(c is BoxCollider) || !c.Live || (mask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                var bb = c.WorldBounds();
                Vector3 mn = bb.min, mx = bb.max;
                if (o.x > mn.x && o.x < mx.x && o.y > mn.y && o.y < mx.y && o.z > mn.z && o.z < mx.z) continue;
                float t0 = 0, t1 = float.PositiveInfinity; int axis = -1; bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) miss = true; continue; }
                    float a = (mn[i] - o[i]) / d[i], b = (mx[i] - o[i]) / d[i];
                    if (a > b) (a, b) = (b, a);
                    if (a > t0) { t0 = a; axis = i; }
                    if (b < t1) t1 = b;
                    if (t0 > t1) miss = true;
                }
                if (miss || t0 > maxDistance || t0 >= bestT) continue;
                best = c; bestT = t0; bestAxis = axis;
            }
            if (best == null) return false;
            var n = Vector3.zero;
            if (bestAxis >= 0) n[bestAxis] = d[bestAxis] > 0 ? -1 : 1;
            hit = new RaycastHit { collider = best, distance = bestT, point = o + d * bestT, normal = n };
            return true;
        }
    }
}
