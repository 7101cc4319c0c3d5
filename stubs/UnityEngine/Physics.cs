// Stand-in for the Unity engine's physics: colliders, rigidbodies and trigger detection.
// After each fixed step, active enabled BoxColliders whose world boxes start to overlap get
// OnTriggerEnter(other) on both objects; bodies move by their velocity and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider2D : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            bool instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
            bool massless = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange;
            velocity += force * (instant ? 1f : Time.fixedDeltaTime) / (massless ? 1f : mass);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();
        internal static void Reset() { s_Touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

        internal static void Step(float dt)
        {
            List<BoxCollider> colliders = new List<BoxCollider>();
            foreach (GameObject g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                Rigidbody rb = g.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic)
                {
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    g.transform.position += rb.velocity * dt;
                }
                foreach (Component c in g.m_Components) if (c is BoxCollider b && b.enabled && !b.m_Destroyed) colliders.Add(b);
            }
            // each world box once, after the bodies have moved
            var boxes = colliders.ConvertAll(b => (box: b, center: b.transform.TransformPoint(b.center), half: Half(b)));
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // In this stub, any two enabled BoxColliders on different objects raise
                    // OnTriggerEnter, with no trigger flag and no Rigidbody needed. Unity sends it
                    // only when one collider is a trigger and a Rigidbody takes part.
                    if (boxes[i].box.gameObject == boxes[j].box.gameObject || !Overlap(boxes[i], boxes[j])) continue;
                    var pair = (boxes[i].box, boxes[j].box);
                    now.Add(pair);
                    if (!s_Touching.Contains(pair)) entered.Add(pair);
                }
            s_Touching.Clear(); s_Touching.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                if (a.m_Destroyed || b.m_Destroyed || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                if (!b.m_Destroyed && b.gameObject.activeInHierarchy && !a.m_Destroyed)
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
        }

        static bool Overlap((BoxCollider box, Vector3 center, Vector3 half) a, (BoxCollider box, Vector3 center, Vector3 half) b)
        {
            // This stub tests x and y only and ignores rotation. Unity's colliders meet in full
            // 3D, with their rotation.
            return Math.Abs(a.center.x - b.center.x) <= a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) <= a.half.y + b.half.y;
        }
        static Vector3 Half(BoxCollider b)
        {
            Vector3 s = Vector3.Scale(b.size, b.transform.lossyScale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
        }
    }
}
