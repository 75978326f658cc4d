// Stand-in for Unity's SceneManager (engine not rebuilt): scenes are builders registered by name, loaded at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string active = "";

        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string name) { Queue(name); }

        public static AsyncOperation LoadSceneAsync(string name) { return Queue(name); }

        static AsyncOperation Queue(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not registered"); return op; }
            pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        // Called at the end of each frame: loads the first queued scene whose activation is allowed.
        internal static void EndFrame()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                AsyncOperation op = pending[i].Value;
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                string name = pending[i].Key;
                pending.RemoveAt(i);
                active = name;
                Engine.LoadScene(builders[name]);
                op.progress = 1f;
                op.isDone = true;
                return;
            }
        }
    }
}
