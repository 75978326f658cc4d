// The stand-in's own frame loop and object registry (not a Unity API): host and tests step it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FixedDeltaTime = 0.02f;

        class Invocation { public MonoBehaviour owner; public string name; public float at; }

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int frame;
        static double now, fixedDue;
        static bool building;

        public static IEnumerable<GameObject> AllGameObjects { get { return all.ToArray(); } }

        public static void Step(float dt)
        {
            frame++;
            Time.time = (float)(now += dt);
            fixedDue += dt;
            // Unlike Unity, which clamps frame time to Time.maximumDeltaTime, nothing caps the
            // catch-up here: a dt of 1 runs 50 fixed steps of 0.02.
            while (fixedDue >= FixedDeltaTime - 1e-5)
            {
                fixedDue -= FixedDeltaTime;
                Time.deltaTime = FixedDeltaTime;
                Each("FixedUpdate");
                Physics.Simulate(FixedDeltaTime);
                Resume(c => c.waitingOn is WaitForFixedUpdate);
            }
            Time.deltaTime = dt;
            // Start comes after this frame's fixed steps, and Each skips unstarted behaviours, so
            // a new behaviour misses those steps; Unity calls Start before its first FixedUpdate.
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.awake && b.isActiveAndEnabled) { b.started = true; Send(b, "Start", null); }
            Each("Update");
            foreach (Invocation inv in invokes.ToArray())
                if (Time.time >= inv.at - 1e-5f && invokes.Remove(inv) && inv.owner) Send(inv.owner, inv.name, null);
            Resume(Due);
            Each("LateUpdate");
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            while (pendingDestroy.Count > 0)
            {
                Object[] dead = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in dead) DestroyNow(o);
            }
            SceneManager.EndFrame();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            all.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            SceneManager.pending.Clear();
            SceneManager.active = "";
            frame = 0;
            fixedDue = now = 0;
            building = false;
            Time.time = Time.deltaTime = 0f;
            Input.Clear();
        }

        public static void AsPrefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go)) { g.prefab = true; all.Remove(g); }
            behaviours.RemoveAll(b => b.go.prefab);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject g in Hierarchy(t.gameObject)) yield return g;
        }

        // ---- objects ----

        internal static void Register(GameObject go) { all.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.go.prefab) return;
            behaviours.Add(b);
            Refresh(b);
        }

        internal static void EnabledChanged(Behaviour b) { if (b.go != null) Refresh(b); }

        // Called when go's activeSelf or parent changed; wasActive is its activeInHierarchy before.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            Transform p = go.transform.parent;
            if (p != null && p.go.prefab && !go.prefab) AsPrefab(go);
            if (go.prefab || go.activeInHierarchy == wasActive) return;
            foreach (GameObject g in Hierarchy(go))
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null) continue;
                    Refresh(b);
                    if (!g.activeInHierarchy) StopCoroutines(b as MonoBehaviour, null);
                }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        static void Refresh(Behaviour b)
        {
            if (building || b.destroyed || b.go.prefab) return;
            bool live = b.go.activeInHierarchy;
            if (live && !b.awake) { b.awake = true; Send(b, "Awake", null); }
            bool want = live && b.enabled && !b.destroyed;
            if (want == b.onEnableSent) return;
            b.onEnableSent = want;
            Send(b, want ? "OnEnable" : "OnDisable", null);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// A Transform passed here is left alone, without the error Unity logs when a Transform is
        /// destroyed.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.go);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                all.Remove(go);
                go.transform.destroyed = true;
            }
            else if (comp is Transform) return;
            else if (comp != null)
            {
                Behaviour b = comp as Behaviour;
                if (b != null)
                {
                    if (b.onEnableSent) { b.onEnableSent = false; Send(b, "OnDisable", null); }
                    if (b.awake) Send(b, "OnDestroy", null);
                    behaviours.Remove(b);
                    StopCoroutines(b as MonoBehaviour, null);
                }
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object obj)
        {
            // For a child, its root is marked instead; Unity only warns that DontDestroyOnLoad
            // works for root objects and does not apply it to the child.
            GameObject go = obj as GameObject ?? ((Component)obj).go;
            while (go.transform.parent != null) go = go.transform.parent.go;
            go.dontDestroy = true;
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) list.Add((T)(Object)go);
                foreach (Component c in go.components) if (c is T) list.Add((T)(Object)c);
            }
            return list.ToArray();
        }

        internal static GameObject Find(string name)
        {
            // A leading slash is trimmed away, so the first segment can match an object at any
            // depth; in Unity a leading slash limits the search to root objects.
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in all)
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        // ---- scenes ----

        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in all.ToArray())
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            building = true;
            try { build(); }
            finally { building = false; }
            // DefaultExecutionOrder sorts only this first Awake/OnEnable pass; Start, Update and
            // the other messages follow list order, while Unity applies the order to all of them.
            Behaviour[] fresh = behaviours.Where(b => !b.awake && b.go.activeInHierarchy)
                .OrderBy(b => ((DefaultExecutionOrder)Attribute.GetCustomAttribute(b.GetType(), typeof(DefaultExecutionOrder)))?.order ?? 0)
                .ThenBy(b => b.id).ToArray();
            foreach (Behaviour b in fresh) Refresh(b);
        }

        // ---- Instantiate: copies the hierarchy; references into it point at the copies ----

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).go;
            return Instantiate(original, src.transform.position, src.transform.rotation);
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
            foreach (GameObject g in Hierarchy(copy))
                foreach (Component c in g.components.ToArray()) if (c is Behaviour) Refresh((Behaviour)c);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelfFlag = src.activeSelfFlag;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            if (parent != null) { go.transform.parentTr = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
                Behaviour b = n as Behaviour;
                if (b != null) { b.isEnabled = ((Behaviour)c).isEnabled; behaviours.Add(b); }
            }
            foreach (Transform t in src.transform.children) CopyObject(t.go, go.transform, map);
            return go;
        }

        // Engine types (UnityEngine namespaces) copy all their fields; scripts copy what Unity serializes.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engine = (t.Namespace ?? "").StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serialized(f.FieldType)))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(Type t)
        {
            // Every value type counts and arrays of arrays or lists of lists pass, whereas Unity
            // serializes only structs marked Serializable and no jagged arrays or nested lists.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            Object o = v as Object;
            if (o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            IDictionary d = v as IDictionary;
            if (d != null)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map);
                return n;
            }
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, v.GetType(), map);
            return copy;
        }

        // ---- messages ----

        static void Each(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, message, null);
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour && !c.destroyed) Send((Behaviour)c, name, arg);
        }

        // Calls the named method (any visibility, most derived first); an IEnumerator result runs as a coroutine.
        static object Send(Behaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name, arg != null);
            if (m == null) return null;
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
            IEnumerator routine = r as IEnumerator;
            if (routine != null && b is MonoBehaviour) return StartCoroutine((MonoBehaviour)b, routine, name);
            return r;
        }

        static MethodInfo Method(Type type, string name, bool hasArg)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, hasArg), out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return methods[(type, name, hasArg)] = m;
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string name) { return Send(mb, name, null) as Coroutine; }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            if (mb == null) return;
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)mb && (name == null || co.methodName == name)) { co.finished = true; coroutines.Remove(co); }
        }

        static bool Due(Coroutine c)
        {
            if (c.yieldFrame >= frame) return false;
            object w = c.waitingOn;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).finished;
            return !(w is WaitForEndOfFrame || w is WaitForFixedUpdate);
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine c in coroutines.Where(due).ToArray())
                if (!c.finished) Advance(c);
        }

        // Runs the coroutine to its next yield (nested IEnumerators run inside it).
        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.finished = true;
                    coroutines.Remove(co);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waitingOn = y;
                co.yieldFrame = frame;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(new Invocation { owner = mb, name = name, at = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.owner == (object)mb && i.name == name);
        }
    }
}
