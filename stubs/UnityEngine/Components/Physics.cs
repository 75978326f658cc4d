// Stand-in for Unity's Physics (engine not rebuilt): moves bodies by velocity, reports trigger/collision contacts, queries.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The project's layer collision matrix (set by the host): colliders on these layers never meet.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // There is no ignore flag, so a pair can never be made to collide again here. Unity's
            // overload that takes false restores it.
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        // One physics step (called by Engine.Step): integrate velocities, then Enter/Stay/Exit for touching pairs.
        public static void Simulate(float step)
        {
            // Only position follows velocity here: no gravity, drag, rotation or pushing apart.
            // Touching bodies pass through each other, unlike Unity's solver.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic) rb.transform.position += rb.velocity * step;

            List<Collider> all = Live();
            int n = all.Count;
            var body = new Rigidbody[n];
            var center = new Vector3[n];
            var ext = new Vector3[n];
            var rad = new float[n];
            var layer = new int[n];
            for (int i = 0; i < n; i++) { body[i] = all[i].Body; center[i] = all[i].Center; ext[i] = all[i].HalfExtents; rad[i] = all[i].Radius; layer[i] = all[i].gameObject.layer; }
            var now = new Dictionary<(Collider, Collider), bool>();
            var touching = new List<(Collider, Collider, bool, bool)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = body[i], rb = body[j];
                    if (ra != null && ra == rb || ignored.Contains((layer[i], layer[j]))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? ra == null && rb == null : (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (Collider.Gap(center[i], ext[i] + ext[j], center[j], rad[i] + rad[j]) > 0f) continue;
                    now[(a, b)] = trigger;
                    touching.Add((a, b, trigger, Same(contacts, a, b, trigger)));
                }
            var ended = contacts;
            contacts = now;
            foreach (var e in touching) Send(e.Item1, e.Item2, e.Item3, e.Item4 ? "Stay" : "Enter");
            foreach (var kv in ended) Send(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
        }

        static bool Same(Dictionary<(Collider, Collider), bool> d, Collider a, Collider b, bool trigger)
        {
            bool t;
            if (d.TryGetValue((a, b), out t) && t == trigger) return d.Remove((a, b));
            return d.TryGetValue((b, a), out t) && t == trigger && d.Remove((b, a));
        }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Live) list.Add(c);
            return list;
        }

        // A pair whose collider was deactivated or destroyed meanwhile gets nothing.
        static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            if (!a.Live || !b.Live) return;
            Deliver(a, b, trigger, phase);
            if (a.Live && b.Live) Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            Rigidbody ob = other.Body;
            object arg = trigger ? (object)other : new Collision { gameObject = ob != null ? ob.gameObject : other.gameObject };
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(msg, arg);
            Rigidbody body = self.Body;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(msg, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            Collider hit = null;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Cast(origin, dir);
                if (t >= 0f && t <= best) { best = t; hit = c; }
            }
            if (hit == null) return false;
            Rigidbody body = hit.Body;
            // Only point and transform are filled in here. Unity's hit also carries distance,
            // normal and collider.
            hitInfo.point = origin + dir * best;
            hitInfo.transform = body != null ? body.transform : hit.transform;
            return true;
        }

        /// <summary>
        /// The orientation argument is ignored, so the box stays axis-aligned here. Unity rotates
        /// the query box by it.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var found = new List<Collider>();
            foreach (Collider c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    && Collider.Gap(c.Center, c.HalfExtents + halfExtents, center, c.Radius) <= 0f) found.Add(c);
            return found.ToArray();
        }
    }
}
