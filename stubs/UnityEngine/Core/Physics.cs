// Stand-in for UnityEngine.Collider, SphereCollider, Rigidbody, Physics and RaycastHit (Unity engine):
// sphere-overlap trigger events each fixed step (honouring the layer collision matrix; none between colliders of
// one Rigidbody) and ray casts against sphere colliders; no dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // Its own Rigidbody, else its nearest parent's: the colliders of one Rigidbody make one compound body.
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; } = Vector3.zero;

        internal bool Usable { get { return enabled && IsAlive && owner.activeInHierarchy; } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        // Pairs overlapping after the last fixed step, by the two colliders' instance ids.
        private static Dictionary<long, SphereCollider[]> overlapping = new Dictionary<long, SphereCollider[]>();
        // The project's layer collision matrix (its physics settings): pairs of layers that never meet.
        private static bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

        // Every hit of the ray on an enabled sphere collider of an active object (a ray that starts inside a
        // sphere does not hit it, as in the engine).
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (SphereCollider c in Engine.colliders.ToArray())
            {
                if (!c.Usable) continue;
                Vector3 center = c.WorldCenter;
                float r = c.WorldRadius;
                Vector3 oc = ray.origin - center;
                float b = Vector3.Dot(oc, ray.direction);
                float cc = Vector3.Dot(oc, oc) - r * r;
                if (cc <= 0f) continue;
                float disc = b * b - cc;
                if (disc < 0f) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) continue;
                hits.Add(new RaycastHit { m_Collider = c, point = ray.GetPoint(t), distance = t });
            }
            return hits.ToArray();
        }

        // One fixed step's trigger events: OnTriggerEnter for new overlaps, OnTriggerExit for ended ones, sent to
        // every MonoBehaviour on both objects; pairs need isTrigger on either collider, and not one Rigidbody for both.
        internal static void StepTriggers()
        {
            List<SphereCollider> live = new List<SphereCollider>();
            foreach (SphereCollider c in Engine.colliders) if (c.Usable) live.Add(c);
            int n = live.Count;
            Vector3[] centers = new Vector3[n];
            float[] radii = new float[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++) { centers[i] = live[i].WorldCenter; radii[i] = live[i].WorldRadius; bodies[i] = live[i].attachedRigidbody; }

            Dictionary<long, SphereCollider[]> now = new Dictionary<long, SphereCollider[]>();
            List<SphereCollider[]> entered = new List<SphereCollider[]>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (ignored[live[i].gameObject.layer, live[j].gameObject.layer]) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    float r = radii[i] + radii[j];
                    if ((centers[i] - centers[j]).sqrMagnitude >= r * r) continue;
                    long key = Key(live[i], live[j]);
                    SphereCollider[] pair = { live[i], live[j] };
                    now[key] = pair;
                    if (!overlapping.ContainsKey(key)) entered.Add(pair);
                }
            List<SphereCollider[]> exited = new List<SphereCollider[]>();
            foreach (KeyValuePair<long, SphereCollider[]> kv in overlapping)
                if (!now.ContainsKey(kv.Key) && kv.Value[0].Usable && kv.Value[1].Usable) exited.Add(kv.Value);
            overlapping = now;

            foreach (SphereCollider[] p in entered) SendPair(p, Messages.OnTriggerEnter);
            foreach (SphereCollider[] p in exited) SendPair(p, Messages.OnTriggerExit);
        }

        private static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        private static void SendPair(SphereCollider[] p, int message)
        {
            Send(p[0], p[1], message);
            Send(p[1], p[0], message);
        }

        private static void Send(Collider to, Collider other, int message)
        {
            if (!to.IsAlive) return;
            foreach (Component c in to.gameObject.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.IsAlive) Messages.Send(b, message, other);
            }
        }

        internal static void Reset() { overlapping = new Dictionary<long, SphereCollider[]>(); ignored = new bool[32, 32]; }
    }
}
