// Stand-in for Unity's Component (engine not rebuilt).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public override string name { get { return go.name; } set { go.name = value; } }
        /// <summary>
        /// After destruction this still returns the object; Unity throws MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
    }
}
