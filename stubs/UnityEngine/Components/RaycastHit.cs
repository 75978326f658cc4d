// Stand-in for Unity's RaycastHit (engine not rebuilt).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Transform transform { get; internal set; }
    }
}
