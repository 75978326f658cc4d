// Stand-in for Unity's SphereCollider (engine not rebuilt): not scaled.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius { get { return radius; } }
    }
}
