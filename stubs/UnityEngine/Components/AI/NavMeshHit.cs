// Stand-in for Unity's NavMeshHit (engine not rebuilt).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
}
