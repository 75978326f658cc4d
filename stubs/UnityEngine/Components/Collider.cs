// Stand-in for Unity's Collider (engine not rebuilt): an axis-aligned volume (box: half extents, sphere: radius).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 HalfExtents { get { return Vector3.zero; } }
        internal virtual float Radius { get { return 0f; } }
        internal virtual Vector3 Center { get { return transform.position; } }

        // The first Rigidbody up the hierarchy (Unity's attachedRigidbody).
        internal Rigidbody Body { get { return GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return this != null && gameObject.activeInHierarchy; } }

        // Distance between boxes at a and b with summed half extents e, minus the summed radii r: <= 0 means touching.
        internal static float Gap(Vector3 a, Vector3 e, Vector3 b, float r)
        {
            Vector3 d = a - b;
            Vector3 g = new Vector3(Math.Max(0f, Math.Abs(d.x) - e.x), Math.Max(0f, Math.Abs(d.y) - e.y), Math.Max(0f, Math.Abs(d.z) - e.z));
            return g.magnitude - r;
        }

        // Distance along the (unit) ray to the surface, or -1 when missed or when the origin is inside.
        internal float Cast(Vector3 o, Vector3 dir)
        {
            Vector3 c = Center;
            if (Radius > 0f)
            {
                Vector3 m = o - c;
                float b = Vector3.Dot(m, dir), q = m.sqrMagnitude - Radius * Radius;
                if (q <= 0f || b > 0f || b * b - q < 0f) return -1f;
                return -b - (float)Math.Sqrt(b * b - q);
            }
            float[] oc = { o.x - c.x, o.y - c.y, o.z - c.z }, d = { dir.x, dir.y, dir.z }, h = { HalfExtents.x, HalfExtents.y, HalfExtents.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f) { if (Math.Abs(oc[i]) > h[i]) return -1f; continue; }
                float t1 = (-h[i] - oc[i]) / d[i], t2 = (h[i] - oc[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > 0f && near <= far ? near : -1f;
        }
    }
}
