// Stand-in for Unity's UnityEngine.Object (engine not rebuilt): destroyed objects compare equal to null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Only the name here; Unity's ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj) { Engine.DontDestroyOnLoad(obj); }
        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, position, rotation);
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in FindObjectsOfType<T>()) return t;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType<T>(); }
    }
}
