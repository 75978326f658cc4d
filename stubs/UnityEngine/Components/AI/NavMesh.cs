// Stand-in for Unity's NavMesh (engine not rebuilt): the built-in area table, and the scene's walkable
// ground (Unity bakes it from the scene; here the host lists its colliders).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static readonly List<Collider> walkable = new List<Collider>();

        public static int GetAreaFromName(string areaName)
        {
            return System.Array.IndexOf(new[] { "Walkable", "Not Walkable", "Jump" }, areaName);
        }
    }
}
