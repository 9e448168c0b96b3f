// Stand-in for Unity's Physics, RaycastHit and QueryTriggerInteraction (UnityEngine): ray casts against collider shapes and trigger enter/exit messages; no rigid-body simulation.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        Vector3 m_Point;
        Vector3 m_Normal;
        float m_Distance;
        Collider m_Collider;
        int m_TriangleIndex;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider, int triangleIndex)
        {
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
            m_Collider = collider;
            m_TriangleIndex = triangleIndex;
        }

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static bool s_QueriesHitTriggers = true;
        // Overlapping pairs (at least one trigger) seen at the last fixed step, in the order they started.
        static readonly List<Collider[]> s_Pairs = new List<Collider[]>();
        static readonly HashSet<long> s_PairKeys = new HashSet<long>();
        static int s_Stamp;

        // Non-zero while a query runs: mesh colliders keep their world triangles for that long.
        internal static int QueryStamp;

        static Physics()
        {
            Engine.OnReset += () =>
            {
                s_QueriesHitTriggers = true;
                s_Pairs.Clear();
                s_PairKeys.Clear();
                QueryStamp = 0;
            };
        }

        // ---- Ray casts ----
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return Cast(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal).ToArray();
        }

        // Every hit of live colliders in the layer mask, nearest first.
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            bool hitTriggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && s_QueriesHitTriggers);
            BeginQuery();
            try
            {
                foreach (Collider c in Object.FindObjectsOfType<Collider>())
                {
                    if (!c.IsLive || (c.isTrigger && !hitTriggers) || ((1 << c.gameObject.layer) & layerMask) == 0)
                    {
                        continue;
                    }
                    RaycastHit hit;
                    if (c.Raycast(ray, out hit, maxDistance))
                    {
                        hits.Add(hit);
                    }
                }
            }
            finally
            {
                QueryStamp = 0;
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static void BeginQuery()
        {
            s_Stamp = s_Stamp == int.MaxValue ? 1 : s_Stamp + 1;
            QueryStamp = s_Stamp;
        }

        // ---- Triggers ----
        // Called by the engine after the FixedUpdate messages of each fixed step: a pair of live colliders
        // where at least one is a trigger gets OnTriggerEnter when they start to overlap and OnTriggerExit
        // when they stop. A collider that is destroyed, disabled or deactivated is forgotten without a message,
        // as in Unity. Unlike Unity, no Rigidbody is required, since nothing is simulated here.
        internal static void StepTriggers()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive)
                {
                    live.Add(c);
                }
            }
            List<Collider[]> now = new List<Collider[]>();
            HashSet<long> nowKeys = new HashSet<long>();
            BeginQuery();
            try
            {
                for (int i = 0; i < live.Count; i++)
                {
                    for (int j = i + 1; j < live.Count; j++)
                    {
                        Collider a = live[i], b = live[j];
                        if (!a.isTrigger && !b.isTrigger || !CanTouch(a, b) || !Collider.Overlap(a, b))
                        {
                            continue;
                        }
                        now.Add(new[] { a, b });
                        nowKeys.Add(Key(a, b));
                    }
                }
            }
            finally
            {
                QueryStamp = 0;
            }

            List<Collider[]> exits = new List<Collider[]>();
            foreach (Collider[] pair in s_Pairs)
            {
                if (!nowKeys.Contains(Key(pair[0], pair[1])) && pair[0].IsLive && pair[1].IsLive)
                {
                    exits.Add(pair);
                }
            }
            List<Collider[]> enters = new List<Collider[]>();
            foreach (Collider[] pair in now)
            {
                if (!s_PairKeys.Contains(Key(pair[0], pair[1])))
                {
                    enters.Add(pair);
                }
            }
            s_Pairs.Clear();
            s_Pairs.AddRange(now);
            s_PairKeys.Clear();
            s_PairKeys.UnionWith(nowKeys);

            foreach (Collider[] pair in exits)
            {
                Send(pair[0], pair[1], "OnTriggerExit");
            }
            foreach (Collider[] pair in enters)
            {
                Send(pair[0], pair[1], "OnTriggerEnter");
            }
        }

        // Colliders of one object, or of one Rigidbody, never touch each other.
        static bool CanTouch(Collider a, Collider b)
        {
            if (a.gameObject == b.gameObject)
            {
                return false;
            }
            Rigidbody ra = a.attachedRigidbody;
            return ra == null || ra != b.attachedRigidbody;
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y)
            {
                int swap = x;
                x = y;
                y = swap;
            }
            return ((long)x << 32) | (uint)y;
        }

        static void Send(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        // The message goes to the collider's object and, as in Unity, also to the object of its Rigidbody.
        static void SendTo(Collider self, Collider other, string message)
        {
            if (self == null || other == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != go && other != null)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
