// Stand-in for Unity's Transform (engine not rebuilt): local position/rotation under a parent; the scale only sizes box colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTr;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 lossyScale { get { return parentTr == null ? localScale : Scaled(parentTr.lossyScale, localScale); } }

        internal static Vector3 Scaled(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public Vector3 position
        {
            get { return parentTr == null ? localPosition : parentTr.rotation * localPosition + parentTr.position; }
            set { localPosition = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * (value - parentTr.position); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
            set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting parent keeps the world position and rotation (like Unity).
        public Transform parent
        {
            get { return parentTr; }
            // Unlike Unity, localScale is left as it is, so the world scale can change under the
            // new parent.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                bool was = go.activeInHierarchy;
                if (parentTr != null) parentTr.children.Remove(this);
                parentTr = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                Engine.ActiveChanged(go, was);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }

        // Finds a child by name; a path "a/b" descends.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }
}
