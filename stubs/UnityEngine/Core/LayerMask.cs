// Stand-in for Unity's LayerMask (engine not rebuilt): the layer table, filled by the host with Define.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
        };

        public static void Define(int layer, string name) { names[layer] = name; }

        public static int NameToLayer(string name)
        {
            foreach (KeyValuePair<int, string> kv in names) if (kv.Value == name) return kv.Key;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            string n;
            return names.TryGetValue(layer, out n) ? n : "";
        }
    }
}
