// Stand-in for Unity's BoxCollider (engine not rebuilt): axis-aligned, not rotated; scaled by its transform.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 HalfExtents { get { return Transform.Scaled(size * 0.5f, transform.lossyScale); } }
        internal override Vector3 Center { get { return transform.position + Transform.Scaled(center, transform.lossyScale); } }
    }
}
