// Stand-in for Unity's GameObject (engine not rebuilt): components, activation, tags, Find.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, dontDestroy, prefab;
        Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.Register(this);
        }

        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any int is kept; Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (tr.parent == null || tr.parent.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in tr.children) child.go.Collect(list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// A message that no method handles is dropped silently; Unity's default RequireReceiver
        /// option logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null) { Engine.SendMessage(this, methodName, value); }

        public static GameObject Find(string name) { return Engine.Find(name); }
    }
}
