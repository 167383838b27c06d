// Stand-in for the Unity engine's physics (UnityEngine.Physics, Collider, BoxCollider, Rigidbody):
// box colliders only, raycasts against turned boxes, trigger messages and plain rigidbody motion, with
// no gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>The world box is size times localScale, turned by the rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfSize
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2f;
            }
        }

        /// <summary>Half the axis-aligned bounds around the turned box.</summary>
        internal Vector3 HalfBounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 h = HalfSize;
                return Abs(r * Vector3.right) * h.x + Abs(r * Vector3.up) * h.y + Abs(r * Vector3.forward) * h.z;
            }
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }
    }

    /// <summary>Mass 1; each physics step the velocity loses drag x deltaTime of itself and moves the
    /// transform, unless kinematic.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic;

        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The nearest non-trigger box of an active object on a layer in layerMask, within maxDistance
        /// along the ray. A ray that starts inside or on a box does not hit that box.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var box in Engine.Live<BoxCollider>().Where(b => !b.isTrigger && (layerMask & 1 << b.gameObject.layer) != 0)) {
                Quaternion rot = box.transform.rotation, inv = Quaternion.Inverse(rot);
                Vector3 o = inv * (origin - box.transform.position), d = inv * dir, h = box.HalfSize;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++) {
                    if (Math.Abs(d[i]) < 1e-8f) {
                        if (Math.Abs(o[i]) > h[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (Math.Min(t1, t2) > near) {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far || near <= 1e-4f || near >= best) continue;
                best = near;
                float side = d[axis] > 0f ? -1f : 1f;
                Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
                hit = new RaycastHit { point = origin + dir * near, normal = rot * (n * side), collider = box };
            }
            return hit.collider is object;
        }

        /// <summary>
        /// Moves the rigidbodies, then tells the objects of each pair of boxes whose bounds touch, one a
        /// trigger and one on a rigidbody: Enter on the first step, Stay after, Exit when they part.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.Live<Rigidbody>())
                if (!body.isKinematic) {
                    body.velocity -= body.velocity * (body.drag * Time.deltaTime);
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            List<BoxCollider> boxes = Engine.Live<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) &&
                        (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Touch(a, b))
                        now.Add((a, b));
                }
            foreach (var pair in now)
                Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.gameObject.live && p.Item2.gameObject.live))
                Tell(pair, "OnTriggerExit");
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        private static bool Touch(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position, e = a.HalfBounds + b.HalfBounds;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        private static void Tell((BoxCollider a, BoxCollider b) pair, string message)
        {
            Engine.Tell(pair.a.gameObject, message, pair.b);
            Engine.Tell(pair.b.gameObject, message, pair.a);
        }
    }
}
