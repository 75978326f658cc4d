// Stand-in for Unity's Resources (engine not rebuilt): text assets from the Resources folder next to the assembly.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            return null;
        }
    }
}
