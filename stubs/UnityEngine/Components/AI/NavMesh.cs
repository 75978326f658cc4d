// Stand-in for Unity's NavMesh (engine not rebuilt): the built-in area table.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static int GetAreaFromName(string areaName)
        {
            return System.Array.IndexOf(new[] { "Walkable", "Not Walkable", "Jump" }, areaName);
        }
    }
}
