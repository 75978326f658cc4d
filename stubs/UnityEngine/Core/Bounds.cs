// Stand-in for Unity's Bounds (engine not rebuilt).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
    }
}
