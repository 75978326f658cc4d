// Stand-in for Unity's Input (engine not rebuilt): the host presses keys and buttons; Down/Up flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static void PressKey(KeyCode k) { keysDown.Add(k); }

        public static void SetButton(string name, bool isDown)
        {
            if (isDown == held.Contains(name)) return;
            if (isDown) { held.Add(name); down.Add(name); }
            else { held.Remove(name); up.Add(name); }
        }

        /// <summary>
        /// GetKey is true only in the frame PressKey was called, like GetKeyDown; Unity's GetKey
        /// stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }

        internal static void EndFrame() { keysDown.Clear(); down.Clear(); up.Clear(); }
        internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }
}
