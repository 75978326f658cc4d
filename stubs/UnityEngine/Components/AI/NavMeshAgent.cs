// Stand-in for Unity's NavMeshAgent (engine not rebuilt): walks straight to its destination on the ground plane (y kept),
// only on the navmesh: a step that would leave walkable ground (over the sea, off a boat) is not taken.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasPath;

        public Vector3 destination { get { return hasPath ? target : transform.position; } }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void Move(Vector3 offset) { if (Walkable(transform.position + offset)) transform.position += offset; }

        // The point maxDistance along the straight path (or its end); true when the path ends first, like Unity.
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            Vector3 d = Flat();
            float dist = d.magnitude;
            hit = new NavMeshHit { position = transform.position + (dist > maxDistance ? d / dist * maxDistance : d) };
            return dist < maxDistance;
        }

        Vector3 Flat()
        {
            if (!hasPath) return Vector3.zero;
            Vector3 d = target - transform.position;
            d.y = 0f;
            return d;
        }

        void Update()
        {
            Vector3 d = Flat();
            float dist = d.magnitude, step = speed * Time.deltaTime;
            Vector3 next = transform.position + (dist > step ? d / dist * step : d);
            if (dist == 0f || !Walkable(next)) return;
            transform.rotation = Quaternion.LookRotation(d, Vector3.up);
            transform.position = next;
        }

        // Over the x/z footprint of the scene's walkable collider.
        static bool Walkable(Vector3 p)
        {
            Collider c = NavMesh.walkable;
            return c != null && Mathf.Abs(p.x - c.Center.x) <= c.HalfExtents.x && Mathf.Abs(p.z - c.Center.z) <= c.HalfExtents.z;
        }
    }
}
