// Stand-in for Unity's NavMesh (engine not rebuilt): the built-in area table, and the scene's walkable
// ground (Unity bakes it from the scene; here the host names its collider).
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static Collider walkable;

        public static int GetAreaFromName(string areaName)
        {
            return System.Array.IndexOf(new[] { "Walkable", "Not Walkable", "Jump" }, areaName);
        }
    }
}
